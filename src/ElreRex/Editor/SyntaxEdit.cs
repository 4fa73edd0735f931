using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ElreRex.Syntax;

namespace ElreRex.Editor
{
    [Flags]
    public enum GutterOptions
    {
        None = 0,
        PaintLineNumbers = 1
    }

    public enum CustomDrawStage
    {
        Begin,
        End
    }

    [Flags]
    public enum DrawState
    {
        None = 0,
        Text = 1,
        Selection = 2
    }

    /// <summary>The piece of text about to be painted; Style is its token + 1.</summary>
    public class DrawInfo
    {
        public string Text;
        public int Style;
    }

    /// <summary>How the piece will be painted; a CustomDraw handler may change it.</summary>
    public class Painter
    {
        public Color TextColor;
        public FontStyle FontStyle;
    }

    public class CustomDrawEventArgs : EventArgs
    {
        public CustomDrawStage DrawStage;
        public DrawState DrawState;
        public DrawInfo DrawInfo;
        public Painter Painter;
    }

    /// <summary>The strip left of the text; it paints the line numbers when asked.</summary>
    public class Gutter : Control
    {
        private readonly SyntaxEdit owner;
        private GutterOptions options;

        internal Gutter(SyntaxEdit owner)
        {
            this.owner = owner;
            Dock = DockStyle.Left;
            Width = 12;
            BackColor = SystemColors.Control;
            DoubleBuffered = true;
        }

        public GutterOptions Options
        {
            get { return options; }
            set { options = value; Invalidate(); }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // Nothing is painted unless PaintLineNumbers is set in Options.
            if ((options & GutterOptions.PaintLineNumbers) == 0) return;
            RichTextBox box = owner.TextArea;
            string text = box.Text;
            int lineStart = 0;
            // Lines are counted by '\n' from the start of the text on every paint; the walk stops
            // at the first line below the gutter or after the last line.
            for (int line = 1; ; line++)
            {
                int y = box.GetPositionFromCharIndex(lineStart).Y;
                if (y > Height) break;
                // Lines scrolled above the top have a negative y; they are still walked so their
                // numbers are counted, but not drawn.
                if (y + Font.Height >= 0)
                    TextRenderer.DrawText(e.Graphics, line.ToString(), owner.Font, new Rectangle(0, y, Width - 3, owner.Font.Height), SystemColors.GrayText, TextFormatFlags.Right);
                int next = text.IndexOf('\n', lineStart);
                if (next < 0) break;
                lineStart = next + 1;
            }
        }
    }

    /// <summary>
    /// A code editor: a text box coloured token by token by its Lexer, with a gutter. Before a
    /// token is given its colour, CustomDraw is raised with the colour and font style it is about to
    /// get, and what the handlers leave in the painter is what the token shows.
    /// </summary>
    [DesignerCategory("")]
    public class SyntaxEdit : UserControl
    {
        /// <summary>
        /// The gutter numbers lines by '\n', which matches the visible rows only while WordWrap is
        /// off.
        /// </summary>
        internal readonly RichTextBox TextArea = new RichTextBox { Dock = DockStyle.Fill, BorderStyle = BorderStyle.None, WordWrap = false, AcceptsTab = true, DetectUrls = false };
        /// <summary>
        /// Every text change restarts this timer, so colouring runs once typing has paused for 300
        /// ms.
        /// </summary>
        private readonly Timer recolorTimer = new Timer { Interval = 300 };
        private Parser lexer;
        /// <summary>
        /// Set while Colour restyles the text, so TextChanged events raised by restyling neither
        /// restart the timer nor reach OnTextChanged.
        /// </summary>
        private bool colouring;

        public SyntaxEdit()
        {
            Gutter = new Gutter(this);
            Controls.Add(TextArea);
            Controls.Add(Gutter);
            DefaultMenu = new ContextMenuStrip();
            DefaultMenu.Items.Add(TorlevikUi._Divers.Iif_langue(TorlevikUi.Globals.Langue, "Couper", "Cut", "Cut"), null, (s, e) => TextArea.Cut());
            DefaultMenu.Items.Add(TorlevikUi._Divers.Iif_langue(TorlevikUi.Globals.Langue, "Copier", "Copy", "Copy"), null, (s, e) => TextArea.Copy());
            DefaultMenu.Items.Add(TorlevikUi._Divers.Iif_langue(TorlevikUi.Globals.Langue, "Coller", "Paste", "Paste"), null, (s, e) => TextArea.Paste());
            DefaultMenu.Items.Add(TorlevikUi._Divers.Iif_langue(TorlevikUi.Globals.Langue, "Tout sélectionner", "Select all", "Select all"), null, (s, e) => TextArea.SelectAll());
            TextArea.ContextMenuStrip = DefaultMenu;
            TextArea.TextChanged += TextArea_TextChanged;
            // The gutter's numbers follow text positions, so it repaints whenever the text scrolls
            // or resizes.
            TextArea.VScroll += (s, e) => Gutter.Invalidate();
            TextArea.Resize += (s, e) => Gutter.Invalidate();
            // Drag events arrive at the inner text box; they are forwarded so handlers attached to
            // this control see them.
            TextArea.DragEnter += (s, e) => OnDragEnter(e);
            TextArea.DragDrop += TextArea_DragDrop;
            recolorTimer.Tick += (s, e) => Colour();
        }

