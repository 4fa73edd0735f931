/*
 * Edits the delivery list kept in the DESTINATAIRES table. On Load it creates the table if it is
 * missing, reads it into _DataTable and binds it to a grid whose columns show the content file,
 * the recipient type and the recipient target. The Actions menu adds a row from a manifest or jar
 * file chosen on disk, or removes the selected row. The "..." button fills the target with a
 * folder or with an SQL connection string whose password is encrypted. Save bulk-writes the table
 * and resets DT_UPDATED_STATUS in one transaction, then closes; any other close asks for
 * confirmation while VerifSaveAndClose reports pending changes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Windows.Forms;
using TorlevikApi;
using TorlevikCryptorEngine;
using TorlevikTunnel.SqlDialogs;
using TorlevikUi;
using TorlevikUi.BoutonsPro;
using TorlevikUi._BaseClasses;
using TorlevikUi.GridPro;
using static TorlevikUi._Divers;
using TorlevikUi.Interfaces;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;

namespace CalriVia
{
    public class JobsRecipientsForm : BaseForm, IExternalForm
    {
        /// <summary>
        /// Rows shown in the grid; null until Load succeeds. Handlers use a grid row index directly
        /// as a table row index, which holds because sorting and filtering are switched off in
        /// Load.
        /// </summary>
        private DataTable _DataTable = null;

        /// <summary>
        /// Set only after a committed save, so that FormClosing skips the unsaved-changes prompt.
        /// </summary>
        private bool _SaveAndClose = false;
        /// <summary>
        /// Set by Remove: Rows.Remove takes the row out of the collection entirely, so the RowState
        /// scan in VerifSaveAndClose cannot see it and needs this flag instead.
        /// </summary>
        private bool _UpdateContentToo = false;

        private IContainer components;
        private BleuPro _BleuPro;
        private ButtonXPro _ButtonXSave;
        private ButtonXPro _ButtonXQuitter;
        private ButtonXPro _ButtonXActions;
        private ButtonItemPro _ButtonItemRemove;
        private ButtonItemPro _ButtonItemAdd;
        private DataGridViewXPro _DataGridView;

        public JobsRecipientsForm()
            : base("JobsRecipientsForm")
        {
            InitializeComponent();
            // Replaces the designer title with the one for the current language.
            Text = _Divers.Iif_langue(Globals.Langue, "Liste des destinataires",
                                                      "Delivery list",
                                                      "Delivery list");

            // Button images are loaded by resource name at run time; the designer sets none.
            _ButtonXSave.Image = _Divers.ImageFromResource("CalriVia.Images.Preview.png");
            _ButtonXQuitter.Image = _Divers.ImageFromResource("CalriVia.Images.Save.png");
            _ButtonXActions.Image = _Divers.ImageFromResource("CalriVia.Images.Actions.png");
            _ButtonItemRemove.Image = _Divers.ImageFromResource("CalriVia.Images.New.png");
            _ButtonItemRemove.Image32 = _Divers.ImageFromResource("CalriVia.Images.Actions.png");
            _ButtonItemAdd.Image = _Divers.ImageFromResource("CalriVia.Images.Add.png");
            _ButtonItemAdd.Image32 = _Divers.ImageFromResource("CalriVia.Images.Add.png");
        }

        private void JobsRecipientsForm_Load(object sender, EventArgs e)
        {
            // The table is created on first use so that the Select below has something to read.
            if (!Api.ZtableExists("DESTINATAIRES"))
            {
                // The creation script's [INF] schema is rewritten to [PUB], the schema that the
                // UPDATE in Save targets.
                string sql = Resources.CreateTable_44.Replace("CREATE TABLE [INF]", "CREATE TABLE [PUB]")
                                                      .Replace("DEFAULT (SYSTEM_USER)" + Api.Replicate("CREATE TABLE [PUB]", 5), "DEFAULT (SYSTEM_USER)");

                using (SqlCommand cmd = new SqlCommand(sql))
                {
                    bool ok = Api.SqlExec(Globals.RepData, cmd);
                    if (!ok)
                    {
                        // Disabling the bottom panel leaves no way to add or save, and
                        // VerifSaveAndClose then returns false so that closing never prompts.
                        this._BleuPro.Enabled = false;
                        return;
                    }
                }
            }

            //***** on lit la table des DESTINATAIRES

            DataSet ds = TorlevikApi.Api.Zselect(Globals.RepData, Resources.Select_44);

            // A null result means the read failed; the form stays open but read-only, as above.
            if (ds == null)
            {
                this._BleuPro.Enabled = false;
                return;
            }

            Api.TrimEndDataSet(ds);
            // Marks every loaded row Unchanged, so that adjustments made while loading are not
            // later taken for user edits by VerifSaveAndClose.
            ds.Tables[0].AcceptChanges();
            _DataTable = ds.Tables[0];

            //***** on construit une grille presentant 
            //***** la liste des destinataires

            this._DataGridView.AutoGenerateColumns = false;
            this._DataGridView.AllowFilter = false;
            // Columns are added by hand below and bound through DataPropertyName, because
            // automatic generation is off.
            this._DataGridView.DataSource = _DataTable;
            this._DataGridView.ColumnsSortable = false;

            DataGridViewTextBoxColumn c1 = new DataGridViewTextBoxColumn();
            c1.Name = "DT_CONTENT_FILENAME";
            c1.HeaderText = _Divers.Iif_langue(Globals.Langue, "Fichier", "Filename", "Filename");
            c1.Width = 350;
            c1.DataPropertyName = "DT_CONTENT_FILENAME";                                // les colonnes sont en 'AutoGenerateColumns = false'
            c1.MaxInputLength = 200;
            c1.ReadOnly = true;
            this._DataGridView.Columns.Add(c1);

            DataGridViewTextBoxColumn c011 = new DataGridViewTextBoxColumn();
            c011.Name = "DT_CONTENT_TYPE";
            c011.HeaderText = _Divers.Iif_langue(Globals.Langue, "type de contenu", "type de contenu", "type de contenu");
            c011.Width = 120;
            c011.DataPropertyName = "DT_CONTENT_TYPE";                                // les colonnes sont en 'AutoGenerateColumns = false'
            c011.MaxInputLength = 25;
            c011.ReadOnly = true;
            this._DataGridView.Columns.Add(c011);

            // The combo values are shorts 1, 2 and 3 (directory, database, email), the same short
            // type that Add writes into new rows.
            DataGridViewComboBoxExColumn c1a = new DataGridViewComboBoxExColumn();
            c1a.Name = "DT_RECIPIENT_TYPE";
            c1a.HeaderText = _Divers.Iif_langue(Globals.Langue, "type de destinataire", "type de destinataire", "type de destinataire");
            c1a.DataPropertyName = "DT_RECIPIENT_TYPE";                   // les colonnes sont en 'AutoGenerateColumns = false'
            List<TorlevikComboItem> lstb = new List<TorlevikComboItem>();
            lstb.Add(new TorlevikComboItem(_Divers.Iif_langue(Globals.Langue, "Dossier", "Directory", "Directory"), (short)1));
            lstb.Add(new TorlevikComboItem(_Divers.Iif_langue(Globals.Langue, "Base de données", "Database", "Database"), (short)2));
            lstb.Add(new TorlevikComboItem("Email", (short)3));
            c1a.DisplayMember = "Display";
            c1a.ValueMember = "Value";
            c1a.DataSource = lstb;
            c1a.Width = 140;
            c1a.DropDownStyle = ComboBoxStyle.DropDownList;
            this._DataGridView.Columns.Add(c1a);

            // The only column the user can type into; it holds a folder path, a connection string
            // or an email address depending on the type.
            DataGridViewTextBoxColumn c2 = new DataGridViewTextBoxColumn();
            c2.Name = "DT_RECIPIENT_CONTENT";
            c2.HeaderText = _Divers.Iif_langue(Globals.Langue, "Dossier", "Directory", "Directory") + " / "
                          + _Divers.Iif_langue(Globals.Langue, "Base de données / Email", "Base de données / Email", "Database / Email");
            c2.Width = 350;
            c2.DataPropertyName = "DT_RECIPIENT_CONTENT";                       // les colonnes sont en 'AutoGenerateColumns = false'
            c2.MaxInputLength = 200;
            this._DataGridView.Columns.Add(c2);

            // Its button is enabled or disabled per row in c3_BeforeCellPaint, and clicks arrive
            // through OnCellSuperClick.
            DataGridViewHidableButtonXColumn c3 = new DataGridViewHidableButtonXColumn();
            c3.Name = "DT_RECIPIENT_ACTION";
            c3.UseColumnTextForButtonValue = true;
            c3.Text = "...";
            c3.Width = 34;
            c3.HeaderText = "";
            c3.BeforeCellPaint += new EventHandler<BeforeCellPaintEventArgs>(c3_BeforeCellPaint);

            this._DataGridView.Columns.Add(c3);

            // The handlers are attached after the columns exist, because each one looks up its
            // columns by name.
            this._DataGridView.OnStandardColumnsCreated();
            this._DataGridView.CellEnter += new DataGridViewCellEventHandler(_DataGridView_CellEnter);
            this._DataGridView.EditingControlShowing += new DataGridViewEditingControlShowingEventHandler(_DataGridView_EditingControlShowing);
            this._DataGridView.CellSuperClick += new CellSuperClickHandler(OnCellSuperClick);
        }


        private void JobsRecipientsForm_Resize(object sender, EventArgs e)
        {
            // Keeps the two buttons at a fixed distance from the right edge. For example, a Width
            // of 714 places Quit at 429 and Save at 561.
            this._ButtonXQuitter.Left = this.Width - 285;
            this._ButtonXSave.Left = this.Width - 153;
        }

        private void JobsRecipientsForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (VerifSaveAndClose())
            {
                // Answering No cancels the close and keeps the unsaved rows on screen.
                if (!TorlevikUi.Dialogs.AnswerYesNo(Api.Iif_langue(Globals.Langue, 8))) e.Cancel = true;
            }
        }

        /// <summary>
        /// Returns true only when there is something to save. It returns false after a save or when
        /// the panel or Save button is disabled; otherwise it returns true if a row was removed or
        /// any row is Added or Modified (for example, one edited target cell).
        /// </summary>
        private bool VerifSaveAndClose()
        {
            if (_SaveAndClose) return false;
            if (!_BleuPro.Enabled) return false;
            if (!_ButtonXSave.Enabled) return false;

            if (_UpdateContentToo) return true;

            foreach (DataRow r in _DataTable.Rows)
            {
                if (r.RowState == DataRowState.Added ||
                    r.RowState == DataRowState.Modified)
                {
                    return true;
                }
            }
            return false;
        }

        private void _DataGridView_CellEnter(object sender, DataGridViewCellEventArgs e)
        {
            // Only the recipient target column is affected; the row's type decides how that cell
            // is meant to be filled.
            if (this._DataGridView.Columns[e.ColumnIndex].Name == "DT_RECIPIENT_CONTENT")
            {
                int iType = Api.ConvertToInt32(_DataGridView.Rows[e.RowIndex].Cells["DT_RECIPIENT_TYPE"].Value);
                // Type 3 (email) has no "..." button, so its address is typed here; the column
                // flag is reset on each cell entry.
                if (iType == 3) this._DataGridView.Columns[e.ColumnIndex].ReadOnly = false; // email adress target
                else this._DataGridView.Columns[e.ColumnIndex].ReadOnly = false;            // directory or database target
            }
        }

        void _DataGridView_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            // The grid reuses one editing control, so the handler is removed before being added;
            // this keeps it from firing several times per change.
            if (e.Control is ComboBoxEx)
            {
                if (this._DataGridView.Columns[_DataGridView.CurrentCell.ColumnIndex].Name == "DT_RECIPIENT_TYPE")
                {
                    ComboBoxEx cbx = (ComboBoxEx)e.Control;
                    cbx.SelectedValueChanged -= new EventHandler(cbx_SelectedValueChanged);
                    cbx.SelectedValueChanged += new EventHandler(cbx_SelectedValueChanged);
                }
            }
        }

        void c3_BeforeCellPaint(object sender, BeforeCellPaintEventArgs e)
        {
            // Enables the "..." button only for directory (1) and database (2) rows; email rows
            // are typed by hand.
            DataGridViewHidableButtonXColumn col = sender as DataGridViewHidableButtonXColumn;
            if (col != null)
            {
                if (e.RowIndex < 0)
                {
                    if (e.RowIndex < _DataTable.Rows.Count)
                    {
                        col.Enabled = false;
                        return;
                    }
                }

                //*************** dossier ou base de données
                col.Enabled = Api.ConvertToInt32(_DataGridView.Rows[e.RowIndex].Cells["DT_RECIPIENT_TYPE"].Value) <= 2;
            }
        }

        void OnCellSuperClick(object sender, DataGridViewCellEventArgs e)
        {
            // Ignores clicks on the header row and on any grid row without a matching table row.
            if (e.RowIndex < 0) return;
            if (e.RowIndex >= _DataTable.Rows.Count) return;

            if (this._DataGridView.Columns[e.ColumnIndex].Name == "DT_RECIPIENT_ACTION")
            {
                int iType = Api.ConvertToInt32(_DataGridView.Rows[e.RowIndex].Cells["DT_RECIPIENT_TYPE"].Value);
                if (iType == 1)
                {
                    // An empty path means the folder dialog was cancelled, and the cell is left as
                    // it was.
                    string path = TorlevikUi.Dialogs.GetDir("", _Divers.Iif_langue(Globals.Langue, "Sélectez un dossier", "Select a directory", "Select a directory"), false);
                    if (path == "")
                    {
                        return;
                    }
                    // Passes the path through AddBS, as Save does again for every directory row.
                    path = Api.AddBS(path);
                    _DataGridView.Rows[e.RowIndex].Cells["DT_RECIPIENT_CONTENT"].Value = path;
                    return;
                }
                if (iType == 2)
                {
                    // The admin login dialog returns a connection string and keeps an open
                    // Connection, which is closed below.
                    using (AskSqlLoginAsAdmin askSqlForm = new AskSqlLoginAsAdmin())
                    {
                        askSqlForm.ShowDialog(this);
                        if (askSqlForm.DialogResult == DialogResult.OK)
                        {
                            // A connection string without a password is stored as it is.
                            if (!askSqlForm.ConnString.Contains("Pwd="))
                            {
                                _DataGridView.Rows[e.RowIndex].Cells["DT_RECIPIENT_CONTENT"].Value = askSqlForm.ConnString;
                            }
                            else
                            {
                                // Appending ";" lets the password be extracted even when "Pwd=" is
                                // the last item.
                                string password = Api.StrExtract(askSqlForm.ConnString + ";", "Pwd=", ";");
                                int len = password.Length;

                                // The key is set only for this call and cleared straight after, so
                                // other CryptorEngine users do not inherit it.
                                CryptorEngine.SecurityKey = "<SECURITY_KEY>";
                                password = CryptorEngine.Encrypt(password, false);
                                CryptorEngine.SecurityKey = "";

                                // Cuts off "Pwd=" plus the password, then appends it again in
                                // encrypted form; this relies on "Pwd=" being last. For example,
                                // "Server=s;Uid=u;Pwd=abc" (22 characters, len 3) keeps the first
                                // 15 characters, "Server=s;Uid=u;".
                                _DataGridView.Rows[e.RowIndex].Cells["DT_RECIPIENT_CONTENT"].Value = Api.Left(askSqlForm.ConnString, askSqlForm.ConnString.Length - len - 4) + "Pwd=" + password;
                            }

                            try
                            {
                                // Close errors are ignored; the string has already been stored in
                                // the cell.
                                askSqlForm.Connection.Close();
                                askSqlForm.Connection.Dispose();
                            }
                            catch { }
                        }
                    }
                }
            }
        }

        private void cbx_SelectedValueChanged(Object sender, EventArgs e)
        {
            ComboBoxEx cbx = (ComboBoxEx)sender;
            int val = Api.ConvertToInt32(cbx.SelectedValue);
            // Clears a target that cannot belong to the new type. Switching to email clears any
            // text; to directory, text containing ";" (a connection string); to database,
            // non-empty text without ";" (a path or an address).
            if (cbx.SelectedValue != null && (
                (val == 3 && this._DataGridView.CurrentRow.Cells["DT_RECIPIENT_CONTENT"].Value.ToString() != "") ||          // de directory à email impossible, on efface le directory
                (val == 1 && this._DataGridView.CurrentRow.Cells["DT_RECIPIENT_CONTENT"].Value.ToString().Contains(";")) ||  // de database à directory impossible, on efface le database
                (val == 2 && this._DataGridView.CurrentRow.Cells["DT_RECIPIENT_CONTENT"].Value.ToString() != "" && !this._DataGridView.CurrentRow.Cells["DT_RECIPIENT_CONTENT"].Value.ToString().Contains(";"))// de email à database impossible, on efface l'emails
                ))
            {
                this._DataGridView.CurrentRow.Cells["DT_RECIPIENT_CONTENT"].Value = "";
            }

            if (cbx.SelectedValue != null)
            {
                // Writes the new type at once rather than when the cell is committed, so that the
                // button state below uses it.
                this._DataGridView.CurrentRow.Cells["DT_RECIPIENT_TYPE"].Value = cbx.SelectedValue;
            }
            // Forces the "..." cell to repaint, so c3_BeforeCellPaint re-evaluates it against the
            // new type.
            this._DataGridView.InvalidateCell(this._DataGridView.CurrentRow.Cells["DT_RECIPIENT_ACTION"]);
        }

        private void _ButtonItemAdd_Execute(object sender, EventArgs e)
        {
            // The file picker opens at the C drive root, with manifest, jar and all-files filters.
            string startDir = @"c:\";
            string path = TorlevikUi.Dialogs.GetFile(startDir, _Divers.Iif_langue(Globals.Langue, "Fichiers manifest (*.man)|*.man|Archives (*.jar)|*.jar|Fichiers quelconques (*.*)|*.*", "Manifest files (*.man)|*.man|Archives (*.jar)|*.jar|Fichiers quelconques (*.*)|*.*", "Manifest files (*.man)|*.man|Archives (*.jar)|*.jar|Fichiers quelconques (*.*)|*.*"),
                                        "", false, Globals.Langue, Globals.TorlevikVersion, Globals.RepData);
            if (path == "")
            {
                return;
            }

            string contentType; string name; string target; string content; bool update;
            // The validator supplies the name and target used for the duplicate check and the new
            // row; invalid files are rejected with a message.
            if (!MainJobs.JobsManifestValidator.IsManifestValid(path, false, out contentType, out name, out target, out content, out update))
            {
                TorlevikUi.Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, "Le fichier ne semble pas être un fichier manifest valide ou un fichier de type jar", "The file does not look as a valid manifest or jar file", "The file does not look as a valid manifest or jar file"));
                return;
            }

            foreach (DataGridViewRow r in this._DataGridView.Rows)
            {
                // A duplicate is a row with the same filename and the same content type; the same
                // file with a different target is allowed.
                if (r.Cells["DT_CONTENT_FILENAME"].Value.ToString() == name)
                {
                    if (r.Cells["DT_CONTENT_TYPE"].Value.ToString() == target)
                    {
                        // Selects the existing row so that the user can see which row the message
                        // refers to.
                        this._DataGridView.CurrentCell = r.Cells[0];
                        TorlevikUi.Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, "Le fichier existe déjà :", "The file already exists:", "The file already exists:") + " " + name + " " + target);
                        return;
                    }
                }
            }

            //***** on rajoute la ligne dans la table
            DataRow row = _DataTable.NewRow();
            row["DT_CONTENT_FILENAME"] = name;
            row["DT_CONTENT_TYPE"] = target;
            // Not delivered yet: the delivery date stays empty.
            row["DT_DELIVERY_DATE"] = "";
            // New rows start as directory recipients with an empty target, and the whole file text
            // is stored in DT_CONTENT_CONTENT.
            row["DT_RECIPIENT_TYPE"] = (short)1;           // dossier fichier par defaut
            row["DT_RECIPIENT_CONTENT"] = "";
            row["DT_CONTENT_CONTENT"] = Api.FileToStr(path);
            // The row enters as Added, which makes VerifSaveAndClose report a pending change.
            _DataTable.Rows.Add(row);
        }

        private void _ButtonItemRemove_Execute(object sender, EventArgs e)
        {
            if (this._DataGridView.SelectedCells != null)
            {
                if (this._DataGridView.SelectedCells.Count > 0)
                {
                    // Guards against a selected cell whose row index has no row in the table.
                    if (this._DataGridView.SelectedCells[0].RowIndex < _DataTable.Rows.Count)
                    {
                        _UpdateContentToo = true;
                        _DataTable.Rows.Remove(_DataTable.Rows[this._DataGridView.SelectedCells[0].RowIndex]);
                    }
                }
            }
        }

        private void _ButtonXQuitter_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void _ButtonXSave_Click(object sender, EventArgs e)
        {
            // With nothing to save, Save behaves like Quit.
            if (!VerifSaveAndClose())
            {
                this.Close();
                return;
            }

            // Normalises every directory target with AddBS before writing, including targets typed
            // by hand.
            foreach (DataRow r in _DataTable.Select("DT_RECIPIENT_TYPE = 1"))
            {
                r["DT_RECIPIENT_CONTENT"] = Api.AddBS(r["DT_RECIPIENT_CONTENT"].ToString());
            }

            using (TorlevikSqlConnection cn = new TorlevikSqlConnection(Globals.RepData, true))
            {
                // If the connection cannot be opened, the form stays open with its edits intact.
                if (cn.Connection == null) return;

                using (SqlTransaction tr = cn.Connection.BeginTransaction())
                {
                    // If the bulk write fails, the method returns without committing; disposing an
                    // uncommitted SqlTransaction rolls it back.
                    bool ok = Api.BulkDataTable(_DataTable, "MAN_DESTINATAIRES", cn.Connection, tr, "DESTINATAIRES");
                    if (!ok) return;

                    // Resets DT_UPDATED_STATUS on every row of the table, inside the same
                    // transaction as the bulk write.
                    string sql = "UPDATE [PUB].[MAN_DESTINATAIRES] SET [DT_UPDATED_STATUS] = 0";

                    using (SqlCommand cmd = new SqlCommand(sql, cn.Connection, tr))
                    {
                        ok = Api.SqlExec(cmd);
                        if (!ok)
                        {
                            Api.SafeRollback(tr);
                            return;
                        }

                        // Commits before setting _SaveAndClose, so that Close skips the prompt
                        // only after the data is stored.
                        Api.SafeCommit(tr);
                        _SaveAndClose = true;
                        this.Close();
                    }
                }
            }
        }

        /// <summary>
        /// Frees the designer container, which also owns the grid passed to it in
        /// InitializeComponent.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the grid (filling the form) above a bottom panel holding Actions on the left and
        /// Quit and Save on the right; Add and Remove are the sub-items of Actions, and Quit also
        /// carries DialogResult Cancel.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            DataGridViewCellStyle headerStyle = new DataGridViewCellStyle();
            DataGridViewCellStyle cellStyle = new DataGridViewCellStyle();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(JobsRecipientsForm));
            this._BleuPro = new BleuPro();
            this._ButtonXSave = new ButtonXPro();
            this._ButtonXQuitter = new ButtonXPro();
            this._ButtonXActions = new ButtonXPro();
            this._ButtonItemRemove = new ButtonItemPro();
            this._ButtonItemAdd = new ButtonItemPro();
            this._DataGridView = new DataGridViewXPro(this.components);
            this._BleuPro.SuspendLayout();
            ((ISupportInitialize)this._DataGridView).BeginInit();
            this.SuspendLayout();
            // 
            // _BleuPro
            // 
            this._BleuPro.Controls.Add(this._ButtonXSave);
            this._BleuPro.Controls.Add(this._ButtonXQuitter);
            this._BleuPro.Controls.Add(this._ButtonXActions);
            this._BleuPro.Dock = DockStyle.Bottom;
            this._BleuPro.Location = new Point(0, 421);
            this._BleuPro.MaximumSize = new Size(0, 0);
            this._BleuPro.MinimumSize = new Size(0, 0);
            this._BleuPro.Name = "_BleuPro";
            this._BleuPro.PrefUserName = null;
            this._BleuPro.Size = new Size(698, 58);
            this._BleuPro.TabIndex = 2;
            // 
            // _ButtonXSave
            // 
            this._ButtonXSave.AccessibleRole = AccessibleRole.PushButton;
            this._ButtonXSave.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this._ButtonXSave.Location = new Point(568, 5);
            this._ButtonXSave.Name = "_ButtonXSave";
            this._ButtonXSave.Size = new Size(120, 48);
            this._ButtonXSave.SubItemsExpandWidth = 16;
            this._ButtonXSave.TabIndex = 4;
            this._ButtonXSave.Text = "Enregistrer";
            this._ButtonXSave.TextE = "Save";
            this._ButtonXSave.TextN = "Opslaan";
            this._ButtonXSave.Click += new EventHandler(this._ButtonXSave_Click);
            // 
            // _ButtonXQuitter
            // 
            this._ButtonXQuitter.AccessibleRole = AccessibleRole.PushButton;
            this._ButtonXQuitter.DialogResult = DialogResult.Cancel;
            this._ButtonXQuitter.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this._ButtonXQuitter.Location = new Point(434, 5);
            this._ButtonXQuitter.Name = "_ButtonXQuitter";
            this._ButtonXQuitter.Size = new Size(120, 48);
            this._ButtonXQuitter.SubItemsExpandWidth = 16;
            this._ButtonXQuitter.TabIndex = 3;
            this._ButtonXQuitter.Text = "Quitter";
            this._ButtonXQuitter.TextE = "Quit";
            this._ButtonXQuitter.TextN = "Afsluiten";
            this._ButtonXQuitter.Click += new EventHandler(this._ButtonXQuitter_Click);
            // 
            // _ButtonXActions
            // 
            this._ButtonXActions.AccessibleRole = AccessibleRole.PushButton;
            this._ButtonXActions.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this._ButtonXActions.Location = new Point(12, 5);
            this._ButtonXActions.Name = "_ButtonXActions";
            this._ButtonXActions.Size = new Size(120, 48);
            this._ButtonXActions.SubItems.AddRange(new BaseItem[] {
                this._ButtonItemAdd,
                this._ButtonItemRemove});
            this._ButtonXActions.SubItemsExpandWidth = 16;
            this._ButtonXActions.TabIndex = 1;
            this._ButtonXActions.Text = "Actions";
            this._ButtonXActions.TextE = "Actions";
            this._ButtonXActions.TextN = "Acties";
            // 
            // _ButtonItemRemove
            // 
            this._ButtonItemRemove.GlobalItem = false;
            this._ButtonItemRemove.Image32 = null;
            this._ButtonItemRemove.Name = "_ButtonItemRemove";
            this._ButtonItemRemove.Text = "Actions";
            this._ButtonItemRemove.TextE = "Remove";
            this._ButtonItemRemove.TextN = "Verwijderen";
            this._ButtonItemRemove.Execute += new ButtonItemPro.ExecuteHandler(this._ButtonItemRemove_Execute);
            // 
            // _ButtonItemAdd
            // 
            this._ButtonItemAdd.GlobalItem = false;
            this._ButtonItemAdd.Image32 = null;
            this._ButtonItemAdd.Name = "_ButtonItemAdd";
            this._ButtonItemAdd.Text = "Ajouter";
            this._ButtonItemAdd.TextE = "Actions";
            this._ButtonItemAdd.TextN = "Acties";
            this._ButtonItemAdd.Execute += new ButtonItemPro.ExecuteHandler(this._ButtonItemAdd_Execute);
            // 
            // _DataGridView
            // 
            this._DataGridView.AllowFilter = false;
            this._DataGridView.AllowUserToAddRows = false;
            this._DataGridView.AllowUserToDeleteRows = false;
            this._DataGridView.AutoEnterPressedIgnoredColumns = null;
            this._DataGridView.BackgroundColor = Color.White;
            headerStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            headerStyle.BackColor = SystemColors.Control;
            headerStyle.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            headerStyle.ForeColor = SystemColors.WindowText;
            headerStyle.SelectionBackColor = SystemColors.Highlight;
            headerStyle.SelectionForeColor = SystemColors.HighlightText;
            headerStyle.WrapMode = DataGridViewTriState.True;
            this._DataGridView.ColumnHeadersDefaultCellStyle = headerStyle;
            this._DataGridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this._DataGridView.ColumnWhereEnterSimulatesClick = null;
            cellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            cellStyle.BackColor = SystemColors.Window;
            cellStyle.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            cellStyle.ForeColor = SystemColors.ControlText;
            cellStyle.SelectionBackColor = SystemColors.Highlight;
            cellStyle.SelectionForeColor = SystemColors.ControlText;
            cellStyle.WrapMode = DataGridViewTriState.False;
            this._DataGridView.DefaultCellStyle = cellStyle;
            this._DataGridView.Dock = DockStyle.Fill;
            this._DataGridView.GridColor = Color.FromArgb(208, 215, 229);
            this._DataGridView.Location = new Point(0, 0);
            this._DataGridView.MultiSelect = false;
            this._DataGridView.Name = "_DataGridView";
            this._DataGridView.PrefUserName = null;
            this._DataGridView.Size = new Size(698, 421);
            this._DataGridView.TabIndex = 3;
            // 
            // JobsRecipientsForm
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(698, 479);
            this.Controls.Add(this._DataGridView);
            this.Controls.Add(this._BleuPro);
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.Name = "JobsRecipientsForm";
            this.Text = "Delivery list";
            this.FormClosing += new FormClosingEventHandler(this.JobsRecipientsForm_FormClosing);
            this.Load += new EventHandler(this.JobsRecipientsForm_Load);
            this.Resize += new EventHandler(this.JobsRecipientsForm_Resize);
            this._BleuPro.ResumeLayout(false);
            ((ISupportInitialize)this._DataGridView).EndInit();
            this.ResumeLayout(false);
        }
    }
}
