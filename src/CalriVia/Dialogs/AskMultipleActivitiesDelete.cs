using System;
using System.Drawing;
using System.Windows.Forms;
using TorlevikUi;

namespace CalriVia.Dialogs
{
    /// <summary>
    /// Asks the range of jobs to delete: from one time to another, and optionally below an id.
    /// </summary>
    public class AskMultipleActivitiesDelete : Form
    {
        /// <summary>
        /// Same custom format as To; both bounds carry minutes, and the dialog does not check that
        /// From comes before To.
        /// </summary>
        internal readonly DateTimePicker From = new DateTimePicker { Format = DateTimePickerFormat.Custom, CustomFormat = "yyyy-MM-dd HH:mm", Width = 160 };
        internal readonly DateTimePicker To = new DateTimePicker { Format = DateTimePickerFormat.Custom, CustomFormat = "yyyy-MM-dd HH:mm", Width = 160 };
        internal readonly CheckBox BelowId = new CheckBox { AutoSize = true };
        /// <summary>
        /// Maximum is int.MaxValue so the int cast in LessThanId always fits; Minimum stays at its
        /// default of 0.
        /// </summary>
        internal readonly NumericUpDown Id = new NumericUpDown { Maximum = int.MaxValue, Width = 160 };
        internal readonly Button Ok = new Button { Text = "OK", DialogResult = DialogResult.OK };

        public AskMultipleActivitiesDelete()
        {
            Text = _Divers.Iif_langue(Globals.Langue, "Supprimer des tâches", "Delete jobs", "Taken verwijderen");
            BelowId.Text = _Divers.Iif_langue(Globals.Langue, "Id inférieur à", "Id below", "Id lager dan");
            // Default range covers the last month up to tomorrow at 00:00, so jobs from today are
            // included.
            From.Value = DateTime.Today.AddMonths(-1);
            To.Value = DateTime.Today.AddDays(1);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(320, 150);
            var layout = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, Padding = new Padding(8) };
            // The panel fills its two columns row by row, so controls go in pairs: label beside
            // field, checkbox beside id, OK beside Cancel.
            layout.Controls.AddRange(new Control[] {
                new Label { Text = _Divers.Iif_langue(Globals.Langue, "Du", "From", "Van"), AutoSize = true }, From,
                new Label { Text = _Divers.Iif_langue(Globals.Langue, "Au", "To", "Tot"), AutoSize = true }, To,
                BelowId, Id, Ok,
                new Button { Text = _Divers.Iif_langue(Globals.Langue, "Annuler", "Cancel", "Annuleren"), DialogResult = DialogResult.Cancel } });
            Controls.Add(layout);
            AcceptButton = Ok;
        }

        public DateTime TimeStampDebut { get { return From.Value; } }

        public DateTime TimeStampFin { get { return To.Value; } }

        /// <summary>The id below which jobs are deleted; null for no bound.</summary>
        public int? LessThanId { get { return BelowId.Checked ? (int?)Id.Value : null; } }
    }
}
