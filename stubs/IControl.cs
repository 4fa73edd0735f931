// Stand-in for the host's TorlevikUi.Interfaces.IControl: the Control members through which the
// host reaches an editor control. Generated from the members the editors implement explicitly.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace TorlevikUi.Interfaces
{
    /// <summary>
    /// Declares signatures only and carries no behavior, so what each member does depends on the
    /// control that implements the interface.
    /// </summary>
    public interface IControl
    {
        void ResetBindings();
        IAsyncResult BeginInvoke(Delegate method);
        void BringToFront();
        bool Contains(Control ctl);
        System.Drawing.Graphics CreateGraphics();
        void CreateControl();
        DragDropEffects DoDragDrop(object data, DragDropEffects allowedEffects);
        void DrawToBitmap(System.Drawing.Bitmap bitmap, System.Drawing.Rectangle targetBounds);
        Form FindForm();
        bool Focus();
        Control GetChildAtPoint(System.Drawing.Point pt, GetChildAtPointSkip skip);
        Control GetChildAtPoint(System.Drawing.Point pt);
        IContainerControl GetContainerControl();
        Control GetNextControl(Control ctl, bool forward);
        void Hide();
        void Invalidate(System.Drawing.Region region);
        void Invalidate(System.Drawing.Region region, bool invalidateChildren);
        void Invalidate();
        void Invalidate(bool invalidateChildren);
        void Invalidate(System.Drawing.Rectangle rc);
        void Invalidate(System.Drawing.Rectangle rc, bool invalidateChildren);
        object Invoke(Delegate method);
        void PerformLayout();
        void PerformLayout(Control affectedControl, string affectedProperty);
        System.Drawing.Point PointToClient(System.Drawing.Point p);
        System.Drawing.Point PointToScreen(System.Drawing.Point p);
        System.Drawing.Rectangle RectangleToClient(System.Drawing.Rectangle r);
        System.Drawing.Rectangle RectangleToScreen(System.Drawing.Rectangle r);
        void ResumeLayout();
        void ResumeLayout(bool performLayout);
        void Scale(System.Drawing.SizeF ratio);
        void Select();
        bool SelectNextControl(Control ctl, bool forward, bool tabStopOnly, bool nested, bool wrap);
        void SendToBack();
        void SetBounds(int x, int y, int width, int height);
        void SetBounds(int x, int y, int width, int height, BoundsSpecified specified);
        void Show();
        void SuspendLayout();
        void Update();
        void ResetImeMode();
        string AccessibleDefaultActionDescription { get; set; }
        string AccessibleDescription { get; set; }
        string AccessibleName { get; set; }
        AccessibleRole AccessibleRole { get; set; }
        int Bottom { get; }
        System.Drawing.Rectangle Bounds { set; }
        bool CanFocus { get; }
        bool CanSelect { get; }
        bool Capture { get; set; }
        bool CausesValidation { get; set; }
        System.Drawing.Rectangle ClientRectangle { get; }
        System.Drawing.Size ClientSize { get; set; }
        string CompanyName { get; }
        bool ContainsFocus { get; }
        Control.ControlCollection Controls { get; }
        bool Created { get; }
        bool IsDisposed { get; }
        bool Disposing { get; }
        bool Enabled { get; set; }
        bool HasChildren { get; }
        int Height { get; set; }
        bool IsHandleCreated { get; }
        bool IsAccessible { get; set; }
        bool IsMirrored { get; }
        int Left { get; set; }
        System.Drawing.Point Location { get; set; }
        Padding Margin { get; set; }
        string Name { get; set; }
        Control Parent { get; set; }
        string ProductName { get; }
        string ProductVersion { get; }
        bool RecreatingHandle { get; }
        System.Drawing.Region Region { get; set; }
        int Right { get; }
        System.Drawing.Size Size { get; set; }
        int TabIndex { get; set; }
        bool TabStop { get; set; }
        object Tag { get; set; }
        int Top { get; set; }
        Control TopLevelControl { get; }
        bool UseWaitCursor { get; set; }
        bool Visible { get; set; }
        int Width { get; set; }
        System.Drawing.Size PreferredSize { get; }
        Padding Padding { get; set; }
        ImeMode ImeMode { get; set; }
        event EventHandler AutoSizeChanged;
        event EventHandler BackColorChanged;
        event EventHandler BackgroundImageChanged;
        event EventHandler BackgroundImageLayoutChanged;
        event EventHandler BindingContextChanged;
        event EventHandler CausesValidationChanged;
        event EventHandler ClientSizeChanged;
        event EventHandler ContextMenuChanged;
        event EventHandler ContextMenuStripChanged;
        event EventHandler CursorChanged;
        event EventHandler DockChanged;
        event EventHandler EnabledChanged;
        event EventHandler FontChanged;
        event EventHandler ForeColorChanged;
        event EventHandler LocationChanged;
        event EventHandler MarginChanged;
        event EventHandler RegionChanged;
        event EventHandler RightToLeftChanged;
        event EventHandler SizeChanged;
        event EventHandler TabIndexChanged;
        event EventHandler TabStopChanged;
        event EventHandler TextChanged;
        event EventHandler VisibleChanged;
        event EventHandler Click;
        event ControlEventHandler ControlAdded;
        event ControlEventHandler ControlRemoved;
        event DragEventHandler DragDrop;
        event DragEventHandler DragEnter;
        event DragEventHandler DragOver;
        event EventHandler DragLeave;
        event GiveFeedbackEventHandler GiveFeedback;
        event EventHandler HandleCreated;
        event EventHandler HandleDestroyed;
        event HelpEventHandler HelpRequested;
        event InvalidateEventHandler Invalidated;
        event EventHandler PaddingChanged;
        event PaintEventHandler Paint;
        event QueryContinueDragEventHandler QueryContinueDrag;
        event QueryAccessibilityHelpEventHandler QueryAccessibilityHelp;
        event EventHandler DoubleClick;
        event EventHandler Enter;
        event EventHandler GotFocus;
        event KeyEventHandler KeyDown;
        event KeyPressEventHandler KeyPress;
        event KeyEventHandler KeyUp;
        event LayoutEventHandler Layout;
        event EventHandler Leave;
        event EventHandler LostFocus;
        event MouseEventHandler MouseClick;
        event MouseEventHandler MouseDoubleClick;
        event EventHandler MouseCaptureChanged;
        event MouseEventHandler MouseDown;
        event EventHandler MouseEnter;
        event EventHandler MouseLeave;
        event EventHandler MouseHover;
        event MouseEventHandler MouseMove;
        event MouseEventHandler MouseUp;
        event MouseEventHandler MouseWheel;
        event EventHandler Move;
        event EventHandler Resize;
        event UICuesEventHandler ChangeUICues;
        event EventHandler StyleChanged;
        event EventHandler SystemColorsChanged;
        event CancelEventHandler Validating;
        event EventHandler Validated;
        event EventHandler ParentChanged;
        event EventHandler ImeModeChanged;
    }
}
