/*
 * Builds an SQL editor control on the SyntaxEdit base and exposes it through the IControl
 * interface. The constructor runs its steps once per instance in a fixed order. It shows a wait
 * window and sets visual defaults. It installs an MSSQL lexer with its comment option cleared and
 * loads a color scheme from a resource string into it. If a shared keyword list is available, it
 * hands that lexer to a background worker. Then it clears the wait window and hooks a custom-draw
 * handler that restyles matching symbol tokens as text is painted. Each IControl member here is an
 * explicit implementation that forwards to the inherited Control member of the same name.
 */
using System;
using System.Drawing;
using System.Linq;
using TorlevikUi.Interfaces;
using ElreRex.Syntax.Parsers;
#pragma warning disable

namespace ElreRex._ForExternals {
    /// <summary>
    /// The DesignerCategory attribute tells design-time tools which category this class belongs to,
    /// which affects how the file opens in the designer. It has no effect at run time.
    /// </summary>
    [System.ComponentModel.DesignerCategory("ÇÏ_HIDDEN_STRINGÀ5ÜÜƎ0ÜÜƎ0ÜÜƎ")]
    public class SqlEditor: ElreRex.Editor.SyntaxEdit, IEditor, IControl {
        /// <summary>
        /// The order of steps matters. The lexer must be assigned before its Scheme is read, the
        /// scheme must be loaded before keyword work starts, and the wait window is cleared only
        /// after the slow setup has run.
        /// </summary>
        public SqlEditor() {
            // Shows a wait window while the lexer and scheme are prepared. Iif_langue picks one of
            // the three strings by the current Globals.Langue. The window stays up until WaitClear
            // near the end of this constructor.
            TorlevikUi.Wait.WaitStatic.WaitWindow(TorlevikUi._Divers.Iif_langue(TorlevikUi.Globals.Langue, "Ç", "", ""));
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Cursor = System.Windows.Forms.Cursors.IBeam;
            // Sets a 10-point font from the family named by the literal. The size is in points,
            // the Font constructor's default unit.
            this.Font = new System.Drawing.Font("ÇÏ_HIDDEN_STRINGÀƎƎ3Ü7!", 10f);
            this.TabIndex = 0;
            this.Text = "";

            // Each editor gets its own parser instance, and that same instance is later passed to
            // the keyword worker.
            MSSQLParser ms_sql_parser = new MSSQLParser();
            // The compound assignment with a complement clears only the Comments flag and keeps
            // every other bit. For example, if Options held Comments plus one other flag, only
            // that other flag remains.
            ms_sql_parser.Options &= ~ElreRex.Syntax.SyntaxOptions.Comments;
            // Assigning the lexer here is required before the next step, because that step reads
            // this.Lexer.Scheme.
            this.Lexer = ms_sql_parser;

            // Reads the scheme text from the ms_sql resource string. The using block disposes the
            // reader once LoadStream returns.
            using (var stringReader = new System.IO.StringReader(Torlevik.Lookup.Resources2.ms_sql)) {
                ((ElreRex.Syntax.IImport)this.Lexer.Scheme).LoadStream(stringReader);
            }

            // Word wrap is turned on after the lexer and scheme are in place.
            this.WordWrap = true;

            // SybaseKeywords is static on _Divers, so it is shared by every editor. Only the first
            // instance that finds it null triggers a reload from the cache, and later instances
            // reuse the loaded list.
            if (_Divers.SybaseKeywords == null) {
                _Divers.UpdateKeywordsFromCache();
            }

            // The list is checked again because the cache update can leave it null. In that case
            // no worker is created and no keyword highlighting work runs.
            if (_Divers.SybaseKeywords != null) {
                // The worker is a local and no completion or progress handler is attached. The
                // constructor therefore neither waits for it nor reacts to its outcome.
                System.ComponentModel.BackgroundWorker colorizeKeywords = new System.ComponentModel.BackgroundWorker();
                colorizeKeywords.DoWork += _Divers.HighlightSybaseKeywords;
                // RunWorkerAsync returns at once. HighlightSybaseKeywords runs on a thread-pool
                // thread and receives this editor's parser as DoWorkEventArgs.Argument, so it can
                // still be working on the lexer after the constructor finishes.
                colorizeKeywords.RunWorkerAsync(ms_sql_parser);
            }

            // Clearing the wait window here does not wait for the background worker, only for the
            // synchronous setup above.
            TorlevikUi.Wait.WaitStatic.WaitClear();

            // The handler is subscribed once per instance and is never removed in this class, so
            // it applies to every draw for the editor's lifetime.
            this.CustomDraw += SqlEditor_CustomDraw;
        }

