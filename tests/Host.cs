/*
 * Stands in for the program's host in tests. Each instance makes its own temporary folder, points
 * the global settings at a database file in it built from the shipped jobs schema, and installs
 * itself as the responder for the program's dialogs. Each dialog call is logged to Messages and
 * answered from a queue filled beforehand with Answer, so a test must queue every answer the code
 * will ask for. Dispose removes the responder, disposes every open form and deletes the folder.
 * Static helpers reach private members by reflection and answer modal windows on a timer.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using TorlevikApi;
using TorlevikUi;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Torlevik.Tests
{
    /// <summary>
    /// Plays the host for a test: a fresh database from the shipped schema in a folder of its own,
    /// and the answers a person would give to the host's dialogs, recorded with the messages shown.
    /// </summary>
    public class Host : IDisposable
    {
        /// <summary>
        /// A new GUID per instance keeps each test's folder and database apart.
        /// </summary>
        public readonly string Folder = Path.Combine(Path.GetTempPath(), "TorlevikTests" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Stop messages are stored as their text alone; other dialogs as the dialog name, a colon
        /// and the first argument.
        /// </summary>
        public readonly List<string> Messages = new List<string>();
        public readonly Dictionary<string, Queue<object>> Answers = new Dictionary<string, Queue<object>>();

        public Host()
        {
            Directory.CreateDirectory(Folder);
            // The mailbox is placed inside the test folder, and the server variable is cleared so
            // no server name comes from the environment.
            Environment.SetEnvironmentVariable("TORLEVIK_JOBS_MAILBOX", Path.Combine(Folder, "mailbox"));
            Environment.SetEnvironmentVariable("TORLEVIK_SQLSERVER", null);
            // Globals are static, so each Host resets them. Parallelization is off for the
            // assembly, so no two tests share them at the same time.
            Globals.Langue = LangueEnum.E;
            Globals.RepData = Path.Combine(Folder, "Torlevik.db3");
            Globals.DatabaseName = "Jobs";
            // The schema script runs on the fresh file; a failure stops the test inside the
            // constructor.
            using (var command = new SqlCommand(CalriVia.Resources.JobsSchema))
                Assert.True(Api.SqlExec(Globals.RepData, command));
            Dialogs.Responder = Respond;
        }

        /// <summary>Queues the answers the named dialog gives, in order.</summary>
        public Host Answer(string dialog, params object[] answers)
        {
            // Answers for one dialog accumulate across calls and are handed out first in, first
            // out.
            if (!Answers.ContainsKey(dialog)) Answers[dialog] = new Queue<object>();
            foreach (object answer in answers) Answers[dialog].Enqueue(answer);
            return this;
        }

        private object Respond(string dialog, object[] args)
        {
            // Stop carries only a message and needs no answer, so it is recorded and returns null.
            if (dialog == "Stop")
            {
                Messages.Add((string)args[0]);
                return null;
            }
            Messages.Add(dialog + ": " + args.FirstOrDefault());
            Queue<object> queue;
            // A dialog with no queued answer throws instead of waiting on a real window. The
            // exception names the dialog and its first argument, which points to the missing
            // Answer call.
            if (!Answers.TryGetValue(dialog, out queue) || queue.Count == 0)
                throw new InvalidOperationException("No answer for " + dialog + ": " + args.FirstOrDefault());
            return queue.Dequeue();
        }

        public void Exec(string sql, params object[] values)
        {
            using (var command = new SqlCommand(sql))
            {
                // Values bind to parameters named p0, p1 and so on, in order; if the statement
                // fails, the assertion text lists every recorded message.
                for (int i = 0; i < values.Length; i++) command.Parameters.AddWithValue("p" + i, values[i]);
                Assert.True(Api.SqlExec(Globals.RepData, command), string.Join("|", Messages));
            }
        }

        public System.Data.DataTable Select(string sql)
        {
            // Returns only the first table of the result.
            return Api.Zselect(Globals.RepData, sql).Tables[0];
        }

        public string File(string name, string text)
        {
            string path = Path.Combine(Folder, name);
            System.IO.File.WriteAllText(path, text);
            return path;
        }

        public void Dispose()
        {
            Dialogs.Responder = null;
            // The open forms are copied to a list first, because disposing a form removes it from
            // Application.OpenForms during the loop.
            foreach (Form form in Application.OpenForms.Cast<Form>().ToList()) form.Dispose();
            // Any deletion error is swallowed so cleanup never fails the test.
            try { Directory.Delete(Folder, true); } catch { }
        }

        /// <summary>Runs an action on a window of the type once it shows, as a person answering a modal dialog.</summary>
        public static void WhenShown<T>(Action<T> answer) where T : Form
        {
            // A Windows Forms timer ticks on the UI thread every 50 ms, so it still fires while a
            // modal dialog runs its own message loop. It stops at the first visible form of type T
            // and disposes itself before answering, so the action runs once.
            var timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                T form = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible);
                if (form == null) return;
                timer.Stop();
                timer.Dispose();
                answer(form);
            };
            timer.Start();
        }

        /// <summary>Calls a private member of the program, as its own event wiring does.</summary>
        public static object Call(object target, string method, params object[] args)
        {
            // The method is looked up by name alone, public or not, so the name must be unique on
            // the type.
            MethodInfo info = target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
            // Invoke wraps exceptions in TargetInvocationException; rethrowing the inner one lets
            // tests see the program's own exception.
            try { return info.Invoke(target, args); }
            catch (TargetInvocationException ex) { throw ex.InnerException; }
        }

        public static T Field<T>(object target, string name)
        {
            // Reads an instance field by name, public or not, and casts it; a private field
            // declared on a base class is not found this way.
            return (T)target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(target);
        }
    }
}
