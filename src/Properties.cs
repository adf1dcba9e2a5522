/*
 * MonoBehaviour that holds a single string, tagObj, which EasyAccessG1.G1_GetTag reads.
 */
using UnityEngine;

public class Properties : MonoBehaviour
{

    public string tagObj;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
