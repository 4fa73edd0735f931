/*
 * Tests for the jobs activity window, driven through Host. Each test seeds the Participants,
 * JobsParticipants and Jobs tables with SQL, queues canned answers for the dialogs the form will
 * ask, and calls the form's private handlers by name. It then checks the recorded dialog messages,
 * the Jobs rows, the form's bound table and the files left in the test folder. Participants and a
 * sent bundle have to be in place before a send, a process or an open step, so those steps come
 * first in each test.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using CalriVia;
using CalriVia.Dialogs;
using MainJobs;
using TorlevikUi;
using Xunit;

namespace Torlevik.Tests
{
    /// <summary>The jobs activity monitor, opened and driven as the host and a person do.</summary>
    public class ActivityTests
    {
        /// <summary>
        /// Lower-cases the flag because bool.ToString gives "True" or "False", while the XML
        /// boolean form is "true" or "false".
        /// </summary>
        private static string Manifest(string userCode, bool doNotVerify)
        {
            return "<Manifest><UserCode>" + userCode + "</UserCode><Invariom>E</Invariom><Catalog>JOBS</Catalog><DoNotVerify>" + doNotVerify.ToString().ToLower() + "</DoNotVerify></Manifest>";
        }

        /// <summary>Participants: ALICE by directory, BOB online (verifying), CAROL with an invalid manifest.</summary>
        private static string AddParticipants(Host host)
        {
            // The folder path keeps a trailing separator; the test later looks for the bundle
            // files in this same folder.
            string folder = Path.Combine(host.Folder, "alice") + Path.DirectorySeparatorChar;
            Directory.CreateDirectory(folder);
            // The third value picks the transport: 1 for ALICE and CAROL, who share the folder,
            // and 3 for BOB, who has no folder.
            host.Exec("insert into Participants values ('ALICE', 'E', 1, @p0, @p1)", folder, Manifest("ALICE", true));
            host.Exec("insert into Participants values ('BOB', 'E', 3, '', @p0)", Manifest("BOB", false));
            host.Exec("insert into Participants values ('CAROL', 'E', 1, @p0, 'not a manifest')", folder);
            // Each id is the user code padded to ten characters and then the language letter. For
            // example, "BOB" plus seven spaces plus "E" gives "BOB       E". The recipient lists
            // use the same form.
            foreach (string id in new[] { "ALICE     E", "BOB       E", "CAROL     E" })
                host.Exec("insert into JobsParticipants (UserId, JobsComMeans) values (@p0, 1)", id);
            return folder;
        }

        /// <summary>
        /// Show raises the form's Load event, which fills the grid and _dataTable, so every test
        /// opens the form this way.
        /// </summary>
        private static JobsActivityForm Open(Host host)
        {
            var form = new JobsActivityForm();
            form.Show();
            return form;
        }

        private static DataTable Rows(JobsActivityForm form)
        {
            return Host.Field<DataTable>(form, "_dataTable");
        }

        private static string Bundle(Host host, bool noUserConfirm)
        {
            // The bundle file is written into the test folder and its path is returned, ready to
            // be given as the GetFile answer.
            return host.File("job.your", "<JobsBundle><Caption>Nightly export</Caption><NoUserConfirm>" + noUserConfirm.ToString().ToLower() + "</NoUserConfirm></JobsBundle>");
        }

        private static void Send(Host host, JobsActivityForm form, string bundle, params string[] recipients)
        {
            // The answers are chained in the order the send asks for them: the drive type, then
            // the bundle path, then the recipients. The recipient array is wrapped in an object
            // array so it reaches AskListMulti as one answer.
            host.Answer("AskDriveType", Dialogs.DrivesEnum.Hd).Answer("GetFile", bundle).Answer("AskListMulti", new object[] { recipients });
            Host.Call(form, "btnDuplique_Execute", null, EventArgs.Empty);
        }

        [Fact]
        public void Load_ListsTheJobsOfTheCurrentLanguage_FailedRedOthersGreen()
        {
            using (var host = new Host())
            {
                // Globals.Langue is E here, so row c, sent to F, is left out. TO_DELETE -1 is the
                // failed job and 1 is the done one.
                host.Exec("insert into Jobs (GUID, TO_DELETE, Caption, SentTo) values ('a', -1, 'failed', 'E'), ('b', 1, 'done', 'E'), ('c', 0, 'french', 'F')");
                using (var form = Open(host))
                {
                    DataTable rows = Rows(form);
                    Assert.Equal(new[] { "failed", "done" }, rows.Rows.Cast<DataRow>().Select(r => (string)r["Caption"]));
                    Assert.Equal("a", rows.Rows[0]["Guid"]);
                    var grid = Host.Field<DataGridView>(form, "dgv1");
                    foreach (int i in new[] { 0, 1 })
                    {
                        // Formatting is called on the STATUS column for each row. The test then
                        // compares the ForeColor it sets: red for row 0, which is failed, and
                        // green for row 1.
                        var e = new DataGridViewCellFormattingEventArgs(grid.Columns["STATUS"].Index, i, "", typeof(string), new DataGridViewCellStyle());
                        Host.Call(form, "dgv1_CellFormatting", grid, e);
                        Assert.Equal(i == 0 ? System.Drawing.Color.FromArgb(255, 0, 0) : System.Drawing.Color.FromArgb(0, 128, 0), e.CellStyle.ForeColor);
                    }
                }
            }
        }

        [Fact]
        public void Send_ReachesEachParticipantByItsTransport_AndRefusesAnInvalidManifestForThatOneAlone()
        {
            using (var host = new Host())
            using (var form = Open(host))
            {
                string folder = AddParticipants(host);
                // CAROL's manifest is the plain text "not a manifest", so only she is refused and
                // the send reports two successes.
                Send(host, form, Bundle(host, false), "ALICE     E", "BOB       E", "CAROL     E");

                Assert.Contains("CAROL@E: The manifest is invalid!", host.Messages);
                Assert.Equal("Done: 2", host.Messages.Last());
                DataTable jobs = host.Select("select GUID, SentFrom, ComMeans, Location from Jobs order by SeqId");
                Assert.Equal(new[] { "ALICE", "BOB" }, jobs.Rows.Cast<DataRow>().Select(r => ((string)r["SentFrom"]).Trim()));
                string[] ids = jobs.Rows.Cast<DataRow>().Select(r => ((string)r["GUID"]).Trim()).ToArray();
                // A GUID is a timestamp, a four-digit counter and a word, joined by tildes. The
                // counter rises with each recipient, so ALICE gets 0000 and BOB gets 0001.
                Assert.Matches(@"^\d{4}-\d\d-\d\d \d\d:\d\d:\d\d~0000~\w+$", ids[0]);
                Assert.Contains("~0001~", ids[1]);
                Assert.Equal("Nightly export", JobsBundle.ReadBundle(Path.Combine(folder, ids[0] + ".your")).Caption);
                // BOB is reached online, which leaves exactly one file in the mailbox folder.
                // ALICE's copy is in her folder instead.
                Assert.Single(Directory.GetFiles(Path.Combine(host.Folder, "mailbox")));
                Assert.Equal(2, Rows(form).Rows.Count);
            }
        }

        [Fact]
        public void Send_RefusesABundleWithoutUserConfirmToAVerifyingParticipant_AndAsksLoginOrSpidForOne()
        {
            using (var host = new Host())
            using (var form = Open(host))
            {
                AddParticipants(host);
                // ALICE's manifest sets DoNotVerify, so she is asked for a login or a spid. Spid
                // 57 is chosen, and it is stored in SpidOnly.
                Host.WhenShown<AskUserOrSpid>(f => { f.BySpid.Checked = true; f.Spid.Value = 57; f.Ok.PerformClick(); });
                Send(host, form, Bundle(host, true), "ALICE     E");
                Host.WhenShown<AskUserOrSpid>(f => { f.ByLogin.Checked = true; f.Login.Text = "sa"; f.Ok.PerformClick(); });
                // BOB verifies and the bundle sets NoUserConfirm, so he is refused before the
                // login prompt matters. Only ALICE's job row is written.
                Send(host, form, Bundle(host, true), "BOB       E");

                Assert.Contains(host.Messages, m => m.StartsWith("BOB@E: Can't send"));
                DataTable jobs = host.Select("select SentFrom, SpidOnly, UserOnly from Jobs");
                Assert.Equal(1, jobs.Rows.Count);
                // Trim is needed because SpidOnly comes back padded.
                Assert.Equal("57", ((string)jobs.Rows[0]["SpidOnly"]).Trim());
            }
        }

        [Fact]
        public void Process_ReadsTheResultBackFromItsTransport_MarksTheRow_AndRemovesTheSourceCopy()
        {
            using (var host = new Host())
            using (var form = Open(host))
            {
                string folder = AddParticipants(host);
                // ALICE's copy lands in her folder; the test then marks it Failed in place, as if
                // she had run it.
                Send(host, form, Bundle(host, false), "ALICE     E", "BOB       E");
                // the directory participant ran the job and failed
                string file = Directory.GetFiles(folder).Single();
                JobsBundle done = JobsBundle.ReadBundle(file);
                done.Result = RunResultEnum.Failed;
                done.WriteBundle(file);

                // A No is queued for the yes/no question the processing asks.
                host.Answer("AnswerYesNo", false);
                var grid = Host.Field<DataGridView>(form, "dgv1");
                grid.CurrentCell = grid.Rows.Cast<DataGridViewRow>().First(r => (string)r.Cells["SentFrom"].Value == "ALICE").Cells["Caption"];
                Host.Call(form, "showModificationsProceedings_Click", null, EventArgs.Empty);
                Host.Call(form, "btnAll_Click", null, EventArgs.Empty);

                // The message has two spaces after the colon, unlike the send's "Done: 2".
                Assert.Equal("Done:  1", host.Messages.Last());
                DataTable rows = Rows(form);
                DataRow alice = rows.Select("SentFrom = 'ALICE'").Single(), bob = rows.Select("SentFrom = 'BOB'").Single();
                Assert.Equal(-1, Convert.ToInt32(alice["TO_DELETE"]));
                Assert.Equal("E", alice["STATUS"]);
                Assert.Equal("Ok", bob["STATUS"]);
                Assert.Empty(Directory.GetFiles(folder));
                Assert.Empty(Directory.GetFiles(Path.Combine(host.Folder, "mailbox")));
                // In the database the failed job gets TO_DELETE -1 and the done job gets 1. This
                // is the same pair that colors rows red and green on load.
                Assert.Equal(new long[] { -1, 1 }, host.Select("select TO_DELETE from Jobs order by SeqId").Rows.Cast<DataRow>().Select(r => Convert.ToInt64(r[0])));

                // opened again, the list keeps the status; an unprocessed job has none
                host.Exec("insert into Jobs (GUID, Caption, SentTo) values ('new', 'new', 'E')");
                using (var again = Open(host))
                    Assert.Equal(new[] { "E", "Ok", "" }, Rows(again).Rows.Cast<DataRow>().Select(r => r["STATUS"]));
            }
        }

        [Fact]
        public void OpenAndView_ShowTheStoredBundle_AndOpenInEditorSendsItAgain()
        {
            using (var host = new Host())
            using (var form = Open(host))
            {
                AddParticipants(host);
                Host.WhenShown<AskUserOrSpid>(f => f.Ok.PerformClick());
                Send(host, form, Bundle(host, false), "ALICE     E");
                bool readOnly = false;
                Host.WhenShown<JobsEditorForm>(f => { readOnly = f.ReadOnly && f.Bundle.Caption == "Nightly export"; f.Close(); });
                // A double click on column 1 of row 0 opens the stored bundle in the editor as
                // read-only. The WhenShown handler records that and closes the editor.
                Host.Call(form, "dgv1_CellDoubleClick", null, new DataGridViewCellEventArgs(1, 0));
                Assert.True(readOnly);

                host.Answer("AskListMulti", new object[] { new[] { "ALICE     E" } });
                Host.WhenShown<AskUserOrSpid>(f => f.Ok.PerformClick());
                var grid = Host.Field<DataGridView>(form, "dgv1");
                grid.CurrentCell = grid.Rows[0].Cells["Caption"];
                // Opening the row in the editor sends it again to the chosen recipient. A second
                // Jobs row appears, while GetFile is asked only once in the whole test, for the
                // first send.
                Host.Call(form, "ouvrirAlEditeurToolStripMenuItem_Click", null, EventArgs.Empty);
                Assert.Equal(2, host.Select("select GUID from Jobs").Rows.Count);
                Assert.Single(host.Messages, m => m.StartsWith("GetFile"));
            }
        }

        [Fact]
        public void Delete_OneRowAsksTwiceWhenUnprocessed_AndARangeKeepsWhatIsOutsideIt()
        {
            using (var host = new Host())
            {
                // The first two values, 2020 and 2026, fall on either side of the 2025 to 2027
                // range used below.
                host.Exec("insert into Jobs (GUID, TO_DELETE, Caption, SentTo, TimeStamp) values ('old', 1, 'old', 'E', @p0), ('new', 0, 'new', 'E', @p1), ('x', 0, 'x', 'E', @p1), ('y', -1, 'y', 'E', @p1)",
                    new DateTime(2020, 1, 1), new DateTime(2026, 1, 1));
                using (var form = Open(host))
                {
                    // Two Yes answers are queued. Row 1 is 'new' with TO_DELETE 0, and deleting an
                    // unprocessed row asks twice.
                    host.Answer("AnswerYesNo", true, true);
                    var grid = Host.Field<DataGridView>(form, "dgv1");
                    grid.CurrentCell = grid.Rows[1].Cells["Caption"];
                    Host.Call(form, "btnCopier_Execute", null, EventArgs.Empty);
                    Assert.Equal(2, host.Messages.Count(m => m.StartsWith("AnswerYesNo")));
                    Assert.Equal(new[] { "old", "x", "y" }, host.Select("select GUID from Jobs order by SeqId").Rows.Cast<DataRow>().Select(r => ((string)r[0]).Trim()));

                    // from 2025 on, below the id of y: x is unprocessed, so it is confirmed first
                    host.Answer("AnswerYesNo", true);
                    Host.WhenShown<AskMultipleActivitiesDelete>(f =>
                    {
                        f.From.Value = new DateTime(2025, 1, 1);
                        f.To.Value = new DateTime(2027, 1, 1);
                        f.BelowId.Checked = true;
                        // SeqId 4 belongs to y, so only x, with SeqId 3, is below it. 'old' is
                        // left out because its 2020 timestamp is before the range.
                        f.Id.Value = 4;
                        f.Ok.PerformClick();
                    });
                    Host.Call(form, "btnSupprimerFin_Click", null, EventArgs.Empty);
                    Assert.Equal("Deleted : 1 rows", host.Messages.Last());
                    Assert.Equal(new[] { "old", "y" }, host.Select("select GUID from Jobs order by SeqId").Rows.Cast<DataRow>().Select(r => ((string)r[0]).Trim()));
                    // Both deletions are reflected in the open form's table as well as in the
                    // database.
                    Assert.Equal(2, Rows(form).Rows.Count);
                }
            }
        }
    }
}
