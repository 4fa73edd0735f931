// The start: it does the host's part and no more. It sets the host globals, creates the demo
// database from the shipped schema when it is missing, and opens the window or control named by
// its first argument: activity, recipients, prompt, mapping <table>, cs, sql or xbase.
using System;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using CalriVia;
using ElreRex._ForExternals;
using Torlevik.Lookup;
using TorlevikApi;
using TorlevikUi;
using TorlevikUi.Interfaces;

namespace Example
{
    internal static class Program
    {
        [STAThread]
        private static int Main(string[] args)
        {
            Application.EnableVisualStyles();
            SetGlobals();
            string what = args.Length > 0 ? args[0] : "";
            switch (what)
            {
                case "activity":
                    Application.Run(new JobsActivityForm());
                    return 0;
                case "recipients":
                    Application.Run(new JobsRecipientsForm());
                    return 0;
                case "prompt":
                    Application.Run(new PromptEditorForm());
                    return 0;
                case "mapping":
                    return args.Length > 1 ? Mapping(args[1]) : Usage();
                case "cs":
                    return ShowEditor(new CsEditor(), "C#");
                case "sql":
                    return ShowEditor(new SqlEditor(), "SQL");
                case "xbase":
                    return ShowEditor(new XbaseEditor(), "Xbase");
                default:
                    return Usage();
            }
        }

        private static int Usage()
        {
            Console.Error.WriteLine("Example.exe activity|recipients|prompt|mapping <table>|cs|sql|xbase");
            return 2;
        }

        /// <summary>The host's globals; the database is the SQLite file named by TORLEVIK_REPDATA, by default beside the program.</summary>
        internal static void SetGlobals()
        {
            Globals.Langue = LangueEnum.E;
            Globals.RepData = Environment.GetEnvironmentVariable("TORLEVIK_REPDATA") ?? Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Torlevik.db3");
            // the column mapping offers the columns of the table named like the database as source tables
            Globals.DatabaseName = "Jobs";
            Globals.TorlevikNomUtil = Environment.UserName;
            Globals.TorlevikNomSite = Environment.MachineName;
            Globals.CurrentSpId = System.Diagnostics.Process.GetCurrentProcess().Id;
            if (!File.Exists(Globals.RepData))
                using (var command = new SqlCommand(Resources.JobsSchema))
                    Api.SqlExec(Globals.RepData, command);
        }

        /// <summary>Opens the column mapping of a table of the database and prints what it returns.</summary>
        private static int Mapping(string table)
        {
            DataSet ds = Api.Zselect(Globals.RepData, "select * from [" + table.Replace("]", "]]") + "]");
            if (ds == null) return 1;
            using (var form = new ColumnMappingForm(ds.Tables[0]))
            {
                DialogResult result = form.ShowDialog();
                Console.WriteLine("DialogResult: " + result);
                Console.WriteLine("SelectedValue: " + form.SelectedValue);
                if (form.RenameMap != null)
                    foreach (var pair in form.RenameMap) Console.WriteLine("RenameMap: " + pair.Key + " <- " + pair.Value);
                foreach (DataColumn column in ds.Tables[0].Columns) Console.WriteLine("Column: " + column.ColumnName);
            }
            return 0;
        }

        /// <summary>Shows an editor control as the host does: through its IEditor and IControl interfaces.</summary>
        private static int ShowEditor(IEditor editor, string title)
        {
            var form = new Form { Text = title, Size = new Size(700, 500) };
            var control = (IControl)editor;
            control.Parent = form;
            control.Size = form.ClientSize;
            form.Resize += (s, e) => control.Size = form.ClientSize;
            editor.Text = "";
            Application.Run(form);
            return 0;
        }
    }
}
