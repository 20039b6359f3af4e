// Stands in for the VectorDraw CAD component: its Windows Forms controls. They hold a document
// and pass the mouse on to the program's handlers; nothing is drawn.
using System;
using System.Windows.Forms;
using VectorDraw.Professional.Control;
using VectorDraw.Professional.vdObjects;

namespace VectorDraw.Professional.Control
{
    public delegate void MouseMoveEventHandler(MouseEventArgs e, ref bool cancel);
    public delegate void MouseDownEventHandler(MouseEventArgs e, ref bool cancel);
    public delegate void MouseWheelEventHandler(MouseEventArgs e, ref bool cancel);
    public delegate void MouseEnterEventHandler(EventArgs e, ref bool cancel);
    public delegate void MouseLeaveEventHandler(EventArgs e, ref bool cancel);
    public delegate void AfterModifyObjectEventHandler(object sender, string propertyname);

    public class VectorDrawBaseControl : UserControl
    {
        public vdDocument ActiveDocument { get; private set; } = new vdDocument();

        public event MouseMoveEventHandler vdMouseMove;
        public event MouseDownEventHandler vdMouseDown;
        public event MouseWheelEventHandler vdMouseWheel;
        public event MouseEnterEventHandler vdMouseEnter;
        public event MouseLeaveEventHandler vdMouseLeave;
        // Nothing is edited in the stand-in's control, so this is never raised.
#pragma warning disable CS0067
        public event AfterModifyObjectEventHandler AfterModifyObject;

        public void EnsureDocument() { if (ActiveDocument == null) ActiveDocument = new vdDocument(); }
        public void SetCustomMousePointer(Cursor cursor) { Cursor = cursor ?? Cursors.Default; }
        public void Redraw() { ActiveDocument.Redraw(true); }

        /// <summary>
        /// The cancel flag is passed to the handlers but not read afterwards, so a handler that
        /// sets it to true changes nothing in this stub; in VectorDraw, setting cancel to true
        /// stops the control's own handling of that mouse event.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e) { base.OnMouseMove(e); bool cancel = false; vdMouseMove?.Invoke(e, ref cancel); }
        protected override void OnMouseDown(MouseEventArgs e) { base.OnMouseDown(e); bool cancel = false; vdMouseDown?.Invoke(e, ref cancel); }
        protected override void OnMouseWheel(MouseEventArgs e) { base.OnMouseWheel(e); bool cancel = false; vdMouseWheel?.Invoke(e, ref cancel); }
        protected override void OnMouseEnter(EventArgs e) { base.OnMouseEnter(e); bool cancel = false; vdMouseEnter?.Invoke(e, ref cancel); }
        protected override void OnMouseLeave(EventArgs e) { base.OnMouseLeave(e); bool cancel = false; vdMouseLeave?.Invoke(e, ref cancel); }
    }
}

namespace vdControls
{
    /// <summary>The CAD view: a drawing control in a frame.</summary>
    public class vdFramedControl : UserControl
    {
        public VectorDrawBaseControl BaseControl { get; } = new VectorDrawBaseControl { Dock = DockStyle.Fill };

        public vdFramedControl() { Controls.Add(BaseControl); }
    }
}
