using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Data;

namespace Torlevik.Lookup
{
    class ColumnMappingForm : TorlevikUi._BaseClasses.BaseForm2007
    {
        // Ce DataTable contient les informations sur les Field de Metadata
        private DataTable _sourceTable;

        // This DataTable contient les informations sur les nouveaux champs de la future SHAPETABLE
        private DataTable _mappingTable;

        // ces datatables alimentent la combo de la table origine et la colonne de jointure
        private DataSet _lookupData;

        // Valeurs retournées au formulaire parent
        internal string SelectedValue;
        internal Dictionary<string, string> RenameMap;

        // --- Code du Designer
        private System.ComponentModel.IContainer components;
        private TorlevikUi.GridPro.DataGridViewXPro gridFields;
        private TorlevikUi._BaseClasses.TorlevikLabelX labelSourceTable;
        private TorlevikUi._BaseClasses.TorlevikLabelX labelNewTable;
        private DevComponents.DotNetBar.ButtonX buttonCancel;
        private DevComponents.DotNetBar.ButtonX buttonOk;
        private TorlevikUi._BaseClasses.ComboBoxExReadOnly comboSourceTable;
        internal DevComponents.DotNetBar.Controls.TextBoxX NameTextBox;
        // --- Fin Code du Designer

		public ColumnMappingForm(DataTable sourceTable)
		{
			// Stocker le DataTable passé en paramètre
			_sourceTable = sourceTable;
			
			// Cet appel est requis par le Concepteur Windows Form.
			InitializeComponent();

			// Translations

			buttonCancel.Text = TorlevikApi.Api.Iif_langue(TorlevikUi.Globals.Langue, 1);
		}

		//     Evenements de la form.
		//     Charge la DataView du DataGrid et isole les champs de type string.

