using UnityEngine;

public class Preloader : MonoBehaviour
{
    float counter = 0;

    AsyncOperation loadOp;//การ load ของ game scene

    void Start()
    {
        // Starts loading "duckMonitor" in the background. OnGUI reports its progress.
        loadOp = Application.LoadLevelAsync("duckMonitor");// load game scene
    }

    void OnGUI()
    {
        string st = "Loading " + (loadOp.progress * 100f).ToString() + "%";//ข้อความ ตัวเลข โหลด scene
        // Counts OnGUI calls, not frames. There can be several per frame.
        counter++;
        st += " (" + counter.ToString() + ")";
        GUILayout.Label(st);
    }

    void Update()
    {



    }
}