        /// <summary>
        /// Runs for each drawn text run. It only changes the painter's color and font style when
        /// both the text and the token kind match, and otherwise leaves the default styling in
        /// place.
        /// </summary>
        void SqlEditor_CustomDraw(
                object Sender,
                ElreRex.Editor.CustomDrawEventArgs e)
        {
            // Draw styles are offset by one from LexToken values, so a Style of 1 maps to enum
            // value 0. The enum cast does no range check, so a Style of 0 gives -1, which simply
            // matches no named token below.
            ElreRex.Syntax.Lexer.LexToken token =
                 (ElreRex.Syntax.Lexer.LexToken)(e.DrawInfo.Style - 1);

            // ToUpper makes the text comparison case-insensitive before it is checked against the
            // fixed strings. It also allocates a new string for every draw call.
            if ((e.DrawInfo.Text.ToUpper() == "Ç" || e.DrawInfo.Text.ToUpper() == "Ç")) {
                // The style change applies only when the lexer classified the run as a Symbol.
                // Matching text inside other token kinds keeps its scheme colors.
                if (token == ElreRex.Syntax.Lexer.LexToken.Symbol) {
                    // Blue bold overrides the scheme color for this run only, because the painter
                    // settings are made per draw call.
                    e.Painter.TextColor = Color.Blue;
                    e.Painter.FontStyle = FontStyle.Bold;
                }
            }
        }

        #region IControl Members

        /// <summary>
        /// Inside an explicit implementation the simple name resolves to the inherited public
        /// Control member, not back to this method. The same holds for every forward in this
        /// region, so none of them recurse.
        /// </summary>
        void IControl.ResetBindings() {
            ResetBindings();
        }

        /// <summary>
        /// BeginInvoke queues the delegate to the control's UI thread and returns at once. Like
        /// Invoke, it needs the window handle to exist.
        /// </summary>
        System.IAsyncResult IControl.BeginInvoke(Delegate method) {
            return BeginInvoke(method);
        }

        void IControl.BringToFront() {
            BringToFront();
        }

        /// <summary>
        /// Contains returns true when ctl is a child of this control at any depth.
        /// </summary>
        bool IControl.Contains(System.Windows.Forms.Control ctl) {
            return Contains(ctl);
        }

        System.Drawing.Graphics IControl.CreateGraphics() {
            return CreateGraphics();
        }

        void IControl.CreateControl() {
            CreateControl();
        }

        /// <summary>
        /// Starts a drag with this control as the source and blocks until the drop ends.
        /// GiveFeedback and QueryContinueDrag fire during that time.
        /// </summary>
        System.Windows.Forms.DragDropEffects IControl.DoDragDrop(object data, System.Windows.Forms.DragDropEffects allowedEffects) {
            return DoDragDrop(data, allowedEffects);
        }

        void IControl.DrawToBitmap(System.Drawing.Bitmap bitmap, System.Drawing.Rectangle targetBounds) {
            DrawToBitmap(bitmap, targetBounds);
        }

        System.Windows.Forms.Form IControl.FindForm() {
            return FindForm();
        }

        bool IControl.Focus() {
            return Focus();
        }

        /// <summary>
        /// The skip flags let callers ignore invisible, disabled or transparent children when
        /// hit-testing. The overload below uses no skip flags.
        /// </summary>
        System.Windows.Forms.Control IControl.GetChildAtPoint(System.Drawing.Point pt, System.Windows.Forms.GetChildAtPointSkip skip) {
            return GetChildAtPoint(pt, skip);
        }

        System.Windows.Forms.Control IControl.GetChildAtPoint(System.Drawing.Point pt) {
            return GetChildAtPoint(pt);
        }

        /// <summary>
        /// Returns the nearest container control above this one, which is where focus and tab order
        /// are managed.
        /// </summary>
        System.Windows.Forms.IContainerControl IControl.GetContainerControl() {
            return GetContainerControl();
        }

        System.Windows.Forms.Control IControl.GetNextControl(System.Windows.Forms.Control ctl, bool forward) {
            return GetNextControl(ctl, forward);
        }

