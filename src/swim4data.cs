/*
 * Reads the top and bot Ferr2D paths, taking the highest vertex at x -9.6 and at x 9.6 on each,
 * and turns them into the gap sizes and height change that swim4code uses to match and align
 * segments.
 */
using UnityEngine;
public class swim4data : MonoBehaviour {
	private GameObject top;
	private GameObject bot;
	private Ferr2D_Path topcld;
	private Ferr2D_Path botcld;
	/// <summary>
	/// -10000 means not yet measured; the maximum searches start from it.
	/// </summary>
	public float left_height=-10000;
	public float right_height=-10000;
	public float delta_height=-10000;
	public float ingatesize=-10000;
	public float outgatesize=-10000;
	private void getdata()
	{
		top=transform.Find("top").gameObject;
		bot=transform.Find("bot").gameObject;
		topcld=top.GetComponent<Ferr2D_Path>();
		botcld=bot.GetComponent<Ferr2D_Path>();
		Debug.Log(topcld.pathVerts.Count);
		for(int a=0;a<topcld.pathVerts.Count;a++)
		{
			if(topcld.pathVerts[a].x==-9.6f)
			{
				if(topcld.pathVerts[a].y>outgatesize)
				{
					outgatesize=topcld.pathVerts[a].y;
				}
			}
		}
		for(int a=0;a<topcld.pathVerts.Count;a++)
		{
			if(topcld.pathVerts[a].x==9.6f)
			{
				if(topcld.pathVerts[a].y>ingatesize)
				{
					ingatesize=topcld.pathVerts[a].y;
				}
			}
		}

		for(int a=0;a<botcld.pathVerts.Count;a++)
		{
			if(botcld.pathVerts[a].x==9.6f)
			{
				if(botcld.pathVerts[a].y>right_height)
				{
					right_height=botcld.pathVerts[a].y;
				}
			}
		}
		for(int a=0;a<botcld.pathVerts.Count;a++)
		{
			if(botcld.pathVerts[a].x==-9.6f)
			{
				if(botcld.pathVerts[a].y>left_height)
				{
					left_height=botcld.pathVerts[a].y;
				}
			}
		}

		// With right_height 2 and a top value of 3, this gives 5.8; with left -1, delta_height is
		// 1.5. Vertices must sit exactly on those x values, or the value stays -10000.
		outgatesize=10.8f-right_height-outgatesize;
		ingatesize=10.8f-left_height-ingatesize;

		delta_height=(right_height-left_height)/2;
	}
	void Start () {
		ingatesize=-10000;
		outgatesize=-10000;
		left_height=-10000;
		right_height=-10000;
		getdata();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
