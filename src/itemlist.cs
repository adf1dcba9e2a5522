using UnityEngine;

/// <summary>
/// The rewards of a town race ("key1", "ticket2", or a coin amount). The chosen race's item list
/// is copied into items, which raceres pays out on a win.
/// </summary>
public class itemlist : MonoBehaviour {
	public string[] item;
	public static string[] items = new string[0];
}
