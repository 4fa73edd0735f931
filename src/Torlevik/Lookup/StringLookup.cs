namespace Torlevik.Lookup
{
    /// <summary>
    /// The product's hidden string table. Its texts are not part of this source and are not decoded
    /// here: Get gives back its key as text, so the steps that need a hidden text (SQL, column names,
    /// markers) get the key in its place.
    /// </summary>
    internal static class StringLookup
    {
        internal static string Get(int key)
        {
            return key.ToString();
        }
    }
}
