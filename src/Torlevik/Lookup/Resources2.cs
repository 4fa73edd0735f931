using System.IO;

namespace Torlevik.Lookup
{
    /// <summary>
    /// Texts shipped with the editor: the colour schemes and the empty C# page (Schemes/*.txt).
    /// </summary>
    internal static class Resources2
    {
        internal static string ms_sql { get { return Read("ms_sql"); } }

        internal static string torlevikxbase { get { return Read("torlevikxbase"); } }

        internal static string CsEmptyPage { get { return Read("CsEmptyPage"); } }

        private static string Read(string name)
        {
            using (var stream = typeof(Resources2).Assembly.GetManifestResourceStream("Torlevik.Lookup.Schemes." + name + ".txt"))
            using (var reader = new StreamReader(stream))
                return reader.ReadToEnd();
        }
    }

    /// <summary>
    /// Interface texts in French, English and the third language.
    /// </summary>
    internal static class Mlangue
    {
        internal const string Inpout_editor_creation = "Création de l'éditeur...\r\nVeuillez patienter...";
        internal const string Inpout_editor_creation_en = "Creating the editor...\r\nPlease wait...";
        internal const string Inpout_editor_creation_de = "Editor wird erstellt...\r\nBitte warten...";
    }
}
