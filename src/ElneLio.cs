/*
 * Logs a player into Facebook, fetches their friends and then their own id, saves the results to
 * PlayerPrefs and echoes each response into a UI Text. OnGUI drives a numeric status machine. At 0
 * it calls FB.Init. At 1 it waits until OnInitComplete sets the static FacebookState to "init",
 * then goes straight to 3 if already logged in, or starts a login whose callback HandleResult
 * moves it to 3. At 3 it requests friends and HandleResultFriend moves it to 5; at 5 it requests
 * the user id and HandleResultMe moves it to 7. Each callback sets its own negative status on
 * failure, and no OnGUI branch handles those values.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using System.Collections.Generic;
using Facebook;
using Facebook.Unity;
using Facebook.MiniJSON;
using UnityEngine.Networking;

public class ElneLio : MonoBehaviour
{
    [Serializable]
    public class FB_ID_PICTURE_NAME_ROOT
    {
        public FB_ID_PICTURE_NAME_FRIEND[] data;
    }
    /// <summary>
    /// Shape of the friends response that JsonUtility fills: friends.data holds the entries, and
    /// each entry nests its image URL two levels down as picture.data.url.
    /// </summary>
    [Serializable]
    public class FB_ID_PICTURE_NAME_FRIEND
    {
        public FB_ID_PICTURE_NAME_FRIEND_ROOT friends;
    }
    [Serializable]
    public class FB_ID_PICTURE_NAME_FRIEND_ROOT
    {
        public FB_ID_PICTURE_NAME[] data;
    }
    [Serializable]
    public class FB_ID_PICTURE_NAME
    {
        public string id;
        public FB_PICTURE_ROOT picture;
        public string name;

    }
    [Serializable]
    public class FB_PICTURE_ROOT
    {
        public FB_PICTURE data;

    }
    [Serializable]
    public class FB_PICTURE
    {
        public string is_silhouette;
        public string url;
    }

    /// <summary>
    /// Flattened copy of one friend in which picture holds only the image URL; this form goes into
    /// the dictionary, the inspector list and PlayerPrefs.
    /// </summary>
    [Serializable]
    public class FB_ID_PICTURE_NAME_EASY
    {
        public string name;
        public string id;
        public string picture;
    }
    /// <summary>
    /// Set to this instance in Start, giving other scripts a static handle to it.
    /// </summary>
    public static ElneLio mfb;

    public Text _result;
    /// <summary>
    /// Read permissions passed to FB.LogInWithReadPermissions by both login paths.
    /// </summary>
    public List<string> Permissions =new List<string> { "public_profile", "email", "user_friends" };
    public Rect DebugLoginButtonRect;
    public Button TestInEditor;
    public bool showdata = true;
    /// <summary>
    /// Static, so it outlives this instance; OnInitComplete and facebookLogout set it to "init",
    /// and OnGUI leaves status 1 only once it reads that value.
    /// </summary>
    public static string FacebookState = "notinit";
    /// <summary>
    /// When true, OnGUI runs the automatic init, login and fetch sequence; when false and
    /// TestInEditor is assigned, it only draws a manual Log in button.
    /// </summary>
    public bool autofriendlist = true;
    /// <summary>
    /// Progress code of the OnGUI sequence: 0 to 7 for steps, -1 to -4 for login failures, -11 to
    /// -14 for the friends query and -21 to -24 for the id query.
    /// </summary>
    public int status = 0;
    public string id = "no user";

    [SerializeField]
    public FB_ID_PICTURE_NAME_FRIEND jsonread;
    /// <summary>
    /// Keyed by friend id, so a repeated id overwrites the earlier entry instead of adding a
    /// duplicate.
    /// </summary>
    private Dictionary<string, FB_ID_PICTURE_NAME_EASY> _fbfriendlist = new Dictionary<string, FB_ID_PICTURE_NAME_EASY>();
    [SerializeField]
    public List<FB_ID_PICTURE_NAME_EASY> fbfriendlist;

    void Start()
    {
        mfb = this;
        if (showdata == false)
        {
            // Scales the great-grandparent of the result Text to zero, hiding the panel that holds
            // it while the Text still receives output.
            _result.transform.parent.transform.parent.transform.parent.gameObject.transform.localScale = Vector3.zero;
        }
    }

    void Update()
    {
    }

    /// <summary>
    /// Replaces the text; catching MissingReferenceException turns a write to a destroyed Text from
    /// a late callback into a logged warning.
    /// </summary>
    public void rewrite(Text t, string s)
    {
        try
        {
            t.text = s;
        }
        catch (MissingReferenceException e)
        {
            Debug.LogWarning(e.ToString());
        }
    }

    /// <summary>
    /// Appends to the existing text, so responses accumulate until rewrite or OnInitComplete
    /// replaces them.
    /// </summary>
    public void write(Text t, string s)
    {
        try
        {
            t.text = t.text + s;
        }
        catch (MissingReferenceException e)
        {
            Debug.LogWarning(e.ToString());
        }
    }

    /// <summary>
    /// OnGUI can run several times per frame, so each step moves status on right after its call,
    /// which keeps FB.Init and the API requests from repeating.
    /// </summary>
    public virtual void OnGUI(){

        if ( (TestInEditor!=null)&&(autofriendlist==false))
        {
            if (GUI.Button(DebugLoginButtonRect, "Log in"))
            {
                facebookLogin();
            }
            // In manual mode the IMGUI button takes over, and TestInEditor is shrunk to zero scale
            // on every call.
            TestInEditor.transform.localScale = Vector3.zero;
        }
        else
        {
        }
           
        if (autofriendlist == true)
        {
                if (status == 0)
                {
                    facebookInit();
                    status = 1;
                }
                // These are sequential ifs, so right after status 0 becomes 1 this check runs in
                // the same call; because FacebookState is static, an "init" left by an earlier
                // instance or by facebookLogout lets it pass at once.
                if (status == 1)
                {
                        if (FacebookState == "init")
                        {
                            // Status 2 holds while the login is pending; only HandleResult moves
                            // it on, to 3 on success.
                            status = 2;
                            if (FB.IsLoggedIn)
                            {
                                status = 3;
                            }
                            else
                            {
                                if (TestInEditor != null)
                                {
                                    facebookLogin();
                                }
                                else
                                {
                                    FB.LogInWithReadPermissions(Permissions, HandleResult);
                                }

                            }

                        }
                }
                if (status == 2)
                {
                }
                if (status == 3)
                {
                // Status 4 then waits for HandleResultFriend.
                FB.API("me?fields=friends.fields(id,picture,name)", HttpMethod.GET, HandleResultFriend);
                    status = 4;
                }
                   if (status == 5)
                    {
                    // Reached only after the friends query succeeded; status 6 waits for
                    // HandleResultMe.
                    FB.API("me?fields=id", HttpMethod.GET, HandleResultMe);
                    status = 6;
                    } 
        }

    }


    /// <summary>
    /// Callback for the id query: on success it parses the raw JSON with MiniJSON into a
    /// dictionary, keeps the "id" value in the id field and saves it under "FB_friend.id".
    /// </summary>
    public virtual void HandleResultMe(IResult result)
    {
        if (result == null)
        {
            rewrite(_result,"Null Response\r\n");
            status = -21;
            return;
        }

        // Some platforms return the empty string instead of null.
        if (!string.IsNullOrEmpty(result.Error))
        {
            write(_result, "Error Response:\r\n" + result.Error);
            status = -22;
        }
        else if (result.Cancelled)
        {
            write(_result, "Cancelled Response:\r\n" + result.RawResult);
            status = -23;
        }
        else if (!string.IsNullOrEmpty(result.RawResult))
        {
            write(_result, "Success Response:\r\n" + result.RawResult);
            
            write(_result,string.Format("OnInitCompleteCalled\r\n IsLoggedIn='{0}'\r\n IsInitialized='{1}'",FB.IsLoggedIn,FB.IsInitialized));

                // Status 7 ends the sequence, since OnGUI has no branch for it.
                status = 7;
            var dict = Json.Deserialize(result.RawResult) as Dictionary<string, object>;
            id = dict["id"] as string;
            PlayerPrefs.SetString("FB_friend.id", id);


        }
        else
        {
            write(_result, "\r\nEmpty Response\r\n");
            status = -24;
        }
        write(_result,"--Event callback");
    }

    /// <summary>
    /// Callback for the friends query: converts each entry to the flat form, merges the entries
    /// into the dictionary by id, then copies the dictionary into the inspector list and numbered
    /// PlayerPrefs keys.
    /// </summary>
    public virtual void HandleResultFriend(IResult result)
    {
        if (result == null)
        {
            rewrite(_result,"Null Response\r\n");
            status = -11;
            return;
        }

        // Some platforms return the empty string instead of null.
        if (!string.IsNullOrEmpty(result.Error))
        {
            write(_result, "Error Response:\r\n" + result.Error);
            status = -12;
        }
        else if (result.Cancelled)
        {
            write(_result, "Cancelled Response:\r\n" + result.RawResult);
            status = -13;
        }
        else if (!string.IsNullOrEmpty(result.RawResult))
        {
            write(_result, "Success Response:\r\n" + result.RawResult);
            write(_result, string.Format("OnInitCompleteCalled\r\n IsLoggedIn='{0}'\r\n IsInitialized='{1}'", FB.IsLoggedIn,FB.IsInitialized));
            
            // Set before parsing, so OnGUI requests the id on its next call even if the code below
            // throws.
            status = 5;
            // This local shadows the list field of the same name; the copy loop below reaches the
            // field as this.fbfriendlist.
            FB_ID_PICTURE_NAME_FRIEND fbfriendlist = JsonUtility.FromJson<FB_ID_PICTURE_NAME_FRIEND>(result.RawResult);
            jsonread = fbfriendlist;
            
            for (int i = 0; i < fbfriendlist.friends.data.Length; i++)
            {
				FB_ID_PICTURE_NAME_EASY friend = new FB_ID_PICTURE_NAME_EASY ();
				friend.id = fbfriendlist.friends.data [i].id;
				friend.name = fbfriendlist.friends.data [i].name;
				friend.picture = fbfriendlist.friends.data [i].picture.data.url;
				Debug.Log (friend.id  );
				Debug.Log (friend.name);
				Debug.Log (friend.picture);
				Debug.Log (_fbfriendlist);
				_fbfriendlist[friend.id] =friend;
            }

            // The count starts at 0 and is rewritten after each entry, so it equals the number of
            // indexed entries saved so far; for example, ids a, b, a give two entries saved as
            // indices 0 and 1 with a count of 2.
            int j = 0;
            PlayerPrefs.SetInt("FB_friend.count", j);
            foreach(string key in _fbfriendlist.Keys)
            {
                this.fbfriendlist.Add(_fbfriendlist[key]);

				PlayerPrefs.SetString("FB_friend.id." + j, _fbfriendlist[key].id);
				PlayerPrefs.SetString("FB_friend.name." + j, _fbfriendlist[key].name);
				PlayerPrefs.SetString("FB_friend.pic." + j, _fbfriendlist[key].picture);
                j++;
                PlayerPrefs.SetInt("FB_friend.count", j);
            }


        }
        else
        {
            write(_result, "\r\nEmpty Response\r\n");
            status = -14;
        }
        write(this._result,"--Event callback");
    }


    /// <summary>
    /// Login callback: success only sets status 3 and leaves the friends request to OnGUI, while
    /// each failure case sets its own negative status.
    /// </summary>
    public virtual void HandleResult(IResult result)
    {
        if (result == null)
        {
            rewrite(_result,"Null Response\r\n");
            status = -1;
            return;
        }


        // Some platforms return the empty string instead of null.
        if (!string.IsNullOrEmpty(result.Error))
        {
            write(_result,"Error Response:\r\n" + result.Error);
            status = -2;
        }
        else if (result.Cancelled)
        {
            write(_result,"Cancelled Response:\r\n" + result.RawResult);
            status = -3;
        }
        else if (!string.IsNullOrEmpty(result.RawResult))
        {
            status = 3;
        }
        else
        {
            write(_result,"\r\nEmpty Response\r\n");
            status= -4;
        }
        write(this._result,"--Event callback");
    }

    public virtual void facebookInit()
    {
        // OnInitComplete runs when initialisation finishes, and OnHideUnity runs when the SDK
        // reports the game being shown or hidden.
        FB.Init(this.OnInitComplete, this.OnHideUnity);
        rewrite(_result,"FB.Init() called with " + FB.AppId);
    }

    public virtual void facebookLogin()
    {
        FB.LogInWithReadPermissions(Permissions, HandleResult);
        write(_result, "\r\nLogInWithReadPermissions");
    }

    public virtual void facebookLogout()
    {
        FB.LogOut();
        // Kept as "init" rather than "notinit", so the status 1 check still passes after logout.
        FacebookState = "init";

    }



    public virtual void OnInitComplete()
    {

        // Overwrites the whole log, then sets FacebookState, which releases OnGUI from status 1.
        _result.text = string.Format("OnInitCompleteCalled\r\n IsLoggedIn='{0}'\r\n IsInitialized='{1}'", FB.IsLoggedIn, FB.IsInitialized);
        FacebookState = "init";

    }

    public virtual void OnHideUnity(bool isGameShown)
    {
        _result.text = "Success Response: OnHideUnity Called " + isGameShown + "\n";
    }
}
