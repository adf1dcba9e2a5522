using UnityEngine;
using System.Xml;

public class TestReadXml : MonoBehaviour
{
    private string npcName;//recieve data
    private string npcType;//
    private int maxData;//count member in xml
    private int showData;//show current data has read
    private string[] data = new string[40];//set max member

    // Use this for initialization
    void Start()
    {
        maxData = 0;
        showData = 0;
        npcName = "unset";
        npcName = "unset";
        data = null;
        // The relative path is resolved against the current working directory.
        XmlReader reader = XmlReader.Create("information.xml");//loa.ad file xml

        // Each npc element overwrites both fields, so only the last npc is kept. A missing
        // attribute gives null.
        while (reader.Read())
        {
            if (reader.IsStartElement("npc"))//check this xml has <npc></npc> or not
            {
                npcName = reader.GetAttribute("name"); //read attribute name of npc
                npcType = reader.GetAttribute("npcType");//read attribute type of npc
            }

        }
        reader.Close();



    }

    // Update is called once per frame
    void Update()
    {

    }
}
