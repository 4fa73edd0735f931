/*
 * Lists the rows of the Jobs table in the RepData database and drives the sending and collecting
 * of job bundles. On load, the Jobs rows whose SentTo equals the current language letter are bound
 * to dgv1 through _dataTable. Every later change to the grid goes through that shared table.
 * Sending picks a bundle and recipients, then looks up each recipient in Participants and checks
 * its manifest. It delivers by directory, remote SQL database or the JobsOnline service and
 * records a local Jobs row. Importing reads the processed bundle back over the same channel,
 * updates the local row, then deletes the remote copy.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Text;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using TorlevikApi;
using TorlevikCryptorEngine;
using CalriVia.Dialogs;
using TorlevikTunnel.eu.torlevik.webservice;
using TorlevikUi;
using TorlevikUi.BoutonsPro;
using TorlevikUi.GridPro;
using TorlevikUi._BaseClasses;
using TorlevikUi.Interfaces;
using static TorlevikUi._Divers;
using MainJobs;

namespace CalriVia
{
   /// <summary>
   /// Implements IExternalForm by forwarding Close and Name to the underlying Form.
   /// </summary>
   public class JobsActivityForm : BaseForm, IExternalForm
     {
        #region Variables privees
        /// <summary>
        /// The DataTable behind dgv1. Sends insert rows into it, deletes remove rows from it, and
        /// imports rewrite STATUS and TO_DELETE in it, so the grid follows. Grid positions are
        /// turned into table positions with Api.DataGridViewCurrentRowToDataTableRowIndex, because
        /// sorting can make the two orders differ.
        /// </summary>
        private DataTable _dataTable;
        /// <summary>
        /// Created on first use by dgv1_CellFormatting and disposed in Dispose.
        /// </summary>
        private Font _statusFont;
        /// <summary>
        /// Built in the load handler. Its click handler imports the current row's job through
        /// ImportJobAsJobs. dgv1_Opening enables it only for rows whose TO_DELETE is 0.
        /// </summary>
        private ToolStripMenuItem showModificationsProceedings;
        private ToolStripMenuItem showInfoToolStripMenuItem;
        private ToolStripMenuItem ouvrirAlEditeurToolStripMenuItem;
        private IContainer components;
        private BleuPro bleuPro1;
        private DataGridViewXPro dgv1;
        private ButtonXPro btnDuplique;
        /// <summary>
        /// Its Execute event runs btnCopier_Execute, which deletes the current job row.
        /// </summary>
        private ButtonItemPro btnCopier;
        /// <summary>
        /// Its Execute event runs btnDuplique_Execute, the send path that starts with a file
        /// picker.
        /// </summary>
        private ButtonItemPro btnColler;
        /// <summary>
        /// Its Click event runs btnAll_Click, which imports every row not marked as failed.
        /// </summary>
        private ButtonXPro btnAfficheOutil;
        /// <summary>
        /// Its Execute event runs btnSupprimerFin_Click, the bulk delete by date range.
        /// </summary>
        private ButtonItemPro refresh;
        #endregion

        #region Constructeurs
        /// <summary>
        /// The buttons are created in InitializeComponent, so their images can only be assigned
        /// after it has run.
        /// </summary>
        public JobsActivityForm()
            : base("JobsActivityForm")
        {
            InitializeComponent();
            // Replaces the designer's fixed title with the text for the current language.
            Text = Iif_langue(Globals.Langue, "Moniteur d'activité", "Activity monitor", "Activitätsmonitor");

            btnCopier.Image = ImageFromResource("copy.ico");
            btnCopier.Image32 = ImageFromResource("copy32.ico");
            refresh.Image = ImageFromResource("JobsDuplicate.ico");
            refresh.Image32 = ImageFromResource("JobsDuplicate32.ico");
            btnColler.Image = ImageFromResource("coller.ico");
            btnColler.Image32 = ImageFromResource("coller32.ico");
            btnAfficheOutil.Image = ImageFromResource("JobsEditorTools.bmp");
        }
        #endregion

        #region Initialisation
        private void JobsActivityForm_Load(object sender, EventArgs e)
        {
            const string sql = @"
if not exists (select object_id from sys.objects where name = N'Jobs')
SELECT convert (bit, 0) TO_DELETE, cast('' as char(8)) STATUS, IDENT_CURRENT('Jobs') AS SeqId,
cast('' as char(32)) Caption, getdate() [TimeStamp], cast('' as char(20)) SentBy,
cast('' as char(1)) AS SentFrom, cast('' as char(1)) SentTo, cast('' as char(20)) UserOnly,
cast(0 as int) SpidOnly, '' [XmlBundle], guid Guid
FROM sys.views WHERE name = 'Jobs';";

            // When Api.ZtableExists does not report a Jobs table, a rewritten form of the query
            // above is run first. If that fails, the button bar is disabled and loading stops with
            // the grid unbound.
            if (!Api.ZtableExists("Jobs"))
            {
                var sql1 = sql.Replace("IDENT_CURRENT('Jobs')", "null").Replace(Environment.NewLine + Api.Replicate("null", 5), Environment.NewLine);
                using (var cmd = new SqlCommand(sql1))
                {
                    if (!Api.SqlExec(Globals.RepData, cmd)) { bleuPro1.Enabled = false; return; }
                }
            }

            // Keeps only rows whose SentTo is the upper-case letter for the current language (F, E
            // or D). SeqId, index1, index2 and Catalog are loaded into the table without being
            // shown. SeqId is used by the bulk delete filter and Catalog by the SQL import path.
            var ds = Api.Zselect(Globals.RepData, string.Format(@"select TO_DELETE, STATUS, SeqId, Caption, [TimeStamp], SentBy, SentFrom, SentTo, [UserOnly], SpidOnly, ComMeans, Location, GUID / cast(512 as int)+1 index1, GUID % cast(512 as int)+1 index2, Guid, Catalog from Jobs where SentTo = '{0}'", Iif_langue(Globals.Langue, "F", "E", "D").ToUpper()));
            // A null data set means the select failed. The button bar is disabled so no action can
            // run against an unbound grid.
            if (ds == null) {bleuPro1.Enabled = false; return;}

            Api.TrimEndDataSet(ds);
            // Only the columns added below are displayed. The other fields stay reachable through
            // _dataTable and the bound rows.
            dgv1.AutoGenerateColumns = false;
            dgv1.AllowFilter = false;
            dgv1.DataSource = ds.Tables[0];
            _dataTable = ds.Tables[0];
            dgv1.ColumnsSortable = true;
            // The grid is never edited by the user. Every change comes from code writing to
            // _dataTable.
            dgv1.ReadOnly = true;
            dgv1.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            dgv1.RightClickSelectCell = true;

            // The text colour and bold font of this column are set per cell in
            // dgv1_CellFormatting.
            var column1 = new DataGridViewTextBoxColumn
            {
                Name = "STATUS",
                HeaderText = Iif_langue(Globals.Langue, "Alerte", "Alert", "Alert"),
                Width = 60,
                DataPropertyName = "STATUS"
            };
            column1.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dgv1.Columns.Add(column1);

            dgv1.Columns.Add("Caption", "Titre");
            dgv1.Columns["Caption"].DataPropertyName = "Caption";
            dgv1.Columns["Caption"].Width = 180;

            dgv1.Columns.Add("TimeStamp", Iif_langue(Globals.Langue, "Recu le", "Recu le", "Recu le"));
            dgv1.Columns["TimeStamp"].DataPropertyName = "TimeStamp";
            dgv1.Columns["TimeStamp"].Width = 100;

            dgv1.Columns.Add("SentBy", Iif_langue(Globals.Langue, "Expedié par", "Sent by", "Geschickt von"));
            dgv1.Columns["SentBy"].DataPropertyName = "SentBy";
            dgv1.Columns["SentBy"].Width = 180;

            var column2 = new DataGridViewTextBoxColumn
            {
                Name = "SentFrom",
                HeaderText = Iif_langue(Globals.Langue, "Expediteur", "Sent from", "Sendet von"),
                Width = 250,
                DataPropertyName = "SentFrom"
            };
            dgv1.Columns.Add(column2);

            var column3 = new DataGridViewTextBoxColumn
            {
                Name = "SentTo",
                HeaderText = Iif_langue(Globals.Langue, "Expediteur", "Expediteur", "Expediteur"),
                Width = 120,
                DataPropertyName = "SentTo"
            };
            dgv1.Columns.Add(column3);

            var column4 = new DataGridViewTextBoxColumn
            {
                Name = "UserOnly",
                HeaderText = Iif_langue(Globals.Langue, "Utilisateur", "User", "Benutzer"),
                Width = 90,
                DataPropertyName = "UserOnly"
            };
            dgv1.Columns.Add(column4);

            var column5 = new DataGridViewTextBoxColumn
            {
                Name = "SpidOnly",
                HeaderText = "Spid",
                Width = 50,
                DataPropertyName = "SpidOnly"
            };
            dgv1.Columns.Add(column5);

            // Shows the numeric ComMeans value as a label by matching it against the Value of each
            // TorlevikComboItem. The three entries are the same three channels handled when
            // sending and importing.
            var cv = new DataGridViewComboBoxExColumn();
            cv.Name = "ComMeans";
            cv.HeaderText = Iif_langue(Globals.Langue, "Moyen", "Moyen", "Moyen");
            cv.DataPropertyName = "ComMeans";

            var datasource = new List<TorlevikComboItem>
            {
                new TorlevikComboItem(Iif_langue(Globals.Langue, "Répertoire", "Directory", "Verzeichnis"), 
                    (short)CommunicationMeansEnum.Directory),
                new TorlevikComboItem(Iif_langue(Globals.Langue, "Base SQL", "Base SQL", "SQL Datenbank"), 
                    (short)CommunicationMeansEnum.SqlDatabase),
                new TorlevikComboItem("JobsOnline", (short)CommunicationMeansEnum.JobsOnline)
            };

            cv.DisplayMember = "Text";
            cv.ValueMember = "Value";
            cv.DataSource = datasource;
            cv.Width = 140;
            cv.DropDownStyle = ComboBoxStyle.DropDownList;
            dgv1.Columns.Add(cv);

            var column6 = new DataGridViewTextBoxColumn
            {
                Name = "Location",
                HeaderText = Iif_langue(Globals.Langue, "Répertoire", "Directory", "Verzeichnis") + " " + Iif_langue(Globals.Langue, " (extended)", " (extended)", " (erweitert)"),
                Width = 350,
                DataPropertyName = "Location",
                MaxInputLength = 200
            };
            dgv1.Columns.Add(column6);

            // TO_DELETE and Guid are hidden but must stay grid columns. The handlers read
            // CurrentRow.Cells["TO_DELETE"] and Cells["Guid"], and the cell collection throws for
            // a column name it does not have.
            dgv1.Columns.Add("TO_DELETE", "");
            dgv1.Columns["TO_DELETE"].DataPropertyName = "TO_DELETE";
            dgv1.Columns["TO_DELETE"].Visible = false;

            dgv1.Columns.Add("Guid", "");
            dgv1.Columns["Guid"].DataPropertyName = "Guid";
            dgv1.Columns["Guid"].Visible = false;

            dgv1.CellFormatting += dgv1_CellFormatting;

            dgv1.PrefUserName = "JobsActivityForm";
            // Called only after every column has been added, with the preference name set just
            // before.
            dgv1.OnStandardColumnsCreated();

            // The menu text and the handler differ: this item runs
            // showModificationsProceedings_Click, which imports the job rather than deleting it.
            showModificationsProceedings = new ToolStripMenuItem(Iif_langue(Globals.Langue, "&Supprimer définitivement",
                "Delete &permanently", "&Endgültig löschen"), null, showModificationsProceedings_Click);

            showInfoToolStripMenuItem = new ToolStripMenuItem(Iif_langue(Globals.Langue, "Voir les informations", "View information", "Informationen anzeigen"), null, showInfoToolStripMenuItem_Click);

            ouvrirAlEditeurToolStripMenuItem = new ToolStripMenuItem(Iif_langue(Globals.Langue, "Ouvrir à l'éditeur", "Open the editor", "Open die editor"), null, ouvrirAlEditeurToolStripMenuItem_Click);

            // Appended after a separator to the context menu that dgv1 already provides.
            dgv1.ContextMenuStripGrid.Items.AddRange(new ToolStripItem[] { new ToolStripSeparator(), showModificationsProceedings, showInfoToolStripMenuItem, ouvrirAlEditeurToolStripMenuItem });
            dgv1.ContextMenuStripGrid.Opening += dgv1_Opening;

            dgv1.CellDoubleClick += dgv1_CellDoubleClick;
        }
        #endregion

        #region dgv1

        /// <summary>
        /// Runs each time the grid menu opens, so the items follow the current row. The import item
        /// needs a TO_DELETE that is not DBNull and equals 0, which excludes rows already imported
        /// (1) and failed rows (-1). The other two items only need a current row.
        /// </summary>
        private void dgv1_Opening(object sender, CancelEventArgs e)
        {
            showModificationsProceedings.Enabled = (dgv1.CurrentRow != null) && dgv1.CurrentRow.Cells["TO_DELETE"].Value != DBNull.Value && Convert.ToInt32(dgv1.CurrentRow.Cells["TO_DELETE"].Value) == 0;
            showInfoToolStripMenuItem.Enabled = dgv1.CurrentRow != null;
            ouvrirAlEditeurToolStripMenuItem.Enabled = dgv1.CurrentRow != null;
        }

        private void dgv1_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // Header cells report -1 indices, so double-clicks on headers are ignored.
            if (e.ColumnIndex > -1)
                if (e.RowIndex > -1)
                    OuvrirAlJobsEditor(e.RowIndex);
        }

        /// <summary>
        /// Fetches the row's XmlBundle by Guid and writes it to a temporary file. The file is
        /// opened in JobsEditorForm read-only. ShowDialog blocks until the editor closes, so the
        /// file is deleted only after it has been used. A failed delete is ignored.
        /// </summary>
        private void OuvrirAlJobsEditor(int rowIndex)
        {
            var id = dgv1.Rows[rowIndex].Cells["Guid"].Value.ToString();

            // The code reads TagDataSet right after the constructor, so it relies on the worker
            // having finished bgwChercher_DoWork by then.
            var bgw = new ExclusiveBackgroundWorker(id, bgwChercher_DoWork, this);

            // A null TagDataSet means the select inside bgwChercher_DoWork failed.
            if (bgw.TagDataSet == null)
                return;

            if (bgw.TagDataSet.Tables[0].Rows.Count == 0) { TorlevikUi.Dialogs.Stop(Api.Iif_langue(Globals.Langue, IifLangueEnum.NoRecordFound)); return; }
            string file1 = Api.TmpFilename("TmpFileNameXmlBundle");
            File.WriteAllBytes(file1, (byte[])bgw.TagDataSet.Tables[0].Rows[0]["XmlBundle"]);
            JobsBundle.ReadBundle(file1);

            using (var f = new JobsEditorForm(file1))
            {
                f.ReadOnly = true;
                f.ShowDialog(this);
            }

            try
            {
                File.Delete(file1);
            }
            // ReSharper disable EmptyGeneralCatchClause
            catch
            {
            }
            // ReSharper restore EmptyGeneralCatchClause
        }

        /// <summary>
        /// Shared by OuvrirAlJobsEditor and GetCurrentJobsBundle. It selects XmlBundle from the
        /// local Jobs table by Guid, passed as a Char parameter, and leaves the data set or null in
        /// TagDataSet.
        /// </summary>
        private void bgwChercher_DoWork(object sender, DoWorkEventArgs e)
        {
            var bgw = (ExclusiveBackgroundWorker)sender;
            var id = bgw.Argument.ToString();
            bgw.TagDataSet = Api.Zselect(Globals.RepData, "select XmlBundle from Jobs where Guid = @name",
                new TorlevikSqlParam("name", id, SqlDbType.Char));

        }

        /// <summary>
        /// Only the STATUS column is styled. It is red when the row's TO_DELETE is -1, the value an
        /// import writes for a failed job, and green for any other value.
        /// </summary>
        void dgv1_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            if (e.RowIndex > -1)
                if (e.ColumnIndex > -1)
                {
                    if (dgv1.Columns[e.ColumnIndex].Name == "STATUS")
                    {
                        var toDelete = Convert.ToInt32(dgv1.Rows[e.RowIndex].Cells["TO_DELETE"].Value);

                        if (toDelete == -1)
                            e.CellStyle.ForeColor = Color.FromArgb(255, 0, 0);
                        else
                            e.CellStyle.ForeColor = Color.FromArgb(0, 128, 0);
                        // One bold font serves every STATUS cell; it is released with the form.
                        e.CellStyle.Font = _statusFont ?? (_statusFont = new Font(Font, FontStyle.Bold));
                    }
                }
        }

        /// <summary>
        /// Removes the current job from the local Jobs table after a confirmation. A second
        /// confirmation is asked when TO_DELETE is 0, meaning the job has not been imported. The
        /// grid row is removed only if the SQL delete succeeded, so a failed delete leaves both
        /// sides unchanged.
        /// </summary>
        private void btnCopier_Execute(object sender, EventArgs e)
        {
            if (dgv1.CurrentRow != null)
            {
                var rep = TorlevikUi.Dialogs.AnswerYesNo(Iif_langue(Globals.Langue, "Voulez vous vraiment enlever cette ligne de la table ?", "Are you sure to remove this line from the table ?", "Sind Sie sicher dieser Zeile aus der Tabelle entfernen ?"));

                if (rep)
                {
                    if (Convert.ToInt32(dgv1.CurrentRow.Cells["TO_DELETE"].Value) == 0)
                    {
                        if (!TorlevikUi.Dialogs.AnswerYesNo(Iif_langue(Globals.Langue, @"Cette tâche est notée ""à supprimer"".", @"This job is ""to remove"".", @"Diese Aufgabe ist ""zu entfernen"".")
                            + Environment.NewLine + Iif_langue(Globals.Langue, "Voulez vous quand meme continuer ?", "Do you still want to continue ?", "Möchten Sie weitermachen ?")))
                            return;
                    }

                    using (var cmd = new SqlCommand("DELETE FROM Jobs WHERE GUID = @name"))
                    {
                        cmd.Parameters.AddWithValue("name", dgv1.CurrentRow.Cells["Guid"].Value).SqlDbType = SqlDbType.Char;
                        if (!Api.SqlExec(Globals.RepData, cmd)) return;
                    }

                    _dataTable.Rows.RemoveAt(Api.DataGridViewCurrentRowToDataTableRowIndex(dgv1));
                }
            }
        }

        /// <summary>
        /// Sends one bundle to one or more participants. ouvrirAlEditeurToolStripMenuItem_Click
        /// passes a JobsBundle as sender to skip the file picker. Otherwise the user chooses a
        /// bundle file on disk or in the SQL file store, and an empty choice or a missing file
        /// stops here.
        /// </summary>
        private void btnDuplique_Execute(object sender, EventArgs e)
        {
            JobsBundle jb;

            if (sender is JobsBundle)
            {
                jb = (JobsBundle) sender;
            }
            else
            {
                string fileName = null;
                var drives = TorlevikUi.Dialogs.AskDriveType();

                if (drives == TorlevikUi.Dialogs.DrivesEnum.Hd)
                    fileName = TorlevikUi.Dialogs.GetFile("JobsBundle", Iif_langue(Globals.Langue, "Identification de la cible***.your", "Identify locator***.your", "Identifizierung Finder***.your").Replace("***", Globals.TorlevikTitle), "*.your", false,
                                                  Globals.Langue, Globals.TorlevikVersion, Globals.RepData);
                else if (drives == TorlevikUi.Dialogs.DrivesEnum.Sql)
                    fileName = TorlevikUi.Dialogs.GetSqlFile(Iif_langue(Globals.Langue, "Identification de la cible***.your", "Identify locator***.your", "Identifizierung Finder***.your").Replace("***", Globals.TorlevikTitle),
                        Api.SqlFilePathRoots.TorlevikBundles, new[] { "*.your" });

                if (string.IsNullOrEmpty(fileName)) return;
                if (!Api.FileExists(fileName)) { TorlevikUi.Dialogs.Stop(Iif_langue(Globals.Langue, "Le fichier : '", "The file : '", "Good :'") + " " + fileName + "' n'existe pas !"); return; };

                jb = JobsBundle.ReadBundle(fileName);

                if (jb == null) { return; }
            }

            // SentBy takes the form username@NomUtil\NomSite when a user is logged in, and "?"
            // otherwise.
            if (Globals.CurrentUser != null)
                jb.SentBy = Globals.CurrentUser[LoginContract.Username].ToString() + @"@" + Globals.TorlevikNomUtil + @"\" + Globals.TorlevikNomSite;
            else
            {
                jb.SentBy = "?";
            }
            jb.SentWhen = DateTime.Now;

            //la liste distribution :
            const string sql = "select UserId, UserNomUtil, UserNomSite, JobsComMeans, JobsLocation FROM JobsParticipants; select COL_LENGTH('Participants', 'UserCode') width1, COL_LENGTH('Participants', 'invariom') width2";
            // The first result set feeds the recipient picker. The second gives the column lengths
            // of Participants.UserCode and invariom, which are used to split each picked line.
            var ds = Api.Zselect(Globals.RepData, sql);
            if (ds == null) return;

            var recipients = TorlevikUi.Dialogs.AskListMulti(Iif_langue(Globals.Langue, "Distribution", "Distribution", "Verteilung"), "", ds.Tables[0], false, true, true);
            // A null or empty array means the picker was cancelled or nothing was chosen.
            if (recipients == null || recipients.Length == 0) return;

            //si une seule destination demander login ou SpId
            object oUserOrSpId = null;

            // Only a single recipient is asked for a login or SPID. With several recipients,
            // oUserOrSpId stays null and both UserOnly and SpidOnly are written as empty strings.
            if (recipients.Length == 1)
            {
                using (var f = new AskUserOrSpid())
                {
                    if (f.ShowDialog(this) != DialogResult.OK)
                        return;

                    oUserOrSpId = f.UserOrSpId;
                }
            }

            // Both widths are read before the loop because ds is reassigned for each recipient
            // below.
            int codeWidth = Convert.ToInt32(ds.Tables[1].Rows[0]["width1"]);
            int siteWidth = Convert.ToInt32(ds.Tables[1].Rows[0]["width2"]);
            // Counts recipients that were both delivered and recorded locally. It also forms the
            // sequence part of each id and is reported at the end.
            int n = 0;

            foreach (string line in recipients)
            {
                // Each picked line holds the user code in its first codeWidth characters and the
                // site code in the next siteWidth. For example, with widths 5 and 3, "AB   XYZ"
                // gives recipientCode "AB" and recipientSite "XYZ". Padding to both widths first
                // lets Right take the site part even when the line's trailing blanks were trimmed.
                string recipientCode = Api.Left(line, codeWidth).TrimEnd();
                string recipientSite = Api.Right(line.PadRight(codeWidth + siteWidth), siteWidth).TrimEnd();

                // Looks up the recipient's channel, location and manifest by code and site.
                ds = Api.Zselect(Globals.RepData, "select ComMeans, Location, Manifest FROM Participants where UserCode = @userCode and invariom = @invariom",
                    new TorlevikSqlParam("userCode", recipientCode, SqlDbType.Char), new TorlevikSqlParam("invariom", recipientSite, SqlDbType.Char));

                // A failed lookup ends the whole send, including the final count message.
                if (ds == null) return;

                // An unknown recipient is reported and skipped, and n is not incremented.
                if (ds.Tables[0].Rows.Count == 0)
                { TorlevikUi.Dialogs.Stop(recipientCode + "@" + recipientSite + ": " + Api.Iif_langue(Globals.Langue, IifLangueEnum.NoRecordFound)); }
                else
                {
                    // The manifest text is written to a temporary file because the validator takes
                    // a path. The file is deleted right after validation.
                    var file1 = Api.TmpFilename("TmpFileNameManifest");
                    Api.StrToFile(ds.Tables[0].Rows[0]["Manifest"].ToString(), file1);

                    string userCode, remotePublicKeyXml, invariom, catalog;
                    bool doNotVerify;

                    // userCode becomes the bundle's IdRecipient. catalog names the remote catalog
                    // for the SQL channel and is stored locally for the later import. doNotVerify
                    // controls the check below.
                    bool valid = MainJobs.JobsManifestValidator.IsManifestValid(file1, false, out userCode, out remotePublicKeyXml,
                                                         out invariom, out catalog, out doNotVerify);
                    File.Delete(file1);
                    if (!valid)
                    {
                        TorlevikUi.Dialogs.Stop(recipientCode + "@" + recipientSite + ": " + Iif_langue(Globals.Langue, "Le manifeste est invalide !", "The manifest is invalid!", "Die Manifest ist ungültig!"));
                        continue;
                    }

                    // When the manifest asks for verification, a bundle with NoUserConfirm set is
                    // refused for this recipient only.
                    if (!doNotVerify)
                    {
                        if (jb.NoUserConfirm)
                        {
                            TorlevikUi.Dialogs.Stop(recipientCode + "@" + recipientSite + ": " + Iif_langue(Globals.Langue,
                                "Impossible d'envoyer : il manque la clé publique de l'expéditeur pour que ce destinataire puisse confirmer l'identité de l'expéditeur !",
                                "Can't send: the sender's public key is missing for this recipient can confirm the identity of the sender!",
                                "Ich kann nicht senden: der Absender des öffentlichen Schlüssels fehlt für diesen Empfänger kann die Identität des Absenders zu bestätigen!"));
                            continue;
                        }
                    }

                    // A ComMeans value that matches none of the three branches below delivers
                    // nothing, but the local row is still written.
                    var comMeans = (CommunicationMeansEnum)Enum.ToObject(typeof(CommunicationMeansEnum), ds.Tables[0].Rows[0]["ComMeans"]);
                    string path = ds.Tables[0].Rows[0]["Location"].ToString();

                    // The id is the send time, then n padded to four digits, then Api.NewId,
                    // joined by "~". For the fourth delivered recipient n is 3, so the middle part
                    // is 0003. Ids from one send therefore share their time prefix and differ in
                    // the counter.
                    var id = jb.SentWhen.ToString("yyyy-MM-dd hh:mm:ss", CultureInfo.InvariantCulture) + "~" + n.ToString().PadLeft(4, '0') + "~" + Api.NewId();

                    jb.IdRecipient = userCode;

                    // The type of oUserOrSpId chooses the field. A string goes to UserOnly and an
                    // int to SpidOnly as text. null leaves both empty.
                    jb.UserOnly = oUserOrSpId is string ? (string)oUserOrSpId : "";
                    jb.SpidOnly = oUserOrSpId is int ? oUserOrSpId.ToString() : "";


                    // Writes the bundle as <Location>\<id>.your. ImportJobAsJobs later looks for
                    // this same file name built from the stored Guid.
                    if (comMeans == CommunicationMeansEnum.Directory)
                    {
                        var bundleFile = Api.AddBS(path) + id + ".your";
                        if (!jb.WriteBundle(bundleFile))
                        {
                            TorlevikUi.Dialogs.Stop(recipientCode + "@" + recipientSite + ": " + Iif_langue(Globals.Langue, "Impossible d'écrire le fichier : ",
                                "Can't write the file:", "Kann nicht die Datei schreiben:") + " " + bundleFile);
                            continue;
                        }
                    }
                    else if (comMeans == CommunicationMeansEnum.SqlDatabase)
                    {
                        // A null raw bundle ends the whole send, not just this recipient.
                        var rawBundle = jb.ReadFile();
                        if (rawBundle == null) return;

                        // Only the copy is decrypted. path keeps the stored form, so the local row
                        // saves the location as it was read, and ImportJobAsJobs decrypts it
                        // again.
                        var connectionString = path;
                        if (!DecryptLocation(recipientCode, recipientSite, ref connectionString)) continue;

                        using (var connection = new SqlConnection(connectionString))
                        {
                            try
                            {
                                connection.Open();

                                using (var cmd = new SqlCommand("", connection))
                                {
                                    // The catalog is an identifier and cannot be a parameter, so
                                    // it is bracketed by QuoteIdentifier before being formatted
                                    // into the text.
                                    cmd.CommandText = string.Format(@"insert into {0}.dbo.Jobs(Guid, XmlBundle) 
values(@guid, @xmlbundle)", QuoteIdentifier(catalog));
                                    // The remote Guid carries a ".your" suffix that the local Guid
                                    // does not. The SQL import and remote delete append the same
                                    // suffix.
                                    cmd.Parameters.AddWithValue("guid", id + ".your").SqlDbType = SqlDbType.Char;
                                    cmd.Parameters.AddWithValue("xmlbundle", rawBundle).SqlDbType = SqlDbType.VarBinary;
                                    cmd.ExecuteNonQuery();
                                }

                                connection.Close();
                            }
                            catch (SqlException ex)
                            {
                                TorlevikUi.Dialogs.Stop(recipientCode + "@" + recipientSite + ": " + ex.Message + (ex.InnerException != null ? Environment.NewLine + ex.InnerException.Message : ""));
                                continue;
                            }
                            catch (Exception ex)
                            {
                                TorlevikUi.Dialogs.Stop(recipientCode + "@" + recipientSite + ": " + ex.Message + (ex.InnerException != null ? Environment.NewLine + ex.InnerException.Message : ""));
                                continue;
                            }
                        }
                    }
                    else if (comMeans == CommunicationMeansEnum.JobsOnline)
                    {
                        var rawBundle = jb.ReadFile();
                        if (rawBundle == null) return;

                        try
                        {
                            var serviceTorlevik = new ServiceTorlevik();
                            // The hash input joins the sender site names, the recipient code and
                            // site, the manifest user code, the bundle length and the analyst code
                            // with fixed separators. The service receives the hash produced by
                            // Api.Xsha1 along with the data.
                            var hashText = Globals.TorlevikNomUtil + Globals.TorlevikNomSite + "~" + recipientCode + recipientSite + "<JOBS_HASH_KEY_1>" + userCode + "<JOBS_HASH_KEY_2>" + (rawBundle.Length.ToString()) + Globals.TorlevikCodeAnalyste;
                            var hash = Api.Xsha1(hashText);
                            var servRes = serviceTorlevik.JobsPush(id, Globals.TorlevikNomUtil, Globals.TorlevikNomSite, recipientCode, recipientSite,
                                userCode, rawBundle, hash);

                            // Only the exact reply "Ok" counts as delivered. Any other text is
                            // shown and the recipient skipped.
                            if (servRes != "Ok")
                            {
                                TorlevikUi.Dialogs.Stop(servRes);
                                continue;
                            }
                        }
                        catch (Exception ex)
                        {
                            TorlevikUi.Dialogs.Stop(ex.Message + (ex.InnerException != null ? Environment.NewLine + ex.InnerException.Message : ""));
                            continue;
                        }
                    }

                    // Records the delivery locally. SentFrom receives the recipient code and
                    // SentTo the recipient site. IdRecipient, ComMeans, Location and Catalog are
                    // kept so ImportJobAsJobs can reach the same channel later.
                    using (var sqlCmd = new SqlCommand(
                        "INSERT INTO Jobs (GUID, Caption, [Timestamp], SentBy, SentFrom, SentTo, IdRecipient, UserOnly, SpidOnly, ComMeans, Location, Catalog, XmlBundle) VALUES(@name, @caption, @timestamp, @sentby, @userCode, @invariom, @idrecipient, @useronly, @spidonly, @commeans, @location, @catalog, @xmlbundle)"))
                    {
                        sqlCmd.Parameters.AddWithValue("name", id).SqlDbType = SqlDbType.Char;
                        sqlCmd.Parameters.AddWithValue("caption", jb.Caption).SqlDbType = SqlDbType.Char;
                        sqlCmd.Parameters.AddWithValue("timestamp", jb.SentWhen);
                        sqlCmd.Parameters.AddWithValue("sentby", jb.SentBy).SqlDbType = SqlDbType.Char;
                        sqlCmd.Parameters.AddWithValue("userCode", recipientCode).SqlDbType = SqlDbType.Char;
                        sqlCmd.Parameters.AddWithValue("invariom", recipientSite).SqlDbType = SqlDbType.Char;
                        sqlCmd.Parameters.AddWithValue("idrecipient", userCode).SqlDbType = SqlDbType.Char;
                        sqlCmd.Parameters.AddWithValue("useronly", jb.UserOnly).SqlDbType = SqlDbType.Char;
                        sqlCmd.Parameters.AddWithValue("spidonly", jb.SpidOnly).SqlDbType = SqlDbType.Char;
                        sqlCmd.Parameters.AddWithValue("commeans", comMeans);
                        sqlCmd.Parameters.AddWithValue("location", path).SqlDbType = SqlDbType.Char;
                        sqlCmd.Parameters.AddWithValue("catalog", catalog).SqlDbType = SqlDbType.Char;
                        sqlCmd.Parameters.AddWithValue("xmlbundle", jb.ReadFile()).SqlDbType = SqlDbType.VarBinary;

                        // If the local insert fails, the delivery has already happened but no grid
                        // row is added and n is not incremented.
                        if (!Api.SqlExec(Globals.RepData, sqlCmd))
                            continue;

                        // Mirrors the inserted values in the grid. Columns not set here keep
                        // whatever Api.DataRowResetContent gives them.
                        var row1 = _dataTable.NewRow();
                        Api.DataRowResetContent(row1);
                        row1["Caption"] = jb.Caption;
                        row1["TimeStamp"] = jb.SentWhen;
                        row1["SentBy"] = jb.SentBy;
                        row1["SentFrom"] = recipientCode;
                        row1["SentTo"] = recipientSite;
                        row1["UserOnly"] = jb.UserOnly;
                        row1["SpidOnly"] = jb.SpidOnly;
                        row1["ComMeans"] = comMeans;
                        row1["Location"] = path;
                        row1["Catalog"] = catalog;
                        row1["Guid"] = id;

                        // The new row is placed at the top of the table.
                        if (_dataTable.Rows.Count == 0)
                            _dataTable.Rows.Add(row1);
                        else
                            _dataTable.Rows.InsertAt(row1, 0);
                    }

                    n++;
                }
            }

            // Reports n, the number of recipients that were delivered and recorded.
            TorlevikUi.Dialogs.Stop(string.Format(Iif_langue(Globals.Langue, "Fait : {0}", "Done: {0}", "Done: {0}"), n));
        }

        /// <summary>
        /// Deletes every job in a SeqId and timestamp range chosen in AskMultipleActivitiesDelete.
        /// The count, the warning and the local removal all use _dataTable. The SQL WHERE has no
        /// SentTo condition, so it also covers rows that were not loaded into the grid.
        /// </summary>
        private void btnSupprimerFin_Click(object sender, EventArgs e)
        {
            using (var f = new AskMultipleActivitiesDelete())
            {
                if (f.ShowDialog(this) != DialogResult.OK)
                {
                    return;
                }

                var filter = "";
                var where = "";

                if (f.LessThanId != null)
                {
                    // filter is for DataTable.Select and holds literal dates. where is the SQL WHERE
                    // clause with parameters. Both start with the same optional SeqId bound, so
                    // they pick the same rows.
                    filter = string.Format(@"SeqId < {0} and ", f.LessThanId);
                    where = filter;
                }

                // The filter embeds dates formatted by Api.DateTimeSelectString as
                // DataTable.Select literals. The SQL clause uses parameters instead, and their
                // names must match those added at the command below.
                filter += string.Format("TimeStamp >= '{0}' and TimeStamp <= '{1}'", Api.DateTimeSelectString(f.TimeStampDebut), Api.DateTimeSelectString(f.TimeStampFin));
                where += "TimeStamp >= @TimeStampDébut and TimeStamp <= @TimeStampFin";

                // An empty local match stops before any SQL is run.
                var count = _dataTable.Select(filter).Length;

                if (count == 0)
                {
                    TorlevikUi.Dialogs.Stop(Api.Iif_langue(Globals.Langue, IifLangueEnum.NoRecordFound));
                    return;
                }

                // A NULL TO_DELETE counts as 0. Any matching row other than a failed one (-1)
                // triggers an extra confirmation.
                if (_dataTable.Select(filter + " and isnull(to_delete,0) <> -1").Length > 0)
                {
                    if (!TorlevikUi.Dialogs.AnswerYesNo(Iif_langue(Globals.Langue, "Il y a des messages non signalé comme lus !",
                                                                  "There are unreported as read message !", "Es gibt keine als melden lesen Nachricht! ")
                                                        + Environment.NewLine + Iif_langue(Globals.Langue, "Voulez vous quand meme continuer ?", "Do you still want to continue ?", "Möchten Sie weitermachen ?")))
                        return;
                }

                using (var cmd = new SqlCommand(@"
DELETE FROM Jobs WITH (ROWLOCK) WHERE " + where))
                {
                    // The parameter names, including the accented one, must match the text
                    // appended to where above.
                    cmd.Parameters.AddWithValue("TimeStampDébut", f.TimeStampDebut);
                    cmd.Parameters.AddWithValue("TimeStampFin", f.TimeStampFin);

                    if (!Api.SqlExec(Globals.RepData, cmd))
                        return;
                }

                // Select returns an array, so rows can be removed while iterating. This runs only
                // after the SQL delete succeeded.
                foreach (var row1 in _dataTable.Select(filter))
                {
                    _dataTable.Rows.Remove(row1);
                }

                // The message reports count, the number of matching rows found in _dataTable
                // before the delete.
                TorlevikUi.Dialogs.Stop(string.Format(Iif_langue(Globals.Langue, "Fait : {0} lignes supprimées", "Deleted : {0} rows", "Gelöscht : {0} zeilen"), count));
            }
        }

        /// <summary>
        /// Imports the current row's job. jobCount stays 0 when ImportJobAsJobs skips or stops
        /// early. On success the user may open the job. The editor then reads the XmlBundle that
        /// the import has just written to the local table.
        /// </summary>
        private void showModificationsProceedings_Click(object sender, EventArgs e)
        {
            int jobCount = 0;
            ImportJobAsJobs(_dataTable.Rows[Api.DataGridViewCurrentRowToDataTableRowIndex(dgv1)], ref jobCount);

            if (jobCount == 0)
            {
                TorlevikUi.Dialogs.Stop(Iif_langue(Globals.Langue, "Aucune tâche n'a été traitée.", "No job was processed.", "Keine Aufgabe wurde bearbeitet."));
                return;
            }

            if (TorlevikUi.Dialogs.AnswerYesNo(Iif_langue(Globals.Langue, "Voulez-vous ouvrir la tâche à l'éditeur ?", "Do you want to open the job in the editor?", "Möchten Sie die Aufgabe im Editor öffnen?")))
                OuvrirAlJobsEditor(dgv1.CurrentRow.Index);
        }

        /// <summary>
        /// Writes the current bundle to a temporary file and shows it in a modeless JobsEditorForm
        /// owned by Globals.iw. Show returns at once, so the file is deleted while the editor stays
        /// open, and a failed delete is ignored.
        /// </summary>
        private void showInfoToolStripMenuItem_Click(object sender, EventArgs e)
        {
            var b = GetCurrentJobsBundle();

            if (b == null)
                return;

            var fileName = Api.TmpFilename("TmpFileNameXmlBundle");
            b.WriteBundle(fileName);

            var f = new JobsEditorForm(fileName);
            f.SourceForm = null;
            f.SourceRow = null;
            f.Show(Globals.iw);

            try
            {
                File.Delete(fileName);
            }
            // ReSharper disable EmptyGeneralCatchClause
            catch
            {
            }
            // ReSharper restore EmptyGeneralCatchClause
        }

        /// <summary>
        /// Passes the current bundle as sender to btnDuplique_Execute. The file picker is skipped
        /// and the send goes straight to choosing recipients.
        /// </summary>
        private void ouvrirAlEditeurToolStripMenuItem_Click(object sender, EventArgs e)
        {
            var b = GetCurrentJobsBundle();

            if (b != null)
                btnDuplique_Execute(b, null);
        }

        #endregion

        #region Methodes privees

        /// <summary>
        /// Requires a current row; the menu items that call it are enabled only when one exists.
        /// The XmlBundle is read through bgwChercher_DoWork into a temporary file, parsed, and the
        /// file deleted. Null is returned when the select failed, found no row, or the bundle could
        /// not be read. Otherwise the result of Clone is returned.
        /// </summary>
        private JobsBundle GetCurrentJobsBundle()
        {
            var id = dgv1.CurrentRow.Cells["Guid"].Value.ToString();
            var bgw = new ExclusiveBackgroundWorker(id, bgwChercher_DoWork, this);

            if (bgw.TagDataSet == null)
                return null;

            if (bgw.TagDataSet.Tables[0].Rows.Count == 0)
            {
                TorlevikUi.Dialogs.Stop(Api.Iif_langue(Globals.Langue, IifLangueEnum.NoRecordFound));
                return null;
            }

            string file1 = Api.TmpFilename("TmpFileNameXmlBundle");
            File.WriteAllBytes(file1, (byte[])bgw.TagDataSet.Tables[0].Rows[0]["XmlBundle"]);
            var bundle = JobsBundle.ReadBundle(file1);

            try
            {
                File.Delete(file1);
            }
            // ReSharper disable EmptyGeneralCatchClause
            catch
            {
            }
            // ReSharper restore EmptyGeneralCatchClause

            if (bundle == null) return null;

            return bundle.Clone();
        }

        /// <summary>
        /// Leaves a path without the encrypted marker unchanged and returns true. Otherwise
        /// Api.StrExtract takes the text after "HDGiversEi" up to "~"; the "~" appended to path
        /// gives it a closing delimiter when the path has none. That text is decrypted and
        /// replaced, together with its marker, by "HDGiversClair" plus the result. On an exception
        /// the error is shown and false makes the caller skip this recipient.
        /// </summary>
        private bool DecryptLocation(string recipientCode, string recipientSite, ref string path)
        {
            if (path.Contains("HDGiversEi"))
            {
                var sEi = Api.StrExtract(path + "~", "HDGiversEi", "~");
                CryptorEngine.SecurityKey = "LaReUnIoNdUrAdIo,";
                string sClair;

                try
                {
                    sClair = CryptorEngine.Decrypt(sEi, false);
                    // The key is cleared again only after a successful decrypt.
                    CryptorEngine.SecurityKey = "";
                }
                catch (Exception ex)
                {
                    TorlevikUi.Dialogs.Stop(recipientCode + "@" + recipientSite + ": " + ex.Message + (ex.InnerException != null ? Environment.NewLine + ex.InnerException.Message : ""));
                    return false;
                }

                path = path.Replace("HDGiversEi" + sEi, "HDGiversClair" + sClair);
            }

            return true;
        }

        /// <summary>
        /// An empty name, or one that already starts with "[", is returned unchanged. Otherwise the
        /// name is bracketed with each "]" doubled, so my]db becomes [my]]db].
        /// </summary>
        private static string QuoteIdentifier(string name)
        {
            if (string.IsNullOrEmpty(name) || name.StartsWith("["))
                return name;

            return "[" + name.Replace("]", "]]") + "]";
        }

        /// <summary>
        /// Collects the processed bundle for one row, and only for rows whose TO_DELETE is 0. The
        /// steps are: read the bundle back over the row's channel, update the local Jobs row, mark
        /// the grid row, then delete the remote copy. jobCount grows only when all steps succeed. A
        /// failed remote delete still leaves the local row already updated.
        /// </summary>
        private void ImportJobAsJobs(DataRow row, ref int jobCount)
        {
            if (Convert.ToInt32(row["TO_DELETE"]) != 0)
                return;

            var comMeans = (CommunicationMeansEnum)Enum.ToObject(typeof(CommunicationMeansEnum), row["ComMeans"]);
            // SentFrom and SentTo hold the recipient code and site, as written by
            // btnDuplique_Execute.
            string path = row["Location"].ToString(), recipientCode = row["SentFrom"].ToString(), recipientSite = row["SentTo"].ToString(), uniqueId = row["Guid"].ToString(),
                catalog = row["Catalog"].ToString();
            JobsBundle jb = null;

            if (comMeans == CommunicationMeansEnum.Directory)
            {
                var bundleFile = Api.AddBS(path) + row["Guid"].ToString() + @".your";

                // A bundle file not present in the directory returns without any message.
                if (!System.IO.File.Exists(bundleFile))
                    return;

                var bgw1 = new ExclusiveBackgroundWorker(new DirectoryBundleArgs(bundleFile, recipientCode, recipientSite), bgwLitJobsRepertoire_DoWork, this);

                // Errors gathered in SbError are shown even when a bundle was read. Only a null
                // Tag stops the import.
                if (bgw1.SbError.Length > 0)
                    TorlevikUi.Dialogs.Stop(bgw1.SbError.ToString());

                if (bgw1.Tag == null)
                    return;

                jb = (JobsBundle)bgw1.Tag;
            }
            else if (comMeans == CommunicationMeansEnum.SqlDatabase)
            {
                // The stored Location is the form before decryption, so it is decrypted again here
                // before connecting.
                if (!DecryptLocation(recipientCode, recipientSite, ref path))
                    return;

                var bgw1 = new ExclusiveBackgroundWorker(new SqlBundleArgs(path, uniqueId, catalog, recipientCode, recipientSite), bgwLitJobsSql_DoWork, this);

                if (bgw1.SbError.Length > 0)
                    TorlevikUi.Dialogs.Stop(bgw1.SbError.ToString());

                if (bgw1.Tag == null)
                    return;

                jb = (JobsBundle)bgw1.Tag;
            }
            else if (comMeans == CommunicationMeansEnum.JobsOnline)
            {
                var bgw1 = new ExclusiveBackgroundWorker(new OnlineBundleArgs(uniqueId, recipientCode, recipientSite), bgwLitJobsOnline_DoWork, this);

                if (bgw1.SbError.Length > 0)
                    TorlevikUi.Dialogs.Stop(bgw1.SbError.ToString());

                if (bgw1.Tag == null)
                    return;

                jb = (JobsBundle)bgw1.Tag;
            }

            // A failed run stores -1 and any other result stores 1. The timestamp moves to the
            // server's current time and the returned bundle replaces the stored one. The update
            // runs through bgw2_DoWork, which leaves the SqlExec result in Tag.
            using (var cmd1 = new SqlCommand("update Jobs set TO_DELETE = @supprime, [Timestamp] = getdate(), XmlBundle = @xmlbundle where GUID = @name"))
            {
                cmd1.Parameters.AddWithValue("name", uniqueId).SqlDbType = SqlDbType.Char;
                cmd1.Parameters.AddWithValue("supprime", jb.Result == RunResultEnum.Failed ? -1 : 1);
                cmd1.Parameters.AddWithValue("xmlbundle", jb.ReadFile()).SqlDbType = SqlDbType.VarBinary;
                var bgw2 = new ExclusiveBackgroundWorker(cmd1, bgw2_DoWork, this);
                // If the update fails, the grid row and the remote copy are left untouched.
                if (!(Boolean)bgw2.Tag) return;
            }

            if (jb.Result == RunResultEnum.Failed)
            {
                row["TO_DELETE"] = -1;
                // Failed jobs get the language letter as STATUS and successful ones get "Ok".
                // dgv1_CellFormatting colours them red and green from the TO_DELETE value set
                // alongside.
                row["STATUS"] = Iif_langue(Globals.Langue, "F", "E", "D").ToUpper();
            }
            else
            {
                row["TO_DELETE"] = 1;
                row["STATUS"] = @"Ok";
            }

            dgv1.InvalidateColumn(dgv1.Columns["TO_DELETE"].Index);

            // Removes the remote copy only after the local row has been updated.
            if (comMeans == CommunicationMeansEnum.Directory)
            {
                var filename = Api.AddBS(path) + row["Guid"].ToString() + @".your";
                Api.FileDelete(filename);
            }
            else if (comMeans == CommunicationMeansEnum.SqlDatabase)
            {
                using (var conn = new SqlConnection(path))
                {
                    try
                    {
                        conn.Open();

                        // Uses the same catalog and ".your" suffix as the insert made when
                        // sending.
                        using (var cmd = new SqlCommand(string.Format("DELETE FROM {0}.dbo.Jobs WHERE GUID = @guid", QuoteIdentifier(catalog)), conn))
                        {
                            cmd.Parameters.AddWithValue("guid", uniqueId + ".your").SqlDbType = SqlDbType.Char;
                            cmd.ExecuteNonQuery();
                        }

                        conn.Close();
                    }
                    catch (SqlException ex)
                    {
                        TorlevikUi.Dialogs.Stop(recipientCode + "@" + recipientSite + ": " + ex.Message + (ex.InnerException != null ? Environment.NewLine + ex.InnerException.Message : ""));
                        return;
                    }
                    catch (Exception ex)
                    {
                        TorlevikUi.Dialogs.Stop(recipientCode + "@" + recipientSite + ": " + ex.Message + (ex.InnerException != null ? Environment.NewLine + ex.InnerException.Message : ""));
                        return;
                    }
                }
            }
            else if (comMeans == CommunicationMeansEnum.JobsOnline)
            {
                try
                {
                    var serviceTorlevik = new ServiceTorlevik();
                    // The hash input joins fixed separators with the Guid, the language and the
                    // analyst code. The service must reply exactly "Ok".
                    var hashText = "<JOBS_HASH_KEY_3>" + uniqueId + "<JOBS_HASH_KEY_4>" + Globals.Langue.ToString() + Globals.TorlevikCodeAnalyste;
                    var hash = Api.Xsha1(hashText);
                    var servResult = serviceTorlevik.JobsDelete(uniqueId, Globals.Langue.ToString(), hash);

                    if (servResult != "Ok")
                    {
                        TorlevikUi.Dialogs.Stop(servResult);
                        return;
                    }
                }
                catch (Exception ex)
                {
                    TorlevikUi.Dialogs.Stop(ex.Message + (ex.InnerException != null ? Environment.NewLine + ex.InnerException.Message : ""));
                    return;
                }
            }

            jobCount++;
        }

        /// <summary>
        /// Creates a fresh SbError for each run. Bundle read errors are appended to it with a
        /// code@site prefix, and the parsed bundle or null is left in Tag.
        /// </summary>
        private void bgwLitJobsRepertoire_DoWork(object sender, DoWorkEventArgs e)
        {
            var bgw = (ExclusiveBackgroundWorker)sender;
            bgw.SbError = new StringBuilder();
            var a = (DirectoryBundleArgs)bgw.Argument;
            bgw.Tag = JobsBundle.ReadBundle(a.FilePath, (a.RecipientCode + "@" + a.RecipientSite + ": "), bgw.SbError);
        }

        /// <summary>
        /// Reads XmlBundle from the remote catalog's Jobs table by Guid plus ".your". On an
        /// exception, or when no row matches, Tag is not assigned and the caller stops. Otherwise
        /// the bytes go through a temporary file to JobsBundle.ReadBundle.
        /// </summary>
        private void bgwLitJobsSql_DoWork(object sender, DoWorkEventArgs e)
        {
            var bgw = (ExclusiveBackgroundWorker)sender;
            bgw.SbError = new StringBuilder();
            var a = (SqlBundleArgs)bgw.Argument;
            DataSet ds = null;

            using (var connection = new SqlConnection(a.ConnectionString))
            {
                try
                {
                    connection.Open();

                    // The catalog comes from the row that ImportJobAsJobs imports.
                    using (var cmd = new SqlCommand(string.Format(@"
select XmlBundle FROM {0}.dbo.Jobs WHERE GUID = @guid", QuoteIdentifier(a.Catalog)), connection))
                    {
                        cmd.Parameters.AddWithValue("guid", a.BundleId + ".your").SqlDbType = SqlDbType.Char;

                        using (var adapter = new SqlDataAdapter(cmd))
                        {
                            ds = new DataSet();
                            adapter.Fill(ds);
                        }
                    }

                    connection.Close();
                }
                catch (SqlException ex)
                {
                    bgw.SbError.Append(a.RecipientCode + "@" + a.RecipientSite + ": " + ex.Message + (ex.InnerException != null ? Environment.NewLine + ex.InnerException.Message : ""));
                    return;
                }
                catch (Exception ex)
                {
                    bgw.SbError.Append(a.RecipientCode + "@" + a.RecipientSite + ": " + ex.Message + (ex.InnerException != null ? Environment.NewLine + ex.InnerException.Message : ""));
                    return;
                }
            }

            if (ds.Tables[0].Rows.Count == 0)
                return;
            string file1 = Api.TmpFilename();
            File.WriteAllBytes(file1, (byte[])ds.Tables[0].Rows[0]["XmlBundle"]);
            bgw.Tag = JobsBundle.ReadBundle(file1, (a.RecipientCode + "@" + a.RecipientSite + ": "), bgw.SbError);
            try
            {
                File.Delete(file1);
            }
            // ReSharper disable EmptyGeneralCatchClause
            catch
            {
            }
            // ReSharper restore EmptyGeneralCatchClause
        }

        /// <summary>
        /// Asks the service for the done bundle, sending a hash of the bundle id and analyst code.
        /// A non-empty Error is appended to SbError, and a null Bundle leaves Tag unassigned. Any
        /// exception is also collected in SbError rather than thrown to the caller.
        /// </summary>
        private void bgwLitJobsOnline_DoWork(object sender, DoWorkEventArgs e)
        {
            var bgw = (ExclusiveBackgroundWorker)sender;
            bgw.SbError = new StringBuilder();
            var a = (OnlineBundleArgs)bgw.Argument;

            try
            {
                var serviceTorlevik = new ServiceTorlevik();
                var hash = Api.Xsha1("<JOBS_HASH_KEY_5>" + a.BundleId + Globals.TorlevikCodeAnalyste);
                var servResult = serviceTorlevik.JobsGetDoneBundle(a.BundleId, hash);

                if (!String.IsNullOrEmpty(servResult.Error))
                {
                    bgw.SbError.Append(a.RecipientCode + "@" + a.RecipientSite + ": " + servResult.Error);
                    return;
                }

                if (servResult.Bundle == null)
                    return;

                var fileName = Api.TmpFilename();
                File.WriteAllBytes(fileName, servResult.Bundle);
                bgw.Tag = JobsBundle.ReadBundle(fileName, (a.RecipientCode + "@" + a.RecipientSite + ": "), bgw.SbError);

                try
                {
                    File.Delete(fileName);
                }
                // ReSharper disable EmptyGeneralCatchClause
                catch
                {
                }
                // ReSharper restore EmptyGeneralCatchClause
            }
            catch (Exception ex)
            {
                bgw.SbError.Append(a.RecipientCode + "@" + a.RecipientSite + ": " + ex.Message + (ex.InnerException != null ? Environment.NewLine + ex.InnerException.Message : ""));
            }
        }

        /// <summary>
        /// Runs the update command built in ImportJobAsJobs and stores the boolean result of
        /// SqlExec in Tag, which the caller casts back to Boolean.
        /// </summary>
        private void bgw2_DoWork(object sender, DoWorkEventArgs e)
        {
            var bgw = (ExclusiveBackgroundWorker)sender;
            bgw.SbError = new StringBuilder();
            var cmd = (SqlCommand)bgw.Argument;
            bgw.Tag = Api.SqlExec(Globals.RepData, cmd);
        }

        /// <summary>
        /// Selects rows whose TO_DELETE is not -1, with NULL counted as 0. ImportJobAsJobs itself
        /// skips rows already at 1. Select returns an array, so rows changed during the loop do not
        /// disturb it.
        /// </summary>
        private void btnAll_Click(object sender, EventArgs e)
        {
            int jobCount = 0;

            foreach (DataRow row in _dataTable.Select("isnull(to_delete,0) <> -1"))
            {
                ImportJobAsJobs(row, ref jobCount);
            }

            TorlevikUi.Dialogs.Stop(Iif_langue(Globals.Langue, "Fait : ", "Done: ", "Done: ") + " " + jobCount.ToString());
        }

        #endregion

        /// <summary>
        /// Disposes the designer components and the bold font created by dgv1_CellFormatting.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            if (disposing && _statusFont != null)
                _statusFont.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the bottom button bar and the grid. It wires btnAfficheOutil to btnAll_Click,
        /// btnColler to btnDuplique_Execute, btnCopier to btnCopier_Execute and refresh to
        /// btnSupprimerFin_Click. The constructor then assigns the button images and the form
        /// title.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(JobsActivityForm));
            bleuPro1 = new BleuPro();
            btnAfficheOutil = new ButtonXPro();
            btnDuplique = new ButtonXPro();
            btnColler = new ButtonItemPro();
            btnCopier = new ButtonItemPro();
            refresh = new ButtonItemPro();
            dgv1 = new DataGridViewXPro(components);
            bleuPro1.SuspendLayout();
            ((ISupportInitialize)(dgv1)).BeginInit();
            SuspendLayout();
            // 
            // bleuPro1
            // 
            bleuPro1.Controls.Add(btnAfficheOutil);
            bleuPro1.Controls.Add(btnDuplique);
            bleuPro1.Dock = DockStyle.Bottom;
            bleuPro1.Location = new Point(0, 468);
            bleuPro1.MaximumSize = new Size(0, 0);
            bleuPro1.MinimumSize = new Size(0, 0);
            bleuPro1.Name = "bleuPro1";
            bleuPro1.PrefUserName = null;
            bleuPro1.Size = new Size(934, 58);
            bleuPro1.TabIndex = 3;
            // 
            // btnAfficheOutil
            // 
            btnAfficheOutil.AccessibleRole = AccessibleRole.PushButton;
            btnAfficheOutil.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((Byte) (0)));
            btnAfficheOutil.Location = new Point(153, 5);
            btnAfficheOutil.Name = "btnAfficheOutil";
            btnAfficheOutil.Size = new Size(120, 48);
            btnAfficheOutil.SubItemsExpandWidth = 16;
            btnAfficheOutil.TabIndex = 1;
            btnAfficheOutil.Text = "Afficher l'outil central";
            btnAfficheOutil.TextE = "Show tool exchange";
            btnAfficheOutil.TextN = "Zeige Werkzeug Austausch";
            btnAfficheOutil.Click += new EventHandler(btnAll_Click);
            // 
            // btnDuplique
            // 
            btnDuplique.AccessibleRole = AccessibleRole.PushButton;
            btnDuplique.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((Byte) (0)));
            btnDuplique.Location = new Point(17, 5);
            btnDuplique.Name = "btnDuplique";
            btnDuplique.Size = new Size(120, 48);
            btnDuplique.SubItems.AddRange(new BaseItem[] { btnColler, btnCopier, refresh });
            btnDuplique.SubItemsExpandWidth = 16;
            btnDuplique.TabIndex = 0;
            btnDuplique.Text = "Editeur";
            btnDuplique.TextE = "Editor";
            btnDuplique.TextN = "Editor";
            // 
            // btnColler
            // 
            btnColler.GlobalItem = false;
            btnColler.Image32 = null;
            btnColler.Name = "btnColler";
            btnColler.Text = "Editeur";
            btnColler.TextE = "Editor";
            btnColler.TextN = "Editor";
            btnColler.Execute += new ButtonItemPro.ExecuteHandler(btnDuplique_Execute);
            // 
            // btnCopier
            // 
            btnCopier.GlobalItem = false;
            btnCopier.Image32 = null;
            btnCopier.Name = "btnCopier";
            btnCopier.Text = "Copier";
            btnCopier.TextE = "Copy";
            btnCopier.TextN = "Copy";
            btnCopier.Execute += new ButtonItemPro.ExecuteHandler(btnCopier_Execute);
            // 
            // refresh
            // 
            refresh.GlobalItem = false;
            refresh.Image32 = null;
            refresh.Name = "refresh";
            refresh.Text = "Editeur (Actualiser l'écran)";
            refresh.TextE = "Editor (Refresh screen)";
            refresh.TextN = "Editor (Bildschirm aktualisieren)";
            refresh.Execute += new ButtonItemPro.ExecuteHandler(btnSupprimerFin_Click);
            // 
            // dgv1
            // 
            dgv1.AllowUserToAddRows = false;
            dgv1.AllowUserToDeleteRows = false;
            dgv1.AutoEnterPressedIgnoredColumns = null;
            dgv1.BackgroundColor = Color.White;
            dataGridViewCellStyle1.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = SystemColors.Control;
            dataGridViewCellStyle1.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((Byte) (0)));
            dataGridViewCellStyle1.ForeColor = SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = DataGridViewTriState.True;
            dgv1.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            dgv1.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dgv1.ColumnWhereEnterSimulatesClick = null;
            dataGridViewCellStyle2.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = SystemColors.Window;
            dataGridViewCellStyle2.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((Byte) (0)));
            dataGridViewCellStyle2.ForeColor = SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = SystemColors.ControlText;
            dataGridViewCellStyle2.WrapMode = DataGridViewTriState.False;
            dgv1.DefaultCellStyle = dataGridViewCellStyle2;
            dgv1.Dock = DockStyle.Fill;
            dgv1.GridColor = Color.FromArgb(208, 215, 229);
            dgv1.Location = new Point(0, 0);
            dgv1.MultiSelect = false;
            dgv1.Name = "dgv1";
            dgv1.PrefUserName = null;
            dgv1.Size = new Size(934, 468);
            dgv1.TabIndex = 4;
            // 
            // JobsActivityForm
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(934, 526);
            Controls.Add(dgv1);
            Controls.Add(bleuPro1);
            Icon = ((Icon)(resources.GetObject("$this.Icon")));
            Name = "JobsActivityForm";
            Text = "Activity monitor";
            Load += new EventHandler(JobsActivityForm_Load);
            bleuPro1.ResumeLayout(false);
            ((ISupportInitialize)(dgv1)).EndInit();
            ResumeLayout(false);
        }
        #region IExternalForm Members

        /// <summary>
        /// Forwards the interface's Close to Form.Close.
        /// </summary>
        void IExternalForm.Close()
        {
            Close();
        }

        /// <summary>
        /// Exposes the control's Name through the interface.
        /// </summary>
        string IExternalForm.Name
        {
            get { return Name; }
            set { Name = value; }
        }

        #endregion

        /// <summary>
        /// Argument for bgwLitJobsRepertoire_DoWork. The recipient code and site only prefix the
        /// error messages.
        /// </summary>
        private class DirectoryBundleArgs
        {
            internal string FilePath;
            internal string RecipientCode;
            internal string RecipientSite;

            public DirectoryBundleArgs(string filePath, string recipientCode, string recipientSite)
            {
                FilePath = filePath;
                RecipientCode = recipientCode;
                RecipientSite = recipientSite;
            }
        }

        /// <summary>
        /// Argument passed to bgwLitJobsSql_DoWork. Catalog is the remote catalog, and
        /// BundleId gets ".your" appended there.
        /// </summary>
        private class SqlBundleArgs
        {
            /// <summary>
            /// Receives the location after DecryptLocation has run, so it is used as a connection
            /// string directly.
            /// </summary>
            internal string ConnectionString;
            internal string BundleId;
            internal string Catalog;
            internal string RecipientCode;
            internal string RecipientSite;

            public SqlBundleArgs(string connectionString, string bundleId, string catalog, string recipientCode, string recipientSite)
            {
                ConnectionString = connectionString;
                BundleId = bundleId;
                Catalog = catalog;
                RecipientCode = recipientCode;
                RecipientSite = recipientSite;
            }
        }

        /// <summary>
        /// Argument for bgwLitJobsOnline_DoWork. BundleId is the local Guid, sent to the service
        /// and included in the hash.
        /// </summary>
        private class OnlineBundleArgs
        {
            internal string BundleId;
            internal string RecipientCode;
            internal string RecipientSite;

            public OnlineBundleArgs(string bundleId, string recipientCode, string recipientSite)
            {
                BundleId = bundleId;
                RecipientCode = recipientCode;
                RecipientSite = recipientSite;
            }
        }
    }
}
