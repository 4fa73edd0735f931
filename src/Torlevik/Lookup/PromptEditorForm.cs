/*
 * Hosts a tab strip of code editor pages. Each page is a control docked below the strip and tied
 * to its tab through AttachedControl, and the menu commands act on currentTab. currentTab changes
 * only in the SelectedTabChanged handler, which also moves the context-menu flag and re-enables
 * the commands, so the menus follow the selected page's type. Closing a page asks the page first,
 * moves the selection away, then removes and disposes the tab, the page and the menu. Closing the
 * form closes pages one by one and stops at the first refusal.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using TorlevikApi;
using TorlevikUi;
using SyntaxEditorType = ElreRex._Divers.SyntaxEditorType;

namespace Torlevik.Lookup
{
    /// <summary>
    /// A tab of the code editor; its context menu opens only while it is the current tab.
    /// </summary>
    internal class StyledTabItem : TabItem
    {
        internal class TabContextMenu : ContextMenuStrip
        {
            /// <summary>
            /// True only while its tab is current; TabStrip_MouseUp shows the menu only when this
            /// is set.
            /// </summary>
            internal bool IsVisible;
        }

        internal TabContextMenu ContextMenu = new TabContextMenu();

        internal PromptEditorPage Page
        {
            // Holds for tabs made by AddPage, which always attaches a PromptEditorPage.
            get { return (PromptEditorPage)AttachedControl; }
        }
    }

    /// <summary>
    /// The code editor window: one page per script (SQL, C# or Xbase) in a tab strip, and the
    /// commands that run the current page's operations.
    /// </summary>
    internal class PromptEditorForm : TorlevikUi._BaseClasses.BaseForm
    {
        internal TabStrip tabStrip;
        internal StyledTabItem currentTab;
        internal ToolStripMenuItem saveFileItem;
        internal ToolStripMenuItem deleteFromDatabaseItem;
        private ToolStripMenuItem databaseMenu;
        private ToolStripMenuItem sqlMenu;
        /// <summary>
        /// Open, Save and Close page, enabled only while there is a current tab.
        /// </summary>
        private ToolStripItem[] pageItems;

        public PromptEditorForm()
            : base("PromptEditorForm")
        {
            Text = Iif("Editeur de code", "Code editor", "Code-editor");
            Size = new System.Drawing.Size(800, 600);
            tabStrip = new TabStrip { Dock = DockStyle.Top };
            tabStrip.SelectedTabChanged += TabStrip_SelectedTabChanged;
            tabStrip.MouseUp += TabStrip_MouseUp;

            var menu = new MenuStrip { Dock = DockStyle.Top };
            var fileMenu = new ToolStripMenuItem(Iif("&Fichier", "&File", "&Bestand"));
            fileMenu.DropDownItems.Add(Iif("Nouveau SQL", "New SQL", "Nieuw SQL"), null, (s, e) => AddPage(SyntaxEditorType.MsSql));
            fileMenu.DropDownItems.Add(Iif("Nouveau C#", "New C#", "Nieuw C#"), null, (s, e) => AddPage(SyntaxEditorType.Cs));
            fileMenu.DropDownItems.Add(Iif("Nouveau Xbase", "New Xbase", "Nieuw Xbase"), null, (s, e) => AddPage(SyntaxEditorType.Xbase));
            saveFileItem = new ToolStripMenuItem(Iif("&Enregistrer", "&Save", "&Opslaan"), null, (s, e) => SetTitle(currentTab.Page.FileSave()));
            pageItems = new ToolStripItem[]
            {
                new ToolStripMenuItem(Iif("&Ouvrir...", "&Open...", "&Openen..."), null, (s, e) => SetTitle(currentTab.Page.FileOpen())),
                saveFileItem,
                new ToolStripMenuItem(Iif("Fermer la page", "Close page", "Pagina sluiten"), null, (s, e) => ClosePage(currentTab))
            };
            fileMenu.DropDownItems.AddRange(pageItems);

            databaseMenu = new ToolStripMenuItem(Iif("&Base", "&Database", "&Database"));
            databaseMenu.DropDownItems.Add(Iif("Charger...", "Load...", "Laden..."), null, (s, e) => SetTitle(currentTab.Page.LoadFromDatabase()));
            databaseMenu.DropDownItems.Add(Iif("Enregistrer dans la base", "Save to database", "Opslaan in database"), null, (s, e) => SetTitle(currentTab.Page.SaveToDatabase()));
            // Starts disabled; EnableCommands turns it on only for a page that has an ObjectName.
            deleteFromDatabaseItem = new ToolStripMenuItem(Iif("Supprimer de la base", "Delete from database", "Verwijderen uit database"), null, (s, e) => currentTab.Page.DeleteFromDatabase()) { Enabled = false };
            databaseMenu.DropDownItems.Add(deleteFromDatabaseItem);

            sqlMenu = new ToolStripMenuItem("&SQL");
            sqlMenu.DropDownItems.Add(Iif("Exécuter", "Run", "Uitvoeren"), null, (s, e) => RunSql(currentTab.Page));
            sqlMenu.DropDownItems.Add(Iif("Commencer une transaction", "Begin transaction", "Transactie starten"), null, (s, e) =>
            {
                // without a connection, the page says so as Run does
                if (currentTab.Page.sqlConnection.Connection == null) Dialogs.Stop(currentTab.Page.sqlConnection.LastError);
                else currentTab.Page.BeginTransaction();
            });
            menu.Items.AddRange(new ToolStripItem[] { fileMenu, databaseMenu, sqlMenu });

            Controls.Add(tabStrip);
            // Added after the strip, the menu docks first and sits above it; pages brought to
            // front later fill the space below both.
            Controls.Add(menu);
            MainMenuStrip = menu;
            // With no tab yet, this disables the page items and both the database and SQL menus.
            EnableCommands();
            FormClosing += PromptEditorForm_FormClosing;
        }

        private static string Iif(string french, string english, string other)
        {
            return _Divers.Iif_langue(Globals.Langue, french, english, other);
        }

        internal PromptEditorPage AddPage(SyntaxEditorType type)
        {
            var page = new PromptEditorPage(type) { Dock = DockStyle.Fill };
            Controls.Add(page);
            // Moves the new page to the front of the stacked Fill pages and docks it last, so it
            // fills what the strip and menu leave.
            page.BringToFront();
            var tab = new StyledTabItem { Text = Iif("Sans titre", "Untitled", "Naamloos"), AttachedControl = page };
            // The lambda captures this tab, so the item closes the tab it belongs to, not
            // whichever tab is current.
            tab.ContextMenu.Items.Add(Iif("Fermer", "Close", "Sluiten"), null, (s, e) => ClosePage(tab));
            tabStrip.Tabs.Add(tab);
            tabStrip.SelectedTab = tab;
            return page;
        }

        /// <summary>Closes a page when it agrees; another page becomes current.</summary>
        internal bool ClosePage(StyledTabItem tab)
        {
            // A null tab, or a page that refuses to close, leaves everything as it was.
            if (tab == null || !tab.Page.ClosePage()) return false;
            // The selection moves before removal, so the handler sets currentTab to a neighbour:
            // the previous tab if there is one, else the next.
            if (!tabStrip.SelectPreviousTab()) tabStrip.SelectNextTab();
            tabStrip.Tabs.Remove(tab);
            Controls.Remove(tab.Page);
            tab.Page.Dispose();
            tab.ContextMenu.Dispose();
            tab.Dispose();
            // The closing loop in PromptEditorForm_FormClosing ends only when currentTab becomes
            // null, after the last tab goes.
            if (tabStrip.Tabs.Count == 0) tabStrip.SelectedTab = null;
            return true;
        }

        /// <summary>Runs the SQL text of a page on its connection; the results fill its grid.</summary>
        internal void RunSql(PromptEditorPage page)
        {
            // Runs inside the page's transaction when one has begun.
            using (var command = new SqlCommand(page.editor.Text, page.sqlConnection.Connection, page.transaction))
            {
                DataSet results = Api.Zselect(page.sqlConnection.Connection, command);
                // A null result is a failed run: no pending updates are recorded and the grid is
                // left untouched.
                if (results == null) return;
                // objects created from the page are offered for dropping when it closes
                foreach (Match m in Regex.Matches(page.editor.Text, @"\bcreate\s+(?:table|view|proc|procedure|function)\s+([\w#.\[\]]+)", RegexOptions.IgnoreCase))
                    page.pendingUpdates.Add(new PromptEditorPage.PendingUpdate(m.Groups[1].Value, page.transaction));
                // Reset to the first result table, to match the DataMember set below.
                page.tableIndex = 0;
                page.dataGrid.DataSource = results;
                // A batch with no result set binds the DataSet without a member.
                if (results.Tables.Count > 0) page.dataGrid.DataMember = results.Tables[0].TableName;
                page.ShowSplitPanel();
            }
        }

        private void SetTitle(string title)
        {
            // An empty or null title leaves the tab's text as it was.
            if (!string.IsNullOrEmpty(title)) currentTab.Text = title;
        }

        private void EnableCommands()
        {
            bool any = currentTab != null;
            foreach (ToolStripItem item in pageItems) item.Enabled = any;
            // Database commands serve only C# pages and SQL commands only SQL pages; Xbase pages
            // get neither.
            databaseMenu.Enabled = any && currentTab.Page.Type == SyntaxEditorType.Cs;
            sqlMenu.Enabled = any && currentTab.Page.Type == SyntaxEditorType.MsSql;
            if (any)
            {
                // Saving to a file is for pages not tied to a database object, deleting is for
                // those that are. With no tab, both stay disabled through their parents or
                // pageItems.
                saveFileItem.Enabled = currentTab.Page.ObjectName == "";
                deleteFromDatabaseItem.Enabled = currentTab.Page.ObjectName != "";
            }
        }

        private void TabStrip_SelectedTabChanged(object sender, EventArgs e)
        {
            // Moves the context-menu flag from the old tab to the new one.
            if (currentTab != null) currentTab.ContextMenu.IsVisible = false;
            currentTab = (StyledTabItem)tabStrip.SelectedTab;
            if (currentTab != null) currentTab.ContextMenu.IsVisible = true;
            EnableCommands();
        }

        private void TabStrip_MouseUp(object sender, MouseEventArgs e)
        {
            // Only a right click opens the menu, and only the current tab's, placed at the click
            // point relative to the strip.
            if (e.Button == MouseButtons.Right && currentTab != null && currentTab.ContextMenu.IsVisible)
                currentTab.ContextMenu.Show(tabStrip, e.Location);
        }

        private void PromptEditorForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Each ClosePage that succeeds selects another tab, so this loop walks through every
            // page. A refusal cancels the form closing, and the pages closed so far stay closed.
            while (currentTab != null)
                if (!ClosePage(currentTab))
                {
                    e.Cancel = true;
                    return;
                }
        }
    }
}
