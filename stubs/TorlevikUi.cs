// Stand-in for the host program's UI framework (TorlevikUi): its globals, helpers, wait window,
// background worker, interfaces and customizer registry. Only the members the project calls.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Reflection;
using System.Text;
using System.Windows.Forms;

namespace TorlevikUi
{
    /// <summary>Interface language of the host: French, English or the third language.</summary>
    public enum LangueEnum { F, E, N }

    /// <summary>Column names of the logged-in user's row.</summary>
    public static class LoginContract
    {
        public const string Username = "Username";
    }

    /// <summary>The host's global state, set by the host (here: by the start) before a window opens.</summary>
    public static class Globals
    {
        public static LangueEnum Langue = LangueEnum.E;
        /// <summary>Path of the SQLite file that replaces the SQL Server database.</summary>
        public static string RepData = "";
        public static string DatabaseName = "";
        public static int Style = 0;
        public static VirtualUI VirtualUI = null;
        public static string TorlevikVersion = "";
        public static string TorlevikTitle = "Torlevik";
        public static string TorlevikNomUtil = "";
        public static string TorlevikNomSite = "";
        public static string TorlevikCodeAnalyste = "";
        public static int CurrentSpId = 0;
        public static DataRow CurrentUser = null;
        public static MainWindow Main = new MainWindow();
        public static IWin32Window iw = null;
    }

    /// <summary>Remote-display switch of the host; absent on a local desktop.</summary>
    public class VirtualUI
    {
        public bool StdDialogs { get; set; }
    }

    /// <summary>The host's main window, reduced to its registry of live customizers.</summary>
    public class MainWindow
    {
        public readonly Dictionary<object, object> Customizers = new Dictionary<object, object>();

        public void UpdateCustomizer(object target, object customizer, string key)
        {
            if (customizer == null) Customizers.Remove(target);
            else Customizers[target] = customizer;
        }
    }

    public static class _Divers
    {
        public static string Iif_langue(LangueEnum langue, string french, string english, string other)
        {
            return langue == LangueEnum.F ? french : langue == LangueEnum.E ? english : other;
        }

        /// <summary>Reads an image from the calling assembly's manifest resources; null when absent.</summary>
        public static Image ImageFromResource(string name)
        {
            var stream = Assembly.GetCallingAssembly().GetManifestResourceStream(name);
            return stream == null ? null : Image.FromStream(stream);
        }

        public static void FocusError(Control control)
        {
            control.BackColor = Color.MistyRose;
            control.Focus();
        }
    }

    /// <summary>An entry of a host combo box or list.</summary>
    public class TorlevikComboItem
    {
        public TorlevikComboItem(string text, object value)
        {
            Text = text;
            Value = value;
        }

        public string Text { get; set; }
        public string Display { get { return Text; } }
        public object Value { get; set; }
        public string Id { get { return Convert.ToString(Value); } }
        public override string ToString() { return Text; }
    }

    /// <summary>
    /// The host's worker that blocks its window while it runs: DoWork is run to its end before the
    /// constructor returns, with this worker as sender.
    /// </summary>
    public class ExclusiveBackgroundWorker
    {
        public object Argument;
        public object Tag;
        public DataSet TagDataSet;
        public StringBuilder SbError = new StringBuilder();

        public ExclusiveBackgroundWorker(object argument, DoWorkEventHandler doWork, Form owner)
        {
            Argument = argument;
            Cursor previous = owner != null ? owner.Cursor : null;
            if (owner != null) owner.Cursor = Cursors.WaitCursor;
            try { doWork(this, new DoWorkEventArgs(argument)); }
            finally { if (owner != null) owner.Cursor = previous; }
        }
    }
}

namespace TorlevikUi.Wait
{
    /// <summary>The host's "please wait" window.</summary>
    public static class WaitStatic
    {
        private static Form window;

        public static void WaitWindow(string text)
        {
            WaitClear();
            if (!Environment.UserInteractive) return;
            window = new Form { FormBorderStyle = FormBorderStyle.None, StartPosition = FormStartPosition.CenterScreen, Size = new Size(260, 70), ShowInTaskbar = false, TopMost = true };
            window.Controls.Add(new Label { Text = text, Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter });
            window.Show();
            window.Refresh();
        }

        public static void WaitClear()
        {
            if (window == null) return;
            window.Close();
            window.Dispose();
            window = null;
        }
    }
}

namespace TorlevikUi.Interfaces
{
    /// <summary>An editor control as the host reaches it.</summary>
    public interface IEditor
    {
        string Text { get; set; }
    }

    /// <summary>A window of a plug-in as the host reaches it.</summary>
    public interface IExternalForm
    {
        void Close();
        string Name { get; set; }
    }
}

namespace TorlevikUi.Sig
{
    /// <summary>Host modules that can carry a customizer; the default member means none.</summary>
    public enum _SigEnum { _none }

    public class Sig
    {
        public _SigEnum Module;
    }

    public static class _SigsStatic
    {
        private static readonly Dictionary<_SigEnum, Sig> sigs = new Dictionary<_SigEnum, Sig>();

        public static Sig SigByModule(_SigEnum module)
        {
            Sig sig;
            if (!sigs.TryGetValue(module, out sig)) sigs[module] = sig = new Sig { Module = module };
            return sig;
        }
    }
}
