using UnityEngine;

namespace EvteVan.Facebook
{
    /// <summary>
    /// The signed-in user and friends as ElneLio saved them under "FB_friend.*".
    /// </summary>
    public class FacebookControl : MonoBehaviour
    {
        /// <summary>
        /// The signed-in user's id; empty before the first sign-in.
        /// </summary>
        public string facebookid
        {
            get { return PlayerPrefs.GetString("FB_friend.id"); }
        }

        public FBUserContainer GetFriendData()
        {
            FBUserContainer friends = new FBUserContainer();
            friends.FBUsers = new FBUser[PlayerPrefs.GetInt("FB_friend.count")];
            for (int i = 0; i < friends.FBUsers.Length; i++)
            {
                friends.FBUsers[i] = new FBUser();
                friends.FBUsers[i].id = PlayerPrefs.GetString("FB_friend.id." + i);
                friends.FBUsers[i].name = PlayerPrefs.GetString("FB_friend.name." + i);
                friends.FBUsers[i].picture = PlayerPrefs.GetString("FB_friend.pic." + i);
            }
            return friends;
        }
    }
}
