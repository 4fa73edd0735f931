/*
 * Drives the code editor window through its pages. Each test opens the window non-modally inside a
 * Host, adds pages of a syntax type, and opens, saves or closes them, with file choices and
 * confirmations answered from the Host's queues. The checks read what the program leaves behind:
 * text on disk, the tab count, the modified flag, the results panel's splitter and table index,
 * and the Host's recorded messages. No server connection is configured, so SQL pages and their
 * commands report that instead of running.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Torlevik.Lookup;
using TorlevikUi;
using Xunit;
using SyntaxEditorType = ElreRex._Divers.SyntaxEditorType;

namespace Torlevik.Tests
{
    /// <summary>The code editor window and its pages, driven through the window's commands.</summary>
    public class PromptEditorTests
    {
        private static PromptEditorForm Open()
        {
            var form = new PromptEditorForm();
            form.Show();
            return form;
        }

        [Fact]
        public void Pages_OpenEditAndSaveFilesOfEachType()
        {
            using (var host = new Host())
            using (var form = Open())
            {
                string sql = host.File("q.sql", "select 1"), cs = host.File("a.cs", "class A { }"), prg = host.File("p.prg", "IF x\nENDIF");
                // Adding an SQL page without a connection reports it through a message but still
                // adds the page.
                PromptEditorPage sqlPage = form.AddPage(SyntaxEditorType.MsSql);
                Assert.Contains("No SQL Server connection", host.Messages.Last());
                // Run and Begin transaction without a connection say so too
                foreach (ToolStripItem command in ((ToolStripMenuItem)form.MainMenuStrip.Items[2]).DropDownItems)
                {
                    // Clearing before each click lets Single check that each command shows exactly
                    // one message.
                    host.Messages.Clear();
                    command.PerformClick();
                    Assert.Contains("No SQL Server connection", host.Messages.Single());
                }
                // FileOpen returns the file name without its folder or extension.
                Assert.Equal("q", sqlPage.FileOpen(sql));
                Assert.Equal("p", form.AddPage(SyntaxEditorType.Xbase).FileOpen(prg));
                PromptEditorPage csPage = form.AddPage(SyntaxEditorType.Cs);
                // A new C# page starts with template text that declares a class Page.
                Assert.Contains("class Page", csPage.editor.Text);
                // FileOpen without a path asks GetFile for one.
                host.Answer("GetFile", cs);
                Assert.Equal("a", csPage.FileOpen());

                // Editing the text sets Modif; a successful save clears it and writes the text as
                // it stands.
                csPage.editor.Text += "\n// edited";
                Assert.True(csPage.Modif);
                Assert.Equal("a", csPage.FileSave());
                Assert.False(csPage.Modif);
                Assert.Equal("class A { }\n// edited", File.ReadAllText(cs));

                string chosen = Path.Combine(host.Folder, "new.sql");
                // A page that was never saved has no file, so FileSave asks PutFile for the path.
                host.Answer("PutFile", chosen);
                PromptEditorPage newPage = form.AddPage(SyntaxEditorType.MsSql);
                newPage.editor.Text = "select 2";
                Assert.Equal("new", newPage.FileSave());
                Assert.Equal("select 2", File.ReadAllText(chosen));
                // Four pages in all: the two SQL pages, the Xbase page and the C# page.
                Assert.Equal(4, form.tabStrip.Tabs.Count);
            }
        }

        [Fact]
        public void ClosingAModifiedPage_SavesDiscardsOrStaysByTheAnswer()
        {
            using (var host = new Host())
            using (var form = Open())
            {
                string file = host.File("p.prg", "x");
                PromptEditorPage page = form.AddPage(SyntaxEditorType.Xbase);
                page.FileOpen(file);
                page.editor.Text = "y";
                // Answer3Buttons is asked once for each close attempt: 3 keeps the page open, 2
                // closes it without saving, and later 1 saves before closing.
                host.Answer("Answer3Buttons", 3, 2);
                // ClosePage returns false when the answer keeps the page, so the tab stays.
                Assert.False(form.ClosePage(form.currentTab));
                Assert.Single(form.tabStrip.Tabs);
                Assert.True(form.ClosePage(form.currentTab));
                // After the discard, the file still holds its original text.
                Assert.Equal("x", File.ReadAllText(file));
                Assert.Empty(form.tabStrip.Tabs);

                page = form.AddPage(SyntaxEditorType.Xbase);
                page.FileOpen(file);
                page.editor.Text = "z";
                host.Answer("Answer3Buttons", 1);
                // Closing the window also asks about each modified page, and answer 1 writes the
                // edit to disk.
                form.Close();
                Assert.Equal("z", File.ReadAllText(file));
                // There are three prompts in all, each naming the file: two from ClosePage and one
                // from closing the window.
                Assert.Equal(3, host.Messages.Count(m => m.StartsWith("Answer3Buttons: " + file)));
            }
        }

        [Fact]
        public void ResultsPanel_RemembersItsSplitter_AndTableNavigationWrapsAround()
        {
            using (var host = new Host())
            using (var form = Open())
            {
                PromptEditorPage page = form.AddPage(SyntaxEditorType.MsSql);
                var split = Host.Field<SplitContainer>(page, "splitContainer");
                page.ShowSplitPanel();
                // On first show the splitter sits at half the page height, or up to two pixels
                // below it.
                Assert.InRange(split.SplitterDistance, page.Height / 2 - 2, page.Height / 2);
                split.SplitterDistance = 100;
                // OnClick is protected, so the close button is clicked by reflection; the click
                // collapses the results panel.
                page.closeButton.GetType().GetMethod("OnClick", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(page.closeButton, new object[] { EventArgs.Empty });
                Assert.True(split.Panel2Collapsed);
                // Showing the panel again restores the splitter position set before closing,
                // instead of halving again.
                page.ShowSplitPanel();
                Assert.Equal(100, split.SplitterDistance);

                var results = new DataSet();
                // Three result tables, a, b and c, give the grid something to cycle through. Next
                // is the first item of the grid's context menu and previous the second.
                foreach (string name in new[] { "a", "b", "c" }) results.Tables.Add(name).Columns.Add(name);
                page.dataGrid.DataSource = results;
                ToolStripItem next = page.dataGrid.ContextMenuStripGrid.Items[0], previous = page.dataGrid.ContextMenuStripGrid.Items[1];
                Assert.True(next.Enabled);
                // Previous from the first table wraps round to the last, c; next from c wraps back
                // to a.
                previous.PerformClick();
                Assert.Equal("c", page.dataGrid.DataMember);
                next.PerformClick();
                Assert.Equal("a", page.dataGrid.DataMember);
                next.PerformClick();
                // One more next moves to b, so tableIndex counts from zero in the order of the
                // DataSet's tables.
                Assert.Equal(1, page.tableIndex);
            }
        }

        [Fact]
        public void SavingCsToTheDatabase_CompilesFirst_AndShowsTheErrors()
        {
            using (var host = new Host())
            using (var form = Open())
            {
                PromptEditorPage page = form.AddPage(SyntaxEditorType.Cs);
                // The page gets an object name, and its text starts with a comment line built from
                // the string table, ahead of the class.
                page.ObjectName = "Module";
                page.editor.Text = "// " + StringLookup.Get(94754) + "\nclass A { void M() { int x = \"text\"; } }";
                // The class has a type error, so the save compiles first and returns an empty
                // string. The compiler's error code appears in the error box, and the results
                // panel opens.
                Assert.Equal("", page.SaveToDatabase());
                Assert.Contains("CS0029", page.errorBox.Text);
                Assert.False(Host.Field<SplitContainer>(page, "splitContainer").Panel2Collapsed);
                // a save under another name that fails leaves the page on its object
                Assert.Equal("", page.SaveToDatabase("Other"));
                Assert.Equal("Module", page.ObjectName);

                page.editor.Text = "// " + StringLookup.Get(94754) + "\nclass A { }";
                // Code that compiles gets past the compiler, but the save still returns empty here
                // and ends with a recorded message.
                Assert.Equal("", page.SaveToDatabase());
                Assert.Contains("95030", host.Messages.Last());
            }
        }
    }
}
