/*
 * Adds two helpers to the base set: a fixed greeting string, and a read of the tagObj string held
 * on an object's Properties component.
 */
using UnityEngine;

public class EasyAccessG1 : EasyAccessBase {

    //test function
    public static string G1_HelloWorld()
    {
        return "Hello World";
    }

    //return tag from Properties component
    public static string G1_GetTag(GameObject target)
    {
        // GetComponent returns null when the target has no Properties, so the field access then
        // throws.
        return target.GetComponent<Properties>().tagObj;
    }

}
