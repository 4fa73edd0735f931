using System.Drawing;
using System.Windows.Forms;
using TorlevikUi;

namespace CalriVia.Dialogs
{
    /// <summary>
    /// Asks whether a job sent to one participant is meant for everyone, one login or one SPID.
    /// UserOrSpId is the login (string), the SPID (int) or null for everyone.
    /// </summary>
    public class AskUserOrSpid : Form
    {
        internal readonly RadioButton Everyone = new RadioButton { Checked = true, AutoSize = true };
        internal readonly RadioButton ByLogin = new RadioButton { AutoSize = true };
        internal readonly RadioButton BySpid = new RadioButton { AutoSize = true };
        internal readonly TextBox Login = new TextBox { Width = 160 };
        /// <summary>
        /// 32767 equals short.MaxValue, so the int cast in UserOrSpId always fits.
        /// </summary>
        internal readonly NumericUpDown Spid = new NumericUpDown { Maximum = 32767, Width = 160 };
        internal readonly Button Ok = new Button { Text = "OK", DialogResult = DialogResult.OK };

        public AskUserOrSpid()
        {
            Text = _Divers.Iif_langue(Globals.Langue, "Destinataire", "Recipient", "Ontvanger");
            Everyone.Text = _Divers.Iif_langue(Globals.Langue, "Tous", "Everyone", "Iedereen");
            ByLogin.Text = "Login";
            BySpid.Text = "SPID";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(300, 150);
            var layout = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, Padding = new Padding(8) };
            // The empty label fills the second column beside Everyone, so each later radio button
            // starts a new row next to its field.
            layout.Controls.AddRange(new Control[] { Everyone, new Label(), ByLogin, Login, BySpid, Spid, Ok,
                new Button { Text = _Divers.Iif_langue(Globals.Langue, "Annuler", "Cancel", "Annuleren"), DialogResult = DialogResult.Cancel } });
            Controls.Add(layout);
            AcceptButton = Ok;
        }

        /// <summary>
        /// Callers tell the cases apart by type: string for a login, int for a SPID, null for
        /// everyone.
        /// </summary>
        public object UserOrSpId
        {
            get
            {
                // A login of only blanks falls through, so with ByLogin checked the result is null
                // (everyone), never an empty string.
                if (ByLogin.Checked && Login.Text.Trim() != "") return Login.Text.Trim();
                if (BySpid.Checked) return (int)Spid.Value;
                return null;
            }
        }
    }
}
