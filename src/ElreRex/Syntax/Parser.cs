using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using ElreRex.Syntax.Lexer;

namespace ElreRex.Syntax.Lexer
{
    /// <summary>
    /// Kinds of token the lexer gives. The editor paints each with style = token + 1.
    /// </summary>
    public enum LexToken
    {
        /// <summary>
        /// Order matters: the editor reports style = value + 1, so reordering shifts the styles
        /// CustomDraw handlers see.
        /// </summary>
        Identifier,
        Keyword,
        Type,
        String,
        Comment,
        Number,
        Symbol,
        Whitespace
    }
}

namespace ElreRex.Syntax
{
    /// <summary>
    /// Reads a definition from a text stream; true when it was read.
    /// </summary>
    public interface IImport
    {
        bool LoadStream(TextReader reader);
    }

    /// <summary>
    /// What the parser recognises besides words, numbers and symbols.
    /// </summary>
    [Flags]
    public enum SyntaxOptions
    {
        /// <summary>
        /// Parser sets Comments | Inline by default.
        /// </summary>
        None = 0,
        /// <summary>Comments are recognised; without it their text is lexed as ordinary tokens.</summary>
        Comments = 1,
        /// <summary>Strings and block comments end at the end of their line.</summary>
        Inline = 2
    }

    /// <summary>
    /// A piece of text and its kind.
    /// </summary>
    public struct Token
    {
        public int Start;
        public int Length;
        public LexToken Kind;
    }

    /// <summary>
    /// The rules of a language: its words, comments, strings and the look of each kind of token.
    /// The text format read by LoadStream is a list of sections:
    /// [Options] (CaseSensitive=true|false, IdentifierChars=...), [Styles] (Kind=Colour[,Bold][,Italic]),
    /// [Keywords] and [Types] (words separated by blanks), [LineComment] (one mark a line),
    /// [BlockComment] (opening and closing marks on a line) and [String] (one delimiter a line).
    /// Empty lines and lines beginning with ";" are skipped.
    /// </summary>
    public class Scheme : IImport
    {
        /// <summary>
        /// Starts case-insensitive, in step with caseSensitive being false.
        /// </summary>
        private HashSet<string> keywords = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        private HashSet<string> types = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        private bool caseSensitive;
        /// <summary>
        /// Null when no Options line named CaseSensitive, so loading keeps the current setting.
        /// </summary>
        private bool? caseSensitiveRead;
        internal readonly List<string> LineComments = new List<string>();
        internal readonly List<string[]> BlockComments = new List<string[]>();
        internal readonly List<char> StringDelimiters = new List<char>();
        /// <summary>
        /// Characters besides letters that may start or continue a word; digits may only continue
        /// one.
        /// </summary>
        internal string IdentifierChars = "_";
        internal bool BackslashEscapes;
        internal readonly Dictionary<LexToken, Color> Colors = new Dictionary<LexToken, Color>
        {
            { LexToken.Keyword, Color.Blue }, { LexToken.Type, Color.Teal }, { LexToken.String, Color.Brown },
            { LexToken.Comment, Color.Green }, { LexToken.Number, Color.DarkMagenta }
        };
        internal readonly Dictionary<LexToken, FontStyle> FontStyles = new Dictionary<LexToken, FontStyle>();

        /// <summary>Raised, on any thread, when words are added to the scheme.</summary>
        public event EventHandler Changed;

        public bool CaseSensitive
        {
            get { return caseSensitive; }
            set
            {
                caseSensitive = value;
                var comparer = value ? StringComparer.Ordinal : StringComparer.OrdinalIgnoreCase;
                // The sets are rebuilt with the new comparer; turning sensitivity off merges words
                // that differ only in case.
                keywords = new HashSet<string>(keywords, comparer);
                types = new HashSet<string>(types, comparer);
            }
        }

        public bool IsKeyword(string word) { return keywords.Contains(word); }

        public bool IsType(string word) { return types.Contains(word); }

        public void AddKeywords(IEnumerable<string> words) { keywords = Add(keywords, words); }

        public void AddTypes(IEnumerable<string> words) { types = Add(types, words); }

