/*
 * Checks the syntax editors by selecting a word and reading the colour and font style the rich
 * text area gives it. Checks the lexers by listing the kind and text of every token that is not
 * whitespace. The C#, SQL and Xbase editors each colour their own keywords. The SQL editor also
 * reads extra keywords from a file in the host folder on a background worker and colours them once
 * that worker ends. The parser tests show how the Comments option and a loaded scheme change
 * tokenizing.
 */
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using ElreRex._ForExternals;
using ElreRex.Editor;
using ElreRex.Syntax;
using ElreRex.Syntax.Lexer;
using ElreRex.Syntax.Parsers;
using TorlevikUi;
using TorlevikUi.Interfaces;
using Xunit;

namespace Torlevik.Tests
{
    public class EditorTests
    {
        /// <summary>
        /// Selects the first occurrence of the word, so each word checked must not appear earlier
        /// in the text. The selection's font and colour then describe that span as painted.
        /// </summary>
        private static Color ColorOf(SyntaxEdit editor, string word, out FontStyle style)
        {
            editor.TextArea.Select(editor.Text.IndexOf(word), word.Length);
            style = editor.TextArea.SelectionFont.Style;
            return editor.TextArea.SelectionColor;
        }

        [Fact]
        public void CsEditor_ColoursKeywordsAndTypes_AndPaintsUsingBoldOrange()
        {
            using (var editor = new CsEditor())
            {
                ((IEditor)editor).Text = "using System;\nclass A { List<int> items; }";
                FontStyle style;
                // Using is orange and bold while class is plain blue, so directives and keywords
                // get different styles. List is coloured as a type even though the text declares
                // no such type.
                Assert.Equal(Color.Orange, ColorOf(editor, "using", out style));
                Assert.Equal(FontStyle.Bold, style);
                Assert.Equal(Color.Blue, ColorOf(editor, "class", out style));
                Assert.Equal(Color.Teal, ColorOf(editor, "List", out style));
                Assert.Equal(FontStyle.Regular, style);
                // The gutter is set to paint line numbers.
                Assert.True((editor.Gutter.Options & GutterOptions.PaintLineNumbers) != 0);
            }
        }

        [Fact]
        public void SqlEditor_ColoursSchemeKeywords_WrapsAndAddsCachedKeywordsOnceTheWorkerEnds()
        {
            using (var host = new Host())
            {
                // The keyword file is written before the cached list is cleared, so the editor has
                // to read it again; without it, frobnicate is an ordinary word.
                File.WriteAllText(Path.Combine(host.Folder, "SybaseKeywords.txt"), "frobnicate\n");
                ElreRex._Divers.SybaseKeywords = null;
                using (var form = new Form())
                using (var editor = new SqlEditor())
                {
                    // The editor sits on a shown form so window messages reach it while the loop
                    // below pumps them.
                    form.Controls.Add(editor);
                    form.Show();
                    editor.Text = "select frobnicate from T";
                    FontStyle style;
                    Assert.Equal(Color.Blue, ColorOf(editor, "select", out style));
                    // Pumps messages for at most about two seconds (100 rounds of 20 ms) until the
                    // worker's keywords are applied and the word turns blue.
                    for (int i = 0; i < 100 && ColorOf(editor, "frobnicate", out style) != Color.Blue; i++)
                    {
                        Application.DoEvents();
                        System.Threading.Thread.Sleep(20);
                    }
                    Assert.Equal(Color.Blue, ColorOf(editor, "frobnicate", out style));
                    Assert.True(editor.WordWrap);
                }
                // The cached keywords are cleared again so this file's list does not carry over
                // into later tests.
                ElreRex._Divers.SybaseKeywords = null;
            }
        }

        [Fact]
        public void XbaseEditor_ColoursSchemeKeywordsStringsAndComments()
        {
            using (var editor = new XbaseEditor())
            {
                editor.Text = "IF x = \"a\" && note\nENDIF";
                FontStyle style;
                Assert.Equal(Color.Blue, ColorOf(editor, "ENDIF", out style));
                Assert.Equal(Color.Red, ColorOf(editor, "\"a\"", out style));
                // The double-quoted string is red, and everything from && to the end of the line
                // is green, so && opens a comment here.
                Assert.Equal(Color.Green, ColorOf(editor, "&& note", out style));
            }
        }

        /// <summary>
        /// Lists tokens as Kind:text separated by spaces, skipping whitespace, so each assertion
        /// reads the lexer's split directly.
        /// </summary>
        private static string Kinds(Parser parser, string text)
        {
            var kinds = new System.Text.StringBuilder();
            foreach (Token token in parser.Tokenize(text))
                if (token.Kind != LexToken.Whitespace) kinds.Append(token.Kind).Append(':').Append(text.Substring(token.Start, token.Length)).Append(' ');
            return kinds.ToString().Trim();
        }

        [Fact]
        public void Lexer_CommentsAndStrings_FollowTheOptions()
        {
            var parser = new MSSQLParser();
            // With only the Comments option set, a block comment may span lines. A parser with
            // default options ends it at the line break and lexes the rest as an identifier and
            // symbols.
            Assert.Equal("Comment:/* a\nb */ Identifier:x", Kinds(new MSSQLParser { Options = SyntaxOptions.Comments }, "/* a\nb */ x"));
            Assert.Equal("Comment:/* a Identifier:b Symbol:* Symbol:/ Identifier:x", Kinds(parser, "/* a\nb */ x"));
            // A doubled quote stays inside the string, and -- starts a line comment.
            Assert.Equal("String:'it''s' Comment:-- end", Kinds(parser, "'it''s' -- end"));
            // Clearing only the Comments flag turns -- back into two minus symbols.
            parser.Options &= ~SyntaxOptions.Comments;
            Assert.Equal("Symbol:- Symbol:- Identifier:end", Kinds(parser, "-- end"));
            // The C# parser keeps a backslash-escaped quote inside the string and marks int as a
            // keyword.
            Assert.Equal("String:\"a\\\"b\" Keyword:int", Kinds(new CsParserEx(), "\"a\\\"b\" int"));
        }

        [Fact]
        public void Scheme_MalformedTextIsRefusedAndLeavesTheSchemeAsItWas()
        {
            var parser = new Parser();
            // An unknown section, text outside any section and an unknown colour name each make
            // LoadStream return false.
            Assert.False(((IImport)parser.Scheme).LoadStream(new StringReader("[Keywords]\nfoo\n[Unknown]\nbar")));
            Assert.False(((IImport)parser.Scheme).LoadStream(new StringReader("foo bar")));
            Assert.False(((IImport)parser.Scheme).LoadStream(new StringReader("[Styles]\nKeyword=NoSuchColour")));
            // After those refusals foo is still an identifier, so a failed load leaves the scheme
            // unchanged.
            Assert.Equal("Identifier:foo", Kinds(parser, "foo"));
            // A valid scheme makes foo a keyword matched regardless of case, and # a line comment.
            Assert.True(((IImport)parser.Scheme).LoadStream(new StringReader("[Keywords]\nfoo\n[LineComment]\n#")));
            Assert.Equal("Keyword:FOO Comment:# rest", Kinds(parser, "FOO # rest"));
        }
    }
}
