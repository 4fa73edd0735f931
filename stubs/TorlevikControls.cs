// Stand-in for the host's forms, grid and buttons (TorlevikUi._BaseClasses, GridPro, BoutonsPro):
// the nearest Windows Forms controls with the members the project calls.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;

namespace TorlevikUi._BaseClasses
{
    /// <summary>The host's base window; the name identifies the window's saved preferences.</summary>
    public class BaseForm : Form
    {
        public BaseForm() { }

        public BaseForm(string name)
        {
            Name = name;
        }
    }

    public class BaseForm2007 : BaseForm { }

    /// <summary>The small close image of a panel.</summary>
    public class SmallClose : PictureBox { }

    /// <summary>A label with a text per language.</summary>
    public class TorlevikLabelX : LabelX
    {
        public string Text0 { get; set; }
        public string TextE { get; set; }
        public string TextN { get; set; }

        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            Text = Pro.Pick(Text, TextE, TextN);
        }
    }

    public class ComboBoxExReadOnly : ComboBoxEx { }

    internal static class Pro
    {
        /// <summary>The text of the current language, the French one when the other is not given.</summary>
        internal static string Pick(string french, string english, string other)
        {
            string text = _Divers.Iif_langue(Globals.Langue, french, english, other);
            return string.IsNullOrEmpty(text) ? french : text;
        }
    }
}

namespace TorlevikUi.GridPro
{
    public delegate void CellSuperClickHandler(object sender, DataGridViewCellEventArgs e);

    public class BeforeCellPaintEventArgs : EventArgs
    {
        public int RowIndex { get; internal set; }
    }

    /// <summary>The host's grid: a DataGridView with its context menu, sort switch and cell click event.</summary>
    public class DataGridViewXPro : DataGridView
    {
        public DataGridViewXPro(IContainer container)
        {
            if (container != null) container.Add(this);
            ContextMenuStripGrid = new ContextMenuStrip();
            ContextMenuStrip = ContextMenuStripGrid;
            CellContentClick += (s, e) => { if (CellSuperClick != null) CellSuperClick(this, e); };
        }

        public object AutoEnterPressedIgnoredColumns { get; set; }
        public object ColumnWhereEnterSimulatesClick { get; set; }
        public bool NoColumnsClear { get; set; }
        public string PrefUserName { get; set; }
        public ContextMenuStrip ContextMenuStripGrid { get; private set; }
        public bool AllowRupture { get; set; }
        public bool AllowFilter { get; set; }
        public bool ColumnsSortable { get; set; } = true;
        public bool AutoGrayReadOnlyColumns { get; set; }
        public bool RightClickSelectCell { get; set; }

        public event CellSuperClickHandler CellSuperClick;

        /// <summary>Applies the grid settings to the columns the caller has added.</summary>
        public void OnStandardColumnsCreated()
        {
            // binds again, so that columns whose DataPropertyName was set after they were added show their data
            if (DataSource != null)
            {
                object source = DataSource;
                string member = DataMember;
                DataSource = null;
                DataSource = source;
                DataMember = member;
            }
            foreach (DataGridViewColumn column in Columns)
            {
                if (!ColumnsSortable) column.SortMode = DataGridViewColumnSortMode.NotSortable;
                if (AutoGrayReadOnlyColumns && column.ReadOnly) column.DefaultCellStyle.BackColor = Color.Gainsboro;
            }
        }

        protected override void OnCellMouseDown(DataGridViewCellMouseEventArgs e)
        {
            if (RightClickSelectCell && e.Button == MouseButtons.Right && e.RowIndex >= 0 && e.ColumnIndex >= 0)
                CurrentCell = this[e.ColumnIndex, e.RowIndex];
            base.OnCellMouseDown(e);
        }
    }

    /// <summary>A button column whose button is drawn only where BeforeCellPaint leaves it enabled.</summary>
    public class DataGridViewHidableButtonXColumn : DataGridViewButtonColumn
    {
        public DataGridViewHidableButtonXColumn()
        {
            CellTemplate = new DataGridViewHidableButtonXCell();
        }

        public bool Enabled { get; set; } = true;

        public event EventHandler<BeforeCellPaintEventArgs> BeforeCellPaint;

        internal void OnBeforeCellPaint(int rowIndex)
        {
            if (BeforeCellPaint != null) BeforeCellPaint(this, new BeforeCellPaintEventArgs { RowIndex = rowIndex });
        }
    }

    public class DataGridViewHidableButtonXCell : DataGridViewButtonCell
    {
        protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex, DataGridViewElementStates cellState, object value, object formattedValue, string errorText, DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
        {
            var column = (DataGridViewHidableButtonXColumn)OwningColumn;
            column.OnBeforeCellPaint(rowIndex);
            if (column.Enabled)
                base.Paint(graphics, clipBounds, cellBounds, rowIndex, cellState, value, formattedValue, errorText, cellStyle, advancedBorderStyle, paintParts);
            else
                base.Paint(graphics, clipBounds, cellBounds, rowIndex, cellState, value, formattedValue, errorText, cellStyle, advancedBorderStyle, DataGridViewPaintParts.Background | DataGridViewPaintParts.Border);
        }
    }
}

namespace TorlevikUi.BoutonsPro
{
    /// <summary>The host's bottom button bar.</summary>
    public class BleuPro : Panel
    {
        public string PrefUserName { get; set; }
    }

    /// <summary>A button with a text per language.</summary>
    public class ButtonXPro : ButtonX
    {
        public string TextE { get; set; }
        public string TextN { get; set; }

        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            Text = _BaseClasses.Pro.Pick(Text, TextE, TextN);
        }

        protected override string ItemText(BaseItem item)
        {
            var pro = item as ButtonItemPro;
            return pro == null ? item.Text : _BaseClasses.Pro.Pick(pro.Text, pro.TextE, pro.TextN);
        }
    }

    /// <summary>A drop-down item that raises Execute when chosen.</summary>
    public class ButtonItemPro : ButtonItem
    {
        public delegate void ExecuteHandler(object sender, EventArgs e);

        public string TextE { get; set; }
        public string TextN { get; set; }
        public Image Image32 { get; set; }

        public event ExecuteHandler Execute;

        protected internal override void OnChosen()
        {
            if (Execute != null) Execute(this, EventArgs.Empty);
        }
    }
}
