/*
 * A C# source editor control for Windows Forms, built on SyntaxEdit. The constructor shows a wait
 * window, sets the look, builds a CsParserEx lexer and installs it, turns on gutter line numbers,
 * clears the wait window, and then hooks a CustomDraw handler. That handler paints a token orange
 * and bold when its trimmed text is exactly "using" or "namespace". The rest of the class
 * implements IControl explicitly: each method, property and event forwards to the inherited
 * Control member, so code holding only an IControl reference can drive layout, focus, painting,
 * threading and events. The class keeps no state of its own beyond what the base class holds.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using ElreRex.Editor;
using ElreRex.Syntax.Parsers;

namespace ElreRex._ForExternals
{
    /// <summary>
    /// Editing, lexing and painting all come from SyntaxEdit. This class only configures that base
    /// in its constructor and maps the IControl members onto the inherited ones.
    /// </summary>
    [System.ComponentModel.DesignerCategory("")]
    public class CsEditor : SyntaxEdit, TorlevikUi.Interfaces.IEditor, TorlevikUi.Interfaces.IControl
    {
        /// <summary>
        /// Takes no arguments, so every instance is set up the same way. The order matters: the
        /// wait window opens first, the lexer is built and installed, the wait window is cleared,
        /// and only then is the draw hook attached.
        /// </summary>
        public CsEditor()
        {
            // The message is chosen by TorlevikUi.Globals.Langue from three fixed variants. It
            // must appear before the lexer work below, or the user sees no feedback during the
            // slow part.
            TorlevikUi.Wait.WaitStatic.WaitWindow(TorlevikUi._Divers.Iif_langue(TorlevikUi.Globals.Langue, "Please wait...\r\nPlease be patient...", "Veuillez patienter...\r\nVeuillez être patient...", "Attendere prego...\r\nAbbia pazienza..."));
            // These assignments run while the wait window is up. They set the system window
            // background and an I-beam cursor. Text is set to the empty string, so a new editor
            // starts with no document content.
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Cursor = System.Windows.Forms.Cursors.IBeam;
            // The Font(string, float) constructor measures size in points by default, so the
            // editor text is 10 pt. The font object is created once here and owned by the control
            // from then on.
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F);
            // TabIndex 0 puts the editor first in its container's tab order, unless the host
            // assigns another value later.
            this.TabIndex = 0;
            this.Text = "";



            // A new CsParserEx is built for each CsEditor, so two editors never share one parser
            // object. RegisterAllAssemblies runs on it before it is handed to the editor, so the
            // parser is fully prepared before SyntaxEdit first uses it. This is the step the wait
            // window covers.
            CsParserEx lex = new CsParserEx();
            lex.RegisterAllAssemblies();

            // The lexer is assigned only after registration. From here on, SyntaxEdit uses this
            // instance to split and colour the text.
            this.Lexer = lex;
            // Widens the gutter to 35 so that line numbers have room to be drawn.
            this.Gutter.Width = 35;
            // The flag is ORed in rather than assigned. Any gutter options the base class already
            // set stay on, and line-number painting is added to them.
            this.Gutter.Options |= ElreRex.Editor.GutterOptions.PaintLineNumbers;

            // Closes the wait window opened at the top of the constructor. It must come after the
            // lexer setup, or the window would disappear before the slow work is done.
            TorlevikUi.Wait.WaitStatic.WaitClear();
            // The handler is attached last, after all setup. It therefore takes part only in
            // drawing passes that happen after construction.
            CustomDraw += OnCustomDraw;
        }

        /// <summary>
        /// Called by SyntaxEdit for each custom-draw pass. The handler can only change how the
        /// current piece of text is painted, through eDessin.Painter. It never changes the text
        /// itself or the lexer's output.
        /// </summary>
        void OnCustomDraw(object sender, CustomDrawEventArgs eDessin)
        {
            // The text is trimmed of surrounding whitespace and then compared exactly and
            // case-sensitively. For example, "  using " becomes "using" and matches, while
            // "Using", "usings" or "using System" do not. Each comparison calls Trim separately.
            if (eDessin.DrawInfo.Text.Trim() == "using" || eDessin.DrawInfo.Text.Trim() == "namespace")
            {
                // Only matching pieces get orange bold. Everything else keeps whatever colour and
                // style the painter already has, normally the lexer's colouring.
                eDessin.Painter.TextColor = Color.Orange;
                eDessin.Painter.FontStyle = FontStyle.Bold;
            }
        }


        #region TorlevikUi.Interfaces.IEditor

        /// <summary>
        /// Every IControl member below is an explicit interface implementation. It can be reached
        /// only through an IControl reference, not through a CsEditor reference. Each one calls the
        /// base member directly. A base call is bound non-virtually, so if a class deriving from
        /// CsEditor overrides one of these members, calls made through IControl still reach the
        /// inherited version.
        /// </summary>
        void TorlevikUi.Interfaces.IControl.ResetBindings()
        {
            base.ResetBindings();
        }
        /// <summary>
        /// Queues the delegate to run on the thread that owns the control's handle and returns at
        /// once. The IAsyncResult lets the caller wait for completion or collect the result later.
        /// </summary>
        IAsyncResult TorlevikUi.Interfaces.IControl.BeginInvoke(Delegate method)
        {
            return base.BeginInvoke(method);
        }
        void TorlevikUi.Interfaces.IControl.BringToFront()
        {
            base.BringToFront();
        }
        /// <summary>
        /// Returns true when ctl is a descendant of this control at any depth, not only a direct
        /// child.
        /// </summary>
        bool TorlevikUi.Interfaces.IControl.Contains(Control ctl)
        {
            return base.Contains(ctl);
        }
        /// <summary>
        /// Returns a new Graphics for the control's surface. The caller owns it and must dispose
        /// it.
        /// </summary>
        Graphics TorlevikUi.Interfaces.IControl.CreateGraphics()
        {
            return base.CreateGraphics();
        }
        void TorlevikUi.Interfaces.IControl.CreateControl()
        {
            base.CreateControl();
        }
        /// <summary>
        /// Starts a drag operation and blocks until it ends. The returned value is the effect that
        /// was actually performed, limited to allowedEffects.
        /// </summary>
        DragDropEffects TorlevikUi.Interfaces.IControl.DoDragDrop(object data, DragDropEffects allowedEffects)
        {
            return base.DoDragDrop(data, allowedEffects);
        }
        /// <summary>
        /// Renders the control into the given bitmap at targetBounds, which are in the bitmap's
        /// coordinates.
        /// </summary>
        void TorlevikUi.Interfaces.IControl.DrawToBitmap(Bitmap bitmap, Rectangle targetBounds)
        {
            base.DrawToBitmap(bitmap, targetBounds);
        }
        /// <summary>
        /// Returns the Form that contains this control, or null when the control is not placed on a
        /// form.
        /// </summary>
        Form TorlevikUi.Interfaces.IControl.FindForm()
        {
            return base.FindForm();
        }
        /// <summary>
        /// Returns true only when the focus request succeeded. It can be false, for example, when
        /// the control is hidden or disabled.
        /// </summary>
        bool TorlevikUi.Interfaces.IControl.Focus()
        {
            return base.Focus();
        }
        /// <summary>
        /// The point is in this control's client coordinates. skipValue filters out children that
        /// are invisible, disabled or transparent. The result is null when no child is at that
        /// point.
        /// </summary>
        Control TorlevikUi.Interfaces.IControl.GetChildAtPoint(Point pt, GetChildAtPointSkip skipValue)
        {
            return base.GetChildAtPoint(pt, skipValue);
        }
        /// <summary>
        /// Same lookup without a skip filter. Returns null when no child covers the point.
        /// </summary>
        Control TorlevikUi.Interfaces.IControl.GetChildAtPoint(Point pt)
        {
            return base.GetChildAtPoint(pt);
        }
        IContainerControl TorlevikUi.Interfaces.IControl.GetContainerControl()
        {
            return base.GetContainerControl();
        }
        /// <summary>
        /// Walks the tab order from ctl, forward or backward, within this control's children.
        /// </summary>
        Control TorlevikUi.Interfaces.IControl.GetNextControl(Control ctl, bool forward)
        {
            return base.GetNextControl(ctl, forward);
        }
        /// <summary>
        /// Has the same effect as setting Visible to false through the property below.
        /// </summary>
        void TorlevikUi.Interfaces.IControl.Hide()
        {
            base.Hide();
        }
        /// <summary>
        /// The six Invalidate overloads below only mark an area for repainting. The actual
        /// painting, including the CustomDraw pass, happens later, when the control processes its
        /// paint message or when Update is called.
        /// </summary>
        void TorlevikUi.Interfaces.IControl.Invalidate(Region region)
        {
            base.Invalidate(region);
        }
        void TorlevikUi.Interfaces.IControl.Invalidate(Region region, bool invalidateChildren)
        {
            // With invalidateChildren true, the child controls overlapping the region are marked
            // for repainting as well.
            base.Invalidate(region, invalidateChildren);
        }
        /// <summary>
        /// Marks the whole client area for repainting.
        /// </summary>
        void TorlevikUi.Interfaces.IControl.Invalidate()
        {
            base.Invalidate();
        }
        void TorlevikUi.Interfaces.IControl.Invalidate(bool invalidateChildren)
        {
            base.Invalidate(invalidateChildren);
        }
        /// <summary>
        /// The rectangle is in client coordinates.
        /// </summary>
        void TorlevikUi.Interfaces.IControl.Invalidate(Rectangle rc)
        {
            base.Invalidate(rc);
        }
        void TorlevikUi.Interfaces.IControl.Invalidate(Rectangle rc, bool invalidateChildren)
        {
            base.Invalidate(rc, invalidateChildren);
        }
        /// <summary>
        /// Runs the delegate on the control's owning thread and blocks the caller until it returns,
        /// then hands back the delegate's return value.
        /// </summary>
        object TorlevikUi.Interfaces.IControl.Invoke(Delegate method)
        {
            return base.Invoke(method);
        }
        /// <summary>
        /// Forces a layout pass now, even if layout is currently suspended.
        /// </summary>
        void TorlevikUi.Interfaces.IControl.PerformLayout()
        {
            base.PerformLayout();
        }
        /// <summary>
        /// Passes the control and property name that caused the layout along to the layout event
        /// arguments.
        /// </summary>
        void TorlevikUi.Interfaces.IControl.PerformLayout(Control affectedControl, string affectedProperty)
        {
            base.PerformLayout(affectedControl, affectedProperty);
        }
        /// <summary>
        /// Converts a screen point to client coordinates. For example, if the client area's
        /// top-left corner sits at screen (100,50), the screen point (110,60) becomes (10,10).
        /// PointToScreen below reverses this.
        /// </summary>
        Point TorlevikUi.Interfaces.IControl.PointToClient(Point p)
        {
            return base.PointToClient(p);
        }
        Point TorlevikUi.Interfaces.IControl.PointToScreen(Point p)
        {
            return base.PointToScreen(p);
        }
        /// <summary>
        /// Same conversion as PointToClient, applied to a rectangle's location. The size stays
        /// unchanged.
        /// </summary>
        Rectangle TorlevikUi.Interfaces.IControl.RectangleToClient(Rectangle r)
        {
            return base.RectangleToClient(r);
        }
        Rectangle TorlevikUi.Interfaces.IControl.RectangleToScreen(Rectangle r)
        {
            return base.RectangleToScreen(r);
        }
        /// <summary>
        /// Resumes layout logic and applies pending layout requests. Each call must pair with an
        /// earlier SuspendLayout.
        /// </summary>
        void TorlevikUi.Interfaces.IControl.ResumeLayout()
        {
            base.ResumeLayout();
        }
        /// <summary>
        /// With performLayout false, layout is re-enabled but pending requests are not run until
        /// the next layout trigger.
        /// </summary>
        void TorlevikUi.Interfaces.IControl.ResumeLayout(bool performLayout)
        {
            base.ResumeLayout(performLayout);
        }
        /// <summary>
        /// Multiplies the control's size and location by the ratio. For example, (2,1) doubles the
        /// width and the horizontal position.
        /// </summary>
        void TorlevikUi.Interfaces.IControl.Scale(SizeF ratio)
        {
            base.Scale(ratio);
        }
        /// <summary>
        /// Activates the control, which usually also gives it keyboard focus.
        /// </summary>
        void TorlevikUi.Interfaces.IControl.Select()
        {
            base.Select();
        }
        /// <summary>
        /// Moves selection to the next or previous child after ctl. The flags control whether only
        /// tab stops count, whether nested children are included, and whether the search wraps
        /// around. Returns true if a control was selected.
        /// </summary>
        bool TorlevikUi.Interfaces.IControl.SelectNextControl(Control ctl, bool forward, bool tabStopOnly, bool nested, bool wrap)
        {
            return base.SelectNextControl(ctl, forward, tabStopOnly, nested, wrap);
        }
        void TorlevikUi.Interfaces.IControl.SendToBack()
        {
            base.SendToBack();
        }
        /// <summary>
        /// Sets location and size in one call, which raises a single layout instead of one per
        /// property.
        /// </summary>
        void TorlevikUi.Interfaces.IControl.SetBounds(int x, int y, int width, int height)
        {
            base.SetBounds(x, y, width, height);
        }
        /// <summary>
        /// Only the parts named in specified are applied; the other arguments are ignored.
        /// </summary>
        void TorlevikUi.Interfaces.IControl.SetBounds(int x, int y, int width, int height, BoundsSpecified specified)
        {
            base.SetBounds(x, y, width, height, specified);
        }
        void TorlevikUi.Interfaces.IControl.Show()
        {
            base.Show();
        }
        /// <summary>
        /// Stops layout logic until a matching ResumeLayout. This lets several property changes be
        /// applied with a single layout.
        /// </summary>
        void TorlevikUi.Interfaces.IControl.SuspendLayout()
        {
            base.SuspendLayout();
        }
        /// <summary>
        /// Immediately paints any invalidated areas instead of waiting for the message loop.
        /// </summary>
        void TorlevikUi.Interfaces.IControl.Update()
        {
            base.Update();
        }
        void TorlevikUi.Interfaces.IControl.ResetImeMode()
        {
            base.ResetImeMode();
        }

        /// <summary>
        /// The accessibility properties below are read and written straight through to the
        /// inherited properties used by accessibility clients.
        /// </summary>
        string TorlevikUi.Interfaces.IControl.AccessibleDefaultActionDescription
        {
            get
            {
                return base.AccessibleDefaultActionDescription;
            }
            set
            {
                base.AccessibleDefaultActionDescription = value;
            }
        }
        string TorlevikUi.Interfaces.IControl.AccessibleDescription
        {
            get
            {
                return base.AccessibleDescription;
            }
            set
            {
                base.AccessibleDescription = value;
            }
        }
        string TorlevikUi.Interfaces.IControl.AccessibleName
        {
            get
            {
                return base.AccessibleName;
            }
            set
            {
                base.AccessibleName = value;
            }
        }
        AccessibleRole TorlevikUi.Interfaces.IControl.AccessibleRole
        {
            get
            {
                return base.AccessibleRole;
            }
            set
            {
                base.AccessibleRole = value;
            }
        }
        /// <summary>
        /// Read-only and derived as Top plus Height. For example, Top 20 and Height 100 give a
        /// Bottom of 120.
        /// </summary>
        int TorlevikUi.Interfaces.IControl.Bottom
        {
            get
            {
                return base.Bottom;
            }
        }
        /// <summary>
        /// Through IControl this property can only be assigned. To read the bounds, use a CsEditor
        /// or Control reference.
        /// </summary>
        Rectangle TorlevikUi.Interfaces.IControl.Bounds
        {
            set
            {
                base.Bounds = value;
            }
        }
        bool TorlevikUi.Interfaces.IControl.CanFocus
        {
            get
            {
                return base.CanFocus;
            }
        }
        bool TorlevikUi.Interfaces.IControl.CanSelect
        {
            get
            {
                return base.CanSelect;
            }
        }
        /// <summary>
        /// While true, the control receives mouse input even when the pointer is outside it.
        /// </summary>
        bool TorlevikUi.Interfaces.IControl.Capture
        {
            get
            {
                return base.Capture;
            }
            set
            {
                base.Capture = value;
            }
        }
        bool TorlevikUi.Interfaces.IControl.CausesValidation
        {
            get
            {
                return base.CausesValidation;
            }
            set
            {
                base.CausesValidation = value;
            }
        }
        /// <summary>
        /// Covers only the client area, so borders and scroll bars are excluded. It starts at
        /// (0,0).
        /// </summary>
        Rectangle TorlevikUi.Interfaces.IControl.ClientRectangle
        {
            get
            {
                return base.ClientRectangle;
            }
        }
        Size TorlevikUi.Interfaces.IControl.ClientSize
        {
            get
            {
                return base.ClientSize;
            }
            set
            {
                base.ClientSize = value;
            }
        }
        /// <summary>
        /// Read-only. It comes from the metadata of the application that contains the control, not
        /// from anything set in this class.
        /// </summary>
        string TorlevikUi.Interfaces.IControl.CompanyName
        {
            get
            {
                return base.CompanyName;
            }
        }
        bool TorlevikUi.Interfaces.IControl.ContainsFocus
        {
            get
            {
                return base.ContainsFocus;
            }
        }
        /// <summary>
        /// This is the live child collection, so adding or removing through it changes the control
        /// directly.
        /// </summary>
        Control.ControlCollection TorlevikUi.Interfaces.IControl.Controls
        {
            get
            {
                return base.Controls;
            }
        }
        bool TorlevikUi.Interfaces.IControl.Created
        {
            get
            {
                return base.Created;
            }
        }
        /// <summary>
        /// True once disposal has finished. Disposing below is true only while disposal is in
        /// progress.
        /// </summary>
        bool TorlevikUi.Interfaces.IControl.IsDisposed
        {
            get
            {
                return base.IsDisposed;
            }
        }
        bool TorlevikUi.Interfaces.IControl.Disposing
        {
            get
            {
                return base.Disposing;
            }
        }
        bool TorlevikUi.Interfaces.IControl.Enabled
        {
            get
            {
                return base.Enabled;
            }
            set
            {
                base.Enabled = value;
            }
        }
        bool TorlevikUi.Interfaces.IControl.HasChildren
        {
            get
            {
                return base.HasChildren;
            }
        }
        int TorlevikUi.Interfaces.IControl.Height
        {
            get
            {
                return base.Height;
            }
            set
            {
                base.Height = value;
            }
        }
        /// <summary>
        /// Calls such as Invoke and BeginInvoke need a window handle to exist. This property tells
        /// the caller whether one does.
        /// </summary>
        bool TorlevikUi.Interfaces.IControl.IsHandleCreated
        {
            get
            {
                return base.IsHandleCreated;
            }
        }
        bool TorlevikUi.Interfaces.IControl.IsAccessible
        {
            get
            {
                return base.IsAccessible;
            }
            set
            {
                base.IsAccessible = value;
            }
        }
        /// <summary>
        /// Read-only. It reports whether the window's layout is mirrored for right-to-left display.
        /// </summary>
        bool TorlevikUi.Interfaces.IControl.IsMirrored
        {
            get
            {
                return base.IsMirrored;
            }
        }
        int TorlevikUi.Interfaces.IControl.Left
        {
            get
            {
                return base.Left;
            }
            set
            {
                base.Left = value;
            }
        }
        Point TorlevikUi.Interfaces.IControl.Location
        {
            get
            {
                return base.Location;
            }
            set
            {
                base.Location = value;
            }
        }
        Padding TorlevikUi.Interfaces.IControl.Margin
        {
            get
            {
                return base.Margin;
            }
            set
            {
                base.Margin = value;
            }
        }
        string TorlevikUi.Interfaces.IControl.Name
        {
            get
            {
                return base.Name;
            }
            set
            {
                base.Name = value;
            }
        }
        /// <summary>
        /// Assigning a new parent moves the control into that parent's Controls collection.
        /// Assigning null detaches it.
        /// </summary>
        Control TorlevikUi.Interfaces.IControl.Parent
        {
            get
            {
                return base.Parent;
            }
            set
            {
                base.Parent = value;
            }
        }
        string TorlevikUi.Interfaces.IControl.ProductName
        {
            get
            {
                return base.ProductName;
            }
        }
        string TorlevikUi.Interfaces.IControl.ProductVersion
        {
            get
            {
                return base.ProductVersion;
            }
        }
        /// <summary>
        /// True while the window handle is being destroyed and re-created.
        /// </summary>
        bool TorlevikUi.Interfaces.IControl.RecreatingHandle
        {
            get
            {
                return base.RecreatingHandle;
            }
        }
        Region TorlevikUi.Interfaces.IControl.Region
        {
            get
            {
                return base.Region;
            }
            set
            {
                base.Region = value;
            }
        }
        /// <summary>
        /// Read-only and derived as Left plus Width. For example, Left 10 and Width 200 give 210.
        /// </summary>
        int TorlevikUi.Interfaces.IControl.Right
        {
            get
            {
                return base.Right;
            }
        }
        Size TorlevikUi.Interfaces.IControl.Size
        {
            get
            {
                return base.Size;
            }
            set
            {
                base.Size = value;
            }
        }
        int TorlevikUi.Interfaces.IControl.TabIndex
        {
            get
            {
                return base.TabIndex;
            }
            set
            {
                base.TabIndex = value;
            }
        }
        bool TorlevikUi.Interfaces.IControl.TabStop
        {
            get
            {
                return base.TabStop;
            }
            set
            {
                base.TabStop = value;
            }
        }
        /// <summary>
        /// Holds any object the caller wants attached to the control. The control itself never
        /// reads it.
        /// </summary>
        object TorlevikUi.Interfaces.IControl.Tag
        {
            get
            {
                return base.Tag;
            }
            set
            {
                base.Tag = value;
            }
        }
        int TorlevikUi.Interfaces.IControl.Top
        {
            get
            {
                return base.Top;
            }
            set
            {
                base.Top = value;
            }
        }
        Control TorlevikUi.Interfaces.IControl.TopLevelControl
        {
            get
            {
                return base.TopLevelControl;
            }
        }
        /// <summary>
        /// While true, the wait cursor is shown over this control and its children, in place of the
        /// I-beam set in the constructor.
        /// </summary>
        bool TorlevikUi.Interfaces.IControl.UseWaitCursor
        {
            get
            {
                return base.UseWaitCursor;
            }
            set
            {
                base.UseWaitCursor = value;
            }
        }
        bool TorlevikUi.Interfaces.IControl.Visible
        {
            get
            {
                return base.Visible;
            }
            set
            {
                base.Visible = value;
            }
        }
        int TorlevikUi.Interfaces.IControl.Width
        {
            get
            {
                return base.Width;
            }
            set
            {
                base.Width = value;
            }
        }
        /// <summary>
        /// Read-only. The size the control's layout logic reports it would prefer to have.
        /// </summary>
        Size TorlevikUi.Interfaces.IControl.PreferredSize
        {
            get
            {
                return base.PreferredSize;
            }
        }
        Padding TorlevikUi.Interfaces.IControl.Padding
        {
            get
            {
                return base.Padding;
            }
            set
            {
                base.Padding = value;
            }
        }
        ImeMode TorlevikUi.Interfaces.IControl.ImeMode
        {
            get
            {
                return base.ImeMode;
            }
            set
            {
                base.ImeMode = value;
            }
        }

        /// <summary>
        /// Each event below forwards add and remove to the inherited event. A handler attached
        /// through IControl is the same subscription as one attached directly, so it can be removed
        /// through either path with the same delegate.
        /// </summary>
        event EventHandler TorlevikUi.Interfaces.IControl.AutoSizeChanged
        {
            add
            {
                base.AutoSizeChanged += value;
            }
            remove
            {
                base.AutoSizeChanged -= value;
            }
        }
        event EventHandler TorlevikUi.Interfaces.IControl.BackColorChanged
        {
            add
            {
                base.BackColorChanged += value;
            }
            remove
            {
                base.BackColorChanged -= value;
            }
        }
        event EventHandler TorlevikUi.Interfaces.IControl.BackgroundImageChanged
        {
            add
            {
                base.BackgroundImageChanged += value;
            }
            remove
            {
                base.BackgroundImageChanged -= value;
            }
        }
        event EventHandler TorlevikUi.Interfaces.IControl.BackgroundImageLayoutChanged
        {
            add
            {
                base.BackgroundImageLayoutChanged += value;
            }
            remove
            {
                base.BackgroundImageLayoutChanged -= value;
            }
        }
        event EventHandler TorlevikUi.Interfaces.IControl.BindingContextChanged
        {
            add
            {
                base.BindingContextChanged += value;
            }
            remove
            {
                base.BindingContextChanged -= value;
            }
        }
        event EventHandler TorlevikUi.Interfaces.IControl.CausesValidationChanged
        {
            add
            {
                base.CausesValidationChanged += value;
            }
            remove
            {
                base.CausesValidationChanged -= value;
            }
        }
        event EventHandler TorlevikUi.Interfaces.IControl.ClientSizeChanged
        {
            add
            {
                base.ClientSizeChanged += value;
            }
            remove
            {
                base.ClientSizeChanged -= value;
            }
        }
        event EventHandler TorlevikUi.Interfaces.IControl.ContextMenuChanged
        {
            add
            {
                base.ContextMenuChanged += value;
            }
            remove
            {
                base.ContextMenuChanged -= value;
            }
        }
        event EventHandler TorlevikUi.Interfaces.IControl.ContextMenuStripChanged
        {
            add
            {
                base.ContextMenuStripChanged += value;
            }
            remove
            {
                base.ContextMenuStripChanged -= value;
            }
        }
        event EventHandler TorlevikUi.Interfaces.IControl.CursorChanged
        {
            add
            {
                base.CursorChanged += value;
            }
            remove
            {
                base.CursorChanged -= value;
            }
        }
        event EventHandler TorlevikUi.Interfaces.IControl.DockChanged
        {
            add
            {
                base.DockChanged += value;
            }
            remove
            {
                base.DockChanged -= value;
            }
        }
        event EventHandler TorlevikUi.Interfaces.IControl.EnabledChanged
        {
            add
            {
                base.EnabledChanged += value;
            }
            remove
            {
                base.EnabledChanged -= value;
            }
        }
        event EventHandler TorlevikUi.Interfaces.IControl.FontChanged
        {
            add
            {
                base.FontChanged += value;
            }
            remove
            {
                base.FontChanged -= value;
            }
        }
        event EventHandler TorlevikUi.Interfaces.IControl.ForeColorChanged
        {
            add
            {
                base.ForeColorChanged += value;
            }
            remove
            {
                base.ForeColorChanged -= value;
            }
        }
        event EventHandler TorlevikUi.Interfaces.IControl.LocationChanged
        {
            add
            {
                base.LocationChanged += value;
            }
            remove
            {
                base.LocationChanged -= value;
            }
        }
        event EventHandler TorlevikUi.Interfaces.IControl.MarginChanged
        {
            add
            {
                base.MarginChanged += value;
            }
            remove
            {
                base.MarginChanged -= value;
            }
        }
        event EventHandler TorlevikUi.Interfaces.IControl.RegionChanged
        {
            add
            {
                base.RegionChanged += value;
            }
            remove
            {
                base.RegionChanged -= value;
            }
        }
        event EventHandler TorlevikUi.Interfaces.IControl.RightToLeftChanged
        {
            add
            {
                base.RightToLeftChanged += value;
            }
            remove
            {
                base.RightToLeftChanged -= value;
            }
        }
        event EventHandler TorlevikUi.Interfaces.IControl.SizeChanged
        {
            add
            {
                base.SizeChanged += value;
            }
            remove
            {
                base.SizeChanged -= value;
            }
        }
        event EventHandler TorlevikUi.Interfaces.IControl.TabIndexChanged
        {
            add
            {
                base.TabIndexChanged += value;
            }
            remove
            {
                base.TabIndexChanged -= value;
            }
        }
        event EventHandler TorlevikUi.Interfaces.IControl.TabStopChanged
        {
            add
            {
                base.TabStopChanged += value;
            }
            remove
            {
                base.TabStopChanged -= value;
            }
        }
        /// <summary>
        /// Raised when the inherited Text property changes. The constructor's assignment of an
        /// empty Text runs before any outside handler could be attached.
        /// </summary>
        event EventHandler TorlevikUi.Interfaces.IControl.TextChanged
        {
            add
            {
                base.TextChanged += value;
            }
            remove
            {
                base.TextChanged -= value;
            }
        }
        event EventHandler TorlevikUi.Interfaces.IControl.VisibleChanged
        {
            add
            {
                base.VisibleChanged += value;
            }
            remove
            {
                base.VisibleChanged -= value;
            }
        }
        event EventHandler TorlevikUi.Interfaces.IControl.Click
        {
            add
            {
                base.Click += value;
            }
            remove
            {
                base.Click -= value;
            }
        }
        event ControlEventHandler TorlevikUi.Interfaces.IControl.ControlAdded
        {
            add
            {
                base.ControlAdded += value;
            }
            remove
            {
                base.ControlAdded -= value;
            }
        }
        event ControlEventHandler TorlevikUi.Interfaces.IControl.ControlRemoved
        {
            add
            {
                base.ControlRemoved += value;
            }
            remove
            {
                base.ControlRemoved -= value;
            }
        }
        /// <summary>
        /// The drag events follow the standard order: DragEnter, repeated DragOver, then either
        /// DragDrop or DragLeave.
        /// </summary>
        event DragEventHandler TorlevikUi.Interfaces.IControl.DragDrop
        {
            add
            {
                base.DragDrop += value;
            }
            remove
            {
                base.DragDrop -= value;
            }
        }
        event DragEventHandler TorlevikUi.Interfaces.IControl.DragEnter
        {
            add
            {
                base.DragEnter += value;
            }
            remove
            {
                base.DragEnter -= value;
            }
        }
        event DragEventHandler TorlevikUi.Interfaces.IControl.DragOver
        {
            add
            {
                base.DragOver += value;
            }
            remove
            {
                base.DragOver -= value;
            }
        }
        event EventHandler TorlevikUi.Interfaces.IControl.DragLeave
        {
            add
            {
                base.DragLeave += value;
            }
            remove
            {
                base.DragLeave -= value;
            }
        }
        event GiveFeedbackEventHandler TorlevikUi.Interfaces.IControl.GiveFeedback
        {
            add
            {
                base.GiveFeedback += value;
            }
            remove
            {
                base.GiveFeedback -= value;
            }
        }
        /// <summary>
        /// Raised when the window handle is created. After that point, Invoke and BeginInvoke can
        /// reach the control.
        /// </summary>
        event EventHandler TorlevikUi.Interfaces.IControl.HandleCreated
        {
            add
            {
                base.HandleCreated += value;
            }
            remove
            {
                base.HandleCreated -= value;
            }
        }
        /// <summary>
        /// Raised when the window handle is destroyed. This also happens during handle re-creation,
        /// as reported by RecreatingHandle.
        /// </summary>
        event EventHandler TorlevikUi.Interfaces.IControl.HandleDestroyed
        {
            add
            {
                base.HandleDestroyed += value;
            }
            remove
            {
                base.HandleDestroyed -= value;
            }
        }
        event HelpEventHandler TorlevikUi.Interfaces.IControl.HelpRequested
        {
            add
            {
                base.HelpRequested += value;
            }
            remove
            {
                base.HelpRequested -= value;
            }
        }
        /// <summary>
        /// Raised by each Invalidate call above, with the affected rectangle in the event
        /// arguments.
        /// </summary>
        event InvalidateEventHandler TorlevikUi.Interfaces.IControl.Invalidated
        {
            add
            {
                base.Invalidated += value;
            }
            remove
            {
                base.Invalidated -= value;
            }
        }
        event EventHandler TorlevikUi.Interfaces.IControl.PaddingChanged
        {
            add
            {
                base.PaddingChanged += value;
            }
            remove
            {
                base.PaddingChanged -= value;
            }
        }
        /// <summary>
        /// Handlers here receive the standard paint arguments. The CustomDraw hook from the
        /// constructor is a separate SyntaxEdit event.
        /// </summary>
        event PaintEventHandler TorlevikUi.Interfaces.IControl.Paint
        {
            add
            {
                base.Paint += value;
            }
            remove
            {
                base.Paint -= value;
            }
        }
        event QueryContinueDragEventHandler TorlevikUi.Interfaces.IControl.QueryContinueDrag
        {
            add
            {
                base.QueryContinueDrag += value;
            }
            remove
            {
                base.QueryContinueDrag -= value;
            }
        }
        event QueryAccessibilityHelpEventHandler TorlevikUi.Interfaces.IControl.QueryAccessibilityHelp
        {
            add
            {
                base.QueryAccessibilityHelp += value;
            }
            remove
            {
                base.QueryAccessibilityHelp -= value;
            }
        }
        event EventHandler TorlevikUi.Interfaces.IControl.DoubleClick
        {
            add
            {
                base.DoubleClick += value;
            }
            remove
            {
                base.DoubleClick -= value;
            }
        }
        event EventHandler TorlevikUi.Interfaces.IControl.Enter
        {
            add
            {
                base.Enter += value;
            }
            remove
            {
                base.Enter -= value;
            }
        }
        event EventHandler TorlevikUi.Interfaces.IControl.GotFocus
        {
            add
            {
                base.GotFocus += value;
            }
            remove
            {
                base.GotFocus -= value;
            }
        }
        /// <summary>
        /// The key events below fire in the order KeyDown, then KeyPress for character keys, then
        /// KeyUp.
        /// </summary>
        event KeyEventHandler TorlevikUi.Interfaces.IControl.KeyDown
        {
            add
            {
                base.KeyDown += value;
            }
            remove
            {
                base.KeyDown -= value;
            }
        }
        event KeyPressEventHandler TorlevikUi.Interfaces.IControl.KeyPress
        {
            add
            {
                base.KeyPress += value;
            }
            remove
            {
                base.KeyPress -= value;
            }
        }
        event KeyEventHandler TorlevikUi.Interfaces.IControl.KeyUp
        {
            add
            {
                base.KeyUp += value;
            }
            remove
            {
                base.KeyUp -= value;
            }
        }
        event LayoutEventHandler TorlevikUi.Interfaces.IControl.Layout
        {
            add
            {
                base.Layout += value;
            }
            remove
            {
                base.Layout -= value;
            }
        }
        event EventHandler TorlevikUi.Interfaces.IControl.Leave
        {
            add
            {
                base.Leave += value;
            }
            remove
            {
                base.Leave -= value;
            }
        }
        event EventHandler TorlevikUi.Interfaces.IControl.LostFocus
        {
            add
            {
                base.LostFocus += value;
            }
            remove
            {
                base.LostFocus -= value;
            }
        }
        event MouseEventHandler TorlevikUi.Interfaces.IControl.MouseClick
        {
            add
            {
                base.MouseClick += value;
            }
            remove
            {
                base.MouseClick -= value;
            }
        }
        event MouseEventHandler TorlevikUi.Interfaces.IControl.MouseDoubleClick
        {
            add
            {
                base.MouseDoubleClick += value;
            }
            remove
            {
                base.MouseDoubleClick -= value;
            }
        }
        event EventHandler TorlevikUi.Interfaces.IControl.MouseCaptureChanged
        {
            add
            {
                base.MouseCaptureChanged += value;
            }
            remove
            {
                base.MouseCaptureChanged -= value;
            }
        }
        /// <summary>
        /// The mouse button events fire in the order MouseDown, MouseUp, then MouseClick, with
        /// MouseDoubleClick added on a second quick press.
        /// </summary>
        event MouseEventHandler TorlevikUi.Interfaces.IControl.MouseDown
        {
            add
            {
                base.MouseDown += value;
            }
            remove
            {
                base.MouseDown -= value;
            }
        }
        event EventHandler TorlevikUi.Interfaces.IControl.MouseEnter
        {
            add
            {
                base.MouseEnter += value;
            }
            remove
            {
                base.MouseEnter -= value;
            }
        }
        event EventHandler TorlevikUi.Interfaces.IControl.MouseLeave
        {
            add
            {
                base.MouseLeave += value;
            }
            remove
            {
                base.MouseLeave -= value;
            }
        }
        event EventHandler TorlevikUi.Interfaces.IControl.MouseHover
        {
            add
            {
                base.MouseHover += value;
            }
            remove
            {
                base.MouseHover -= value;
            }
        }
        event MouseEventHandler TorlevikUi.Interfaces.IControl.MouseMove
        {
            add
            {
                base.MouseMove += value;
            }
            remove
            {
                base.MouseMove -= value;
            }
        }
        event MouseEventHandler TorlevikUi.Interfaces.IControl.MouseUp
        {
            add
            {
                base.MouseUp += value;
            }
            remove
            {
                base.MouseUp -= value;
            }
        }
        event MouseEventHandler TorlevikUi.Interfaces.IControl.MouseWheel
        {
            add
            {
                base.MouseWheel += value;
            }
            remove
            {
                base.MouseWheel -= value;
            }
        }
        event EventHandler TorlevikUi.Interfaces.IControl.Move
        {
            add
            {
                base.Move += value;
            }
            remove
            {
                base.Move -= value;
            }
        }
        event EventHandler TorlevikUi.Interfaces.IControl.Resize
        {
            add
            {
                base.Resize += value;
            }
            remove
            {
                base.Resize -= value;
            }
        }
        event UICuesEventHandler TorlevikUi.Interfaces.IControl.ChangeUICues
        {
            add
            {
                base.ChangeUICues += value;
            }
            remove
            {
                base.ChangeUICues -= value;
            }
        }
        event EventHandler TorlevikUi.Interfaces.IControl.StyleChanged
        {
            add
            {
                base.StyleChanged += value;
            }
            remove
            {
                base.StyleChanged -= value;
            }
        }
        event EventHandler TorlevikUi.Interfaces.IControl.SystemColorsChanged
        {
            add
            {
                base.SystemColorsChanged += value;
            }
            remove
            {
                base.SystemColorsChanged -= value;
            }
        }
        /// <summary>
        /// A handler can set Cancel to true to reject the change. Validated below then does not
        /// fire, and focus stays on the control.
        /// </summary>
        event System.ComponentModel.CancelEventHandler TorlevikUi.Interfaces.IControl.Validating
        {
            add
            {
                base.Validating += value;
            }
            remove
            {
                base.Validating -= value;
            }
        }
        event EventHandler TorlevikUi.Interfaces.IControl.Validated
        {
            add
            {
                base.Validated += value;
            }
            remove
            {
                base.Validated -= value;
            }
        }
        event EventHandler TorlevikUi.Interfaces.IControl.ParentChanged
        {
            add
            {
                base.ParentChanged += value;
            }
            remove
            {
                base.ParentChanged -= value;
            }
        }
        /// <summary>
        /// The last forwarded event. Like every other forwarded event, it adds and removes handlers
        /// on the inherited event and holds no subscription list of its own.
        /// </summary>
        event EventHandler TorlevikUi.Interfaces.IControl.ImeModeChanged
        {
            add
            {
                base.ImeModeChanged+= value;
            }
            remove
            {
                base.ImeModeChanged -= value;
            }
        }

        #endregion TorlevikUi.Interfaces.IEditor
    }
}
