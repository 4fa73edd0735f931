/*
 * Edits one script in an MsSql, C# or Xbase syntax editor, with a collapsible lower panel that
 * shows SQL result tables in a grid or C# compile errors in a text box. The constructor picks the
 * lexer, the panel and the extra menus from the editor type; MsSql pages also get their own
 * connection and a list of pending temporary objects. A script is tied either to a disk file or to
 * a database object, and setting one of the two names clears the other. FileOpen and
 * LoadFromDatabase call ClosePage first, which resolves an open transaction, offers to save, then
 * removes temporaries and releases the C# edit lock. Saving C# to the database hashes, compiles
 * and stores the code, then RefreshCustomizer loads the new assembly into the running application.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using TorlevikCompiler;
using ElreRex;
using ElreRex.Editor;
using ElreRex.Syntax;
using ElreRex.Syntax.Lexer;
using ElreRex.Syntax.Parsers;
using TorlevikUi;
using TorlevikUi.Sig;
using TorlevikUi.GridPro;
using TorlevikUi._BaseClasses;
using TorlevikUi._Dialogs;
using System.ComponentModel;
using System.Data.SqlClient;
using TorlevikApi;
using System.Globalization;
using System.Reflection;
using SyntaxEditorType = ElreRex._Divers.SyntaxEditorType;

namespace Torlevik.Lookup
{
    /// <summary>
    /// Composant d'édition (control permettant de créer/editer du code)
    /// </summary>
    internal class PromptEditorPage : UserControl, IEditorPage
    {
        /// <summary>
        /// Liste des objets temporaires créés
        /// </summary>
        internal List<PendingUpdate> pendingUpdates;

        /// <summary>
        /// indique si des modifs ont eu lieu
        /// </summary>
        private bool modified;

        /// <summary>
        /// Type d'editeur
        /// </summary>
        private SyntaxEditorType syntaxType;
        /// <summary>
        /// Connection pour les objets temporaires
        /// </summary>
        internal TorlevikSqlConnection sqlConnection;
        /// <summary>
        /// Transaction pour les objets temporaires
        /// </summary>
        internal SqlTransaction transaction;

        /// <summary>
        /// Index de la table affichée dans les resultats de requetes
        /// </summary>
        internal int tableIndex;

        /// <summary>
        /// Menu pour passer à la table de résultats suivante
        /// </summary>
        private System.Windows.Forms.ToolStripMenuItem nextTableItem;
        /// <summary>
        /// Menu pour passer à la table de résultats précédente
        /// </summary>
        private System.Windows.Forms.ToolStripMenuItem previousTableItem;

        /// <summary>
        /// Indique si l'objet c# chargé est verrouillé pour modification
        /// </summary>
        private bool ownsLock;

        /// <summary>
        /// Container for designer components; Dispose releases it, and the editor and grid are
        /// created with it in InitializeComponent.
        /// </summary>
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// The upper panel holds the editor; HideSplitPanel and ShowSplitPanel collapse and expand
        /// the lower panel.
        /// </summary>
        private System.Windows.Forms.SplitContainer splitContainer;
        /// <summary>
        /// Every TextChanged on this editor sets the modified flag, including Text assignments made
        /// by code, so the loaders reset the flag after filling it.
        /// </summary>
        internal ElreRex.Editor.SyntaxEdit editor;
        /// <summary>
        /// Small image in the lower panel; clicking it collapses that panel.
        /// </summary>
        internal TorlevikUi._BaseClasses.SmallClose closeButton;
        /// <summary>
        /// Result grid used by MsSql pages; table navigation expects its DataSource to be a
        /// DataSet.
        /// </summary>
        internal TorlevikUi.GridPro.DataGridViewXPro dataGrid;
        /// <summary>
        /// Read-only text box that receives compiler messages when a C# save to the database fails
        /// to compile.
        /// </summary>
        internal System.Windows.Forms.TextBox errorBox;

        /// <summary>
        /// Nom du fichier contenant le code
        /// </summary>
        private string fileNameValue = "";

        /// <summary>
        /// Empreinte du code chargé de la base
        /// </summary>
        private string codeHash = "";

        /// <summary>
        /// Database object id of the loaded C# code; empty when the script comes from a file or is
        /// still unnamed.
        /// </summary>
        private string objectNameValue = "";

        /// <summary>
        /// Position précédente du splitter
        /// </summary>    
        private int previousSplitterDistance = -2;

        /// <summary>
        /// Constructeur à partir du type d'editeur à creer
        /// </summary>
        /// <param name="type"></param>
        public PromptEditorPage(SyntaxEditorType type)
        {
            syntaxType = type;
            InitializeComponent();
            // The panel starts collapsed; previousSplitterDistance is still -2 here, so
            // HideSplitPanel records no splitter position.
            HideSplitPanel();
            editor.AllowDrop = true;

            switch (type)
            {
                #region MSQL

                case SyntaxEditorType.MsSql:
                    // Only MsSql pages create this list; it stays null for the other types, and
                    // ReleaseTemporaryObjects uses that null to skip SQL cleanup and disposal of
                    // the connection.
                    pendingUpdates = new List<PendingUpdate>();
                    // Créer les connections necessaires à la creation d'objets temporaires liés à l'editeur
                    dataGrid.Dock = DockStyle.Fill;
                    dataGrid.Visible = true;

                    // Affecter un lexer
                    var sqlParser = new MSSQLParser();
                    // Clears the Inline flag with a bitwise and-not, keeping every other option
                    // bit.
                    sqlParser.Options &= ~SyntaxOptions.Inline;
                    editor.Lexer = sqlParser;
                    // The colour scheme comes from an embedded resource string and is loaded
                    // through the IImport interface of the lexer's scheme.
                    StringReader schemeReader = new StringReader(Resources2.ms_sql);
                    ((IImport)editor.Lexer.Scheme).LoadStream(schemeReader);

                    // Ouvrir une connection pour l'evaluation du code MS SQL
                    sqlConnection = new TorlevikSqlConnection(
                        Globals.RepData);
                    // A failed connection is reported with its LastError, and the constructor then
                    // carries on.
                    if (sqlConnection.Connection == null)
                        Dialogs.Stop(sqlConnection.LastError, FindForm());
                    // Runs on this page's own connection rather than on Globals.RepData.
                    Api.CreateSqlTmpParam(sqlConnection.Connection);
                    // Each item is inserted at index 0, so after the three inserts the grid's
                    // context menu begins with next, then previous, then the separator, ahead of
                    // the grid's own items.
                    nextTableItem = new System.Windows.Forms.ToolStripMenuItem(
                        TorlevikUi._Divers.Iif_langue(Globals.Langue, StringLookup.Get(96729), StringLookup.Get(96750), StringLookup.Get(96779)));
                    // TableNavigationItem_Click compares against this Name to tell the two items
                    // apart, since both share one handler.
                    nextTableItem.Name = StringLookup.Get(92356);
                    nextTableItem.Click += TableNavigationItem_Click;
                    previousTableItem = new System.Windows.Forms.ToolStripMenuItem(
                        TorlevikUi._Divers.Iif_langue(Globals.Langue, StringLookup.Get(96808), StringLookup.Get(96837), StringLookup.Get(96862)));
                    previousTableItem.Name = StringLookup.Get(96895);
                    previousTableItem.Click += TableNavigationItem_Click;
                    dataGrid.ContextMenuStripGrid.Items.Insert(0, new ToolStripSeparator());
                    dataGrid.ContextMenuStripGrid.Items.Insert(0,
                                                               previousTableItem);
                    dataGrid.ContextMenuStripGrid.Items.Insert(0,
                                                               nextTableItem);


                    // When the object cache exists, database objects are loaded on a background
                    // worker with the parser as its work argument, so the page opens without
                    // waiting for them.
                    if (ElreRex._Divers.SqlObjectCache != null)
                    {
                        BackgroundWorker bgw = new BackgroundWorker();
                        bgw.DoWork += ElreRex._Divers.LoadSqlObjects;
                        bgw.RunWorkerAsync(sqlParser);
                    }


                    break;

                #endregion

                #region C#

                case SyntaxEditorType.Cs:
                    // C# pages use the lower panel for compiler errors instead of the grid.
                    errorBox.Dock = DockStyle.Fill;
                    errorBox.Visible = true;

                    // Instancier un parser
                    var csParser = new CsParserEx();

                    csParser.RegisterAllAssemblies();
                    editor.Lexer = csParser;
                    using (
                        StringReader pageReader = new StringReader(
                            Resources2.CsEmptyPage))
                    {
                        // Assigning the template raises TextChanged and sets modified; ClosePage
                        // still closes without a prompt while neither a file nor an object name is
                        // set.
                        editor.Text = pageReader.ReadToEnd();
                    }

                    // A separator goes before the user-function submenu, which is added at the end
                    // of the editor's default menu.
                    editor.DefaultMenu.Items.Add(new ToolStripSeparator());

                    // Ajouter un menu detaillé des fonctions utilisateurs


                    var functionsMenu = new System.Windows.Forms.ToolStripMenuItem(
                        StringLookup.Get(96920));
                    functionsMenu.Name = StringLookup.Get(96965);


                    // One item per row of the user-function table: its text and Name come from one
                    // column and its Tag from another, and UserFunctionItem_Click builds the
                    // inserted call from both.
                    foreach (DataRow row in ElreRex._Divers.UserFunctions.Rows)
                    {
                        var functionItem =
                            new System.Windows.Forms.ToolStripMenuItem(row[
                                StringLookup.Get(25716)].ToString());
                        functionItem.Click += UserFunctionItem_Click;
                        functionItem.Name =
                            row[StringLookup.Get(25716)].ToString();
                        functionItem.Tag =
                            row[StringLookup.Get(40860)].ToString();
                        functionsMenu.DropDownItems.Add(functionItem);
                    }
                    editor.DefaultMenu.Items.Add(functionsMenu);

                    break;

                #endregion

                #region Xbase

                case SyntaxEditorType.Xbase:
                    // Xbase pages use the generic parser with a scheme from another embedded
                    // resource; they get no connection and no grid menu items.
                    editor.Lexer = new Parser();
                    StringReader xbaseReader = new StringReader(Resources2.torlevikxbase);
                    ((IImport)editor.Lexer.Scheme).LoadStream(
                            xbaseReader);

                    break;

                #endregion
            }
        }
    /// <summary>
    /// Nom explicite du fichier contenant le code
    /// </summary>
        private string CurrentFileName
        {
            get { return fileNameValue; }
            // A non-empty file name clears the object name, so at most one of the two is set; an
            // empty value leaves the object name alone.
            set
            {
                fileNameValue = value;
                // Writing an empty object name does not come back into this setter, so the two
                // setters cannot recurse.
                if (!string.IsNullOrEmpty(value))
                {
                    CurrentObjectName = "";
                }
            }
        }

        /// <summary>
        /// Oblige à implementer cette propriété issue de l'interface
        /// </summary>
        public string FileName
        {
            get { return CurrentFileName; }
            set
            {
                CurrentFileName = value;
            }
        }

        /// <summary>
        /// Code id de l'objet c# dans la base
        /// </summary>
        private string CurrentObjectName
        {
            get { return objectNameValue; }
            set
            {
                // Mirror of CurrentFileName: a non-empty object name clears the file name.
                objectNameValue = value;
                if (!string.IsNullOrEmpty(value))
                {
                    CurrentFileName = "";
                }
                // Before the page is placed in its form there is no Parent, so only the names
                // change.
                if (Parent == null) return;
                // The parent is cast to PromptEditorForm; deleting from the database is enabled
                // only while an object is loaded, and saving to file only while none is.
                var form = (PromptEditorForm)Parent;
                form.deleteFromDatabaseItem.Enabled =
                    !string.IsNullOrEmpty(value);
                form.saveFileItem.Enabled =
                    string.IsNullOrEmpty(value);
            }
        }


        /// <summary>
        /// Internal access that goes through the same setter, so the parent form's menu states
        /// follow.
        /// </summary>
        internal string ObjectName
        {
            get { return CurrentObjectName; }
            set
            {
                CurrentObjectName = value;
            }
        }




        /// <summary>
        /// Modif apportés ou non
        /// </summary>
        public bool Modif
        {
            get { return modified; }
            set
            {
                modified = value;
            }
        }

        /// <summary>
        /// Oblige à implementer cette propriété issue de l'interface
        /// </summary>
        public bool IsVisible
        {
            get { return Visible; }
            set
            {
                Visible = value;
            }
        }

        /// <summary>
        /// Type de scritp editer c#/ms sql/xbase
        /// </summary>
        public SyntaxEditorType Type
        {
            get { return syntaxType; }
            // Changing Type after construction only affects later branching; the lexer, panel and
            // menus built in the constructor stay as they were.
            set { syntaxType = value; }
        }

        /// <summary>
        /// Insère dans le texte l'appel de la fonction utilisateur choisie
        /// </summary>
        private void UserFunctionItem_Click(object sender, EventArgs e)
        {
            // The sender is an item built in the constructor, whose Name and Tag both come from
            // the user-function table.
            var functionItem = (System.Windows.Forms.ToolStripMenuItem)sender;

            // Inserer ici le texte
            // The call text is appended at the end of the document, not at the caret. Replacing
            // Text also raises TextChanged and marks the page modified.
            editor.Text =
                editor.Text + StringLookup.Get(92317) +
                functionItem.Name + StringLookup.Get(92338) + functionItem.Tag.ToString() + StringLookup.Get(92347);
        }

        /// <summary>
        /// Affiche le panneau des résultats/erreurs
        /// </summary>
        internal void ShowSplitPanel()
        {
            // previousSplitterDistance uses -2 for never shown, -1 for shown with a computed
            // default, and any other value for a stored position. Example: the first show with
            // Height 300 sets the splitter to 150 for MsSql or Xbase, or 240 for C# (300*4/5); the
            // next hide stores that distance, and later shows restore it.
            if (previousSplitterDistance > -1)
            {
                splitContainer.SplitterDistance = previousSplitterDistance;
            }
            else
            {
                // Marks that a default was computed, so the next HideSplitPanel stores the current
                // position.
                previousSplitterDistance = -1;
                // On ouvre rebabord la moitié de l'affichage que l'on a caché
                if (syntaxType == SyntaxEditorType.Cs)
                {
                    // C#
                    splitContainer.SplitterDistance = (Height * 4) / 5;
                }
                else
                {
                    // autre
                    splitContainer.SplitterDistance = Height / 2;
                }
            }
            // Both the collapsed flag and the panel's visibility are reset, undoing the two
            // settings made by HideSplitPanel.
            splitContainer.Panel2Collapsed = false;
            splitContainer.Panel2.Show();
        }

        /// <summary>
        /// Cache le panneau des résultats/erreurs
        /// </summary>
        internal void HideSplitPanel()
        {
            // A position is recorded only after the panel has been shown once; at construction the
            // value is -2, so the designer's distance of 150 is not kept.
            if (previousSplitterDistance >= -1)
            {
                previousSplitterDistance = splitContainer.SplitterDistance;
            }
            splitContainer.Panel2Collapsed = true;
            splitContainer.Panel2.Hide();
            // Clearing the data source also raises DataSourceChanged, which disables the next and
            // previous table items.
            dataGrid.DataSource = null;
        }

        /// <summary>
        /// Passe d'une table de résultats à l'autre
        /// </summary>
        private void TableNavigationItem_Click(object sender, EventArgs e)
        {
            // Results are read back from the grid as a DataSet; DataGrid_DataSourceChanged enables
            // these items only when the source is a DataSet with at least one table.
            var results = (DataSet)dataGrid.DataSource;
            var menuItem = (System.Windows.Forms.ToolStripMenuItem)sender;

            // The index wraps in both directions. Example with 3 tables: next from index 2 goes to
            // 0, and previous from index 0 goes to 2.
            if (menuItem.Name == StringLookup.Get(92356))
            {
                tableIndex++;
                if (tableIndex > results.Tables.Count - 1)
                {
                    tableIndex = 0;
                }
            }
            else
            {
                tableIndex--;
                if (tableIndex < 0)
                {
                    tableIndex = results.Tables.Count - 1;
                }
            }
            // Tables are switched through DataMember using the table's name, while the whole
            // DataSet stays bound as DataSource.
            dataGrid.DataMember =
                results.Tables[tableIndex].TableName;
            dataGrid.Refresh();
        }

        /// <summary>
        /// Fermer le code proprement
        /// </summary>
        public bool ClosePage()
        {
            // An open transaction has to be committed or rolled back first; cancelling that choice
            // cancels the close.
            if (transaction != null)
            {
                if (!ResolveTransaction())
                    return false;
            }


            // Nothing is asked when the page has neither a file nor an object name, or when the
            // text is unchanged; an unnamed script with typed text is closed without a prompt.
            if (((CurrentFileName == "" && CurrentObjectName == "") || !modified))
            {
                // pas de modifs en cours
                ReleaseTemporaryObjects();
                return true;
            }

            // Three buttons: 1 saves, 2 discards and 3 cancels the close. The message names the
            // object if there is one, and the file otherwise.
            int answer =
                Dialogs.Answer3Buttons(
                    (CurrentObjectName != "" ? CurrentObjectName : CurrentFileName) +
                    StringLookup.Get(8556) +
                    Api.Iif_langue(Globals.Langue, 9), Globals.Style,
                    Api.Iif_langue(Globals.Langue, 2),
                    Api.Iif_langue(Globals.Langue, 3),
                    Api.Iif_langue(Globals.Langue, 1));
            if (answer == 3)
            {
                return false;
            }



            if (answer == 1)
            {
                // sauver le fichier éventuel
                if (CurrentFileName != "")
                {
                    // il y a un nom de fichier ...
                    try
                    {
                        // If the write fails, a yes/no question follows; the result is its
                        // negation, so yes returns false and keeps the page open.
                        Api.StrToFile(editor.Text, CurrentFileName);
                    }
                    catch (Exception ex)
                    {
                        return
                            !Dialogs.AnswerYesNo(ex.Message +
                                                 StringLookup.Get(136) +
                                                 TorlevikUi._Divers.Iif_langue(Globals.Langue,
                                                                               StringLookup.Get(92381),
                                                                               StringLookup.Get(92396),
                                                                               StringLookup.Get(92433)));
                    }
                }
                else
                {
                    if (CurrentObjectName != "")
                    {
                        // c# chargé à partir d'une base 
                        string saved = SaveToDatabase();
                        // SaveToDatabase returns an empty string on every failure or cancellation,
                        // including a compile error, and any of these leads to the same yes/no
                        // question.
                        if (saved == "")
                        {
                            return
                                !Dialogs.AnswerYesNo(
                                    TorlevikUi._Divers.Iif_langue(Globals.Langue,
                                                                  StringLookup.Get(92381),
                                                                  StringLookup.Get(92396),
                                                                  StringLookup.Get(92433)));
                        }
                    }
                }
            }

            // Reached after a successful save or after the discard answer; temporaries and the C#
            // lock are released before the page reports that it can close.
            ReleaseTemporaryObjects();
            return true;
        }

        /// <summary>
        /// For MsSql pages, checks each pending temporary object that still has a name and, after
        /// two confirmations, removes it, then disposes the page's connection. For C# pages,
        /// releases the edit lock this page holds on the loaded object.
        /// </summary>
        private void ReleaseTemporaryObjects()
        {
            if (pendingUpdates != null)
            {
                // vidage des objets temporaires liés
                foreach (PendingUpdate pending in pendingUpdates)
                {
                    // A null or empty name marks an entry already handled, either removed here or
                    // cleared by ResolveTransaction after a rollback.
                    if (!string.IsNullOrEmpty(pending.Name))
                    {
                        string query =
                            StringLookup.Get(92456);
                        // The existence query has two variants, chosen by whether the name starts
                        // with a given prefix; both end with the same tail, and the name fills the
                        // String.Format placeholders.
                        if (!pending.Name.StartsWith(StringLookup.Get(1412)))
                        {
                            query +=
                                StringLookup.Get(92495);
                        }
                        else
                        {
                            query += StringLookup.Get(92558);
                        }

                        query +=
                            StringLookup.Get(92643);

                        using (var command = new SqlCommand(
                            String.Format(
                                query,
                                pending.Name), sqlConnection.Connection))
                        {
                            // Vérifier l'existence de l'objet temporaire
                            DataSet existing = Api.Zselect(sqlConnection.Connection, command);
                            // A null result skips the entry; otherwise the first cell of the first
                            // row is read as a boolean, and true means the object still exists.
                            if (existing != null)
                            {
                                if (Convert.ToBoolean(existing.Tables[0].Rows[0][0]))
                                {
                                    // Removal needs a yes/no answer and then an ok/cancel answer,
                                    // each showing the name wrapped in two copies of the same
                                    // lookup string; refusing either one leaves the object in
                                    // place.
                                    if (Dialogs.AnswerYesNo(
                                        string.Format(
                                            TorlevikUi._Divers.Iif_langue(
                                                Globals.Langue,
                                                StringLookup.Get(92762),
                                                StringLookup.Get(92887),
                                                StringLookup.Get(93004)),
                                            StringLookup.Get(45890) +
                                            pending.Name +
                                            StringLookup.Get(45890))))
                                    {
                                        if (Dialogs.AnswerOkCancel(
                                            string.Format(
                                                TorlevikUi._Divers.Iif_langue(
                                                    Globals.Langue,
                                                    StringLookup.Get(93129),
                                                    StringLookup.Get(93216),
                                                    StringLookup.Get(93309)),
                                                StringLookup.Get(45890) +
                                                pending.Name +
                                                StringLookup.Get(45890))))
                                        {
                                            // The same command and connection are reused, with new
                                            // text built from the name.
                                            command.CommandText =
                                                string.Format(
                                                    StringLookup.Get(93404),
                                                    pending.Name);
                                            if (Api.SqlExec(command))
                                            {
                                                // The name is cleared only when the statement
                                                // succeeds, so an object that could not be removed
                                                // keeps its name.
                                                pending.Name = null;
                                            }
                                        }
                                    }
                                }
                            }

                        }
                    }

                }
                // Disposed after the loop because the loop's commands run on this connection;
                // FileOpen opens a new one for MsSql pages when needed.
                sqlConnection.Dispose();
            }

            // Only C# pages that own a lock release one, which happens after LoadFromDatabase has
            // committed its lock transaction.
            if ((syntaxType == SyntaxEditorType.Cs && ownsLock))
            {
                using (SqlCommand unlockCommand = new SqlCommand(
                    StringLookup.Get(93437)))
                {
                    // The id is passed as Char with the same prefix LoadFromDatabase uses,
                    // together with the current session id, so the release refers to the same
                    // lock.
                    unlockCommand.Parameters.AddWithValue(StringLookup.Get(26445),
                                                          StringLookup.Get(93546) +
                                                          objectNameValue).SqlDbType =
                        SqlDbType.Char;

                    unlockCommand.Parameters.AddWithValue(StringLookup.Get(29668), Globals.CurrentSpId);

                    // Runs on Globals.RepData, because C# pages open no connection of their own.
                    Api.SqlExec(Globals.RepData, unlockCommand);
                }
            }
        }

        /// <summary>
        /// Met un flag comme quoi des modifs ont eu lieu
        /// </summary>
        private void Editor_TextChanged(object sender, EventArgs e)
        {
            modified = true;
        }

        /// <summary>
        /// Chargement d'un fichier
        /// </summary>
        public string FileOpen()
        {
            // Passing null makes the overload ask the user for a file.
            return FileOpen(null);
        }

        /// <summary>
        /// Chargement d'un fichier
        /// </summary>
        public string FileOpen(string fileName)
        {
            // ClosePage runs first: it may save, it may be cancelled (returning empty here), and
            // for MsSql pages it disposes the page's connection.
            if (!ClosePage())
            {
                return "";
            }
            // For C# pages under VirtualUI, standard dialogs are turned on only while the file
            // dialog is open and turned off again afterwards.
            if (Globals.VirtualUI != null)
                if (syntaxType == SyntaxEditorType.Cs)
                    Globals.VirtualUI.StdDialogs = true;
            // A name passed by the caller skips the dialog; an empty name from the dialog means
            // nothing was chosen.
            if (fileName == null)
                fileName = Dialogs.GetFile(ElreRex._Divers.GetFileFilter(
                                               syntaxType),
                                           ElreRex._Divers.GetFileTitle(syntaxType), Globals.RepData, false,
                                           Globals.Langue, Globals.TorlevikVersion, "");
            if (Globals.VirtualUI != null)
                if (syntaxType == SyntaxEditorType.Cs)
                    Globals.VirtualUI.StdDialogs = false;

            if (fileName != "")
            {
                editor.Text = Api.FileToStr(fileName);
                // Cleared after the Text assignment to undo the flag that TextChanged has just
                // set.
                modified = false;
                // A file opens editable, also after an object that another session held.
                editor.ReadOnly = false;
                // White is the editable look; LoadFromDatabase greys the editor for read-only
                // objects.
                editor.BackColor = Color.White;
                // Setting the file name clears any previous object name and updates the parent
                // form's menu items.
                CurrentFileName = fileName;
                modified = false;

                // Pour les sql on ouvre une connection
                if (syntaxType == SyntaxEditorType.MsSql)
                {
                    // A new connection is opened when the current one is missing, has no
                    // connection, or is not open; ClosePage's cleanup disposes it, so reopening a
                    // file on an MsSql page creates a new one.
                    if (sqlConnection == null || sqlConnection.Connection == null ||
                        sqlConnection.Connection.State != ConnectionState.Open)
                    {
                        sqlConnection =
                            new TorlevikSqlConnection(
                                Globals.RepData);
                        if (sqlConnection.Connection == null)
                            Dialogs.Stop(sqlConnection.LastError, FindForm());
                    }
                }

                return Api.JustStem(fileName);
            }
            else
            {
                // An empty return means nothing was opened.
                return "";
            }
        }

        /// <summary>
        /// Sauvegarde d'un fichier
        /// </summary>
        public string FileSave()
        {
            // A known file is written in place; otherwise a save dialog asks for a new name.
            if (CurrentFileName != "")
            {
                // il y a un nom de fichier ...
                try
                {
                    Api.StrToFile(editor.Text, CurrentFileName);
                }
                catch (Exception ex)
                {
                    // Write errors are shown and return empty, leaving modified unchanged.
                    Dialogs.Stop(ex.Message, FindForm());
                    return "";
                }
            }
            else
            {
                if (Globals.VirtualUI != null)
                    if (syntaxType == SyntaxEditorType.Cs)
                        Globals.VirtualUI.StdDialogs = true;
                // The dialog returns an empty name when nothing is chosen, and the write below is
                // then skipped.
                string newFileName = Dialogs.PutFile(

                    ElreRex._Divers.GetFileFilter(
                        syntaxType),

                    ElreRex._Divers.GetFileTitle(syntaxType),
                    Globals.RepData, "", Globals.Langue, Globals.TorlevikVersion, "");
                if (Globals.VirtualUI != null)
                    if (syntaxType == SyntaxEditorType.Cs)
                        Globals.VirtualUI.StdDialogs = false;
                if (newFileName != "")
                {
                    try
                    {
                        Api.StrToFile(editor.Text, newFileName);
                    }
                    catch (Exception ex)
                    {
                        Dialogs.Stop(ex.Message, FindForm());
                        return "";
                    }
                }

                // Assigning a file name also clears the object name, so from here on the script is
                // tracked as a file.
                CurrentFileName = newFileName;
            }
            modified = false;
            return (Api.JustStem(CurrentFileName));

        }

        /// <summary>
        /// Open from DB
        /// </summary>
        internal string LoadFromDatabase()
        {
            return LoadFromDatabase(null);
        }

        /// <summary>
        /// Open from DB
        /// </summary>
        internal string LoadFromDatabase(string objectName)
        {
            // ClosePage runs first, and for a C# page holding a lock it releases that lock before
            // the next object is read.
            if (!ClosePage())
            {
                return "";
            }
            // The object list is read from Globals.RepData; an empty list ends the load with a
            // message, and a null result returns empty.
            DataSet data = Api.Zselect(Globals.RepData, StringLookup.Get(93559));
            if (data != null)
            {
                if (data.Tables[0].Rows.Count == 0)
                {
                    Dialogs.Stop(Api.Iif_langue(Globals.Langue, 7), FindForm());
                    return "";
                }
                string name;
                if (objectName == null)
                {
                    name = Dialogs.AskList(TorlevikUi._Divers.Iif_langue(Globals.Langue, StringLookup.Get(15281), StringLookup.Get(15318), StringLookup.Get(15353)), "", Globals.Langue.ToString(), "", null, data.Tables[0], false, true);
                    if (string.IsNullOrEmpty(name))
                        return "";
                    name = name.TrimEnd();
                }
                else
                {
                    name = objectName;
                }

                // The read and the lock use a separate connection with its own transaction, so
                // committing or rolling back here leaves no other connection affected.
                using (var readConnection = new TorlevikSqlConnection(Globals.RepData, true))
                {
                    if (readConnection.Connection == null)
                        return "";
                    string sql = StringLookup.Get(93745);
                    // The same transaction covers the read and the lock, and the flag returned by
                    // the query decides whether it is committed or rolled back.
                    using (SqlTransaction lockTransaction = readConnection.Connection.BeginTransaction())
                    {
                        using (SqlCommand command = new System.Data.SqlClient.SqlCommand(sql,
                                                                                        readConnection.Connection, lockTransaction))
                        {

                            // The id is the name with a fixed prefix, typed as Char, and is passed
                            // with the session id from Globals.CurrentSpId, the same pair the
                            // unlock in ReleaseTemporaryObjects sends.
                            List<TorlevikApi.TorlevikSqlParam> parameters =
                                new List<TorlevikSqlParam>();
                            parameters.Add(
                                new TorlevikSqlParam(StringLookup.Get(26445),
                                                     StringLookup.Get(93546) + name, SqlDbType.Char));
                            parameters.Add(
                                new TorlevikSqlParam(StringLookup.Get(29668), Globals.CurrentSpId));
                            // When the page still owns a lock on its current object, a second
                            // statement is put before the query and a third parameter carries that
                            // object's prefixed id, so both go out in one batch.
                            if ((!string.IsNullOrEmpty(objectNameValue) && ownsLock))
                            {
                                sql = StringLookup.Get(94291) + sql;
                                command.CommandText = sql;
                                parameters.Add(
                                         new TorlevikSqlParam(StringLookup.Get(94429),
                                                              StringLookup.Get(93546) + objectNameValue, SqlDbType.Char));
                            }

                            // The result is expected to hold two tables: the first with the code
                            // and its hash, the second with a flag read as a boolean.
                            data = Api.Zselect(readConnection.Connection,
                                               command, parameters);
                            if (data == null)
                                return "";

                            // A true flag opens the object read-only: the lock transaction is
                            // rolled back, ownsLock is cleared and the editor is greyed (RGB 240,
                            // 240, 240). Otherwise the transaction is committed, the page owns the
                            // lock and the editor is editable.
                            if (Convert.ToBoolean(data.Tables[1].Rows[0][StringLookup.Get(94454)]))
                            {
                                // lecture seule
                                Api.SafeRollback(lockTransaction);
                                editor.ReadOnly = true;
                                ownsLock = false;
                                editor.BackColor = Color.FromArgb(240, 240, 240);
                            }
                            else
                            {
                                Api.SafeCommit(lockTransaction);
                                ownsLock = true;
                                editor.ReadOnly = false;
                                editor.BackColor = Color.White;
                            }
                        }
                    }
                }
                // The name is set before the text; the TextChanged raised by the text assignment
                // is undone when modified is reset below.
                ObjectName = name;
                editor.Text =
                    data.Tables[0].Rows[0][
                        StringLookup.Get(94479)].ToString();
                // The stored hash is kept so SaveToDatabase can skip compiling and saving while
                // the text still hashes to the same value.
                codeHash =
                    data.Tables[0].Rows[0][
                        StringLookup.Get(94488)].ToString();

                modified = false;
                // The returned caption is a fixed prefix followed by the object name, the same
                // form SaveToDatabase returns.
                return StringLookup.Get(45994) + name;
            }
            return "";
        }

        /// <summary>
        /// Sauvegarder dans la base 
        /// La compilation se fait éventuellement ici
        /// </summary>
        internal string SaveToDatabase()
        {
            return SaveToDatabase(null);
        }

        /// <summary>
        /// Works out the target id, requires a marker in the text, hashes the text and returns
        /// early if it is unchanged; otherwise compiles a copy with the marker replaced by a string
        /// ending in the hash, stores id, hash, text and assembly bytes, and reloads the
        /// customizer. Returns the caption on success and an empty string on any failure or
        /// cancellation. Passing a name saves under that id even when nothing changed.
        /// </summary>
        internal string SaveToDatabase(string objectName)
        {
            // Old errors are hidden before the new compile; the panel is shown again only if
            // compilation fails.
            HideSplitPanel();

            string targetName;
            string hash;
            if (objectName != null)
            {
                targetName = objectName;
            }
            else if (CurrentObjectName == "")
            {
                // demander le nom de l'objet
                string proposedId =
                    Api.StrExtract(
                        editor.Text,
                        StringLookup.Get(621),
                        StringLookup.Get(44704)).Replace(
                            StringLookup.Get(45061), "").Replace(
                                StringLookup.Get(25137), "").Trim();

                // The proposed id is taken from the text between two markers, with two strings
                // removed and spaces trimmed, and is preselected in the combo only when it matches
                // an existing id.
                List<TorlevikComboItem> items = ElreRex._Divers.GetObjectIds();
                bool found = false;
                foreach (TorlevikComboItem item in items)
                {
                    if (item.Id == proposedId)
                    {
                        found = true;
                        break;
                    }
                }
                DialogAskComboRet choice =
                    Dialogs.AskCombo(
                        TorlevikUi._Divers.Iif_langue(Globals.Langue, StringLookup.Get(15281), StringLookup.Get(15318), StringLookup.Get(15353)),
                        items, StringLookup.Get(94497), found ? proposedId : null);
                // A null choice means the user cancelled.
                if (choice == null)
                    return "";

                // A non-empty lookup result means an object with the chosen id already exists, and
                // overwriting it needs a yes answer.
                string existing =
                    xFunctions.xLookUpString(StringLookup.Get(94502), StringLookup.Get(13018), StringLookup.Get(93546) + choice.Id, StringLookup.Get(13018)).TrimEnd();
                if (existing != "")
                {
                    if (!Dialogs.AnswerYesNo(string.Format(
                        TorlevikUi._Divers.Iif_langue(Globals.Langue, StringLookup.Get(94523), StringLookup.Get(94600), StringLookup.Get(94691)),
                        choice.Id)))
                        return "";
                }
                targetName = choice.Id;
            }
            else
            {
                targetName = CurrentObjectName;
            }



            // mettre à jour aussi les parametres du commentaire
            if (!editor.Text.Contains(StringLookup.Get(94754)))
            {
                // Without the marker the save stops with a message; this marker is also what gets
                // replaced by the hash in the compiled source.
                Dialogs.Stop(
                    TorlevikUi._Divers.Iif_langue(Globals.Langue, StringLookup.Get(94801), StringLookup.Get(94838),
                                                  StringLookup.Get(94883)) + StringLookup.Get(94924),
                    FindForm());
                return "";
            }

            // The hash is the first 36 characters of Api.Xsha1 of the text, lower-cased; codeHash
            // holds a value of the same form from the load or the last save.
            hash =
                Api.Xsha1(editor.Text).Substring(0, 36).ToLower();
            // An explicit object name skips this check, so a save under a given id happens even
            // without changes.
            if ((hash == codeHash && objectName == null))
            {
                // Pas de modif
                return
                    StringLookup.Get(45994) + targetName;
            }

            // Only the copy handed to the compiler has the marker replaced; the stored text keeps
            // the marker, so the next save still finds it.
            string source = editor.Text.Replace(StringLookup.Get(94754),
                                                StringLookup.Get(94981) +
                                                hash);

            // Compiler le programme pour obtenir le binaire
            TorlevikCompilerResult result =
                TorlevikCompiler.TorlevikCompiler.CompileToBytes(source, "");
            // On compile errors the messages go to the error box and the panel opens; nothing is
            // written to the database.
            if (!result.IsOk)
            {
                errorBox.Text = result.MsgErrors;
                ShowSplitPanel();
                return "";
            } 
            

            // The statement text comes from a lookup and runs on Globals.RepData, not on the
            // page's connection.
            string saveSql = StringLookup.Get(95030);

            using (SqlCommand saveCommand = new System.Data.SqlClient.SqlCommand(saveSql))
            {
                // Four parameters are sent: the prefixed id, the hash, the editor text as it is,
                // and the assembly bytes from the compiler.
                saveCommand.Parameters.AddWithValue(StringLookup.Get(26445),
                                                        StringLookup.Get(93546) + targetName);
                saveCommand.Parameters.AddWithValue(StringLookup.Get(95496), hash);
                saveCommand.Parameters.AddWithValue(StringLookup.Get(95507),
                                                        editor.Text);
                saveCommand.Parameters.AddWithValue(StringLookup.Get(95518),
                                                        result.Assembly);

                // If the write fails, the name, the hash and the modified flag stay as they were.
                if (!Api.SqlExec(Globals.RepData, saveCommand))
                    return "";
            }

            // After a successful write the page tracks this object, so the next save goes to the
            // same id without asking.
            CurrentObjectName = targetName;
            codeHash = hash;
            modified = false;

            // Loads the new assembly into the running application; the type name built there also
            // ends with this hash.
            RefreshCustomizer(targetName, hash,
                              result.Assembly);
            return (StringLookup.Get(45994) + targetName);
        }


        /// <summary>
        /// Deletes the loaded database object after confirmation, clears its customizer and empties
        /// the page, then either renames the only tab or removes this page's tab after moving the
        /// selection.
        /// </summary>
        internal void DeleteFromDatabase()
        {
            // Pages that are not tied to a database object do nothing here.
            if (CurrentObjectName == "")
                return;
            if (
                !Dialogs.AnswerYesNo(TorlevikUi._Divers.Iif_langue(Globals.Langue, StringLookup.Get(95537), StringLookup.Get(95600),
                                                                   StringLookup.Get(95679))))
                return;

            // Deletes by the same prefixed id used for load and save.
            using (SqlCommand deleteCommand = new SqlCommand(StringLookup.Get(95760)))
            {
                deleteCommand.Parameters.AddWithValue(StringLookup.Get(26445),
                                                          StringLookup.Get(93546) + CurrentObjectName);
                if (Api.SqlExec(Globals.RepData, deleteCommand))
                {
                    // A null hash and null bytes make RefreshCustomizer clear the customizer
                    // instead of loading one.
                    RefreshCustomizer(CurrentObjectName, null, null);
                    CurrentObjectName = "";
                    editor.Text = "";
                    // The parent is cast to PromptEditorForm to reach its tabs.
                    var form = (PromptEditorForm)Parent;
                    // With a single tab, the tab is kept and only its text is reset.
                    if (form.tabStrip.Tabs.Count == 1)
                    {
                        form.currentTab.Text =
                            StringLookup.Get(42824);
                    }
                    else
                    {
                        
                        StyledTabItem removedTab =
                            form.currentTab;
                        // The previous tab is selected, or the next one if there is no previous
                        // tab, before the current tab is removed, so the form's current tab points
                        // to a tab that remains.
                        if (!form.tabStrip.SelectPreviousTab())
                        {
                            form.tabStrip.SelectNextTab();
                        }
                        form.currentTab =
                            (StyledTabItem)
                            form.tabStrip.SelectedTab;
                        // The new tab's context menu is made visible; the removed tab's menu is
                        // disposed and detached before the tab itself is disposed.
                        form.currentTab.ContextMenu.IsVisible = true;
                        removedTab.Visible = false;
                        form.tabStrip.Tabs.Remove(removedTab);
                        removedTab.ContextMenu.Dispose();
                        removedTab.ContextMenu = null;
                        removedTab.Dispose();

                    }
                }
            }
        }

        /// <summary>
        /// Applies a compiled assembly to the running application, or clears a customizer when
        /// assemblyBytes is null. The target depends on objectName: names with a given prefix and
        /// at least 6 characters map to a module, and a few fixed names map to other targets. Each
        /// type name is a per-target string followed by the hash, created with case ignored.
        /// </summary>
        private void RefreshCustomizer(string objectName, string hash,
                                       byte[] assemblyBytes)
        {
            // Mettre à jour la cible d'assemblages

            // Il est egal à null si le composant vient d'etre supprimé
            if (
                objectName.StartsWith(StringLookup.Get(95831)))
            {
                // Names with the prefix but fewer than 6 characters fall through to the fixed-name
                // checks below.
                if (objectName.Length >= 6)
                {
                    var module = default(_SigEnum);

                    try
                    {
                        // The module is the name from index 3 onward, upper-cased and parsed as
                        // _SigEnum; for example a 7-character name yields its last 4 characters in
                        // upper case. A parse failure is swallowed and leaves the default value.
                        module =
                            (_SigEnum)
                            Enum.Parse(typeof(_SigEnum),
                                       objectName.Substring(
                                           3,
                                           objectName.Length - 3)
                                             .ToUpper());
                    }
                    catch
                    {
                    }

                    // The default value is taken as no module, so unmatched names end here without
                    // an update.
                    if (module == default(_SigEnum))
                        return;

                    // The module's object is what UpdateCustomizer receives as the target.
                    var sig = _SigsStatic.SigByModule(module);

                    if (assemblyBytes != null)
                    {
                        // retrouver l'instance de customizer à l'aide de son nom
                        string typeName = objectName +
                                         StringLookup.Get(95838) +
                                         hash;
                       

                        // Creer l'instance du nouvel assembly compilé
                        try
                        {
                            // The assembly is loaded from the bytes and the type is created with
                            // ignoreCase true; CreateInstance gives null when no such type exists,
                            // and that null is passed on unchanged.
                            Assembly compiled = System.Reflection.Assembly.Load(assemblyBytes);
                            object customizer =
                                compiled.CreateInstance(typeName,
                                                        true);

                            // The third argument is the SHA-1 from Api.Xsha1 over two lookup
                            // strings, the database name and today's date formatted with the
                            // invariant culture, so it differs per database and per calendar day;
                            // every call in this method builds it the same way.
                            Globals.Main.UpdateCustomizer(sig, customizer,
                                                          TorlevikApi.Api.Xsha1(StringLookup.Get(95863) +
                                                                                Globals.DatabaseName +
                                                                                StringLookup.Get(28540) +
                                                                                DateTime.Today.ToString(
                                                                                    StringLookup.Get(95894),
                                                                                    DateTimeFormatInfo.
                                                                                        InvariantInfo)));
                        }
                        catch (Exception ex)
                        {
                            // Load or creation errors are shown, with the inner exception's
                            // message appended when there is one; no customizer is updated in that
                            // case.
                            Dialogs.Stop(
                                ex.Message + 
                                (ex.InnerException != null
                                     ? StringLookup.Get(136) + ex.InnerException.Message
                                     : ""), FindForm());
                        }

                        // Returns whether or not the load succeeded, so the fixed-name checks
                        // below are not reached.
                        return;
                    }
                    // A null assembly, as after a delete, clears the module's customizer.
                    Globals.Main.UpdateCustomizer(sig, null,
                                                  TorlevikApi.Api.Xsha1(StringLookup.Get(95863) +
                                                                        Globals.DatabaseName +
                                                                        StringLookup.Get(28540) +
                                                                        DateTime.Today.ToString(
                                                                            StringLookup.Get(95894),
                                                                            DateTimeFormatInfo.InvariantInfo)));
                    return;
                }
            }

            // For this name the target is the main window itself, passed as Globals.Main; the
            // other fixed names are passed as strings.
            if (objectName == StringLookup.Get(95911))
            {
                if (assemblyBytes != null)
                {
                    string typeName = StringLookup.Get(95920) +
                                      hash;
                    try
                    {
                        Assembly compiled = System.Reflection.Assembly.Load(assemblyBytes);
                        object customizer =
                            compiled.CreateInstance(typeName,
                                                    true);

                        Globals.Main.UpdateCustomizer(Globals.Main, customizer,
                                                      TorlevikApi.Api.Xsha1(StringLookup.Get(95863) +
                                                                            Globals.DatabaseName +
                                                                            StringLookup.Get(28540) +
                                                                            DateTime.Today.ToString(
                                                                                StringLookup.Get(95894),
                                                                                DateTimeFormatInfo.InvariantInfo)));
                    }
                    catch (Exception ex)
                    {
                        Dialogs.Stop(
                            ex.Message +
                            (ex.InnerException != null
                                 ? StringLookup.Get(136) + ex.InnerException.Message
                                 : ""), FindForm());
                    }
                }
                else
                {
                    Globals.Main.UpdateCustomizer(Globals.Main, null,
                                                  TorlevikApi.Api.Xsha1(StringLookup.Get(95863) +
                                                                        Globals.DatabaseName +
                                                                        StringLookup.Get(28540) +
                                                                        DateTime.Today.ToString(
                                                                            StringLookup.Get(95894),
                                                                            DateTimeFormatInfo.InvariantInfo)));
                    return;
                }
            }
            else if (objectName == StringLookup.Get(95953))
            {
                if (assemblyBytes != null)
                {
                    string typeName = StringLookup.Get(95966) +
                                      hash;
                    try
                    {
                        Assembly compiled = System.Reflection.Assembly.Load(assemblyBytes);
                        object customizer =
                            compiled.CreateInstance(typeName,
                                                    true);

                        // For this target and the ones below, the object name itself is the key
                        // handed to UpdateCustomizer.
                        Globals.Main.UpdateCustomizer(StringLookup.Get(95953),
                                                      customizer,
                                                      TorlevikApi.Api.Xsha1(StringLookup.Get(95863) +
                                                                            Globals.DatabaseName +
                                                                            StringLookup.Get(28540) +
                                                                            DateTime.Today.ToString(
                                                                                StringLookup.Get(95894),
                                                                                DateTimeFormatInfo.InvariantInfo)));
                    }
                    catch (Exception ex)
                    {
                        Dialogs.Stop(
                            ex.Message +
                            (ex.InnerException != null
                                 ? StringLookup.Get(136) + ex.InnerException.Message
                                 : ""), FindForm());
                    }
                }
                else
                {
                    // A null assembly clears the customizer registered under this name.
                    Globals.Main.UpdateCustomizer(StringLookup.Get(95953),
                                                  null,
                                                  TorlevikApi.Api.Xsha1(StringLookup.Get(95863) +
                                                                        Globals.DatabaseName +
                                                                        StringLookup.Get(28540) +
                                                                        DateTime.Today.ToString(
                                                                            StringLookup.Get(95894),
                                                                            DateTimeFormatInfo.InvariantInfo)));
                    return;
                }
            }
            else if (objectName == StringLookup.Get(96003))
            {
                if (assemblyBytes != null)
                {
                    string typeName = StringLookup.Get(96022) +
                        hash;
                    try
                    {
                        Assembly compiled = System.Reflection.Assembly.Load(assemblyBytes);
                        object customizer =
                            compiled.CreateInstance(typeName,
                                                    true);

                        Globals.Main.UpdateCustomizer(StringLookup.Get(96003),
                                                      customizer,
                                                      TorlevikApi.Api.Xsha1(StringLookup.Get(95863) +
                                                                            Globals.DatabaseName +
                                                                            StringLookup.Get(28540) +
                                                                            DateTime.Today.ToString(
                                                                                StringLookup.Get(95894),
                                                                                DateTimeFormatInfo.InvariantInfo)));
                    }
                    catch (Exception ex)
                    {
                        Dialogs.Stop(
                            ex.Message +
                            (ex.InnerException != null
                                 ? StringLookup.Get(136) + ex.InnerException.Message
                                 : ""), FindForm());
                    }
                }
                else
                {
                    Globals.Main.UpdateCustomizer(StringLookup.Get(96003),
                                                  null,
                                                  TorlevikApi.Api.Xsha1(StringLookup.Get(95863) +
                                                                        Globals.DatabaseName +
                                                                        StringLookup.Get(28540) +
                                                                        DateTime.Today.ToString(
                                                                            StringLookup.Get(95894),
                                                                            DateTimeFormatInfo.InvariantInfo)));
                    return;
                }
            }
            else if (objectName == StringLookup.Get(96065))
            {
                if (assemblyBytes != null)
                {
                    string typeName = StringLookup.Get(96084) +
                                      hash;
                    try
                    {
                        Assembly compiled = System.Reflection.Assembly.Load(assemblyBytes);
                        object customizer =
                            compiled.CreateInstance(typeName,
                                                    true);

                        Globals.Main.UpdateCustomizer(StringLookup.Get(96065),
                                                      customizer,
                                                      TorlevikApi.Api.Xsha1(StringLookup.Get(95863) +
                                                                            Globals.DatabaseName +
                                                                            StringLookup.Get(28540) +
                                                                            DateTime.Today.ToString(
                                                                                StringLookup.Get(95894),
                                                                                DateTimeFormatInfo.InvariantInfo)));
                    }
                    catch (Exception ex)
                    {
                        Dialogs.Stop(
                            ex.Message +
                            (ex.InnerException != null
                                 ? StringLookup.Get(136) + ex.InnerException.Message
                                 : ""), FindForm());
                    }
                }
                else
                {
                    Globals.Main.UpdateCustomizer(StringLookup.Get(96065),
                                                  null,
                                                  TorlevikApi.Api.Xsha1(StringLookup.Get(95863) +
                                                                        Globals.DatabaseName +
                                                                        StringLookup.Get(28540) +
                                                                        DateTime.Today.ToString(
                                                                            StringLookup.Get(95894),
                                                                            DateTimeFormatInfo.InvariantInfo)));
                    return;
                }
            }
            else if (objectName == StringLookup.Get(96127))
            {
                if (assemblyBytes != null)
                {
                    string typeName = StringLookup.Get(96134) +
                       hash;
                    try
                    {
                        Assembly compiled = System.Reflection.Assembly.Load(assemblyBytes);
                        object customizer =
                            compiled.CreateInstance(typeName,
                                                    true);

                        Globals.Main.UpdateCustomizer(StringLookup.Get(96127),
                                                      customizer,
                                                      TorlevikApi.Api.Xsha1(StringLookup.Get(95863) +
                                                                            Globals.DatabaseName +
                                                                            StringLookup.Get(28540) +
                                                                            DateTime.Today.ToString(
                                                                                StringLookup.Get(95894),
                                                                                DateTimeFormatInfo.InvariantInfo)));
                    }
                    catch (Exception ex)
                    {
                        Dialogs.Stop(
                            ex.Message +
                            (ex.InnerException != null
                                 ? StringLookup.Get(136) + ex.InnerException.Message
                                 : ""), FindForm());
                    }
                }
                else
                {
                    Globals.Main.UpdateCustomizer(StringLookup.Get(96127),
                                                  null,
                                                  TorlevikApi.Api.Xsha1(StringLookup.Get(95863) +
                                                                        Globals.DatabaseName +
                                                                        StringLookup.Get(28540) +
                                                                        DateTime.Today.ToString(
                                                                            StringLookup.Get(95894),
                                                                            DateTimeFormatInfo.InvariantInfo)));
                }
            }
        }

        /// <summary>
        /// Starts a transaction on the page's connection, which has to be open, so this applies to
        /// MsSql pages; ClosePage checks the transaction field to decide whether ResolveTransaction
        /// must run.
        /// </summary>
        internal void BeginTransaction()
        {
            transaction = sqlConnection.Connection.BeginTransaction();
        }

        /// <summary>
        /// Asks whether to commit, roll back or cancel. Returns false only on cancel; after a
        /// commit or rollback, including one that threw and was reported, the transaction is
        /// disposed, the field cleared and true returned.
        /// </summary>
        internal bool ResolveTransaction()
        {
            int answer =
                Dialogs.Answer3Buttons(
                    TorlevikUi._Divers.Iif_langue(Globals.Langue, StringLookup.Get(96165), StringLookup.Get(96256), StringLookup.Get(96317)),
                    Globals.Style,
                    StringLookup.Get(96388),
                    StringLookup.Get(96401),
                    Api.Iif_langue(Globals.Langue, 1));

            if (answer == 3)
            {
                return false;
            }

            if (answer == 1)
            {
                try
                {
                    transaction.Commit();
                    // After a commit, entries of this transaction lose their link but keep their
                    // names, so ReleaseTemporaryObjects still offers to remove them.
                    foreach (PendingUpdate pending in pendingUpdates)
                    {
                        if (pending.Transaction == transaction)
                        {
                            // Pour ne pas qu'il soit supprimé ulterieurement
                            pending.Transaction = null;
                        }
                    }
                }
                catch (Exception ex)
                {
                    Dialogs.Stop(StringLookup.Get(96418) +
                                 ex.Message, FindForm());
                }
            }
            else
            {
                try
                {
                    transaction.Rollback();
                    // After a rollback, entries of this transaction have their names cleared, so
                    // ReleaseTemporaryObjects skips them.
                    foreach (PendingUpdate pending in pendingUpdates)
                    {
                        if (pending.Transaction == transaction)
                        {
                            pending.Name = null;
                            // on vide pour ne pas essayer de supprimer les tables
                            pending.Transaction = null;
                        }
                    }
                }
                catch (Exception ex)
                {
                    Dialogs.Stop(StringLookup.Get(96437) +
                                 ex.Message, FindForm());
                }
            }
            transaction.Dispose();
            transaction = null;
            return true;
        }

        /// <summary>
        /// Cancels the failing grid data operation; because this handler is attached, the grid does
        /// not show its default error dialog.
        /// </summary>
        private void DataGrid_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            e.Cancel = true;
        }

        /// <summary>
        /// Changement de la source de données du GridPro
        /// on l'analyse pour activer ou désactiver les menus de navigation
        /// </summary>
        private void DataGrid_DataSourceChanged(object sender, EventArgs e)
        {
            // Both items start disabled and are enabled only for a DataSet with at least one
            // table; null, other sources and empty DataSets leave them off.
            nextTableItem.Enabled = false;
            previousTableItem.Enabled = false;

            if (dataGrid.DataSource == null) return;
            if (!(dataGrid.DataSource is DataSet)) return;
            var results = (DataSet)dataGrid.DataSource;
            if (results.Tables.Count <= 0) return;

            nextTableItem.Enabled = true;
            previousTableItem.Enabled = true;
        }

        /// <summary>
        /// Clic sur l'image pour cacher le panneau
        /// </summary>
        private void CloseButton_Click(object sender, EventArgs e)
        {
            HideSplitPanel();
        }

        /// <summary>
        /// At the start of drawing each unselected text run: in MsSql, a keyword equal to one
        /// lookup string gets DodgerBlue bold and two others get Blue bold; in C#, two trimmed
        /// texts get orange bold whatever their token.
        /// </summary>
        private void Editor_CustomDraw(object sender, CustomDrawEventArgs e)
        {
            if (e.DrawStage == CustomDrawStage.Begin)
            {
                if ((e.DrawState & DrawState.Text) != 0 &&
                  (e.DrawState & DrawState.Selection) == 0)
                {
                    // The draw style is one above the LexToken value, hence the minus one.
                    var token = (LexToken)(e.DrawInfo.Style - 1);

                    if (syntaxType == SyntaxEditorType.MsSql)
                    {
                        // This comparison is case-sensitive, while the next one upper-cases the
                        // text first.
                        if ((e.DrawInfo.Text == StringLookup.Get(96460)) &&
                            token == LexToken.Keyword)
                        {
                            e.Painter.TextColor = Color.DodgerBlue;
                            e.Painter.FontStyle = FontStyle.Bold;
                            // Returning here stops the later checks from restyling a run that
                            // already matched.
                            return;
                        }
                    }

                    if (syntaxType == SyntaxEditorType.MsSql)
                    {
                        if ((e.DrawInfo.Text.ToUpper() == StringLookup.Get(96465) ||
                             e.DrawInfo.Text.ToUpper() == StringLookup.Get(96480)) &&
                            token == LexToken.Keyword)
                        {
                            e.Painter.TextColor = Color.Blue;
                            e.Painter.FontStyle = FontStyle.Bold;
                            return;
                        }
                    }

                    if (syntaxType == SyntaxEditorType.Cs)
                    {
                        if ((e.DrawInfo.Text.Trim() == StringLookup.Get(1516) ||
                            e.DrawInfo.Text.Trim() == StringLookup.Get(89043)))
                        {
                            e.Painter.TextColor = Color.Orange;
                            e.Painter.FontStyle = FontStyle.Bold;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Only text drags are accepted, shown as a move; the constructor turns on AllowDrop for
        /// the editor.
        /// </summary>
        private void Editor_DragEnter(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.Text))
            {
                e.Effect = DragDropEffects.Move;
            }
            else
            {
                e.Effect = DragDropEffects.None;
            }
        }

        /// <summary>
        /// Make sure you dispose the editor properly 
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only the component container is released here; the connection and the lock are
            // handled by ClosePage.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out a horizontal split with the editor above and, below, the error box, close
        /// button and grid; the constructor shows only one of the error box and the grid, depending
        /// on type. The editor's and the grid's events are wired here, before the constructor
        /// assigns any text.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();

            var resources = new System.ComponentModel.ComponentResourceManager(typeof (PromptEditorPage));
            var headerCellStyle = new System.Windows.Forms.DataGridViewCellStyle();
            var defaultCellStyle = new System.Windows.Forms.DataGridViewCellStyle();
            splitContainer = new System.Windows.Forms.SplitContainer();
            editor = new ElreRex.Editor.SyntaxEdit(components);
            errorBox = new System.Windows.Forms.TextBox();
            closeButton = new TorlevikUi._BaseClasses.SmallClose();
            dataGrid = new TorlevikUi.GridPro.DataGridViewXPro(components);
            splitContainer.Panel1.SuspendLayout();
            splitContainer.Panel2.SuspendLayout();
            splitContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(closeButton)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(dataGrid)).BeginInit();
            SuspendLayout();
            
            
            splitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            splitContainer.Location = new System.Drawing.Point(0, 0);
            splitContainer.Name = "splitContainer1";
            splitContainer.Orientation = System.Windows.Forms.Orientation.Horizontal;
            
            splitContainer.Panel1.Controls.Add(editor);
            
            splitContainer.Panel2.Controls.Add(errorBox);
            splitContainer.Panel2.Controls.Add(closeButton);
            splitContainer.Panel2.Controls.Add(dataGrid);
            splitContainer.Size = new System.Drawing.Size(371, 301);
            splitContainer.SplitterDistance = 150;
            splitContainer.TabIndex = 3;


            editor.BackColor = System.Drawing.Color.White;
            editor.Cursor = System.Windows.Forms.Cursors.IBeam;
            editor.Dock = System.Windows.Forms.DockStyle.Fill;
            editor.Font = new System.Drawing.Font("Courier New", 10F);
            editor.Location = new System.Drawing.Point(0, 0);
            editor.Name = "editor";
            editor.Size = new System.Drawing.Size(371, 150);
            editor.TabIndex = 1;
            editor.Text = "";
            editor.CustomDraw += Editor_CustomDraw;
            editor.TextChanged += Editor_TextChanged;
            editor.DragEnter += Editor_DragEnter;

            errorBox.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)) | ((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right));
            errorBox.Location = new System.Drawing.Point(185, 26);
            errorBox.Multiline = true;
            errorBox.Name = "errorBox";
            errorBox.ReadOnly = true;
            errorBox.Size = new System.Drawing.Size(142, 83);
            errorBox.TabIndex = 5;
            errorBox.TabStop = false;
            errorBox.Visible = false;
            
            closeButton.BackColor = System.Drawing.Color.Transparent;
            closeButton.Image = ((System.Drawing.Image)(resources.GetObject("c69a43f40a47ade7da6017881f364e591")));
            closeButton.Location = new System.Drawing.Point(10, 4);
            closeButton.Name = "closeButton";
            closeButton.Size = new System.Drawing.Size(16, 16);
            closeButton.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            closeButton.TabIndex = 0;
            closeButton.TabStop = false;
            closeButton.Click += CloseButton_Click;
            
            dataGrid.AllowUserToAddRows = false;
            dataGrid.AllowUserToDeleteRows = false;
            dataGrid.AllowUserToOrderColumns = true;
            dataGrid.AutoEnterPressedIgnoredColumns = null;
            dataGrid.BackgroundColor = System.Drawing.Color.White;
            headerCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            headerCellStyle.BackColor = System.Drawing.SystemColors.Control;
            headerCellStyle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            headerCellStyle.ForeColor = System.Drawing.SystemColors.WindowText;
            headerCellStyle.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            headerCellStyle.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            headerCellStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            dataGrid.ColumnHeadersDefaultCellStyle = headerCellStyle;
            dataGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGrid.ColumnWhereEnterSimulatesClick = null;
            defaultCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            defaultCellStyle.BackColor = System.Drawing.SystemColors.Window;
            defaultCellStyle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            defaultCellStyle.ForeColor = System.Drawing.SystemColors.ControlText;
            defaultCellStyle.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            defaultCellStyle.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            defaultCellStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            dataGrid.DefaultCellStyle = defaultCellStyle;
            dataGrid.GridColor = System.Drawing.Color.FromArgb(208, 215, 229);
            dataGrid.Location = new System.Drawing.Point(0, 0);
            dataGrid.MultiSelect = false;
            dataGrid.Name = "dataGrid";
            dataGrid.NoColumnsClear = true;
            dataGrid.PrefUserName = null;
            dataGrid.ReadOnly = true;
            dataGrid.Size = new System.Drawing.Size(143, 147);
            dataGrid.TabIndex = 3;
            dataGrid.Visible = false;
            dataGrid.DataSourceChanged += DataGrid_DataSourceChanged;
            dataGrid.DataError += DataGrid_DataError;
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(splitContainer);
            Name = "PromptEditorPage";
            Size = new System.Drawing.Size(371, 301);
            splitContainer.Panel1.ResumeLayout(false);
            splitContainer.Panel2.ResumeLayout(false);
            splitContainer.Panel2.PerformLayout();
            splitContainer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(closeButton)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(dataGrid)).EndInit();
            ResumeLayout(false);

        }

        /// <summary>
        /// For this page, close-all only brings it to the front; it neither closes it nor calls
        /// ClosePage.
        /// </summary>
        void IEditorPage.CloseAll()
        {
            BringToFront();
        }

        /// <summary>
        /// A temporary database object created through this page, together with the transaction it
        /// was created in.
        /// </summary>
        internal class PendingUpdate
        {
            /// <summary>
            /// A null or empty name means there is nothing left to remove.
            /// </summary>
            internal string Name;

            /// <summary>
            /// Set to null once ResolveTransaction commits or rolls back the transaction.
            /// </summary>
            internal SqlTransaction Transaction;
            internal PendingUpdate(
                string name,
                SqlTransaction transaction)
            {
                Name = name;
                Transaction = transaction;
            }
        }
    }
}
