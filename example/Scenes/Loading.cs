// The loading screen: Preloader loads duckMonitor in the background and labels its progress.
using UnityEngine;

namespace Example
{
    static class LoadingScenes
    {
        [Scene("Preloader")]
        static void Preloader()
        {
            Build.Camera();
            Build.Obj("Preloader").AddComponent<global::Preloader>();
        }

        [Play("Preloader")]
        static void PlayPreloader()
        {
            for (int i = 0; i < 10 && Application.loadedLevelName == "Preloader"; i++)
            {
                Host.Frame();
                foreach (string g in Host.gui) System.Console.WriteLine("frame " + Time.frameCount + ": " + g);
            }
        }
    }
}
