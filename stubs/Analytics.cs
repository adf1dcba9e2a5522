// Stand-in for the analytics component (SceneAnalytics): setLog writes the event to the log instead
// of sending it to an analytics service.
using UnityEngine;

public class SceneAnalytics : MonoBehaviour
{
    public string logData;

    public void setLog() { Debug.Log("Analytics event: " + logData); }
}