        void IControl.Hide() {
            Hide();
        }

        /// <summary>
        /// Each Invalidate overload only marks an area for repaint, and painting happens later.
        /// Update, further below, forces a pending repaint to run at once.
        /// </summary>
        void IControl.Invalidate(Region region) {
            Invalidate(region);
        }

        /// <summary>
        /// Passing true also invalidates the child controls within the region.
        /// </summary>
        void IControl.Invalidate(Region region, bool invalidateChildren) {
            Invalidate(region, invalidateChildren);
        }

        void IControl.Invalidate() {
            Invalidate();
        }

        void IControl.Invalidate(bool invalidateChildren) {
            Invalidate(invalidateChildren);
        }

        void IControl.Invalidate(System.Drawing.Rectangle rc) {
            Invalidate(rc);
        }

        void IControl.Invalidate(System.Drawing.Rectangle rc, bool invalidateChildren) {
            Invalidate(rc, invalidateChildren);
        }

        /// <summary>
        /// Invoke runs the delegate on the UI thread and blocks the caller until it returns,
        /// passing back the delegate's result.
        /// </summary>
        object IControl.Invoke(Delegate method) {
            return Invoke(method);
        }

        void IControl.PerformLayout() {
            PerformLayout();
        }

        /// <summary>
        /// The two arguments are passed on to the layout event so that layout logic can see which
        /// control and property caused it.
        /// </summary>
        void IControl.PerformLayout(System.Windows.Forms.Control affectedControl, string affectedProperty) {
            PerformLayout(affectedControl, affectedProperty);
        }

        /// <summary>
        /// Converts a screen point to this control's client coordinates. PointToScreen below does
        /// the reverse, and the Rectangle variants do the same for rectangles.
        /// </summary>
        System.Drawing.Point IControl.PointToClient(System.Drawing.Point p) {
            return PointToClient(p);
        }

        System.Drawing.Point IControl.PointToScreen(System.Drawing.Point p) {
            return PointToScreen(p);
        }

        System.Drawing.Rectangle IControl.RectangleToClient(System.Drawing.Rectangle r) {
            return RectangleToClient(r);
        }

        System.Drawing.Rectangle IControl.RectangleToScreen(System.Drawing.Rectangle r) {
            return RectangleToScreen(r);
        }

        void IControl.ResumeLayout() {
            ResumeLayout();
        }

        /// <summary>
        /// Passing false resumes layout without running the pending layout at once. The overload
        /// without an argument runs it.
        /// </summary>
        void IControl.ResumeLayout(bool performLayout) {
            ResumeLayout(performLayout);
        }

        /// <summary>
        /// Scale multiplies location and size by the ratio, and the call passes on to child
        /// controls.
        /// </summary>
        void IControl.Scale(System.Drawing.SizeF ratio) {
            Scale(ratio);
        }

        void IControl.Select() {
            Select();
        }

        /// <summary>
        /// Moves focus to the next or previous control after ctl. The wrap argument lets the search
        /// restart from the other end of the tab order.
        /// </summary>
        bool IControl.SelectNextControl(System.Windows.Forms.Control ctl, bool forward, bool tabStopOnly, bool nested, bool wrap) {
            return SelectNextControl(ctl, forward, tabStopOnly, nested, wrap);
        }

        void IControl.SendToBack() {
            SendToBack();
        }

        void IControl.SetBounds(int x, int y, int width, int height) {
            SetBounds(x, y, width, height);
        }

        /// <summary>
        /// Only the parts named in specified are applied. For example, BoundsSpecified.Width
        /// changes only the width, and x, y and height are ignored.
        /// </summary>
        void IControl.SetBounds(int x, int y, int width, int height, System.Windows.Forms.BoundsSpecified specified) {
            SetBounds(x, y, width, height, specified);
        }

        void IControl.Show() {
            Show();
        }

        void IControl.SuspendLayout() {
            SuspendLayout();
        }

        /// <summary>
        /// Update paints any invalidated area synchronously instead of waiting for the message
        /// loop.
        /// </summary>
        void IControl.Update() {
            Update();
        }

        void IControl.ResetImeMode() {
            ResetImeMode();
        }

