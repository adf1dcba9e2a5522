using UnityEngine;

/// <summary>
/// The talk screen of the Facebook sign-in: besides the NPC's entry it names the entries shown
/// while connecting and when the friend list is ready.
/// </summary>
public class DialogNPCReadFB : DialogNPCRead {
	public string ready = "fb_ready";
	public string connect = "fb_connect";
}