        public SyntaxEdit(IContainer container) : this()
        {
            if (container != null) container.Add(this);
        }

        public event EventHandler<CustomDrawEventArgs> CustomDraw;

        public Gutter Gutter { get; private set; }

        /// <summary>The context menu of the text, to which callers add their own items.</summary>
        public ContextMenuStrip DefaultMenu { get; private set; }

        public Parser Lexer
        {
            get { return lexer; }
            set
            {
                // Unhook the old scheme first, so a replaced lexer's scheme no longer recolours
                // this editor.
                if (lexer != null) lexer.Scheme.Changed -= Scheme_Changed;
                lexer = value;
                if (lexer != null) lexer.Scheme.Changed += Scheme_Changed;
                Colour();
            }
        }

        public override string Text
        {
            get { return TextArea.Text; }
            set
            {
                // Null is stored as an empty string.
                TextArea.Text = value ?? "";
                Colour();
            }
        }

        public bool ReadOnly
        {
            get { return TextArea.ReadOnly; }
            set { TextArea.ReadOnly = value; }
        }

        public bool WordWrap
        {
            get { return TextArea.WordWrap; }
            set { TextArea.WordWrap = value; }
        }

        public override bool AllowDrop
        {
            get { return TextArea.AllowDrop; }
            set { TextArea.AllowDrop = value; }
        }

        protected override void OnBackColorChanged(EventArgs e)
        {
            base.OnBackColorChanged(e);
            TextArea.BackColor = BackColor;
        }

        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);
            TextArea.Font = Font;
            Colour();
        }

        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            TextArea.Focus();
        }

        private void TextArea_TextChanged(object sender, EventArgs e)
        {
            if (colouring) return;
            Gutter.Invalidate();
            // Stop before Start restarts the full interval instead of keeping the pending one.
            recolorTimer.Stop();
            recolorTimer.Start();
            OnTextChanged(e);
        }

        private void TextArea_DragDrop(object sender, DragEventArgs e)
        {
            // Text is inserted at the selection only when the editor is writable, the drop was
            // accepted and text is offered; OnDragDrop is raised in every case.
            if (!ReadOnly && e.Effect != DragDropEffects.None && e.Data.GetDataPresent(DataFormats.Text))
                TextArea.SelectedText = (string)e.Data.GetData(DataFormats.Text);
            OnDragDrop(e);
        }

        /// <summary>
        /// Words were added to the scheme, perhaps by a background worker: colour again on the UI
        /// thread, or once the window exists.
        /// </summary>
        private void Scheme_Changed(object sender, EventArgs e)
        {
            // BeginInvoke needs a window handle; without one nothing is queued, and
            // OnHandleCreated colours once the handle exists.
            if (IsHandleCreated) BeginInvoke((MethodInvoker)Colour);
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            Colour();
        }

        /// <summary>Gives every token the colour and font style its painter ends with.</summary>
        private void Colour()
        {
            // A direct call makes a pending tick redundant, so the timer is stopped even when
            // nothing gets coloured.
            recolorTimer.Stop();
            if (lexer == null || colouring) return;
            colouring = true;
            // Colouring moves the selection token by token, so the user's selection is saved here
            // and restored in finally.
            int selectionStart = TextArea.SelectionStart, selectionLength = TextArea.SelectionLength;
            string text = TextArea.Text;
            try
            {
                // Everything is first reset to the plain colour and font, so later only tokens
                // that differ need selecting.
                TextArea.SelectAll();
                TextArea.SelectionColor = ForeColor;
                TextArea.SelectionFont = Font;
                foreach (Token token in lexer.Tokenize(text))
                {
                    // Whitespace is never styled and never shown to CustomDraw handlers.
                    if (token.Kind == Syntax.Lexer.LexToken.Whitespace) continue;
                    Color color;
                    FontStyle style;
                    var painter = new Painter
                    {
                        TextColor = lexer.Scheme.Colors.TryGetValue(token.Kind, out color) ? color : ForeColor,
                        FontStyle = lexer.Scheme.FontStyles.TryGetValue(token.Kind, out style) ? style : FontStyle.Regular
                    };
                    // Handlers receive the painter itself and may change it; what they leave is
                    // applied.
                    if (CustomDraw != null)
                        CustomDraw(this, new CustomDrawEventArgs
                        {
                            DrawStage = CustomDrawStage.Begin,
                            DrawState = DrawState.Text,
                            DrawInfo = new DrawInfo { Text = text.Substring(token.Start, token.Length), Style = (int)token.Kind + 1 },
                            Painter = painter
                        });
                    // A token left at the plain look is skipped; the reset above already gave it
                    // that look.
                    if (painter.TextColor == ForeColor && painter.FontStyle == FontStyle.Regular) continue;
                    TextArea.Select(token.Start, token.Length);
                    TextArea.SelectionColor = painter.TextColor;
                    // A new Font is built only for a non-regular style; Regular tokens keep the
                    // font from the reset.
                    if (painter.FontStyle != FontStyle.Regular) TextArea.SelectionFont = new Font(Font, painter.FontStyle);
                }
            }
            finally
            {
                TextArea.Select(selectionStart, selectionLength);
                colouring = false;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                recolorTimer.Dispose();
                if (lexer != null) lexer.Scheme.Changed -= Scheme_Changed;
            }
            base.Dispose(disposing);
        }
    }
}