        /// <summary>
        /// The accessibility properties below pass straight through, so values set through IControl
        /// are the same ones the control reports to accessibility clients.
        /// </summary>
        string IControl.AccessibleDefaultActionDescription {
            get {
                return AccessibleDefaultActionDescription;
            }
            set {
                AccessibleDefaultActionDescription = value;
            }
        }

        string IControl.AccessibleDescription {
            get {
                return AccessibleDescription;
            }
            set {
                AccessibleDescription = value;
            }
        }

        string IControl.AccessibleName {
            get {
                return AccessibleName;
            }
            set {
                AccessibleName = value;
            }
        }

        System.Windows.Forms.AccessibleRole IControl.AccessibleRole {
            get {
                return AccessibleRole;
            }
            set {
                AccessibleRole = value;
            }
        }

        int IControl.Bottom {
            get { return Bottom; }
        }

        /// <summary>
        /// The interface exposes Bounds as write-only, so callers holding an IControl cannot read
        /// it back. They can use Location and Size instead.
        /// </summary>
        Rectangle IControl.Bounds {
            set { Bounds = value; }
        }

        bool IControl.CanFocus {
            get { return CanFocus; }
        }

        bool IControl.CanSelect {
            get { return CanSelect; }
        }

        /// <summary>
        /// Setting Capture to true sends mouse input to this control even when the pointer is
        /// outside it, until capture is released.
        /// </summary>
        bool IControl.Capture {
            get {
                return Capture;
            }
            set {
                Capture = value;
            }
        }

        /// <summary>
        /// When true, giving focus to this control raises Validating and Validated on the control
        /// that is losing focus.
        /// </summary>
        bool IControl.CausesValidation {
            get {
                return CausesValidation;
            }
            set {
                CausesValidation = value;
            }
        }

        Rectangle IControl.ClientRectangle {
            get { return ClientRectangle; }
        }

        Size IControl.ClientSize {
            get {
                return ClientSize;
            }
            set {
                ClientSize = value;
            }
        }

        /// <summary>
        /// CompanyName, ProductName and ProductVersion are read-only and come from the assembly
        /// that defines the control's type.
        /// </summary>
        string IControl.CompanyName {
            get { return CompanyName; }
        }

        bool IControl.ContainsFocus {
            get { return ContainsFocus; }
        }

        System.Windows.Forms.Control.ControlCollection IControl.Controls {
            get { return Controls; }
        }

        bool IControl.Created {
            get { return Created; }
        }

        /// <summary>
        /// IsDisposed becomes true once disposal has finished. Disposing below is true only while
        /// Dispose is still running.
        /// </summary>
        bool IControl.IsDisposed {
            get { return IsDisposed; }
        }

        bool IControl.Disposing {
            get { return Disposing; }
        }

        bool IControl.Enabled {
            get {
                return Enabled;
            }
            set {
                Enabled = value;
            }
        }

        bool IControl.HasChildren {
            get { return HasChildren; }
        }

        int IControl.Height {
            get {
                return Height;
            }
            set {
                Height = value;
            }
        }

        /// <summary>
        /// Invoke and BeginInvoke above need this to be true, because they rely on the window
        /// handle.
        /// </summary>
        bool IControl.IsHandleCreated {
            get { return IsHandleCreated; }
        }

        bool IControl.IsAccessible {
            get {
                return IsAccessible;
            }
            set {
                IsAccessible = value;
            }
        }

        bool IControl.IsMirrored {
            get { return IsMirrored; }
        }

        int IControl.Left {
            get {
                return Left;
            }
            set {
                Left = value;
            }
        }

        Point IControl.Location {
            get {
                return Location;
            }
            set {
                Location = value;
            }
        }

        System.Windows.Forms.Padding IControl.Margin {
            get {
                return Margin;
            }
            set {
                Margin = value;
            }
        }

        string IControl.Name {
            get {
                return Name;
            }
            set {
                Name = value;
            }
        }

        /// <summary>
        /// Setting Parent moves the control into that container's Controls collection, and setting
        /// null removes it from its current container.
        /// </summary>
        System.Windows.Forms.Control IControl.Parent {
            get {
                return Parent;
            }
            set {
                Parent = value;
            }
        }

        string IControl.ProductName {
            get { return ProductName; }
        }

        string IControl.ProductVersion {
            get { return ProductVersion; }
        }

        /// <summary>
        /// RecreatingHandle is true while the window handle is being destroyed and built again
        /// after a style change.
        /// </summary>
        bool IControl.RecreatingHandle {
            get { return RecreatingHandle; }
        }

