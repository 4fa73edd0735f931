using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ElreRex.Common;
using ElreRex.Editor;
using static TorlevikUi._Divers;
using TorlevikUi.Interfaces;
using Microsoft.Win32;

namespace Torlevik.Lookup
{    
    /// <summary>
    /// Interface ElreRex
    /// </summary>
    internal interface IEditorPage: System.IDisposable
    {
        /// <summary>
        /// Fichier
        /// </summary>
        string FileName { get; set; }

        /// <summary>
        /// Si fichier modifié
        /// </summary>
        bool Modif { get; set; }

        /// <summary>
        /// Type du compilateur
        /// </summary>
        ElreRex._Divers.SyntaxEditorType Type { get; set; }

        /// <summary>
        /// Si visible
        /// </summary>
        bool IsVisible { get; set; }

        /// <summary>
        /// Dock
        /// </summary>
        DockStyle Dock { get; set; }

        /// <summary>
        /// Ouvrir un fichier
        /// </summary>        
        string FileOpen();

        /// <summary>
        /// Ouvrir un fichier
        /// </summary>        
        string FileOpen(string fileName);

        /// <summary>
        /// Enregistre un fichier
        /// </summary>        
        string FileSave();

        /// <summary>
        /// Ferme une page
        /// </summary>
        bool ClosePage();

        /// <summary>
        /// This closes every open page. Unlike ClosePage it returns no flag, so the caller gets no
        /// per-page outcome.
        /// </summary>
        void CloseAll();
    }

    /// <summary>
    /// These tables map token text to integer codes, one table per token category. They are static
    /// fields with no initialiser here, so each stays null until something assigns it. Every reader
    /// must therefore run after that assignment.
    /// </summary>
    internal class LookupTables
    {
        internal static Dictionary<string, int> KeywordCodes;

        internal static Dictionary<string, int> OperatorCodes;

        internal static Dictionary<string, int> TypeCodes;

        internal static Dictionary<string, int> SymbolCodes;

        internal static Dictionary<string, int> CommentCodes;

        internal static Dictionary<string, int> LiteralCodes;
    }
}
