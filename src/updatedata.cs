/*
 * Builds the server request URLs from the static id. upload carries two escaped data strings,
 * uploadrate carries one duck rating, and download requests slots 01 to 07. The password parameter
 * in each is the MD5 hex of id followed by a fixed suffix, and every builder also stores its
 * result in url_update.
 */
using UnityEngine;
using EvteVan.Facebook;


public class updatedata: MonoBehaviour {

	/// <summary>
	/// Shared by all callers: LogInInterface sets it to the logged-in user and
	/// onlineselectfriendCtrl to a friend, so a URL is built for whoever set it last.
	/// </summary>
	public static string id = "12345";

	public static string url_update;

    public updatedata()
	{
        
    }
    
    public static string upload(string s01, string s02)
    {
        url_update = string.Format("https://api.duckgame.example/api/duck_life_space/user_update.php?username={0}&password={1}&data01={2}&data02={3}", id, MD5.Md5Sum(id + "SALT_PLACEHOLDER"), WWW.EscapeURL(s01), WWW.EscapeURL(s02));
        return url_update;
    }

    public static string uploadrate(string idx,float rate)
    {
		Debug.Log ("upload rate:" + idx);
        // The rating is turned into text by string concatenation before being escaped.
        url_update = string.Format("https://api.duckgame.example/api/duck_life_space/duck_update.php?username={0}&password={1}&duck_id={2}&duck_rating={3}", WWW.EscapeURL(id), MD5.Md5Sum(id + "SALT_PLACEHOLDER")
                , WWW.EscapeURL(idx), WWW.EscapeURL(string.Empty + rate));
        return url_update;
    }

	
	public static string download()
    {
        // The requested slot list is fixed at 01 to 07, matching data01 to data07 in
        // onlineselectfriendCtrl.MOSAVEDATA.
        url_update = string.Format("https://api.duckgame.example/api/duck_life_space/user_login.php?username={0}&password={1}&slots=01,02,03,04,05,06,07"
           , id, MD5.Md5Sum(id + "SALT_PLACEHOLDER"));
		
        return url_update;
    }

	
	

	// Update is called once per frame
	void Update () {
        
	}
}
