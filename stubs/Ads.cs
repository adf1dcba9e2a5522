// Stand-in for the rewarded-video ads (GoogleMobileAdsDemoScript around the mobile ads SDK): no ad
// network is reachable here, so a request ends in no fill and nothing pays. Only a test that sets
// TestVideoFills makes requests load a video, and a shown video then pays one reward.
using UnityEngine;

public class GoogleMobileAdsDemoScript : MonoBehaviour
{
    /// <summary>For tests only (the game never sets it): requests load a video.</summary>
    public static bool TestVideoFills = false;

    static int fill = 0;      // 1 loaded, -1 no fill, 0 waiting / nothing loaded
    static int rewards = 0;   // earned since the last withdraw()

    public void RequestRewardBasedVideo()
    {
        fill = TestVideoFills ? 1 : -1;
        Debug.Log(fill == 1 ? "Rewarded video loaded" : "Rewarded video: no fill");
    }

    public void ShowRewardBasedVideo()
    {
        if (fill != 1)
        {
            Debug.Log("Rewarded video: nothing loaded to show");
            return;
        }
        fill = 0;
        rewards += 1;
        Debug.Log("Rewarded video watched: reward earned");
    }

    public static int CheckAdsFill() { return fill; }

    public static int withdraw()
    {
        int r = rewards;
        rewards = 0;
        return r;
    }
}
