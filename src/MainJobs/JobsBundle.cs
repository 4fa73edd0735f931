using System;
using System.IO;
using System.Text;
using System.Xml.Serialization;
using CalriVia;

namespace MainJobs
{
    /// <summary>
    /// A job sent to a participant, kept as an XML file (.your). The participant writes its Result
    /// into the same bundle before it is read back.
    /// </summary>
    [XmlRoot("JobsBundle")]
    public class JobsBundle
    {
        public string Caption = "";
        public string SentBy = "";
        public DateTime SentWhen;
        public string IdRecipient = "";
        public string UserOnly = "";
        public string SpidOnly = "";
        public bool NoUserConfirm;
        public RunResultEnum Result;

        private static readonly XmlSerializer serializer = new XmlSerializer(typeof(JobsBundle));

        /// <summary>Reads a bundle file; null, after a message, when it is not one.</summary>
        public static JobsBundle ReadBundle(string fileName)
        {
            var errors = new StringBuilder();
            JobsBundle bundle = ReadBundle(fileName, "", errors);
            if (bundle == null) TorlevikUi.Dialogs.Stop(errors.ToString());
            return bundle;
        }

        /// <summary>Reads a bundle file; null when it is not one, with the prefix and the error appended to errors.</summary>
        public static JobsBundle ReadBundle(string fileName, string prefix, StringBuilder errors)
        {
            try
            {
                using (var stream = File.OpenRead(fileName))
                    return (JobsBundle)serializer.Deserialize(stream);
            }
            catch (Exception ex)
            {
                errors.Append(prefix + fileName + ": " + (ex.InnerException ?? ex).Message);
                return null;
            }
        }

        public bool WriteBundle(string fileName)
        {
            try
            {
                File.WriteAllBytes(fileName, ReadFile());
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>The bundle as it is now, as the bytes of its file.</summary>
        public byte[] ReadFile()
        {
            using (var stream = new MemoryStream())
            {
                serializer.Serialize(stream, this);
                return stream.ToArray();
            }
        }

        public JobsBundle Clone()
        {
            using (var stream = new MemoryStream(ReadFile()))
                return (JobsBundle)serializer.Deserialize(stream);
        }
    }
}
