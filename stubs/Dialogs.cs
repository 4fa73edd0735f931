// Stand-in for the host's standard dialogs (TorlevikUi.Dialogs): real message boxes and file,
// folder, list and combo dialogs. Every answer goes through Responder; a test may set it, and when
// it is null (the default) the dialog window is shown.
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using TorlevikUi._Dialogs;

namespace TorlevikUi
{
    public static class Dialogs
    {
        public enum DrivesEnum { None, Hd, Sql }

        /// <summary>Answers a dialog instead of a person: (dialog name, its arguments) to its result.</summary>
        public static Func<string, object[], object> Responder;

        private static T Ask<T>(string name, object[] args, Func<T> show)
        {
            return Responder != null ? (T)Responder(name, args) : show();
        }

        public static void Stop(string message)
        {
            Stop(message, null);
        }

        public static void Stop(string message, IWin32Window owner)
        {
            Ask<object>("Stop", new object[] { message }, () => MessageBox.Show(owner, message, Globals.TorlevikTitle, MessageBoxButtons.OK, MessageBoxIcon.Stop));
        }

        public static bool AnswerYesNo(string message)
        {
            return Ask("AnswerYesNo", new object[] { message }, () => MessageBox.Show(message, Globals.TorlevikTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes);
        }

        public static bool AnswerOkCancel(string message)
        {
            return Ask("AnswerOkCancel", new object[] { message }, () => MessageBox.Show(message, Globals.TorlevikTitle, MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK);
        }

        /// <summary>Returns 1, 2 or 3 for the button chosen; closing the window counts as 3.</summary>
        public static int Answer3Buttons(string message, int style, string button1, string button2, string button3)
        {
            return Ask("Answer3Buttons", new object[] { message, button1, button2, button3 }, () =>
            {
                using (var form = NewForm(Globals.TorlevikTitle, 420, 150))
                {
                    form.Controls.Add(new Label { Text = message, Dock = DockStyle.Fill, Padding = new Padding(10) });
                    var panel = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 36, FlowDirection = FlowDirection.RightToLeft };
                    panel.Controls.Add(new Button { Text = button3, DialogResult = DialogResult.Cancel, AutoSize = true });
                    panel.Controls.Add(new Button { Text = button2, DialogResult = DialogResult.No, AutoSize = true });
                    panel.Controls.Add(new Button { Text = button1, DialogResult = DialogResult.Yes, AutoSize = true });
                    form.Controls.Add(panel);
                    var result = form.ShowDialog();
                    return result == DialogResult.Yes ? 1 : result == DialogResult.No ? 2 : 3;
                }
            });
        }

        public static DrivesEnum AskDriveType()
        {
            return Ask("AskDriveType", new object[0], () =>
            {
                int answer = Answer3Buttons(_Divers.Iif_langue(Globals.Langue, "Lire le fichier depuis :", "Read the file from:", "Lees het bestand van:"), 0,
                    _Divers.Iif_langue(Globals.Langue, "Disque", "Disk", "Schijf"), "SQL", _Divers.Iif_langue(Globals.Langue, "Annuler", "Cancel", "Annuleren"));
                return answer == 1 ? DrivesEnum.Hd : answer == 2 ? DrivesEnum.Sql : DrivesEnum.None;
            });
        }

        /// <summary>Asks for an existing file; "" when cancelled. The filter, the starting folder
        /// and the title are told apart by their form, since callers pass them in varying order.</summary>
        public static string GetFile(string first, string second, string third, bool multiple, LangueEnum langue, string version, string repData)
        {
            return Ask("GetFile", new object[] { first, second, third }, () =>
            {
                using (var dialog = new OpenFileDialog())
                {
                    Prepare(dialog, first, second, third);
                    return dialog.ShowDialog() == DialogResult.OK ? dialog.FileName : "";
                }
            });
        }

        /// <summary>Asks for a file to write; "" when cancelled.</summary>
        public static string PutFile(string filter, string title, string folder, string defaultName, LangueEnum langue, string version, string repData)
        {
            return Ask("PutFile", new object[] { filter, title, folder, defaultName }, () =>
            {
                using (var dialog = new SaveFileDialog())
                {
                    Prepare(dialog, filter, title, folder);
                    dialog.FileName = defaultName;
                    return dialog.ShowDialog() == DialogResult.OK ? dialog.FileName : "";
                }
            });
        }

        private static void Prepare(FileDialog dialog, params string[] values)
        {
            foreach (string value in values.Where(v => !string.IsNullOrEmpty(v)))
            {
                if (value.Contains("|")) dialog.Filter = value;
                else if (value.StartsWith("*.")) dialog.Filter = value + "|" + value;
                else if (Directory.Exists(value)) dialog.InitialDirectory = value;
                else if (File.Exists(value)) dialog.InitialDirectory = Path.GetDirectoryName(value);
                else dialog.Title = value;
            }
        }

        /// <summary>Asks for a folder; "" when cancelled.</summary>
        public static string GetDir(string start, string title, bool allowNew)
        {
            return Ask("GetDir", new object[] { start, title }, () =>
            {
                using (var dialog = new FolderBrowserDialog { Description = title, SelectedPath = start, ShowNewFolderButton = allowNew })
                    return dialog.ShowDialog() == DialogResult.OK ? dialog.SelectedPath : "";
            });
        }

        /// <summary>Asks for a file kept in the SQL Server database; without a server there is none.</summary>
        public static string GetSqlFile(string title, TorlevikApi.Api.SqlFilePathRoots root, string[] patterns)
        {
            return Ask("GetSqlFile", new object[] { title, root, patterns }, () =>
            {
                using (new TorlevikApi.TorlevikSqlConnection(Globals.RepData, true))
                    return "";
            });
        }

        /// <summary>Shows the rows of a table and gives back the first column of the chosen row; "" when cancelled.</summary>
        public static string AskList(string title, string prompt, string langue, string filter, object owner, DataTable table, bool allowEmpty, bool sortable)
        {
            return Ask("AskList", new object[] { title, table }, () =>
            {
                var rows = ShowList(title, table, false);
                return rows == null || rows.Length == 0 ? "" : Convert.ToString(table.Rows[rows[0]][0]);
            });
        }

        /// <summary>Shows the rows of a table and gives back the first column of each chosen row; null when cancelled.</summary>
        public static string[] AskListMulti(string title, string prompt, DataTable table, bool allowEmpty, bool sortable, bool checkAll)
        {
            return Ask("AskListMulti", new object[] { title, table }, () =>
            {
                var rows = ShowList(title, table, true);
                return rows == null ? null : rows.Select(i => Convert.ToString(table.Rows[i][0])).ToArray();
            });
        }

        /// <summary>Asks for an id among the items, or a new one typed; null when cancelled.</summary>
        public static DialogAskComboRet AskCombo(string title, List<TorlevikComboItem> items, string label, string selectedId)
        {
            return Ask("AskCombo", new object[] { title, items, label, selectedId }, () =>
            {
                using (var form = NewForm(title, 360, 120))
                {
                    var combo = new ComboBox { Dock = DockStyle.Top, DropDownStyle = ComboBoxStyle.DropDown };
                    combo.Items.AddRange(items.Select(i => (object)i.Id).ToArray());
                    combo.Text = selectedId ?? "";
                    form.Controls.Add(combo);
                    form.Controls.Add(new Label { Text = label, Dock = DockStyle.Top });
                    AddOkCancel(form);
                    return form.ShowDialog() == DialogResult.OK && combo.Text.Trim() != "" ? new DialogAskComboRet { Id = combo.Text.Trim() } : null;
                }
            });
        }

        /// <summary>Lists the rows; a single choice is the selected row, several are the checked rows.</summary>
        private static int[] ShowList(string title, DataTable table, bool multiple)
        {
            using (var form = NewForm(title, 600, 400))
            {
                var list = new ListView { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true, MultiSelect = false, CheckBoxes = multiple, HideSelection = false };
                foreach (DataColumn column in table.Columns) list.Columns.Add(column.ColumnName, 110);
                foreach (DataRow row in table.Rows)
                    list.Items.Add(new ListViewItem(row.ItemArray.Select(v => Convert.ToString(v)).ToArray()));
                form.Controls.Add(list);
                AddOkCancel(form);
                if (form.ShowDialog() != DialogResult.OK) return null;
                var items = multiple ? list.CheckedItems.Cast<ListViewItem>() : list.SelectedItems.Cast<ListViewItem>();
                return items.Select(i => i.Index).ToArray();
            }
        }

        private static Form NewForm(string title, int width, int height)
        {
            return new Form { Text = title, Width = width, Height = height, StartPosition = FormStartPosition.CenterScreen, MinimizeBox = false, MaximizeBox = false };
        }

        private static void AddOkCancel(Form form)
        {
            var panel = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 36, FlowDirection = FlowDirection.RightToLeft };
            var cancel = new Button { Text = _Divers.Iif_langue(Globals.Langue, "Annuler", "Cancel", "Annuleren"), DialogResult = DialogResult.Cancel };
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
            panel.Controls.Add(cancel);
            panel.Controls.Add(ok);
            form.Controls.Add(panel);
            form.AcceptButton = ok;
            form.CancelButton = cancel;
        }
    }
}

namespace TorlevikUi._Dialogs
{
    /// <summary>The answer of Dialogs.AskCombo.</summary>
    public class DialogAskComboRet
    {
        public string Id;
    }
}