		private void ColumnMappingForm_Load(object sender, EventArgs e)
		{
			// Populate la combobox qui choisira le champ de jointure dans la table origine
			string _txt = @"select NAME, NAME from SYSTABLECOLUMN where TABLE_NAME = '" +
				          TorlevikApi.Api.UnquoteSql(TorlevikUi.Globals.DatabaseName) + @"'";
			
			// Tables[1]: the default join field, the first string field by name; Tables[2]: the string fields
			_txt += @"; select min(NAME) from SYSTABLECOLUMN where TABLE_NAME = @table and (TYPE like '%char%' or TYPE like '%text%')" +
			        @"; select NAME as TYPE from SYSTABLECOLUMN where TABLE_NAME = @table and (TYPE like '%char%' or TYPE like '%text%')";
			_lookupData = TorlevikApi.Api.Zselect(TorlevikUi.Globals.RepData, _txt, new TorlevikApi.TorlevikSqlParam("table", TorlevikUi.Globals.DatabaseName));

			// En cas d'erreur
			if (_lookupData == null)
			{
				// When the lookup query fails, the form stays open with the inputs disabled, and
				// only Cancel can close it.
				buttonOk.Enabled = false;
				comboSourceTable.Enabled = false;
				gridFields.Enabled = false;
				return;
			}

			// Trailing padding is trimmed so that names compare equal to typed input and to the
			// empty entries inserted below.
			TorlevikApi.Api.TrimEndDataSet(_lookupData);

			// Insérer un élément vide en première position
			DataRow _dr = _lookupData.Tables[0].NewRow();
			// The empty first row lets the user choose no source table, and its value "" is the
			// test used elsewhere for building a new table.
			_dr["NAME"] = "";
			_lookupData.Tables[0].Rows.InsertAt(_dr, 0);

			// Insérer un élément vide en première position dans la datatable de type string
			_dr = _lookupData.Tables[2].NewRow();
			// The blank entry allows a row to have no join field, and such rows are skipped when
			// RenameMap is built.
			_dr["TYPE"] = "";
			_lookupData.Tables[2].Rows.InsertAt(_dr, 0);
			
			// Assigner les valeurs
			comboSourceTable.DisplayMember = "NAME";
			comboSourceTable.ValueMember = "NAME";
			comboSourceTable.DataSource = _lookupData.Tables[0];
			// Selecting the empty entry before the SelectedValueChanged handler is attached means
			// the join column starts visible without the handler running.
			comboSourceTable.SelectedValue = "";
			
			// Seuls les champs String reçoivent un champ de jointure par défaut
			// On créé un datatable qui va nous récupérer les colonnes de la SHAPETABLE
			_mappingTable = new DataTable();

			//     Chaque colonne de la source donne une ligne
			//     qui reçoit le même nom que la colonne de la source

			// Ajouter les colonnes
			_mappingTable.Columns.Add("META", typeof(string));
			_mappingTable.Columns.Add("SHAPETABLE_NOM", typeof(string));
			_mappingTable.Columns.Add("FIELD_JOIN", typeof(string));

			// Ajouter les lignes
			foreach (DataColumn _dc in _sourceTable.Columns)
			{
				if (_dc.DataType == typeof(string))
				{
					// String columns start with the first value of the second result table as
					// their join field. Other columns start empty, so they are left out of
					// RenameMap unless a join field is chosen later.
					_mappingTable.Rows.Add(_dc.ColumnName.ToUpper(),
					                                      _dc.ColumnName.ToUpper(),
					                                      _lookupData.Tables[1].Rows[0][0].ToString());
				}
				else
				{
					_mappingTable.Rows.Add(_dc.ColumnName.ToUpper(),
					                                      _dc.ColumnName.ToUpper(), "");
				}
			}

			//     Setter le DataGrid

			// Pas de génération automatique des colonnes
			gridFields.AutoGenerateColumns = false;

			// Désactiver les fonctionnalités de filtre et de tri
			gridFields.AllowRupture = false;
			gridFields.AllowFilter = false;
			gridFields.ColumnsSortable = false;

			gridFields.AutoGrayReadOnlyColumns = true;

			// Assigner la source
			gridFields.DataSource = _mappingTable;

			// On rajoute les colonnes

			// META
			gridFields.Columns.Add("META", TorlevikUi._Divers.Iif_langue(TorlevikUi.Globals.Langue, "Meta", "Metadata", "Metadatos"));
			gridFields.Columns["META"].Width = 150;
			gridFields.Columns["META"].DataPropertyName = "META";
			gridFields.Columns["META"].ReadOnly = true;

			// SHAPETABLE_NOM
			gridFields.Columns.Add("SHAPETABLE_NOM", TorlevikUi._Divers.Iif_langue(TorlevikUi.Globals.Langue, "Field dans Shape", "Field à Shape", "Campo en Shape"));
			gridFields.Columns["SHAPETABLE_NOM"].Width = 150;
			gridFields.Columns["SHAPETABLE_NOM"].DataPropertyName = "SHAPETABLE_NOM";

			//     FIELD_JOIN
			
			// Il y a une sélection de noms de champ disponibles

			// Créé une combobox
			var _cmb = new DevComponents.DotNetBar.Controls.DataGridViewComboBoxExColumn();

			_cmb.Name = "FIELD_JOIN";
			_cmb.HeaderText = TorlevikUi._Divers.Iif_langue(TorlevikUi.Globals.Langue, "Champ de jointure", "Champ de jointure", "Campo de vinculación");
			_cmb.DataPropertyName = "FIELD_JOIN";

			// Source des données
			_cmb.DisplayMember = "TYPE";
			_cmb.ValueMember = "TYPE";
			_cmb.DataSource = _lookupData.Tables[2];

			_cmb.Width = 250;
			_cmb.DropDownStyle = ComboBoxStyle.DropDownList;

			// Ajouter la combobox en 3ème position
			gridFields.Columns.Add(_cmb);

			// Accrocher la Combobox
			gridFields.EditingControlShowing += Grid_EditingControlShowing;

			// Accrocher la validation
			gridFields.CellValidating += Grid_CellValidating;

			// Initialiser le DataGrid
			gridFields.OnStandardColumnsCreated();

			//     Accrocher l'évènement pour que la colonne se montre
			comboSourceTable.SelectedValueChanged += ComboSourceTable_SelectedValueChanged;
		}

		//     Validation

		private void Grid_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
		{
			//     Vérifier que les valeurs rentrées sont correctes
			if (gridFields.Columns[e.ColumnIndex].Name == "SHAPETABLE_NOM")
			{
				string _value = e.FormattedValue.ToString().Trim();
				// An empty cell is accepted here on purpose, because an empty name marks that
				// source column to be dropped when OK is clicked.
				if (_value != "" && !IsValidFieldName(_value))
				{
					e.Cancel = true;
				}
			}
		}

		private void Grid_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
		{
			//     Handler pour l'édition d'une cellule
			//     ici, uniquement pour rendre les combo non modifiables
			//     quand la valeur n'est pas de "nature " string

			if (e.Control is DevComponents.DotNetBar.Controls.ComboBoxEx)
			{
				//     Si c'est la combo FIELD_JOIN
				if (gridFields.Columns[gridFields.CurrentCell.ColumnIndex].Name == "FIELD_JOIN")
				{
					var _cmb = (DevComponents.DotNetBar.Controls.ComboBoxEx)e.Control;
					// The grid row is looked up in _sourceTable by the META value, which is the
					// upper-cased column name. This works because DataColumnCollection lookup by
					// name falls back to a case-insensitive match.
					_cmb.Enabled = _sourceTable.Columns[gridFields.CurrentRow.Cells["META"].Value.ToString()].DataType == typeof(string);
				}
			}
		}

