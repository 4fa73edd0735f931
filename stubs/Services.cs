// Stand-ins for the host's services: the encryption engine (TorlevikCryptorEngine), the C# compiler
// service (TorlevikCompiler), the online exchange web service (TorlevikTunnel, here a mailbox
// folder named by the setting TORLEVIK_JOBS_MAILBOX) and the SQL Server login dialog.
using System;
using System.CodeDom.Compiler;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;

namespace TorlevikCryptorEngine
{
    /// <summary>Symmetric encryption keyed by SecurityKey; Decrypt gives back what Encrypt was given.</summary>
    public static class CryptorEngine
    {
        /// <summary>
        /// CryptorEngine builds its AES key and IV from a SHA-256 hash of SecurityKey, ignores
        /// useHashing, and decrypts only what was encrypted under the same SecurityKey.
        /// CompileToBytes compiles against a fixed list of framework references into a temporary
        /// DLL, reads back its bytes and deletes the file on every path. ServiceTorlevik stores one
        /// file per id in Mailbox and ignores every other argument except the bundle.
        /// AskSqlLoginAsAdmin closes with OK whether or not its connection opened, and Connection
        /// is null when it did not.
        /// </summary>
        public static string SecurityKey = "";

        private static SymmetricAlgorithm Algorithm()
        {
            var aes = Aes.Create();
            using (var sha = SHA256.Create())
            {
                byte[] hash = sha.ComputeHash(Encoding.UTF8.GetBytes(SecurityKey));
                aes.Key = hash;
                aes.IV = hash.Take(16).ToArray();
            }
            return aes;
        }

        public static string Encrypt(string text, bool useHashing)
        {
            using (var algorithm = Algorithm())
            using (var encryptor = algorithm.CreateEncryptor())
            {
                byte[] data = Encoding.UTF8.GetBytes(text);
                return Convert.ToBase64String(encryptor.TransformFinalBlock(data, 0, data.Length));
            }
        }

        public static string Decrypt(string text, bool useHashing)
        {
            using (var algorithm = Algorithm())
            using (var decryptor = algorithm.CreateDecryptor())
            {
                byte[] data = Convert.FromBase64String(text);
                return Encoding.UTF8.GetString(decryptor.TransformFinalBlock(data, 0, data.Length));
            }
        }
    }
}

namespace TorlevikCompiler
{
    public class TorlevikCompilerResult
    {
        public bool IsOk;
        public string MsgErrors = "";
        public byte[] Assembly;
    }

    /// <summary>Compiles C# text with the framework's CodeDom C# provider.</summary>
    public static class TorlevikCompiler
    {
        public static TorlevikCompilerResult CompileToBytes(string source, string options)
        {
            string output = Path.Combine(Path.GetTempPath(), "TorlevikCompiled" + Guid.NewGuid().ToString("N") + ".dll");
            var parameters = new CompilerParameters(new[] { "System.dll", "System.Core.dll", "System.Data.dll", "System.Drawing.dll", "System.Windows.Forms.dll", "System.Xml.dll" }, output)
            {
                GenerateInMemory = false,
                CompilerOptions = options
            };
            try
            {
                using (var provider = CodeDomProvider.CreateProvider("CSharp"))
                {
                    CompilerResults results = provider.CompileAssemblyFromSource(parameters, source);
                    var errors = results.Errors.Cast<CompilerError>().Where(e => !e.IsWarning).ToList();
                    if (errors.Count > 0)
                        return new TorlevikCompilerResult { MsgErrors = string.Join(Environment.NewLine, errors.Select(e => string.Format("({0},{1}): {2} {3}", e.Line, e.Column, e.ErrorNumber, e.ErrorText))) };
                    return new TorlevikCompilerResult { IsOk = true, Assembly = File.ReadAllBytes(output) };
                }
            }
            catch (Exception ex)
            {
                return new TorlevikCompilerResult { MsgErrors = ex.Message };
            }
            finally
            {
                if (File.Exists(output)) File.Delete(output);
            }
        }
    }
}

namespace TorlevikTunnel.eu.torlevik.webservice
{
    public class JobsDoneBundleResult
    {
        public string Error;
        public byte[] Bundle;
    }

    /// <summary>
    /// The online exchange service, kept as a mailbox folder (setting TORLEVIK_JOBS_MAILBOX, by
    /// default a folder under the temporary folder). Its hash keys are hidden, so hashes are not checked.
    /// </summary>
    public class ServiceTorlevik
    {
        public static string Mailbox
        {
            get
            {
                string folder = Environment.GetEnvironmentVariable("TORLEVIK_JOBS_MAILBOX");
                return string.IsNullOrEmpty(folder) ? Path.Combine(Path.GetTempPath(), "TorlevikJobsMailbox") : folder;
            }
        }

        private static string FileOf(string id)
        {
            string name = string.Concat(id.Select(c => Path.GetInvalidFileNameChars().Contains(c) || c == ':' ? '_' : c));
            return Path.Combine(Mailbox, name + ".your");
        }

        public string JobsPush(string id, string fromUser, string fromSite, string toUser, string toSite, string userCode, byte[] bundle, string hash)
        {
            Directory.CreateDirectory(Mailbox);
            File.WriteAllBytes(FileOf(id), bundle);
            return "Ok";
        }

        public JobsDoneBundleResult JobsGetDoneBundle(string id, string hash)
        {
            string file = FileOf(id);
            return new JobsDoneBundleResult { Bundle = File.Exists(file) ? File.ReadAllBytes(file) : null };
        }

        public string JobsDelete(string id, string langue, string hash)
        {
            File.Delete(FileOf(id));
            return "Ok";
        }
    }
}

namespace TorlevikTunnel.SqlDialogs
{
    /// <summary>Asks a SQL Server login and builds its connection string; Connection is open when a server answers.</summary>
    public class AskSqlLoginAsAdmin : Form
    {
        public readonly TextBox Server = new TextBox { Dock = DockStyle.Top };
        public readonly TextBox Login = new TextBox { Dock = DockStyle.Top };
        public readonly TextBox Password = new TextBox { Dock = DockStyle.Top, UseSystemPasswordChar = true };
        public readonly Button Ok = new Button { Text = "OK", Dock = DockStyle.Bottom };

        public string ConnString = "";
        public SqlConnection Connection;

        public AskSqlLoginAsAdmin()
        {
            Text = "SQL Server";
            Size = new System.Drawing.Size(320, 200);
            StartPosition = FormStartPosition.CenterParent;
            foreach (var pair in new[] { Tuple.Create("Password", Password), Tuple.Create("Login", Login), Tuple.Create("Server", Server) })
            {
                Controls.Add(pair.Item2);
                Controls.Add(new Label { Text = pair.Item1, Dock = DockStyle.Top, Height = 16 });
            }
            Controls.Add(Ok);
            AcceptButton = Ok;
            Ok.Click += Ok_Click;
        }

        private void Ok_Click(object sender, EventArgs e)
        {
            ConnString = "Server=" + Server.Text + ";Uid=" + Login.Text + ";Pwd=" + Password.Text;
            try
            {
                Connection = new SqlConnection(ConnString + ";Connect Timeout=3");
                Connection.Open();
            }
            catch
            {
                Connection = null;
            }
            DialogResult = DialogResult.OK;
        }
    }
}
