using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using ElreRex.Syntax;
using TorlevikUi;
using TorlevikUi.Sig;

namespace ElreRex
{
    /// <summary>
    /// Shared helpers of the editors: file dialogs texts, the keyword and SQL object caches kept
    /// beside the host's data file, and the host's user functions.
    /// </summary>
    public static class _Divers
    {
        public enum SyntaxEditorType
        {
            MsSql,
            Cs,
            Xbase
        }

        /// <summary>Keywords of the server, one a line in the keyword cache; null while there is none.</summary>
        public static List<string> SybaseKeywords;

        private static List<string> sqlObjectCache;

        /// <summary>The host's user functions; empty until the host fills it.</summary>
        public static DataTable UserFunctions = new DataTable();

        public static string GetFileFilter(SyntaxEditorType type)
        {
            string all = Iif("Tous les fichiers", "All files", "Alle bestanden") + " (*.*)|*.*";
            switch (type)
            {
                case SyntaxEditorType.MsSql: return "SQL (*.sql)|*.sql|" + all;
                case SyntaxEditorType.Cs: return "C# (*.cs)|*.cs|" + all;
                default: return "Xbase (*.prg)|*.prg|" + all;
            }
        }

        public static string GetFileTitle(SyntaxEditorType type)
        {
            switch (type)
            {
                case SyntaxEditorType.MsSql: return Iif("Script SQL", "SQL script", "SQL-script");
                case SyntaxEditorType.Cs: return Iif("Code C#", "C# code", "C#-code");
                default: return Iif("Programme Xbase", "Xbase program", "Xbase-programma");
            }
        }

        private static string Iif(string french, string english, string other)
        {
            return TorlevikUi._Divers.Iif_langue(Globals.Langue, french, english, other);
        }

        /// <summary>A cache file beside the host's data file, one word a line; null when there is none.</summary>
        private static List<string> ReadCache(string name)
        {
            if (string.IsNullOrEmpty(Globals.RepData)) return null;
            string file = Path.Combine(Path.GetDirectoryName(Path.GetFullPath(Globals.RepData)), name);
            return File.Exists(file) ? File.ReadAllLines(file).Select(l => l.Trim()).Where(l => l != "").ToList() : null;
        }

        public static void UpdateKeywordsFromCache()
        {
            SybaseKeywords = ReadCache("SybaseKeywords.txt");
        }

        /// <summary>Background work: the cached keywords become keywords of the parser given as argument.</summary>
        public static void HighlightSybaseKeywords(object sender, DoWorkEventArgs e)
        {
            ((Parser)e.Argument).Scheme.AddKeywords(SybaseKeywords);
        }

        /// <summary>Names of the database's objects, one a line in the object cache; null while there is none.</summary>
        public static List<string> SqlObjectCache
        {
            get { return sqlObjectCache ?? (sqlObjectCache = ReadCache("SqlObjects.txt")); }
        }

        /// <summary>Background work: the cached object names become types of the parser given as argument.</summary>
        public static void LoadSqlObjects(object sender, DoWorkEventArgs e)
        {
            ((Parser)e.Argument).Scheme.AddTypes(SqlObjectCache);
        }

        /// <summary>The ids offered when C# code is saved to the database: one per host module.</summary>
        public static List<TorlevikComboItem> GetObjectIds()
        {
            return Enum.GetNames(typeof(_SigEnum)).Where(n => n != default(_SigEnum).ToString()).Select(n => new TorlevikComboItem(n, n)).ToList();
        }
    }
}