        /// <summary>
        /// Region sets the window's shape. Drawing and mouse input outside it are clipped away.
        /// </summary>
        Region IControl.Region {
            get {
                return Region;
            }
            set {
                Region = value;
            }
        }

        int IControl.Right {
            get { return Right; }
        }

        Size IControl.Size {
            get {
                return Size;
            }
            set {
                Size = value;
            }
        }

        int IControl.TabIndex {
            get {
                return TabIndex;
            }
            set {
                TabIndex = value;
            }
        }

        bool IControl.TabStop {
            get {
                return TabStop;
            }
            set {
                TabStop = value;
            }
        }

        /// <summary>
        /// Tag is passed through unchanged and the control itself never reads it.
        /// </summary>
        object IControl.Tag {
            get {
                return Tag;
            }
            set {
                Tag = value;
            }
        }

        int IControl.Top {
            get {
                return Top;
            }
            set {
                Top = value;
            }
        }

        System.Windows.Forms.Control IControl.TopLevelControl {
            get { return TopLevelControl; }
        }

        /// <summary>
        /// UseWaitCursor shows the wait cursor over this control and its children while it is true.
        /// </summary>
        bool IControl.UseWaitCursor {
            get {
                return UseWaitCursor;
            }
            set {
                UseWaitCursor = value;
            }
        }

        bool IControl.Visible {
            get {
                return Visible;
            }
            set {
                Visible = value;
            }
        }

        int IControl.Width {
            get {
                return Width;
            }
            set {
                Width = value;
            }
        }

        Size IControl.PreferredSize {
            get {
                return PreferredSize;
            }
        }

        System.Windows.Forms.Padding IControl.Padding {
            get {
                return Padding;
            }
            set {
                Padding = value;
            }
        }

        System.Windows.Forms.ImeMode IControl.ImeMode {
            get {
                return ImeMode;
            }
            set {
                ImeMode = value;
            }
        }

        /// <summary>
        /// Each event forward adds or removes the handler on the inherited event. A handler added
        /// through IControl can therefore be removed directly on the control, and the reverse also
        /// works.
        /// </summary>
        event EventHandler IControl.AutoSizeChanged {
            add { AutoSizeChanged += value; }
            remove { AutoSizeChanged -= value; }
        }

        event EventHandler IControl.BackColorChanged {
            add { BackColorChanged += value; }
            remove { BackColorChanged -= value; }
        }

        event EventHandler IControl.BackgroundImageChanged {
            add { BackgroundImageChanged += value; }
            remove { BackgroundImageChanged -= value; }
        }

        event EventHandler IControl.BackgroundImageLayoutChanged {
            add { BackgroundImageLayoutChanged += value; }
            remove { BackgroundImageLayoutChanged -= value; }
        }

        event EventHandler IControl.BindingContextChanged {
            add { BindingContextChanged += value; }
            remove { BindingContextChanged -= value; }
        }

        event EventHandler IControl.CausesValidationChanged {
            add { CausesValidationChanged += value; }
            remove { CausesValidationChanged -= value; }
        }

        event EventHandler IControl.ClientSizeChanged {
            add { ClientSizeChanged += value; }
            remove { ClientSizeChanged -= value; }
        }

        event EventHandler IControl.ContextMenuChanged {
            add { ContextMenuChanged += value; }
            remove { ContextMenuChanged -= value; }
        }

        event EventHandler IControl.ContextMenuStripChanged {
            add { ContextMenuStripChanged += value; }
            remove { ContextMenuStripChanged -= value; }
        }

        event EventHandler IControl.CursorChanged {
            add { CursorChanged += value; }
            remove { CursorChanged -= value; }
        }

        event EventHandler IControl.DockChanged {
            add { DockChanged += value; }
            remove { DockChanged -= value; }
        }

        event EventHandler IControl.EnabledChanged {
            add { EnabledChanged += value; }
            remove { EnabledChanged -= value; }
        }

        event EventHandler IControl.FontChanged {
            add { FontChanged += value; }
            remove { FontChanged -= value; }
        }

        event EventHandler IControl.ForeColorChanged {
            add { ForeColorChanged += value; }
            remove { ForeColorChanged -= value; }
        }

        event EventHandler IControl.LocationChanged {
            add { LocationChanged += value; }
            remove { LocationChanged -= value; }
        }

