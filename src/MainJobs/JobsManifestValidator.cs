/*
 * Loads a manifest XML file and reads five child elements of its Manifest root, each trimmed. It
 * returns true only when the user code and the invariom are non-empty and, if requireKey is set,
 * the remote public key is too. The out values keep what was read even when the answer is false.
 */
using System;
using System.Xml.Linq;

namespace MainJobs
{
    /// <summary>
    /// Reads a participant's manifest, an XML file:
    /// &lt;Manifest&gt;&lt;UserCode/&gt;&lt;Invariom/&gt;&lt;Catalog/&gt;&lt;RemotePublicKey/&gt;&lt;DoNotVerify/&gt;&lt;/Manifest&gt;.
    /// It is valid when it names the participant's user code and invariom.
    /// </summary>
    public static class JobsManifestValidator
    {
        public static bool IsManifestValid(string fileName, bool requireKey, out string userCode, out string remotePublicKeyXml,
            out string invariom, out string catalog, out bool doNotVerify)
        {
            // Set first so that every return path leaves the outs defined: "" and false when the
            // file cannot be loaded or its root is not Manifest.
            userCode = remotePublicKeyXml = invariom = catalog = "";
            doNotVerify = false;
            XElement root;
            try
            {
                root = XDocument.Load(fileName).Root;
            }
            catch (Exception)
            {
                // Any load or parse error, a missing file included, counts as not valid.
                return false;
            }
            if (root.Name != "Manifest") return false;
            // A missing element casts to a null string, which becomes "".
            userCode = ((string)root.Element("UserCode") ?? "").Trim();
            invariom = ((string)root.Element("Invariom") ?? "").Trim();
            catalog = ((string)root.Element("Catalog") ?? "").Trim();
            remotePublicKeyXml = ((string)root.Element("RemotePublicKey") ?? "").Trim();
            // Only the text "true", in any case after trimming, sets the flag, so "1" or "yes"
            // leave it false.
            doNotVerify = ((string)root.Element("DoNotVerify") ?? "").Trim().ToLower() == "true";
            // For example, UserCode "ab", Invariom "x" and no key give true when requireKey is
            // false and false when it is true.
            return userCode != "" && invariom != "" && (!requireKey || remotePublicKeyXml != "");
        }
    }
}
