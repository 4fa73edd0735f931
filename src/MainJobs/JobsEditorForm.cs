/*
 * Lays out a job bundle's fields as label and text-box pairs in a two-column grid, after reading
 * the bundle from the given file through JobsBundle.ReadBundle. When the read fails, Bundle stays
 * null, a message has already been shown, and the form opens with its title but an empty grid.
 * ReadOnly reads and sets the lock on the text boxes that Add created.
 */
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using TorlevikUi;

namespace MainJobs
{
    /// <summary>
    /// Shows the bundle read from a file. SourceForm and SourceRow tie it to the grid row it was
    /// opened from, when there is one.
    /// </summary>
    public class JobsEditorForm : Form
    {
        /// <summary>
        /// Null when the file could not be read as a bundle, so callers must check it before use.
        /// </summary>
        internal readonly JobsBundle Bundle;
        private readonly TableLayoutPanel fields = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, AutoScroll = true, Padding = new Padding(8) };

        public Form SourceForm;
        public DataRow SourceRow;

        public JobsEditorForm(string fileName)
        {
            Text = _Divers.Iif_langue(Globals.Langue, "Tâche", "Job", "Taak") + " - " + fileName;
            Size = new Size(520, 320);
            StartPosition = FormStartPosition.CenterParent;
            Controls.Add(fields);
            Bundle = JobsBundle.ReadBundle(fileName);
            // Leaves the grid empty on a failed read, which ReadOnly then reports as true.
            if (Bundle == null) return;
            Add("Caption", Bundle.Caption);
            Add("SentBy", Bundle.SentBy);
            // Year first, then a 24-hour time with seconds, whatever the culture.
            Add("SentWhen", Bundle.SentWhen.ToString("yyyy-MM-dd HH:mm:ss"));
            Add("IdRecipient", Bundle.IdRecipient);
            Add("UserOnly", Bundle.UserOnly);
            Add("SpidOnly", Bundle.SpidOnly);
            Add("NoUserConfirm", Bundle.NoUserConfirm.ToString());
            Add("Result", Bundle.Result.ToString());
        }

        public bool ReadOnly
        {
            // With no fields it reports true. Otherwise only Controls[1] is checked: Add puts a
            // label and then its text box, so odd indices are text boxes, and the setter changes
            // them all alike.
            get { return fields.Controls.Count == 0 || ((TextBox)fields.Controls[1]).ReadOnly; }
            set
            {
                foreach (Control control in fields.Controls)
                    if (control is TextBox) ((TextBox)control).ReadOnly = value;
            }
        }

        private void Add(string name, string value)
        {
            fields.Controls.Add(new Label { Text = name, AutoSize = true });
            // Named after its field, so a text box can be found by key in fields.Controls.
            fields.Controls.Add(new TextBox { Name = name, Text = value, Width = 340 });
        }
    }
}
