using System.IO;

namespace CalriVia
{
    /// <summary>
    /// The SQL shipped with the plug-in (Sql/*.sql): the delivery list's table and its select, and
    /// the schema of the jobs tables.
    /// </summary>
    public static class Resources
    {
        public static string CreateTable_44 { get { return Read("CreateTable_44"); } }

        public static string Select_44 { get { return Read("Select_44"); } }

        public static string JobsSchema { get { return Read("Jobs"); } }

        private static string Read(string name)
        {
            using (var stream = typeof(Resources).Assembly.GetManifestResourceStream("CalriVia.Sql." + name + ".sql"))
            using (var reader = new StreamReader(stream))
                return reader.ReadToEnd();
        }
    }
}