        /// <summary>Adds to a copy, then swaps it in, so that a lexer on another thread sees either set whole.</summary>
        private HashSet<string> Add(HashSet<string> set, IEnumerable<string> words)
        {
            // The copy keeps the set's comparer; words are trimmed and blank ones dropped.
            var copy = new HashSet<string>(set, set.Comparer);
            copy.UnionWith(words.Select(w => w.Trim()).Where(w => w != ""));
            // Changed is raised before the caller stores the copy, so a handler that reads the
            // words at once sees the old set; SyntaxEdit defers through BeginInvoke.
            if (Changed != null) Changed(this, EventArgs.Empty);
            return copy;
        }

        public bool LoadStream(TextReader reader)
        {
            // Lines are read into a fresh scheme so a stream that fails leaves this one untouched;
            // IdentifierChars null means the stream did not set it.
            var read = new Scheme { IdentifierChars = null };
            string section = null;
            string line;
            while ((line = reader.ReadLine()) != null)
            {
                line = line.Trim();
                // Blank and ';' lines are skipped anywhere, even before the first section.
                if (line == "" || line.StartsWith(";")) continue;
                if (line.StartsWith("[") && line.EndsWith("]"))
                {
                    section = line.Substring(1, line.Length - 2);
                    continue;
                }
                // One bad line fails the whole load; a line before any header has a null section
                // and fails too.
                if (!read.ReadLine(section, line)) return false;
            }
            // A stream without any section header is rejected, even when it has no lines at all.
            if (section == null) return false;

            // Case sensitivity is applied before the words are merged, so the merged sets use the
            // new comparer.
            if (read.caseSensitiveRead.HasValue) CaseSensitive = read.caseSensitiveRead.Value;
            if (read.IdentifierChars != null) IdentifierChars = read.IdentifierChars;
            // Going through AddKeywords and AddTypes raises Changed, once for each set.
            AddKeywords(read.keywords);
            AddTypes(read.types);
            // Comment marks and string delimiters are appended to those already present;
            // duplicates are kept.
            LineComments.AddRange(read.LineComments);
            BlockComments.AddRange(read.BlockComments);
            StringDelimiters.AddRange(read.StringDelimiters);
            foreach (var pair in read.Colors) Colors[pair.Key] = pair.Value;
            foreach (var pair in read.FontStyles) FontStyles[pair.Key] = pair.Value;
            return true;
        }

