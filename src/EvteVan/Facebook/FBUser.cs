namespace EvteVan.Facebook
{
    /// <summary>
    /// One saved friend: Facebook id, name and picture URL.
    /// </summary>
    [System.Serializable]
    public class FBUser
    {
        public string id;
        public string name;
        public string picture;
    }
}
