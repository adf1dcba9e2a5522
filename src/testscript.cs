/*
 * Shows a static single-instance holder. create_ist must run before get_sington, or get_sington
 * returns null. Start creates the instance and calls xa. Because a is never assigned it stays 0,
 * so the log shows 1.
 */
using UnityEngine;

public class testscript : MonoBehaviour 
{
	public testscript()
    {
        
    }
	
	// Use this for initialization
	void Start () 
    {
        testscript.sington.create_ist();
        testscript.sington.get_sington().xa();
        
	}
	
	// Update is called once per frame
	void Update () {
	
	}
    
    public class sington
    {
        /// <summary>
        /// Each call to create_ist replaces this instance with a fresh one.
        /// </summary>
        private static testscript.sington sinton_ist;
        
        private int a;
        public int b;
        public int c;

        public sington()
        {
            
        }

        public static void create_ist()
        {
            sinton_ist = new testscript.sington();
        }

        public static testscript.sington get_sington()
        {
            return sinton_ist;
        }

        public void xa()
        {
            Debug.Log(a + 1);
        }
    }

}
