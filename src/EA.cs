using UnityEngine;

//access to easy access function
public class EA : EasyAccessG1 {
	
}