        event EventHandler IControl.MarginChanged {
            add { MarginChanged += value; }
            remove { MarginChanged -= value; }
        }

        event EventHandler IControl.RegionChanged {
            add { RegionChanged += value; }
            remove { RegionChanged -= value; }
        }

        event EventHandler IControl.RightToLeftChanged {
            add { RightToLeftChanged += value; }
            remove { RightToLeftChanged -= value; }
        }

        event EventHandler IControl.SizeChanged {
            add { SizeChanged += value; }
            remove { SizeChanged -= value; }
        }

        event EventHandler IControl.TabIndexChanged {
            add { TabIndexChanged += value; }
            remove { TabIndexChanged -= value; }
        }

        event EventHandler IControl.TabStopChanged {
            add { TabStopChanged += value; }
            remove { TabStopChanged -= value; }
        }

        event EventHandler IControl.TextChanged {
            add { TextChanged += value; }
            remove { TextChanged -= value; }
        }

        event EventHandler IControl.VisibleChanged {
            add { VisibleChanged += value; }
            remove { VisibleChanged -= value; }
        }

        event EventHandler IControl.Click {
            add { Click += value; }
            remove { Click -= value; }
        }

        event System.Windows.Forms.ControlEventHandler IControl.ControlAdded {
            add { ControlAdded += value; }
            remove { ControlAdded -= value; }
        }

        event System.Windows.Forms.ControlEventHandler IControl.ControlRemoved {
            add { ControlRemoved += value; }
            remove { ControlRemoved -= value; }
        }

        /// <summary>
        /// DragDrop, DragEnter and DragOver fire only when the control accepts drops, which the
        /// control's AllowDrop setting decides.
        /// </summary>
        event System.Windows.Forms.DragEventHandler IControl.DragDrop {
            add { DragDrop += value; }
            remove { DragDrop -= value; }
        }

        event System.Windows.Forms.DragEventHandler IControl.DragEnter {
            add { DragEnter += value; }
            remove { DragEnter -= value; }
        }

        event System.Windows.Forms.DragEventHandler IControl.DragOver {
            add { DragOver += value; }
            remove { DragOver -= value; }
        }

        event EventHandler IControl.DragLeave {
            add { DragLeave += value; }
            remove { DragLeave -= value; }
        }

        /// <summary>
        /// GiveFeedback and QueryContinueDrag fire on the drag source while a DoDragDrop call is
        /// running.
        /// </summary>
        event System.Windows.Forms.GiveFeedbackEventHandler IControl.GiveFeedback {
            add { GiveFeedback += value; }
            remove { GiveFeedback -= value; }
        }

        event EventHandler IControl.HandleCreated {
            add { HandleCreated += value; }
            remove { HandleCreated -= value; }
        }

        /// <summary>
        /// HandleDestroyed also fires when the handle is recreated, so it does not by itself mean
        /// the control is being disposed.
        /// </summary>
        event EventHandler IControl.HandleDestroyed {
            add { HandleDestroyed += value; }
            remove { HandleDestroyed -= value; }
        }

        event System.Windows.Forms.HelpEventHandler IControl.HelpRequested {
            add { HelpRequested += value; }
            remove { HelpRequested -= value; }
        }

        event System.Windows.Forms.InvalidateEventHandler IControl.Invalidated {
            add { Invalidated += value; }
            remove { Invalidated -= value; }
        }

        event EventHandler IControl.PaddingChanged {
            add { PaddingChanged += value; }
            remove { PaddingChanged -= value; }
        }

        /// <summary>
        /// Paint handlers run on every repaint, after the base control's own drawing.
        /// </summary>
        event System.Windows.Forms.PaintEventHandler IControl.Paint {
            add { Paint += value; }
            remove { Paint -= value; }
        }

        event System.Windows.Forms.QueryContinueDragEventHandler IControl.QueryContinueDrag {
            add { QueryContinueDrag += value; }
            remove { QueryContinueDrag -= value; }
        }

        event System.Windows.Forms.QueryAccessibilityHelpEventHandler IControl.QueryAccessibilityHelp {
            add { QueryAccessibilityHelp += value; }
            remove { QueryAccessibilityHelp -= value; }
        }

        event EventHandler IControl.DoubleClick {
            add { DoubleClick += value; }
            remove { DoubleClick -= value; }
        }

