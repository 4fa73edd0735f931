/*
 * Declares two enums that each add one CompilerOptions member to a token numbering, with value 164
 * in CsLexerTokenEx and 12 in LexTokenEx.
 */
using System.Windows.Forms;
using System.Xml.Serialization;
using ElreRex.Common;
using ElreRex.Syntax;
using TorlevikUi.Interfaces;

namespace ElreRex
{
    #region Syntax

    public enum CsLexerTokenEx
    {
        /// <summary>
        /// Compilers options
        /// </summary>
        CompilerOptions = 164
    }

    public enum LexTokenEx
    {
        /// <summary>
        /// Compilers options
        /// </summary>
        CompilerOptions = 12
    }

    #endregion
}
