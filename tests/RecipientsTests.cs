/*
 * Drives the delivery list form. It is opened non-modally inside a Host, its private table, grid
 * and handlers are reached by reflection, and manifests written to the host folder are added
 * through the GetFile answer. Each row is one recipient, named by the public key its manifest
 * holds, with a recipient type and a content cell. Type 1 stores a folder path, type 2 a
 * connection string with an encrypted password, and type 3 an address typed by hand. The tests
 * cover loading, adding and removing rows, clearing content on a type change, each type's action
 * button, and the prompt about unsaved changes on closing.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using CalriVia;
using TorlevikCryptorEngine;
using TorlevikTunnel.SqlDialogs;
using TorlevikUi;
using Xunit;

namespace Torlevik.Tests
{
    /// <summary>The delivery list, opened and driven as the host and a person do.</summary>
    public class RecipientsTests
    {
        /// <summary>
        /// Shows the form non-modally so the test can drive it while it stays open.
        /// </summary>
        private static JobsRecipientsForm Open()
        {
            var form = new JobsRecipientsForm();
            form.Show();
            return form;
        }

        /// <summary>
        /// The private table behind the grid; rows added or removed in the form appear here before
        /// any save.
        /// </summary>
        private static DataTable Rows(JobsRecipientsForm form)
        {
            return Host.Field<DataTable>(form, "_DataTable");
        }

        private static DataGridView Grid(JobsRecipientsForm form)
        {
            return Host.Field<DataGridView>(form, "_DataGridView");
        }

        /// <summary>
        /// Writes a minimal manifest whose public key is the user code followed by -key, so ABC
        /// gives ABC-key, which the form stores as the row's DT_CONTENT_FILENAME.
        /// </summary>
        private static string Manifest(Host host, string name, string userCode)
        {
            return host.File(name, "<Manifest><UserCode>" + userCode + "</UserCode><Invariom>E</Invariom><RemotePublicKey>" + userCode + "-key</RemotePublicKey></Manifest>");
        }

        /// <summary>
        /// Queues the file as the GetFile answer, then runs the add command's private handler,
        /// which asks for it.
        /// </summary>
        private static void Add(Host host, JobsRecipientsForm form, string file)
        {
            host.Answer("GetFile", file);
            Host.Call(form, "_ButtonItemAdd_Execute", null, EventArgs.Empty);
        }

        [Fact]
        public void Load_CreatesTheListWhenMissing_AndASecondOpeningLoadsIt()
        {
            using (var host = new Host())
            {
                using (var form = Open())
                {
                    // The control is enabled when loading creates the missing list; if it is not,
                    // the recorded messages become the failure text.
                    Assert.True(Host.Field<Control>(form, "_BleuPro").Enabled, string.Join("|", host.Messages));
                    Assert.Empty(Rows(form).Rows);
                }
                // A row inserted directly into DESTINATAIRES is what the second opening must read
                // back, and loading an existing list shows no message.
                host.Exec("insert into DESTINATAIRES (DT_CONTENT_FILENAME, DT_CONTENT_TYPE, DT_RECIPIENT_TYPE, DT_RECIPIENT_CONTENT) values ('a-key', 'E', 1, '/tmp/')");
                using (var form = Open())
                {
                    Assert.Equal("a-key", Rows(form).Rows.Cast<DataRow>().Single()["DT_CONTENT_FILENAME"]);
                    Assert.Empty(host.Messages);
                }
            }
        }

        [Fact]
        public void Add_TakesAValidManifestOnce_RefusesAnInvalidOne_AndRemoveTakesARowOut()
        {
            using (var host = new Host())
            using (var form = Open())
            {
                string alice = Manifest(host, "alice.man", "ALICE");
                Add(host, form, alice);
                DataRow row = Rows(form).Rows.Cast<DataRow>().Single();
                // The new row takes its file name from the manifest's public key, type 1, the
                // manifest text as content, and an empty delivery date.
                Assert.Equal("ALICE-key", row["DT_CONTENT_FILENAME"]);
                Assert.Equal((short)1, Convert.ToInt16(row["DT_RECIPIENT_TYPE"]));
                Assert.Equal(File.ReadAllText(alice), row["DT_CONTENT_CONTENT"]);
                Assert.Equal("", row["DT_DELIVERY_DATE"]);

                // Adding the same manifest again is refused, and so is a file without the manifest
                // layout; neither adds a row.
                Add(host, form, alice);
                Assert.StartsWith("The file already exists:", host.Messages.Last());
                Add(host, form, host.File("bad.man", "<Other/>"));
                Assert.Equal("The file does not look as a valid manifest or jar file", host.Messages.Last());
                Assert.Equal(1, Rows(form).Rows.Count);

                Add(host, form, Manifest(host, "bob.man", "BOB"));
                // Remove acts on the current cell's row, so pointing at row 0 removes the first
                // manifest's row and leaves the second.
                Grid(form).CurrentCell = Grid(form).Rows[0].Cells["DT_CONTENT_TYPE"];
                Host.Call(form, "_ButtonItemRemove_Execute", null, EventArgs.Empty);
                Assert.Equal("BOB-key", Rows(form).Rows.Cast<DataRow>().Single()["DT_CONTENT_FILENAME"]);
            }
        }

        [Fact]
        public void ChangingTheType_ClearsContentThatCannotBelongToIt()
        {
            using (var host = new Host())
            using (var form = Open())
            {
                Add(host, form, Manifest(host, "alice.man", "ALICE"));
                DataGridView grid = Grid(form);
                // Fills the content cell, changes the type through the combo editor the type cell
                // opens, commits the edit, and returns what the content cell holds afterwards.
                Func<short, string, string> change = (type, content) =>
                {
                    grid.Rows[0].Cells["DT_RECIPIENT_CONTENT"].Value = content;
                    grid.CurrentCell = grid.Rows[0].Cells["DT_RECIPIENT_TYPE"];
                    grid.BeginEdit(true);
                    var combo = (ComboBox)grid.EditingControl;
                    // The combo opens showing the cell's current type text.
                    Assert.Equal(grid.CurrentCell.FormattedValue, combo.Text);
                    combo.SelectedValue = type;
                    Assert.True(grid.EndEdit());
                    return (string)grid.Rows[0].Cells["DT_RECIPIENT_CONTENT"].Value;
                };
                // A folder is cleared on a change to type 2, and a connection string on a change
                // to type 1. A connection string is kept when the type becomes 2 again, and a
                // change to type 3 clears a folder.
                Assert.Equal("", change(2, "/data/"));
                Assert.Equal("", change(1, "Server=s;Uid=u"));
                Assert.Equal("Server=s;Uid=u", change(2, "Server=s;Uid=u"));
                Assert.Equal("", change(3, "/data/"));
                // The committed type reaches the underlying table.
                Assert.Equal((short)3, Convert.ToInt16(Rows(form).Rows[0]["DT_RECIPIENT_TYPE"]));
                // an email address is typed in the content cell
                grid.CurrentCell = grid.Rows[0].Cells["DT_RECIPIENT_CONTENT"];
                // Under type 3 the content cell can be edited by hand and keeps the address as
                // typed.
                Assert.True(grid.BeginEdit(true));
                grid.EditingControl.Text = "alice@example.org";
                Assert.True(grid.EndEdit());
                Assert.Equal("alice@example.org", grid.Rows[0].Cells["DT_RECIPIENT_CONTENT"].Value);
            }
        }

        [Fact]
        public void TheButton_StoresAFolderWithItsSeparator_AndALoginWithItsPasswordEncrypted()
        {
            using (var host = new Host())
            using (var form = Open())
            {
                Add(host, form, Manifest(host, "alice.man", "ALICE"));
                DataGridView grid = Grid(form);
                // The action column's button is pressed through its private handler, which acts
                // according to the row's type.
                int action = grid.Columns["DT_RECIPIENT_ACTION"].Index;
                // Under type 1 the button asks GetDir for a folder and stores it with a directory
                // separator appended.
                host.Answer("GetDir", host.Folder);
                Host.Call(form, "OnCellSuperClick", grid, new DataGridViewCellEventArgs(action, 0));
                Assert.Equal(host.Folder + Path.DirectorySeparatorChar, grid.Rows[0].Cells["DT_RECIPIENT_CONTENT"].Value);

                grid.Rows[0].Cells["DT_RECIPIENT_TYPE"].Value = (short)2;
                // Type 2 opens the login dialog modally, so its answer is scheduled first and
                // typed in once the dialog shows.
                Host.WhenShown<AskSqlLoginAsAdmin>(f => { f.Server.Text = "localhost"; f.Login.Text = "sa"; f.Password.Text = "secret"; f.Ok.PerformClick(); });
                Host.Call(form, "OnCellSuperClick", grid, new DataGridViewCellEventArgs(action, 0));
                string content = (string)grid.Rows[0].Cells["DT_RECIPIENT_CONTENT"].Value;
                // The content becomes a connection string whose password is encrypted rather than
                // stored as typed.
                Assert.StartsWith("Server=localhost;Uid=sa;Pwd=", content);
                // Setting the engine's key just around the decryption shows that the stored value
                // decrypts back to the typed password.
                CryptorEngine.SecurityKey = "<SECURITY_KEY>";
                Assert.Equal("secret", CryptorEngine.Decrypt(content.Substring("Server=localhost;Uid=sa;Pwd=".Length), false));
                CryptorEngine.SecurityKey = "";
            }
        }

        [Fact]
        public void Closing_AsksFirstWhenChangesAreUnsaved_AndQuitClosesAtOnceWithoutThem()
        {
            using (var host = new Host())
            {
                var form = Open();
                // With nothing changed, the quit handler closes and disposes the form without
                // asking.
                Host.Call(form, "_ButtonXQuitter_Click", null, EventArgs.Empty);
                Assert.True(form.IsDisposed);

                form = Open();
                Add(host, form, Manifest(host, "alice.man", "ALICE"));
                // After an add the list has unsaved changes, so closing asks AnswerYesNo, and
                // false keeps the form open.
                host.Answer("AnswerYesNo", false);
                form.Close();
                Assert.False(form.IsDisposed);
                Assert.Equal("AnswerYesNo: The changes will be lost. Quit anyway?", host.Messages.Last());

                // The true answer is for the final close. The save fails for lack of a server
                // connection, so the changes stay unsaved, the later close still asks, and true
                // lets it close.
                host.Answer("AnswerYesNo", true);
                Host.Call(form, "_ButtonXSave_Click", null, EventArgs.Empty);
                Assert.Contains("No SQL Server connection", host.Messages.Last());
                Assert.False(form.IsDisposed);
                form.Close();
                Assert.True(form.IsDisposed);
            }
        }
    }
}
