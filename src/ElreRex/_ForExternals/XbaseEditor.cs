/*
 * Builds a Windows Forms syntax editor control for Xbase code and exposes its Control surface
 * through the IControl interface. The constructor shows a wait message and sets default
 * appearance. It then installs a new Parser as the Lexer, loads that lexer's scheme from an
 * in-memory string resource, and clears the wait message. Each explicit IControl member forwards
 * to the inherited Control member of the same name, so code holding only an IControl reference
 * drives the real control. The empty DesignerCategory attribute keeps the Windows Forms designer
 * from opening the class as a design surface.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using ElreRex.Editor;
using TorlevikUi.Wait;
using Torlevik.Lookup;

namespace ElreRex._ForExternals
{
    /// <summary>
    /// Editeur - Version Xbase
    /// </summary>
    [DesignerCategory("")]
    public class XbaseEditor : ElreRex.Editor.SyntaxEdit, TorlevikUi.Interfaces.IEditor, TorlevikUi.Interfaces.IControl
    {            
        /// <summary>
        /// The constructor runs in a fixed order: appearance defaults first, then the Lexer, then
        /// the scheme load, which reaches the scheme through the Lexer assigned just before it.
        /// </summary>
        public XbaseEditor()
        {
            // Opens a wait display before the slower setup below; WaitClear at the end of this
            // constructor closes the bracket. The text shown is what Iif_langue returns when given
            // TorlevikUi.Globals.Langue and the three Mlangue variants.
            WaitStatic.WaitWindow(TorlevikUi._Divers.Iif_langue(TorlevikUi.Globals.Langue, Mlangue.Inpout_editor_creation, Mlangue.Inpout_editor_creation_en, Mlangue.Inpout_editor_creation_de));
            // SystemColors.Window follows the user's system colour scheme rather than a fixed
            // value, so the background tracks theme changes.
            BackColor = System.Drawing.SystemColors.Window;
            // IBeam is the text-insertion cursor shown while the mouse is over the control.
            Cursor = System.Windows.Forms.Cursors.IBeam;
            // A new 10-point Font is allocated for each instance; Font wraps a GDI+ resource and
            // is disposable.
            Font = new System.Drawing.Font("Microsoft Sans Serif", 10F);
            // TabIndex 0 places the editor ahead of siblings with higher indexes; siblings that
            // share the same index are ordered by z-order.
            TabIndex = 0;
            // Starts the control with empty text before any scheme is loaded.
            Text = "";
             
            // The new Parser replaces whatever Lexer the base class holds. It must be assigned
            // before the next block, because that block reaches the scheme through Lexer.Scheme.
            Lexer = new ElreRex.Syntax.Parser();

            // StringReader reads the resource string from memory, so no file is opened, and the
            // using block disposes the reader once LoadStream returns or throws. The scheme is
            // cast to IImport to call LoadStream; a scheme object that does not implement IImport
            // makes the cast throw InvalidCastException.
            using (System.IO.StringReader sr = new System.IO.StringReader(Resources2.torlevikxbase))
            {
                ((ElreRex.Syntax.IImport)Lexer.Scheme).LoadStream(sr);                
            }

            // Clears the wait display opened at the start of the constructor, once the scheme has
            // loaded.
            WaitStatic.WaitClear();
        }

        #region IControl
        /// <summary>
        /// An explicit implementation is reachable only through an IControl reference. Inside it,
        /// the simple name ResetBindings binds to the inherited Control method, not back to this
        /// member, so the call does not recurse. The same holds for every forwarding member below.
        /// </summary>
        void TorlevikUi.Interfaces.IControl.ResetBindings()
        {
            ResetBindings();
        }

        /// <summary>
        /// Queues the delegate to run on the thread that owns the control's handle and returns at
        /// once. The IAsyncResult can be passed to EndInvoke to wait for the result. Control throws
        /// InvalidOperationException if no handle has been created yet.
        /// </summary>
        IAsyncResult TorlevikUi.Interfaces.IControl.BeginInvoke(Delegate method)
        {
            return BeginInvoke(method);
        }

        /// <summary>
        /// Moves the control to the top of its parent's z-order; among overlapping siblings, the
        /// front one receives mouse input, and docking order follows z-order.
        /// </summary>
        void TorlevikUi.Interfaces.IControl.BringToFront()
        {
            BringToFront();
        }

        /// <summary>
        /// Returns true for a descendant at any depth, not only a direct child, because Control
        /// walks up ctl's parent chain.
        /// </summary>
        bool TorlevikUi.Interfaces.IControl.Contains(Control ctl)
        {
            return Contains(ctl);
        }

        /// <summary>
        /// The returned Graphics belongs to the caller, who must dispose it. Anything drawn with it
        /// is lost at the next repaint, unlike drawing done in a Paint handler.
        /// </summary>
        System.Drawing.Graphics TorlevikUi.Interfaces.IControl.CreateGraphics()
        {
            return CreateGraphics();
        }

        /// <summary>
        /// Forces the window handle to be created, along with the handles of visible child
        /// controls, if they do not exist yet.
        /// </summary>
        void TorlevikUi.Interfaces.IControl.CreateControl()
        {
            CreateControl();
        }

        /// <summary>
        /// Blocks until the drag operation ends and returns the effect the drop target chose,
        /// limited to allowedEffects; DragDropEffects.None means nothing was dropped.
        /// </summary>
        DragDropEffects TorlevikUi.Interfaces.IControl.DoDragDrop(object data, DragDropEffects allowedEffects)
        {
            return DoDragDrop(data, allowedEffects);
        }

        /// <summary>
        /// Renders the control into the caller's bitmap within targetBounds; the bitmap stays owned
        /// by the caller.
        /// </summary>
        void TorlevikUi.Interfaces.IControl.DrawToBitmap(System.Drawing.Bitmap bitmap, System.Drawing.Rectangle targetBounds)
        {
            DrawToBitmap(bitmap, targetBounds);
        }

        /// <summary>
        /// Returns null while the control is not placed on a form.
        /// </summary>
        Form TorlevikUi.Interfaces.IControl.FindForm()
        {
            return FindForm();
        }

        /// <summary>
        /// Returns false when focus could not be given, for example when the control is hidden or
        /// disabled; CanFocus reports this ahead of time.
        /// </summary>
        bool TorlevikUi.Interfaces.IControl.Focus()
        {
            return Focus();
        }

        /// <summary>
        /// pt is in client coordinates. skip filters out invisible, disabled or transparent
        /// children, and the method returns null when no remaining child lies under the point.
        /// </summary>
        Control TorlevikUi.Interfaces.IControl.GetChildAtPoint(System.Drawing.Point pt, GetChildAtPointSkip skip)
        {
            return GetChildAtPoint(pt, skip);
        }

        /// <summary>
        /// Same as the overload above with GetChildAtPointSkip.None, so hidden or disabled children
        /// are also found.
        /// </summary>
        Control TorlevikUi.Interfaces.IControl.GetChildAtPoint(System.Drawing.Point pt)
        {
            return GetChildAtPoint(pt);
        }

        /// <summary>
        /// Walks up the parent chain to the nearest control implementing IContainerControl, such as
        /// a Form or UserControl, and returns null when none is found.
        /// </summary>
        IContainerControl TorlevikUi.Interfaces.IControl.GetContainerControl()
        {
            return GetContainerControl();
        }

        /// <summary>
        /// Steps through this control's children in tab order: forward gives the next one and false
        /// gives the previous one. Returns null past either end.
        /// </summary>
        Control TorlevikUi.Interfaces.IControl.GetNextControl(Control ctl, bool forward)
        {
            return GetNextControl(ctl, forward);
        }

        /// <summary>
        /// Same effect as setting Visible to false, so VisibleChanged fires if the state actually
        /// changes.
        /// </summary>
        void TorlevikUi.Interfaces.IControl.Hide()
        {
            Hide();
        }

        /// <summary>
        /// Each Invalidate overload only marks an area for repainting and then returns. Painting
        /// happens later, when the paint message is processed; calling Update afterwards forces
        /// that paint at once.
        /// </summary>
        void TorlevikUi.Interfaces.IControl.Invalidate(System.Drawing.Region region)
        {
            Invalidate(region);
        }

        /// <summary>
        /// With invalidateChildren true, child controls inside the region are marked for repainting
        /// too; the overloads without the flag leave children untouched.
        /// </summary>
        void TorlevikUi.Interfaces.IControl.Invalidate(System.Drawing.Region region, bool invalidateChildren)
        {
            Invalidate(region, invalidateChildren);
        }

        /// <summary>
        /// Marks the whole client area.
        /// </summary>
        void TorlevikUi.Interfaces.IControl.Invalidate()
        {
            Invalidate();
        }

        void TorlevikUi.Interfaces.IControl.Invalidate(bool invalidateChildren)
        {
            Invalidate(invalidateChildren);
        }

        /// <summary>
        /// rc is in client coordinates; the part outside the client area has no effect.
        /// </summary>
        void TorlevikUi.Interfaces.IControl.Invalidate(System.Drawing.Rectangle rc)
        {
            Invalidate(rc);
        }

        void TorlevikUi.Interfaces.IControl.Invalidate(System.Drawing.Rectangle rc, bool invalidateChildren)
        {
            Invalidate(rc, invalidateChildren);
        }

        /// <summary>
        /// Blocks the calling thread until the delegate has run on the control's UI thread, then
        /// returns the delegate's return value. When called from the UI thread itself, the delegate
        /// runs directly.
        /// </summary>
        object TorlevikUi.Interfaces.IControl.Invoke(Delegate method)
        {
            return Invoke(method);
        }

        void TorlevikUi.Interfaces.IControl.PerformLayout()
        {
            PerformLayout();
        }

        /// <summary>
        /// affectedControl and affectedProperty are passed on in the LayoutEventArgs of the Layout
        /// event, which layout handlers can inspect.
        /// </summary>
        void TorlevikUi.Interfaces.IControl.PerformLayout(Control affectedControl, string affectedProperty)
        {
            PerformLayout(affectedControl, affectedProperty);
        }

        /// <summary>
        /// Converts screen coordinates to client coordinates. For example, if the client origin is
        /// at screen (100, 50), the point (130, 70) becomes (30, 20).
        /// </summary>
        System.Drawing.Point TorlevikUi.Interfaces.IControl.PointToClient(System.Drawing.Point p)
        {
            return PointToClient(p);
        }

        /// <summary>
        /// Inverse of PointToClient: with the client origin at screen (100, 50), client (30, 20)
        /// becomes (130, 70).
        /// </summary>
        System.Drawing.Point TorlevikUi.Interfaces.IControl.PointToScreen(System.Drawing.Point p)
        {
            return PointToScreen(p);
        }

        /// <summary>
        /// Only the rectangle's location is converted; its size is unchanged.
        /// </summary>
        System.Drawing.Rectangle TorlevikUi.Interfaces.IControl.RectangleToClient(System.Drawing.Rectangle r)
        {
            return RectangleToClient(r);
        }

        System.Drawing.Rectangle TorlevikUi.Interfaces.IControl.RectangleToScreen(System.Drawing.Rectangle r)
        {
            return RectangleToScreen(r);
        }

        void TorlevikUi.Interfaces.IControl.ResumeLayout()
        {
            ResumeLayout();
        }

        /// <summary>
        /// ResumeLayout(false) ends a suspension without running the pending layout, while the
        /// parameterless overload above does run it.
        /// </summary>
        void TorlevikUi.Interfaces.IControl.ResumeLayout(bool performLayout)
        {
            ResumeLayout(performLayout);
        }

        /// <summary>
        /// Multiplies the location and size of the control and its children by ratio. For example,
        /// (2, 1) turns a width of 100 into 200 and keeps the height.
        /// </summary>
        void TorlevikUi.Interfaces.IControl.Scale(System.Drawing.SizeF ratio)
        {
            Scale(ratio);
        }

        /// <summary>
        /// Activates the control, without reporting success the way Focus does.
        /// </summary>
        void TorlevikUi.Interfaces.IControl.Select()
        {
            Select();
        }

        /// <summary>
        /// With wrap true, the search restarts at the first control after passing the last one.
        /// Returns false when no control qualified.
        /// </summary>
        bool TorlevikUi.Interfaces.IControl.SelectNextControl(Control ctl, bool forward, bool tabStopOnly, bool nested, bool wrap)
        {
            return SelectNextControl(ctl, forward, tabStopOnly, nested, wrap);
        }

        void TorlevikUi.Interfaces.IControl.SendToBack()
        {
            SendToBack();
        }

        /// <summary>
        /// Sets location and size in one call, raising LocationChanged and SizeChanged only for the
        /// parts that actually changed.
        /// </summary>
        void TorlevikUi.Interfaces.IControl.SetBounds(int x, int y, int width, int height)
        {
            SetBounds(x, y, width, height);
        }

        /// <summary>
        /// Applies only the parts named in specified. For example, SetBounds(0, 0, 300, 0,
        /// BoundsSpecified.Width) changes only the width, to 300, and ignores the other three
        /// values.
        /// </summary>
        void TorlevikUi.Interfaces.IControl.SetBounds(int x, int y, int width, int height, BoundsSpecified specified)
        {
            SetBounds(x, y, width, height, specified);
        }

        /// <summary>
        /// Same effect as setting Visible to true; nothing appears on screen while a parent is
        /// hidden.
        /// </summary>
        void TorlevikUi.Interfaces.IControl.Show()
        {
            Show();
        }

        /// <summary>
        /// SuspendLayout calls nest: layout resumes only after every Suspend has a matching Resume.
        /// For example, two suspends need two resumes.
        /// </summary>
        void TorlevikUi.Interfaces.IControl.SuspendLayout()
        {
            SuspendLayout();
        }

        /// <summary>
        /// Paints the areas already invalidated immediately, instead of waiting for the message
        /// queue to reach them.
        /// </summary>
        void TorlevikUi.Interfaces.IControl.Update()
        {
            Update();
        }

        /// <summary>
        /// Returns ImeMode to its ambient default.
        /// </summary>
        void TorlevikUi.Interfaces.IControl.ResetImeMode()
        {
            ResetImeMode();
        }

        /// <summary>
        /// The property wrappers from here on read and write the inherited Control properties
        /// directly, so they share Control's storage, defaults and change events.
        /// </summary>
        string TorlevikUi.Interfaces.IControl.AccessibleDefaultActionDescription
        {
            get
            {
                return AccessibleDefaultActionDescription;
            }
            set
            {
                AccessibleDefaultActionDescription = value;
            }
        }

        string TorlevikUi.Interfaces.IControl.AccessibleDescription
        {
            get
            {
                return AccessibleDescription;
            }
            set
            {
                AccessibleDescription = value;
            }
        }

        string TorlevikUi.Interfaces.IControl.AccessibleName
        {
            get
            {
                return AccessibleName;
            }
            set
            {
                AccessibleName = value;
            }
        }

        AccessibleRole TorlevikUi.Interfaces.IControl.AccessibleRole
        {
            get
            {
                return AccessibleRole;
            }
            set
            {
                AccessibleRole = value;
            }
        }

        /// <summary>
        /// Read-only value equal to Top plus Height. For example, Top 10 and Height 200 give 210;
        /// move it by setting Top or Height.
        /// </summary>
        int TorlevikUi.Interfaces.IControl.Bottom
        {
            get
            {
                return Bottom;
            }
        }

        /// <summary>
        /// IControl exposes only a setter for Bounds. Setting it changes location and size
        /// together.
        /// </summary>
        System.Drawing.Rectangle TorlevikUi.Interfaces.IControl.Bounds
        {
            set
            {
                Bounds = value;
            }
        }

        /// <summary>
        /// False while the control, or any of its parents, is hidden or disabled.
        /// </summary>
        bool TorlevikUi.Interfaces.IControl.CanFocus
        {
            get
            {
                return CanFocus;
            }
        }

        bool TorlevikUi.Interfaces.IControl.CanSelect
        {
            get
            {
                return CanSelect;
            }
        }

        /// <summary>
        /// Setting it to true sends all mouse input to this control until it is set back or capture
        /// is lost; losing capture raises MouseCaptureChanged.
        /// </summary>
        bool TorlevikUi.Interfaces.IControl.Capture
        {
            get
            {
                return Capture;
            }
            set
            {
                Capture = value;
            }
        }

        /// <summary>
        /// When true, moving focus into this control triggers Validating and Validated on the
        /// control that focus is leaving.
        /// </summary>
        bool TorlevikUi.Interfaces.IControl.CausesValidation
        {
            get
            {
                return CausesValidation;
            }
            set
            {
                CausesValidation = value;
            }
        }

        /// <summary>
        /// Its location is always (0, 0), and its size equals ClientSize.
        /// </summary>
        System.Drawing.Rectangle TorlevikUi.Interfaces.IControl.ClientRectangle
        {
            get
            {
                return ClientRectangle;
            }
        }

        /// <summary>
        /// Excludes borders and scrollbars; setting it resizes the outer Size by whatever the
        /// non-client parts need.
        /// </summary>
        System.Drawing.Size TorlevikUi.Interfaces.IControl.ClientSize
        {
            get
            {
                return ClientSize;
            }
            set
            {
                ClientSize = value;
            }
        }

        /// <summary>
        /// CompanyName, ProductName and ProductVersion are read-only values looked up by Control
        /// itself; this class never sets them.
        /// </summary>
        string TorlevikUi.Interfaces.IControl.CompanyName
        {
            get
            {
                return CompanyName;
            }
        }

        bool TorlevikUi.Interfaces.IControl.ContainsFocus
        {
            get
            {
                return ContainsFocus;
            }
        }

        /// <summary>
        /// Returns the live collection, not a copy: adding or removing through it changes the
        /// actual children and raises ControlAdded or ControlRemoved.
        /// </summary>
        Control.ControlCollection TorlevikUi.Interfaces.IControl.Controls
        {
            get
            {
                return Controls;
            }
        }

        bool TorlevikUi.Interfaces.IControl.Created
        {
            get
            {
                return Created;
            }
        }

        bool TorlevikUi.Interfaces.IControl.IsDisposed
        {
            get
            {
                return IsDisposed;
            }
        }

        /// <summary>
        /// True only while disposal is in progress; IsDisposed turns true once disposal has
        /// finished.
        /// </summary>
        bool TorlevikUi.Interfaces.IControl.Disposing
        {
            get
            {
                return Disposing;
            }
        }

        /// <summary>
        /// The getter returns false whenever a parent is disabled, and disabling this control also
        /// disables its children.
        /// </summary>
        bool TorlevikUi.Interfaces.IControl.Enabled
        {
            get
            {
                return Enabled;
            }
            set
            {
                Enabled = value;
            }
        }

        bool TorlevikUi.Interfaces.IControl.HasChildren
        {
            get
            {
                return HasChildren;
            }
        }

        int TorlevikUi.Interfaces.IControl.Height
        {
            get
            {
                return Height;
            }
            set
            {
                Height = value;
            }
        }

        /// <summary>
        /// False before the handle exists and after it has been destroyed; BeginInvoke and Invoke
        /// depend on this being true.
        /// </summary>
        bool TorlevikUi.Interfaces.IControl.IsHandleCreated
        {
            get
            {
                return IsHandleCreated;
            }
        }

        bool TorlevikUi.Interfaces.IControl.IsAccessible
        {
            get
            {
                return IsAccessible;
            }
            set
            {
                IsAccessible = value;
            }
        }

        /// <summary>
        /// True when the window uses a mirrored right-to-left layout.
        /// </summary>
        bool TorlevikUi.Interfaces.IControl.IsMirrored
        {
            get
            {
                return IsMirrored;
            }
        }

        int TorlevikUi.Interfaces.IControl.Left
        {
            get
            {
                return Left;
            }
            set
            {
                Left = value;
            }
        }

        /// <summary>
        /// Relative to the parent's client area; Left and Top are its X and Y parts.
        /// </summary>
        System.Drawing.Point TorlevikUi.Interfaces.IControl.Location
        {
            get
            {
                return Location;
            }
            set
            {
                Location = value;
            }
        }

        /// <summary>
        /// Space outside the control that layout containers keep clear around it; Padding, further
        /// down, is the space inside.
        /// </summary>
        Padding TorlevikUi.Interfaces.IControl.Margin
        {
            get
            {
                return Margin;
            }
            set
            {
                Margin = value;
            }
        }

        string TorlevikUi.Interfaces.IControl.Name
        {
            get
            {
                return Name;
            }
            set
            {
                Name = value;
            }
        }

        /// <summary>
        /// Setting it moves the control into the new parent's Controls and out of the old one; null
        /// detaches it. Either way ParentChanged fires.
        /// </summary>
        Control TorlevikUi.Interfaces.IControl.Parent
        {
            get
            {
                return Parent;
            }
            set
            {
                Parent = value;
            }
        }

        string TorlevikUi.Interfaces.IControl.ProductName
        {
            get
            {
                return ProductName;
            }
        }

        string TorlevikUi.Interfaces.IControl.ProductVersion
        {
            get
            {
                return ProductVersion;
            }
        }

        /// <summary>
        /// True while the handle is being destroyed and rebuilt; during that time HandleDestroyed
        /// is followed by HandleCreated.
        /// </summary>
        bool TorlevikUi.Interfaces.IControl.RecreatingHandle
        {
            get
            {
                return RecreatingHandle;
            }
        }

        /// <summary>
        /// A non-null region clips the window to that shape, so nothing is drawn and no mouse input
        /// is received outside it.
        /// </summary>
        System.Drawing.Region TorlevikUi.Interfaces.IControl.Region
        {
            get
            {
                return Region;
            }
            set
            {
                Region = value;
            }
        }

        /// <summary>
        /// Read-only value equal to Left plus Width. For example, Left 20 and Width 300 give 320.
        /// </summary>
        int TorlevikUi.Interfaces.IControl.Right
        {
            get
            {
                return Right;
            }
        }

        System.Drawing.Size TorlevikUi.Interfaces.IControl.Size
        {
            get
            {
                return Size;
            }
            set
            {
                Size = value;
            }
        }

        int TorlevikUi.Interfaces.IControl.TabIndex
        {
            get
            {
                return TabIndex;
            }
            set
            {
                TabIndex = value;
            }
        }

        /// <summary>
        /// When false, tabbing skips the control, while its TabIndex stays as set.
        /// </summary>
        bool TorlevikUi.Interfaces.IControl.TabStop
        {
            get
            {
                return TabStop;
            }
            set
            {
                TabStop = value;
            }
        }

        /// <summary>
        /// Holds any object for the caller's use; Control itself never reads it.
        /// </summary>
        object TorlevikUi.Interfaces.IControl.Tag
        {
            get
            {
                return Tag;
            }
            set
            {
                Tag = value;
            }
        }

        int TorlevikUi.Interfaces.IControl.Top
        {
            get
            {
                return Top;
            }
            set
            {
                Top = value;
            }
        }

        /// <summary>
        /// The topmost ancestor that is a top-level window, such as the form, or null when the
        /// chain has none.
        /// </summary>
        Control TorlevikUi.Interfaces.IControl.TopLevelControl
        {
            get
            {
                return TopLevelControl;
            }
        }

        /// <summary>
        /// Also applies the wait cursor to every child control.
        /// </summary>
        bool TorlevikUi.Interfaces.IControl.UseWaitCursor
        {
            get
            {
                return UseWaitCursor;
            }
            set
            {
                UseWaitCursor = value;
            }
        }

        /// <summary>
        /// The getter returns false whenever a parent is hidden, even if this control's own flag is
        /// true.
        /// </summary>
        bool TorlevikUi.Interfaces.IControl.Visible
        {
            get
            {
                return Visible;
            }
            set
            {
                Visible = value;
            }
        }

        int TorlevikUi.Interfaces.IControl.Width
        {
            get
            {
                return Width;
            }
            set
            {
                Width = value;
            }
        }

        /// <summary>
        /// The size the control's layout logic would choose for itself; it is read-only here.
        /// </summary>
        System.Drawing.Size TorlevikUi.Interfaces.IControl.PreferredSize
        {
            get
            {
                return PreferredSize;
            }
        }

        Padding TorlevikUi.Interfaces.IControl.Padding
        {
            get
            {
                return Padding;
            }
            set
            {
                Padding = value;
            }
        }

        /// <summary>
        /// Controls how the input method editor behaves while this control has focus.
        /// </summary>
        ImeMode TorlevikUi.Interfaces.IControl.ImeMode
        {
            get
            {
                return ImeMode;
            }
            set
            {
                ImeMode = value;
            }
        }

        // Evenements
        event EventHandler TorlevikUi.Interfaces.IControl.AutoSizeChanged
        {
            // Each event pair attaches to or detaches from the inherited Control event of the same
            // name. Handlers added through IControl and handlers added directly therefore share
            // one invocation list, and either path can remove them. Adding the same handler twice
            // makes it run twice, and removing one that is not attached does nothing.
            add { AutoSizeChanged += value; }
            remove { AutoSizeChanged -= value; }
        }

        event EventHandler TorlevikUi.Interfaces.IControl.BackColorChanged
        {
            add { BackColorChanged += value; }
            remove { BackColorChanged -= value; }
        }

        event EventHandler TorlevikUi.Interfaces.IControl.BackgroundImageChanged
        {
            add { BackgroundImageChanged += value; }
            remove { BackgroundImageChanged -= value; }
        }

        event EventHandler TorlevikUi.Interfaces.IControl.BackgroundImageLayoutChanged
        {
            add { BackgroundImageLayoutChanged += value; }
            remove { BackgroundImageLayoutChanged -= value; }
        }

        event EventHandler TorlevikUi.Interfaces.IControl.BindingContextChanged
        {
            add { BindingContextChanged += value; }
            remove { BindingContextChanged -= value; }
        }

        event EventHandler TorlevikUi.Interfaces.IControl.CausesValidationChanged
        {
            add { CausesValidationChanged += value; }
            remove { CausesValidationChanged -= value; }
        }

        event EventHandler TorlevikUi.Interfaces.IControl.ClientSizeChanged
        {
            add { ClientSizeChanged += value; }
            remove { ClientSizeChanged -= value; }
        }

        event EventHandler TorlevikUi.Interfaces.IControl.ContextMenuChanged
        {
            add { ContextMenuChanged += value; }
            remove { ContextMenuChanged -= value; }
        }

        event EventHandler TorlevikUi.Interfaces.IControl.ContextMenuStripChanged
        {
            add { ContextMenuStripChanged += value; }
            remove { ContextMenuStripChanged -= value; }
        }

        event EventHandler TorlevikUi.Interfaces.IControl.CursorChanged
        {
            add { CursorChanged += value; }
            remove { CursorChanged -= value; }
        }

        event EventHandler TorlevikUi.Interfaces.IControl.DockChanged
        {
            add { DockChanged += value; }
            remove { DockChanged -= value; }
        }

        event EventHandler TorlevikUi.Interfaces.IControl.EnabledChanged
        {
            add { EnabledChanged += value; }
            remove { EnabledChanged -= value; }
        }

        event EventHandler TorlevikUi.Interfaces.IControl.FontChanged
        {
            add { FontChanged += value; }
            remove { FontChanged -= value; }
        }

        event EventHandler TorlevikUi.Interfaces.IControl.ForeColorChanged
        {
            add { ForeColorChanged += value; }
            remove { ForeColorChanged -= value; }
        }

        event EventHandler TorlevikUi.Interfaces.IControl.LocationChanged
        {
            add { LocationChanged += value; }
            remove { LocationChanged -= value; }
        }

        event EventHandler TorlevikUi.Interfaces.IControl.MarginChanged
        {
            add { MarginChanged += value; }
            remove { MarginChanged -= value; }
        }

        event EventHandler TorlevikUi.Interfaces.IControl.RegionChanged
        {
            add { RegionChanged += value; }
            remove { RegionChanged -= value; }
        }

        event EventHandler TorlevikUi.Interfaces.IControl.RightToLeftChanged
        {
            add { RightToLeftChanged += value; }
            remove { RightToLeftChanged -= value; }
        }

        event EventHandler TorlevikUi.Interfaces.IControl.SizeChanged
        {
            add { SizeChanged += value; }
            remove { SizeChanged -= value; }
        }

        event EventHandler TorlevikUi.Interfaces.IControl.TabIndexChanged
        {
            add { TabIndexChanged += value; }
            remove { TabIndexChanged -= value; }
        }

        event EventHandler TorlevikUi.Interfaces.IControl.TabStopChanged
        {
            add { TabStopChanged += value; }
            remove { TabStopChanged -= value; }
        }

        event EventHandler TorlevikUi.Interfaces.IControl.TextChanged
        {
            add { TextChanged += value; }
            remove { TextChanged -= value; }
        }

        event EventHandler TorlevikUi.Interfaces.IControl.VisibleChanged
        {
            add { VisibleChanged += value; }
            remove { VisibleChanged -= value; }
        }

        event EventHandler TorlevikUi.Interfaces.IControl.Click
        {
            add { Click += value; }
            remove { Click -= value; }
        }

        /// <summary>
        /// ControlAdded and ControlRemoved fire for direct children only, including changes made
        /// through the Controls collection above.
        /// </summary>
        event ControlEventHandler TorlevikUi.Interfaces.IControl.ControlAdded
        {
            add { ControlAdded += value; }
            remove { ControlAdded -= value; }
        }

        event ControlEventHandler TorlevikUi.Interfaces.IControl.ControlRemoved
        {
            add { ControlRemoved += value; }
            remove { ControlRemoved -= value; }
        }

        /// <summary>
        /// DragDrop fires only when AllowDrop is true and the effect set in DragEnter or DragOver
        /// is not None.
        /// </summary>
        event DragEventHandler TorlevikUi.Interfaces.IControl.DragDrop
        {
            add { DragDrop += value; }
            remove { DragDrop -= value; }
        }

        event DragEventHandler TorlevikUi.Interfaces.IControl.DragEnter
        {
            add { DragEnter += value; }
            remove { DragEnter -= value; }
        }

        event DragEventHandler TorlevikUi.Interfaces.IControl.DragOver
        {
            add { DragOver += value; }
            remove { DragOver -= value; }
        }

        event EventHandler TorlevikUi.Interfaces.IControl.DragLeave
        {
            add { DragLeave += value; }
            remove { DragLeave -= value; }
        }

        event GiveFeedbackEventHandler TorlevikUi.Interfaces.IControl.GiveFeedback
        {
            add { GiveFeedback += value; }
            remove { GiveFeedback -= value; }
        }

        /// <summary>
        /// Can fire more than once during the control's life, because a recreated handle raises it
        /// again; handlers should cope with repeat calls.
        /// </summary>
        event EventHandler TorlevikUi.Interfaces.IControl.HandleCreated
        {
            add { HandleCreated += value; }
            remove { HandleCreated -= value; }
        }

        event EventHandler TorlevikUi.Interfaces.IControl.HandleDestroyed
        {
            add { HandleDestroyed += value; }
            remove { HandleDestroyed -= value; }
        }

        event HelpEventHandler TorlevikUi.Interfaces.IControl.HelpRequested
        {
            add { HelpRequested += value; }
            remove { HelpRequested -= value; }
        }

        /// <summary>
        /// Fires for each Invalidate call above, carrying the invalidated rectangle in
        /// InvalidateEventArgs.
        /// </summary>
        event InvalidateEventHandler TorlevikUi.Interfaces.IControl.Invalidated
        {
            add { Invalidated += value; }
            remove { Invalidated -= value; }
        }

        event EventHandler TorlevikUi.Interfaces.IControl.PaddingChanged
        {
            add { PaddingChanged += value; }
            remove { PaddingChanged -= value; }
        }

        /// <summary>
        /// The Graphics in PaintEventArgs is valid only while the handler runs, so the handler must
        /// neither keep it nor dispose it.
        /// </summary>
        event PaintEventHandler TorlevikUi.Interfaces.IControl.Paint
        {
            add { Paint += value; }
            remove { Paint -= value; }
        }

        event QueryContinueDragEventHandler TorlevikUi.Interfaces.IControl.QueryContinueDrag
        {
            add { QueryContinueDrag += value; }
            remove { QueryContinueDrag -= value; }
        }

        event QueryAccessibilityHelpEventHandler TorlevikUi.Interfaces.IControl.QueryAccessibilityHelp
        {
            add { QueryAccessibilityHelp += value; }
            remove { QueryAccessibilityHelp -= value; }
        }

        event EventHandler TorlevikUi.Interfaces.IControl.DoubleClick
        {
            add { DoubleClick += value; }
            remove { DoubleClick -= value; }
        }

        event EventHandler TorlevikUi.Interfaces.IControl.Enter
        {
            add { Enter += value; }
            remove { Enter -= value; }
        }

        event EventHandler TorlevikUi.Interfaces.IControl.GotFocus
        {
            add { GotFocus += value; }
            remove { GotFocus -= value; }
        }

        /// <summary>
        /// For a character key the order is KeyDown, then KeyPress, then KeyUp; non-character keys
        /// raise no KeyPress.
        /// </summary>
        event KeyEventHandler TorlevikUi.Interfaces.IControl.KeyDown
        {
            add { KeyDown += value; }
            remove { KeyDown -= value; }
        }

        event KeyPressEventHandler TorlevikUi.Interfaces.IControl.KeyPress
        {
            add { KeyPress += value; }
            remove { KeyPress -= value; }
        }

        event KeyEventHandler TorlevikUi.Interfaces.IControl.KeyUp
        {
            add { KeyUp += value; }
            remove { KeyUp -= value; }
        }

        event LayoutEventHandler TorlevikUi.Interfaces.IControl.Layout
        {
            add { Layout += value; }
            remove { Layout -= value; }
        }

        event EventHandler TorlevikUi.Interfaces.IControl.Leave
        {
            add { Leave += value; }
            remove { Leave -= value; }
        }

        event EventHandler TorlevikUi.Interfaces.IControl.LostFocus
        {
            add { LostFocus += value; }
            remove { LostFocus -= value; }
        }

        /// <summary>
        /// MouseClick fires only for mouse clicks, while Click above can also be raised by the
        /// keyboard.
        /// </summary>
        event MouseEventHandler TorlevikUi.Interfaces.IControl.MouseClick
        {
            add { MouseClick += value; }
            remove { MouseClick -= value; }
        }

        event MouseEventHandler TorlevikUi.Interfaces.IControl.MouseDoubleClick
        {
            add { MouseDoubleClick += value; }
            remove { MouseDoubleClick -= value; }
        }

        event EventHandler TorlevikUi.Interfaces.IControl.MouseCaptureChanged
        {
            add { MouseCaptureChanged += value; }
            remove { MouseCaptureChanged -= value; }
        }

        event MouseEventHandler TorlevikUi.Interfaces.IControl.MouseDown
        {
            add { MouseDown += value; }
            remove { MouseDown -= value; }
        }

        event EventHandler TorlevikUi.Interfaces.IControl.MouseEnter
        {
            add { MouseEnter += value; }
            remove { MouseEnter -= value; }
        }

        event EventHandler TorlevikUi.Interfaces.IControl.MouseLeave
        {
            add { MouseLeave += value; }
            remove { MouseLeave -= value; }
        }

        event EventHandler TorlevikUi.Interfaces.IControl.MouseHover
        {
            add { MouseHover += value; }
            remove { MouseHover -= value; }
        }

        event MouseEventHandler TorlevikUi.Interfaces.IControl.MouseMove
        {
            add { MouseMove += value; }
            remove { MouseMove -= value; }
        }

        event MouseEventHandler TorlevikUi.Interfaces.IControl.MouseUp
        {
            add { MouseUp += value; }
            remove { MouseUp -= value; }
        }

        /// <summary>
        /// Delta is positive when the wheel turns away from the user; a standard notch reports 120,
        /// so three notches give 360.
        /// </summary>
        event MouseEventHandler TorlevikUi.Interfaces.IControl.MouseWheel
        {
            add { MouseWheel += value; }
            remove { MouseWheel -= value; }
        }

        event EventHandler TorlevikUi.Interfaces.IControl.Move
        {
            add { Move += value; }
            remove { Move -= value; }
        }

        event EventHandler TorlevikUi.Interfaces.IControl.Resize
        {
            add { Resize += value; }
            remove { Resize -= value; }
        }

        event UICuesEventHandler TorlevikUi.Interfaces.IControl.ChangeUICues
        {
            add { ChangeUICues += value; }
            remove { ChangeUICues -= value; }
        }

        event EventHandler TorlevikUi.Interfaces.IControl.StyleChanged
        {
            add { StyleChanged += value; }
            remove { StyleChanged -= value; }
        }

        event EventHandler TorlevikUi.Interfaces.IControl.SystemColorsChanged
        {
            add { SystemColorsChanged += value; }
            remove { SystemColorsChanged -= value; }
        }

        /// <summary>
        /// Setting Cancel to true keeps focus on the control and skips Validated.
        /// </summary>
        event CancelEventHandler TorlevikUi.Interfaces.IControl.Validating
        {
            add { Validating += value; }
            remove { Validating -= value; }
        }

        event EventHandler TorlevikUi.Interfaces.IControl.Validated
        {
            add { Validated += value; }
            remove { Validated -= value; }
        }

        event EventHandler TorlevikUi.Interfaces.IControl.ParentChanged
        {
            add { ParentChanged += value; }
            remove { ParentChanged -= value; }
        }

        /// <summary>
        /// Raised after ImeMode changes, whether it was set through the IControl property above or
        /// directly.
        /// </summary>
        event EventHandler TorlevikUi.Interfaces.IControl.ImeModeChanged
        {
            add { ImeModeChanged += value; }
            remove { ImeModeChanged -= value; }
        }
        #endregion
    }
}