		//     Afficher ou non la colonne qui permet d'associer les field dans une table origine
		private void ComboSourceTable_SelectedValueChanged(object sender, EventArgs e)
		{
			// The join column is shown only while the empty first entry is selected, meaning a new
			// table will be built.
			gridFields.Columns["FIELD_JOIN"].Visible = comboSourceTable.SelectedValue.ToString() == "";
		}

		//     Validation des noms de champ

		private bool IsValidFieldName(string value)
		{
			// One or two leading double quotes are stripped before the check, and any remaining
			// quote rejects the name. For example, "ABC passes but AB"C fails.
			if (value.StartsWith(@""""))
			{
				value = value.Substring(1);
			}
			if (value.StartsWith(@""""))
			{
				value = value.Substring(1);
			}

			if (value.Contains(@""""))
			{
				return false;
			}

			// The name needs one letter followed by 1 to 29 letters, digits, _ or #, so 2 to 30
			// characters in all. A single letter such as "A" is rejected.
			var r = new System.Text.RegularExpressions.Regex("^[A-Za-z]{1}[A-Za-z0-9_#]{1,29}$");
			return r.Match(value).Success;
		}

		//     Retourner les valeurs

		private void ButtonOk_Click(object sender, EventArgs e)
		{
			//     Virer les espaces
			NameTextBox.Text = NameTextBox.Text.Trim();

			// Vérifier qu'il y a un nom de table valide et que ce nom de table n'existe pas dans le répertoire
			if (NameTextBox.Text == "" || _lookupData.Tables[0].Select(string.Format(@"NAME = '{0}'", TorlevikApi.Api.UnquoteSql(NameTextBox.Text.ToUpper()))).Length > 0 || !IsValidFieldName(NameTextBox.Text))
			{
				TorlevikUi._Divers.FocusError(NameTextBox);
				return;
			}
			
			//     Virer les espaces dans la datatable
			foreach (DataRow _dr in _mappingTable.Rows)
			{
				_dr["SHAPETABLE_NOM"] = _dr["SHAPETABLE_NOM"].ToString().Trim();
			}

			// Sortir si aucun nom de champ n'est renseigné
			if (_mappingTable.Select("SHAPETABLE_NOM <> ''").Length == 0)
			{
				// When every field name is blank, the dialog stays open and shows no message.
				return;
			}

			// Vérifier qu'il n'y a pas de noms de champ identiques

			// Stocker les mauvais noms

			var _liFieldInError = new List<string>();

			// On se compare toutes les lignes entre elles
			foreach (DataRow _dr1 in _mappingTable.Select("SHAPETABLE_NOM <> ''"))
			{
				foreach (DataRow _dr2 in _mappingTable.Select("SHAPETABLE_NOM <> ''"))
				{
					if (_dr2 != _dr1)
					{
						if (_dr2["SHAPETABLE_NOM"].ToString() == _dr1["SHAPETABLE_NOM"].ToString())
						{
							if (! _liFieldInError.Contains(_dr1["SHAPETABLE_NOM"].ToString()))
							{
								_liFieldInError.Add(_dr1["SHAPETABLE_NOM"].ToString());
							}
						}
					}
				}
			}

			// Exit si des noms de champ sont identiques
			if (_liFieldInError.Count > 0)
			{
				var _sb = new System.Text.StringBuilder();

				foreach (string _f in _liFieldInError)
				{
					_sb.Append("\n" + _f);
				}

				TorlevikUi.Dialogs.Stop(TorlevikUi._Divers.Iif_langue(TorlevikUi.Globals.Langue, "You cannot choose the same ShapeTable field:", "Vous ne pouvez pas choisir de mêmes noms de champs ShapeTable", "No se puede elegir los mismos nombres de campo de shapetable:").Replace("\n","<br>") + _sb.ToString());

				return;
			}

			// Updater la DataTable
			var _liMetaToDelete = new List<string>();
			var _liOldNames = new List<string>();
			foreach (DataColumn _dc in _sourceTable.Columns) _liOldNames.Add(_dc.ColumnName);
			int _i = 0;
			
			foreach (DataRow _dr3 in _mappingTable.Rows)
			{
				string _fieldName = _dr3["SHAPETABLE_NOM"].ToString().Trim();

				// Si le champ est vide, l'ajouter à la liste pour supprimer et sauter à la suite
				if (_fieldName == "")
				{
					// The mapping rows were added in the same order as _sourceTable.Columns in the
					// load handler, so _i pairs each row with its source column by position.
					// Reordering or filtering the rows would rename or drop the wrong column.
					_liMetaToDelete.Add(_sourceTable.Columns[_i].ColumnName);
				}
				else
				{
					if (_sourceTable.Columns[_i].ColumnName != _fieldName)
					{
						try
						{
							// A rename can throw, for example when the new name collides with
							// another column's current name. In that case the dialog stops with no
							// result, and the renames already applied to _sourceTable are undone.
							_sourceTable.Columns[_i].ColumnName = _fieldName;
						}
						catch (Exception ex)
						{
							TorlevikUi.Dialogs.Stop(_sourceTable.Columns[_i].ColumnName + " <- " + _fieldName + " : " + ex.Message);
							// Last first, so each old name is free again when it is put back.
							for (int _j = _i - 1; _j >= 0; _j--) _sourceTable.Columns[_j].ColumnName = _liOldNames[_j];
							return;
						}
					}
				}

				_i += 1;
			}

			//     Supprimer les colonnes vides
			foreach (string _meta in _liMetaToDelete)
			{
				// Removal waits until the rename loop is done, because removing inside it would
				// shift the indexes that _i relies on.
				_sourceTable.Columns.Remove(_meta);
			}
			
			// When a source table is chosen, only SelectedValue is returned and RenameMap stays
			// null. Otherwise RenameMap is filled and SelectedValue stays null.
			if (comboSourceTable.SelectedValue.ToString() != "")
			{
				//     On va importer uniquement la DataTable et ses colonnes 
				SelectedValue = comboSourceTable.SelectedValue.ToString();
			}
			else
			{
				//     On doit construire le mapping entre les table origine et ShapeTable
				RenameMap = new Dictionary<string, string>();

				//     Boucler dans la DataTable et construire le dico
				foreach (DataRow _dr in _mappingTable.Select("FIELD_JOIN <> '' and SHAPETABLE_NOM <> ''"))
				{
					// The earlier duplicate check keeps the non-empty SHAPETABLE_NOM values unique,
					// and rows with an empty name (dropped columns) are left out, so no key repeats.
					RenameMap.Add(_dr["SHAPETABLE_NOM"].ToString(), _dr["FIELD_JOIN"].ToString());
				}
			}

			DialogResult = DialogResult.OK;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			DataGridViewCellStyle _headerStyle = new DataGridViewCellStyle();
			DataGridViewCellStyle _cellStyle = new DataGridViewCellStyle();
			buttonCancel = new DevComponents.DotNetBar.ButtonX();
			buttonOk = new DevComponents.DotNetBar.ButtonX();
			gridFields = new TorlevikUi.GridPro.DataGridViewXPro(components);
			comboSourceTable = new TorlevikUi._BaseClasses.ComboBoxExReadOnly();
			labelSourceTable = new TorlevikUi._BaseClasses.TorlevikLabelX();
			labelNewTable = new TorlevikUi._BaseClasses.TorlevikLabelX();
			NameTextBox = new DevComponents.DotNetBar.Controls.TextBoxX();
			((System.ComponentModel.ISupportInitialize)gridFields).BeginInit();
			SuspendLayout();
			// 
			// buttonCancel
			// 
			buttonCancel.AccessibleRole = AccessibleRole.PushButton;
			buttonCancel.Anchor = AnchorStyles.Bottom;
			buttonCancel.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
			buttonCancel.DialogResult = DialogResult.Cancel;
			buttonCancel.Location = new System.Drawing.Point(337, 425);
			buttonCancel.Name = "buttonCancel";
			buttonCancel.Size = new System.Drawing.Size(77, 24);
			buttonCancel.TabIndex = 6;
			buttonCancel.Text = "Cancel";
			// 
			// buttonOk
			// 
			buttonOk.AccessibleRole = AccessibleRole.PushButton;
			buttonOk.Anchor = AnchorStyles.Bottom;
			buttonOk.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
			buttonOk.Location = new System.Drawing.Point(254, 425);
			buttonOk.Name = "buttonOk";
			buttonOk.Size = new System.Drawing.Size(77, 24);
			buttonOk.TabIndex = 5;
			buttonOk.Text = "OK";
			buttonOk.Click += new EventHandler(ButtonOk_Click);
			// 
			// gridFields
			// 
			gridFields.AllowUserToAddRows = false;
			gridFields.AllowUserToDeleteRows = false;
			gridFields.AllowUserToOrderColumns = true;
			gridFields.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			gridFields.AutoEnterPressedIgnoredColumns = null;
			gridFields.BackgroundColor = System.Drawing.Color.White;
			_headerStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
			_headerStyle.BackColor = System.Drawing.SystemColors.Control;
			_headerStyle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, (byte)0);
			_headerStyle.ForeColor = System.Drawing.SystemColors.WindowText;
			_headerStyle.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			_headerStyle.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			_headerStyle.WrapMode = DataGridViewTriState.True;
			gridFields.ColumnHeadersDefaultCellStyle = _headerStyle;
			gridFields.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			gridFields.ColumnWhereEnterSimulatesClick = null;
			_cellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
			_cellStyle.BackColor = System.Drawing.SystemColors.Window;
			_cellStyle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, (byte)0);
			_cellStyle.ForeColor = System.Drawing.SystemColors.ControlText;
			_cellStyle.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			_cellStyle.SelectionForeColor = System.Drawing.SystemColors.ControlText;
			_cellStyle.WrapMode = DataGridViewTriState.False;
			gridFields.DefaultCellStyle = _cellStyle;
			gridFields.GridColor = System.Drawing.Color.FromArgb(208, 215, 229);
			gridFields.Location = new System.Drawing.Point(21, 52);
			gridFields.MultiSelect = false;
			gridFields.Name = "gridFields";
			gridFields.PrefUserName = null;
			gridFields.Size = new System.Drawing.Size(633, 322);
			gridFields.TabIndex = 2;
			// 
			// comboSourceTable
			// 
			comboSourceTable.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			comboSourceTable.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
			comboSourceTable.AutoCompleteSource = AutoCompleteSource.ListItems;
			comboSourceTable.DisplayMember = "Text";
			comboSourceTable.DrawMode = DrawMode.OwnerDrawFixed;
			comboSourceTable.DropDownStyle = ComboBoxStyle.DropDownList;
			comboSourceTable.FormattingEnabled = true;
			comboSourceTable.ItemHeight = 14;
			comboSourceTable.Location = new System.Drawing.Point(208, 15);
			comboSourceTable.Name = "comboSourceTable";
			comboSourceTable.Size = new System.Drawing.Size(446, 20);
			comboSourceTable.Style = DevComponents.DotNetBar.eDotNetBarStyle.Metro;
			comboSourceTable.TabIndex = 1;
			// 
			// labelSourceTable
			// 
			labelSourceTable.BackgroundStyle.Class = "";
			labelSourceTable.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			labelSourceTable.Location = new System.Drawing.Point(21, 12);
			labelSourceTable.Name = "labelSourceTable";
			labelSourceTable.Size = new System.Drawing.Size(181, 23);
			labelSourceTable.TabIndex = 0;
			labelSourceTable.Text = "Table origine";
			labelSourceTable.Text0 = "";
			labelSourceTable.TextE = "";
			labelSourceTable.TextN = "";
			// 
			// labelNewTable
			// 
			labelNewTable.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			labelNewTable.BackgroundStyle.Class = "";
			labelNewTable.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			labelNewTable.Location = new System.Drawing.Point(21, 386);
			labelNewTable.Name = "labelNewTable";
			labelNewTable.Size = new System.Drawing.Size(181, 23);
			labelNewTable.TabIndex = 3;
			labelNewTable.Text = "Nom de la nouvelle table";
			labelNewTable.Text0 = "";
			labelNewTable.TextE = "";
			labelNewTable.TextN = "";
			// 
			// NameTextBox
			// 
			NameTextBox.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			NameTextBox.Border.Class = "TextBoxBorder";
			NameTextBox.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			NameTextBox.Location = new System.Drawing.Point(208, 389);
			NameTextBox.Name = "NameTextBox";
			NameTextBox.Size = new System.Drawing.Size(446, 20);
			NameTextBox.TabIndex = 4;
			// 
			// ColumnMappingForm
			// 
			AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
			AutoScaleMode = AutoScaleMode.Font;
			CancelButton = buttonCancel;
			ClientSize = new System.Drawing.Size(666, 462);
			Controls.Add(NameTextBox);
			Controls.Add(labelNewTable);
			Controls.Add(labelSourceTable);
			Controls.Add(comboSourceTable);
			Controls.Add(gridFields);
			Controls.Add(buttonCancel);
			Controls.Add(buttonOk);
			DoubleBuffered = true;
			MaximizeBox = false;
			MinimizeBox = false;
			Name = "ColumnMappingForm";
			ShowIcon = false;
			Load += new EventHandler(ColumnMappingForm_Load);
			((System.ComponentModel.ISupportInitialize)gridFields).EndInit();
			ResumeLayout(false);
		}

	}
}
