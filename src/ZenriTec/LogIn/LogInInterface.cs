/*
 * Drives the login screen. It waits until ElneLio.mfb reports a user id, then uploads the local
 * player and duck data. Next it posts a rating for each occupied duck slot, downloads the stored
 * slots, and swaps the login button for the start button. Update starts this sequence only once,
 * guarded by haveid. The coroutine waitforSend runs the requests strictly one after another,
 * reusing the shared www field. OnClickLogIn hides both buttons while connecting, and a negative
 * status later brings the login button back.
 */
using UnityEngine;
using System.Collections;
using EvteVan.Facebook;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace ZenriTec.LogIn
{
    public class LogInInterface : MonoBehaviour
    {
        public FacebookControl fc = null;
        public FBUserContainer friendList;
        public static string backscene = null;
        public GameObject LogInButton, StartButton;
        public bool haveid = false;
        public static int duckratecounter;
        public WWW www;
        

        void Awake()
        {
            // Hidden in Awake so the start button stays off until the upload sequence finishes.
            StartButton.SetActive(false);
        }
        // Use this for initialization
        void Start()
        {
            // A FacebookControl must be on the main camera; fc is used again at the end of
            // waitforSend.
            fc = Camera.main.GetComponent<FacebookControl>();
            LogInButton.SetActive(true);

            Debug.Log(fc.facebookid);
        }

        // Update is called once per frame
        void Update()
        {

            // "no user" is the id value treated as not logged in. haveid makes this branch run
            // once, even though Update runs every frame.
            if (ElneLio.mfb.id != "no user" && haveid == false)
            {
                Debug.Log("Online.. Connected");
                // updatedata.id is static, so every URL built after this line is for the logged-in
                // user.
                updatedata.id = ElneLio.mfb.id;
				string str_json = PlayerData.ToJson ();
                Debug.Log(str_json);
                string duckjson = DuckSaveDataToJson.createJson();
                Debug.Log(duckjson);
                // Both JSON strings are URL-escaped into the query string of this one upload URL.
                string create_url = updatedata.upload(str_json, duckjson);
                
                www = new WWW(create_url);
                StartCoroutine(waitforSend());
                haveid = true;
            }
            // Checked every frame, independent of haveid, so a failed status restores the login
            // button at any point.
            if (ElneLio.mfb.status < 0)
            {
                LogInButton.SetActive(true);
                StartButton.SetActive(false);
            }
        }
        
        public System.Collections.IEnumerator waitforSend()
        {
            // Yielding a WWW suspends the coroutine until that request completes.
            yield return www;
            
            Debug.Log(www.text);
            
			// The player data is serialized and parsed back to get the typed slot list. The checks
			// below index entries 0 to 5, so ducklists must hold at least six entries.
			PlayerData.allduckstatus  allduck = JsonUtility.FromJson<PlayerData.allduckstatus> (PlayerData.ToJson());
            
            string url_ratemyduck = "??";
            // A duckindex of -1 marks an empty slot, which is skipped. The duck id sent is the
            // slot index plus one (slot 0 sends "1"), and the rating is status[7].
            if (allduck.ducklists[0].duckindex != -1)
            {
                url_ratemyduck = updatedata.uploadrate((0 + 1) + string.Empty, allduck.ducklists[0].status[7]);
                // The finished request is disposed before the shared field points at the next one.
                www.Dispose();
                www = new WWW(url_ratemyduck);
                yield return www;
                
            }
            if (allduck.ducklists[1].duckindex != -1)
            {
                url_ratemyduck = updatedata.uploadrate((1 + 1) + string.Empty, allduck.ducklists[1].status[7]);
                // This logs the response of the request before it: the data upload or an earlier
                // rating.
                Debug.Log(WWW.UnEscapeURL(www.text));
                www.Dispose();
                www = new WWW(url_ratemyduck);
                yield return www;
            }
            if (allduck.ducklists[2].duckindex != -1)
            {
                Debug.Log(WWW.UnEscapeURL(www.text));
                url_ratemyduck = updatedata.uploadrate((2 + 1) + string.Empty, allduck.ducklists[2].status[7]);
                www.Dispose();
                www = new WWW(url_ratemyduck);
                yield return www;
            }

            if (allduck.ducklists[3].duckindex != -1)
            {
                Debug.Log(WWW.UnEscapeURL(www.text));
                url_ratemyduck = updatedata.uploadrate((3 + 1) + string.Empty, allduck.ducklists[3].status[7]);
                www.Dispose();
                www = new WWW(url_ratemyduck);
                yield return www;
            }

            if (allduck.ducklists[4].duckindex != -1)
            {
                Debug.Log(WWW.UnEscapeURL(www.text));
                url_ratemyduck = updatedata.uploadrate((4 + 1) + string.Empty, allduck.ducklists[4].status[7]);
                www.Dispose();
                www = new WWW(url_ratemyduck);
                yield return www;
            }

            if (allduck.ducklists[5].duckindex != -1)
            {
                Debug.Log(WWW.UnEscapeURL(www.text));
                url_ratemyduck = updatedata.uploadrate((5 + 1) + string.Empty, allduck.ducklists[5].status[7]);
                www.Dispose();
                www = new WWW(url_ratemyduck);
                yield return www;
            }

            // The text logged here belongs to whichever request ran last, depending on which slots
            // were occupied.
            Debug.Log(WWW.UnEscapeURL(www.text));
            string url_update = updatedata.download();
            www.Dispose();
            www = new WWW(url_update);
            yield return www;

            Debug.Log(WWW.UnEscapeURL(www.text));
            

            // Runs only after every request has completed, so the friend data is read after the
            // server exchange.
            friendList = fc.GetFriendData();
           
			LogInButton.SetActive (false);
			StartButton.SetActive (true);
			GameObject.Find ("xmltext").GetComponent<Text> ().text = XMLStringTable.getLine (Camera.main.GetComponent<DialogNPCReadFB> ().ready, 0);
        }


        public void OnClickLogIn() 
        {
            // The status reset to 0 is what Update compares against below zero to show the login
            // button again.
            ElneLio.mfb.autofriendlist = true;
            ElneLio.mfb.status = 0;
            GameObject.Find ("xmltext").GetComponent<Text>().text = XMLStringTable.getLine (Camera.main.GetComponent<DialogNPCReadFB>().connect,0);
            // Both buttons stay hidden until waitforSend finishes or Update sees a negative
            // status.
            LogInButton.SetActive(false);
            StartButton.SetActive(false);
        }


    }
}