        event EventHandler IControl.Enter {
            add { Enter += value; }
            remove { Enter -= value; }
        }

        event EventHandler IControl.GotFocus {
            add { GotFocus += value; }
            remove { GotFocus -= value; }
        }

        event System.Windows.Forms.KeyEventHandler IControl.KeyDown {
            add { KeyDown += value; }
            remove { KeyDown -= value; }
        }

        /// <summary>
        /// KeyPress carries the character that was produced, not the key code that KeyDown and
        /// KeyUp report.
        /// </summary>
        event System.Windows.Forms.KeyPressEventHandler IControl.KeyPress {
            add { KeyPress += value; }
            remove { KeyPress -= value; }
        }

        event System.Windows.Forms.KeyEventHandler IControl.KeyUp {
            add { KeyUp += value; }
            remove { KeyUp -= value; }
        }

        event System.Windows.Forms.LayoutEventHandler IControl.Layout {
            add { Layout += value; }
            remove { Layout -= value; }
        }

        event EventHandler IControl.Leave {
            add { Leave += value; }
            remove { Leave -= value; }
        }

        event EventHandler IControl.LostFocus {
            add { LostFocus += value; }
            remove { LostFocus -= value; }
        }

        event System.Windows.Forms.MouseEventHandler IControl.MouseClick {
            add { MouseClick += value; }
            remove { MouseClick -= value; }
        }

        event System.Windows.Forms.MouseEventHandler IControl.MouseDoubleClick {
            add { MouseDoubleClick += value; }
            remove { MouseDoubleClick -= value; }
        }

        event EventHandler IControl.MouseCaptureChanged {
            add { MouseCaptureChanged += value; }
            remove { MouseCaptureChanged -= value; }
        }

        event System.Windows.Forms.MouseEventHandler IControl.MouseDown {
            add { MouseDown += value; }
            remove { MouseDown -= value; }
        }

        event EventHandler IControl.MouseEnter {
            add { MouseEnter += value; }
            remove { MouseEnter -= value; }
        }

        event EventHandler IControl.MouseLeave {
            add { MouseLeave += value; }
            remove { MouseLeave -= value; }
        }

        event EventHandler IControl.MouseHover {
            add { MouseHover += value; }
            remove { MouseHover -= value; }
        }

        event System.Windows.Forms.MouseEventHandler IControl.MouseMove {
            add { MouseMove += value; }
            remove { MouseMove -= value; }
        }

        event System.Windows.Forms.MouseEventHandler IControl.MouseUp {
            add { MouseUp += value; }
            remove { MouseUp -= value; }
        }

        /// <summary>
        /// MouseWheel goes to the focused control, so this editor receives it only while it has
        /// focus.
        /// </summary>
        event System.Windows.Forms.MouseEventHandler IControl.MouseWheel {
            add { MouseWheel += value; }
            remove { MouseWheel -= value; }
        }

        event EventHandler IControl.Move {
            add { Move += value; }
            remove { Move -= value; }
        }

        event EventHandler IControl.Resize {
            add { Resize += value; }
            remove { Resize -= value; }
        }

        event System.Windows.Forms.UICuesEventHandler IControl.ChangeUICues {
            add { ChangeUICues += value; }
            remove { ChangeUICues -= value; }
        }

        event EventHandler IControl.StyleChanged {
            add { StyleChanged += value; }
            remove { StyleChanged -= value; }
        }

        event EventHandler IControl.SystemColorsChanged {
            add { SystemColorsChanged += value; }
            remove { SystemColorsChanged -= value; }
        }

        /// <summary>
        /// A Validating handler can set Cancel to true to keep focus on this control. In that case
        /// Validated does not fire.
        /// </summary>
        event System.ComponentModel.CancelEventHandler IControl.Validating {
            add { Validating += value; }
            remove { Validating -= value; }
        }

        event EventHandler IControl.Validated {
            add { Validated += value; }
            remove { Validated -= value; }
        }

        event EventHandler IControl.ParentChanged {
            add { ParentChanged += value; }
            remove { ParentChanged -= value; }
        }

        /// <summary>
        /// ImeModeChanged fires when the ImeMode property forwarded above changes.
        /// </summary>
        event EventHandler IControl.ImeModeChanged {
            add { ImeModeChanged += value; }
            remove { ImeModeChanged -= value; }
        }

        #endregion
    }
}
