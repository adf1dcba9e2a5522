/*
 * Stores an array of FBUser records as XML in PlayerPrefs under "FBUsers". Save serializes the
 * whole container, replacing what was stored. Load rebuilds it, and gives back an empty array when
 * nothing has been saved yet.
 */
using UnityEngine;
using System.Xml.Serialization;
using System.IO;

namespace EvteVan.Facebook
{
    [System.Serializable]
    [XmlRoot("FBUserCollection")]
    public class FBUserContainer
    {
        [XmlArray("FBUsers")]
        [XmlArrayItem("FBUser")]
        public FBUser[] FBUsers;
        public void Save()
        {
            XmlSerializer serializer = new XmlSerializer(typeof(FBUserContainer));

            StringWriter stringWriter = new StringWriter();
            serializer.Serialize(stringWriter, this);

            // The full XML text is kept as one PlayerPrefs string, so every Save overwrites the
            // previous list.
            PlayerPrefs.SetString("FBUsers", stringWriter.ToString());

            Debug.Log(stringWriter.ToString());
            
        }

        public static FBUserContainer Load()
        {
            // A missing key reads as an empty string, so a first run gets a container with zero
            // users instead of a deserialization failure.
            if (PlayerPrefs.GetString("FBUsers") == "")
            {
                return new FBUserContainer { FBUsers = new FBUser[0] };
            }
            XmlSerializer serializer = new XmlSerializer(typeof(FBUserContainer));

            StringReader stringReader = new StringReader(PlayerPrefs.GetString("FBUsers"));

            return serializer.Deserialize(stringReader) as FBUserContainer;
        }
    }
}