        private bool ReadLine(string section, string line)
        {
            string[] parts;
            switch (section)
            {
                case "Options":
                    // Split at the first '=' only, so a value may itself contain '='.
                    parts = line.Split(new[] { '=' }, 2);
                    if (parts.Length != 2) return false;
                    // Any value other than "true", in any case, means false.
                    if (parts[0].Trim() == "CaseSensitive") caseSensitiveRead = parts[1].Trim().ToLower() == "true";
                    else if (parts[0].Trim() == "IdentifierChars") IdentifierChars = parts[1].Trim();
                    else return false;
                    return true;
                case "Styles":
                    // "Keyword=Blue,Bold" gives [Keyword, Blue, Bold].
                    parts = line.Split('=', ',').Select(p => p.Trim()).ToArray();
                    LexToken kind;
                    // Enum.TryParse matches the kind name by case and also accepts a numeric
                    // string.
                    if (parts.Length < 2 || !Enum.TryParse(parts[0], out kind)) return false;
                    Color color = Color.FromName(parts[1]);
                    // Color.FromName returns an unknown colour for an unrecognised name, which
                    // rejects the line.
                    if (!color.IsKnownColor) return false;
                    Colors[kind] = color;
                    // No extra parts means Regular, replacing any earlier style for that kind; an
                    // unknown style name makes Enum.Parse throw instead of returning false.
                    FontStyles[kind] = parts.Skip(2).Aggregate(FontStyle.Regular, (style, p) => style | (FontStyle)Enum.Parse(typeof(FontStyle), p));
                    return true;
                case "Keywords":
                    keywords.UnionWith(line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries));
                    return true;
                case "Types":
                    types.UnionWith(line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries));
                    return true;
                case "LineComment":
                    // The whole trimmed line is the mark, spaces included.
                    LineComments.Add(line);
                    return true;
                case "BlockComment":
                    parts = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                    if (parts.Length != 2) return false;
                    BlockComments.Add(parts);
                    return true;
                case "String":
                    // A delimiter is exactly one character.
                    if (line.Length != 1) return false;
                    StringDelimiters.Add(line[0]);
                    return true;
                default:
                    return false;
            }
        }
    }

    /// <summary>
    /// A lexer driven by its scheme: it cuts a text into keywords, types, identifiers, numbers,
    /// strings, comments and symbols.
    /// </summary>
    public class Parser
    {
        public Parser()
        {
            Scheme = new Scheme();
            Options = SyntaxOptions.Comments | SyntaxOptions.Inline;
        }

        public Scheme Scheme { get; private set; }

        public SyntaxOptions Options { get; set; }

        public List<Token> Tokenize(string text)
        {
            var tokens = new List<Token>();
            int i = 0;
            while (i < text.Length)
            {
                int start = i;
                LexToken kind;
                char c = text[i];
                string[] block;
                if (char.IsWhiteSpace(c))
                {
                    while (i < text.Length && char.IsWhiteSpace(text[i])) i++;
                    kind = LexToken.Whitespace;
                }
                else if ((Options & SyntaxOptions.Comments) != 0 && Scheme.LineComments.Any(m => At(text, i, m)))
                {
                    // The comment stops before the '\n', which is then read as whitespace.
                    i = LineEnd(text, i);
                    kind = LexToken.Comment;
                }
                else if ((Options & SyntaxOptions.Comments) != 0 && (block = Scheme.BlockComments.FirstOrDefault(m => At(text, i, m[0]))) != null)
                {
                    // With Inline, an unclosed block comment ends at the end of its line;
                    // otherwise it runs to the end of the text.
                    int limit = (Options & SyntaxOptions.Inline) != 0 ? LineEnd(text, i) : text.Length;
                    // The search starts after the opening mark, so a closing mark that overlaps
                    // the opening one does not end the comment at once.
                    int close = text.IndexOf(block[1], i + block[0].Length, limit - i - block[0].Length, StringComparison.Ordinal);
                    i = close < 0 ? limit : close + block[1].Length;
                    kind = LexToken.Comment;
                }
                else if (Scheme.StringDelimiters.Contains(c))
                {
                    // An unclosed string ends at the line end with Inline, otherwise at the end of
                    // the text.
                    int limit = (Options & SyntaxOptions.Inline) != 0 ? LineEnd(text, i) : text.Length;
                    i++;
                    while (i < limit)
                    {
                        // An escape skips the next character even when it is the delimiter,
                        // provided it lies before the limit.
                        if (text[i] == '\\' && Scheme.BackslashEscapes && i + 1 < limit) { i += 2; continue; }
                        if (text[i] == c)
                        {
                            // a doubled delimiter stands for the delimiter itself
                            if (i + 1 < limit && text[i + 1] == c) { i += 2; continue; }
                            i++;
                            break;
                        }
                        i++;
                    }
                    kind = LexToken.String;
                }
                else if (char.IsDigit(c))
                {
                    while (i < text.Length && (char.IsLetterOrDigit(text[i]) || text[i] == '.')) i++;
                    kind = LexToken.Number;
                }
                else if (IsWordChar(c))
                {
                    while (i < text.Length && (IsWordChar(text[i]) || char.IsDigit(text[i]))) i++;
                    string word = text.Substring(start, i - start);
                    kind = Scheme.IsKeyword(word) ? LexToken.Keyword : Scheme.IsType(word) ? LexToken.Type : LexToken.Identifier;
                }
                else
                {
                    // Any other character is a one-character Symbol, so every loop pass advances
                    // at least one character.
                    i++;
                    kind = LexToken.Symbol;
                }
                // Tokens cover the whole text in order, with no gaps or overlaps.
                tokens.Add(new Token { Start = start, Length = i - start, Kind = kind });
            }
            return tokens;
        }

        private bool IsWordChar(char c)
        {
            return char.IsLetter(c) || Scheme.IdentifierChars.IndexOf(c) >= 0;
        }

        private static bool At(string text, int index, string mark)
        {
            // Marks match ordinally, so they are case-sensitive whatever CaseSensitive says.
            return string.CompareOrdinal(text, index, mark, 0, mark.Length) == 0;
        }

        private static int LineEnd(string text, int index)
        {
            // The returned end is the '\n' itself, so the line break never belongs to the token.
            int end = text.IndexOf('\n', index);
            return end < 0 ? text.Length : end;
        }
    }
}
