// Stand-in for the vendor control suite (DevComponents.DotNetBar): each class is the nearest
// Windows Forms control, with only the members the project calls.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevComponents.DotNetBar
{
    /// <summary>
    /// Wraps plain Windows Forms controls under the library's names. A click on a ButtonX with
    /// SubItems lists them in a ContextMenuStrip below the button, and choosing an entry calls that
    /// item's OnChosen. When a TabItem joins Tabs, TabStrip adds the tab's button to its own Items;
    /// setting SelectedTab checks that tab's button, shows its AttachedControl and hides those of
    /// the other tabs. The grid cell maps each ValueMember value to its DisplayMember text by
    /// scanning DataSource, and its editing control passes on no selection events while
    /// Initializing is set. The three enums hold one value each here, while the library defines
    /// several for each.
    /// </summary>
    public enum eButtonColor { OrangeWithBackground }

    public enum eDotNetBarStyle { Metro }

    public enum eCornerType { Square }

    /// <summary>Visual style of an element; kept, not drawn.</summary>
    public class ElementStyle
    {
        public string Class { get; set; }
        public eCornerType CornerType { get; set; }
    }

    /// <summary>An item of a button's drop-down.</summary>
    public class BaseItem : Component
    {
        public string Name { get; set; }
        public virtual string Text { get; set; }
        public bool GlobalItem { get; set; }

        /// <summary>What choosing the item does.</summary>
        protected internal virtual void OnChosen() { }
    }

    public class ButtonItem : BaseItem
    {
        public Image Image { get; set; }
    }

    /// <summary>A button; with SubItems, a click drops them down as a menu.</summary>
    public class ButtonX : Button
    {
        public eButtonColor ColorTable { get; set; }
        public List<BaseItem> SubItems { get; } = new List<BaseItem>();
        public int SubItemsExpandWidth { get; set; }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            if (SubItems.Count == 0) return;
            var menu = new ContextMenuStrip();
            foreach (BaseItem item in SubItems)
            {
                BaseItem chosen = item;
                menu.Items.Add(ItemText(item), item is ButtonItem ? ((ButtonItem)item).Image : null, (s, a) => chosen.OnChosen());
            }
            menu.Show(this, new Point(0, Height));
        }

        /// <summary>The text an item shows in the drop-down.</summary>
        protected virtual string ItemText(BaseItem item)
        {
            return item.Text;
        }
    }

    public class LabelX : Label
    {
        public ElementStyle BackgroundStyle { get; } = new ElementStyle();
    }

    /// <summary>A tab of a TabStrip; its AttachedControl shows while it is selected.</summary>
    public class TabItem : Component
    {
        internal readonly ToolStripButton Button = new ToolStripButton();
        private bool visible = true;

        public string Text
        {
            get { return Button.Text; }
            set { Button.Text = value; }
        }

        public bool Visible
        {
            get { return visible; }
            set { visible = value; Button.Visible = value; }
        }

        public Control AttachedControl { get; set; }

        protected override void Dispose(bool disposing)
        {
            if (disposing) Button.Dispose();
            base.Dispose(disposing);
        }
    }

    public class TabStrip : ToolStrip
    {
        public class TabsCollection : Collection<TabItem>
        {
            private readonly TabStrip strip;

            internal TabsCollection(TabStrip strip) { this.strip = strip; }

            protected override void InsertItem(int index, TabItem item)
            {
                base.InsertItem(index, item);
                strip.Items.Insert(index, item.Button);
                item.Button.Click += strip.TabButton_Click;
            }

            protected override void RemoveItem(int index)
            {
                TabItem item = this[index];
                base.RemoveItem(index);
                item.Button.Click -= strip.TabButton_Click;
                strip.Items.Remove(item.Button);
                if (strip.selectedTab == item) strip.selectedTab = null;
            }
        }

        private TabItem selectedTab;

        public TabStrip()
        {
            Tabs = new TabsCollection(this);
            GripStyle = ToolStripGripStyle.Hidden;
        }

        public TabsCollection Tabs { get; private set; }

        public event EventHandler SelectedTabChanged;

        public TabItem SelectedTab
        {
            get { return selectedTab; }
            set
            {
                selectedTab = value;
                foreach (TabItem tab in Tabs)
                {
                    tab.Button.Checked = tab == value;
                    if (tab.AttachedControl != null) tab.AttachedControl.Visible = tab == value;
                }
                if (SelectedTabChanged != null) SelectedTabChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>Selects the next tab; false when the selected one is the last.</summary>
        public bool SelectNextTab()
        {
            int index = Tabs.IndexOf(selectedTab);
            if (index + 1 >= Tabs.Count) return false;
            SelectedTab = Tabs[index + 1];
            return true;
        }

        /// <summary>Selects the previous tab; false when the selected one is the first.</summary>
        public bool SelectPreviousTab()
        {
            int index = Tabs.IndexOf(selectedTab);
            if (index <= 0) return false;
            SelectedTab = Tabs[index - 1];
            return true;
        }

        private void TabButton_Click(object sender, EventArgs e)
        {
            foreach (TabItem tab in Tabs)
                if (tab.Button == sender) SelectedTab = tab;
        }
    }
}

namespace DevComponents.DotNetBar.Controls
{
    public class TextBoxX : TextBox
    {
        public ElementStyle Border { get; } = new ElementStyle();
    }

    /// <summary>A combo box; owner-drawn, it paints each item's text itself before any DrawItem handler.</summary>
    public class ComboBoxEx : ComboBox
    {
        public eDotNetBarStyle Style { get; set; }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            e.DrawBackground();
            if (e.Index >= 0 && e.Index < Items.Count)
                TextRenderer.DrawText(e.Graphics, GetItemText(Items[e.Index]), e.Font, e.Bounds, e.ForeColor, TextFormatFlags.Left | TextFormatFlags.VerticalCenter);
            e.DrawFocusRectangle();
            base.OnDrawItem(e);
        }
    }

    /// <summary>A grid column whose cells are edited with a ComboBoxEx.</summary>
    public class DataGridViewComboBoxExColumn : DataGridViewComboBoxColumn
    {
        public DataGridViewComboBoxExColumn()
        {
            CellTemplate = new DataGridViewComboBoxExCell();
        }

        public ComboBoxStyle DropDownStyle { get; set; }
    }

    public class DataGridViewComboBoxExCell : DataGridViewComboBoxCell
    {
        public override Type EditType
        {
            get { return typeof(DataGridViewComboBoxExEditingControl); }
        }

        /// <summary>The editing control opens on the item whose value the cell holds, with nothing changed yet.</summary>
        public override void InitializeEditingControl(int rowIndex, object initialFormattedValue, DataGridViewCellStyle dataGridViewCellStyle)
        {
            var control = (DataGridViewComboBoxExEditingControl)DataGridView.EditingControl;
            control.Initializing = true;
            base.InitializeEditingControl(rowIndex, initialFormattedValue, dataGridViewCellStyle);
            control.SelectedIndex = control.FindStringExact(Convert.ToString(initialFormattedValue));
            control.Initializing = false;
            control.EditingControlValueChanged = false;
        }

        /// <summary>The value of the item whose text is shown, in the cell's value type.</summary>
        public override object ParseFormattedValue(object formattedValue, DataGridViewCellStyle cellStyle, TypeConverter formattedValueTypeConverter, TypeConverter valueTypeConverter)
        {
            object item = FindItem(DisplayMember, formattedValue);
            return item != null ? Convert.ChangeType(TypeDescriptor.GetProperties(item)[ValueMember].GetValue(item), ValueType ?? typeof(object))
                : base.ParseFormattedValue(formattedValue, cellStyle, formattedValueTypeConverter, valueTypeConverter);
        }

        /// <summary>Shows the text of the item whose value the cell holds.</summary>
        protected override object GetFormattedValue(object value, int rowIndex, ref DataGridViewCellStyle cellStyle, TypeConverter valueTypeConverter, TypeConverter formattedValueTypeConverter, DataGridViewDataErrorContexts context)
        {
            object item = FindItem(ValueMember, value);
            return item != null ? Convert.ToString(TypeDescriptor.GetProperties(item)[DisplayMember].GetValue(item))
                : base.GetFormattedValue(value, rowIndex, ref cellStyle, valueTypeConverter, formattedValueTypeConverter, context);
        }

        /// <summary>The first item of the data source whose member reads as the given value; null when none.</summary>
        private object FindItem(string member, object value)
        {
            var items = DataSource as System.Collections.IEnumerable;
            if (items != null && !string.IsNullOrEmpty(ValueMember) && !string.IsNullOrEmpty(DisplayMember))
                foreach (object item in items)
                    if (Convert.ToString(TypeDescriptor.GetProperties(item)[member].GetValue(item)) == Convert.ToString(value))
                        return item;
            return null;
        }
    }

    public class DataGridViewComboBoxExEditingControl : ComboBoxEx, IDataGridViewEditingControl
    {
        private bool valueChanged;

        public DataGridViewComboBoxExEditingControl()
        {
            TabStop = false;
        }

        public DataGridView EditingControlDataGridView { get; set; }
        public int EditingControlRowIndex { get; set; }

        public object EditingControlFormattedValue
        {
            get { return Text; }
            set { if (value is string) Text = (string)value; }
        }

        public bool EditingControlValueChanged
        {
            get { return valueChanged; }
            set { valueChanged = value; }
        }

        public Cursor EditingPanelCursor { get { return Cursors.Default; } }
        public bool RepositionEditingControlOnValueChange { get { return false; } }

        public void ApplyCellStyleToEditingControl(DataGridViewCellStyle style)
        {
            Font = style.Font;
        }

        public bool EditingControlWantsInputKey(Keys keyData, bool dataGridViewWantsInputKey)
        {
            Keys key = keyData & Keys.KeyCode;
            return key == Keys.Down || key == Keys.Up || key == Keys.Enter || (DroppedDown && key == Keys.Escape) || !dataGridViewWantsInputKey;
        }

        public object GetEditingControlFormattedValue(DataGridViewDataErrorContexts context)
        {
            return EditingControlFormattedValue;
        }

        public void PrepareEditingControlForEdit(bool selectAll) { }

        /// <summary>True while the cell sets the control up: its selection changes are not the user's.</summary>
        internal bool Initializing;

        protected override void OnSelectedValueChanged(EventArgs e)
        {
            if (!Initializing) base.OnSelectedValueChanged(e);
        }

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            if (Initializing) return;
            base.OnSelectedIndexChanged(e);
            if (SelectedIndex < 0 || EditingControlDataGridView == null) return;
            valueChanged = true;
            EditingControlDataGridView.NotifyCurrentCellDirty(true);
        }
    }
}
