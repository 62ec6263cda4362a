// Stand-in for VisualHint.SmartPropertyGrid, a commercial property grid control that no registry
// here serves. It holds only the members that the settings library calls, written from those
// callers: rows of categories and properties, painted in the order appended, an in-place editor
// per row, and the calls back that the library overrides or handles.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace VisualHint.SmartPropertyGrid
{
    public enum ToolTipModes
    {
        ToolTipsOnValuesAndLabels
    }

    public enum ReadOnlyVisuals
    {
        ReadOnlyFeel
    }

    public enum ValueNotValidBehaviorModes
    {
        KeepFocus
    }

    [Flags]
    public enum ValueValidationResults
    {
        Valid = 0,
        Invalid = 1
    }

    /// <summary>
    /// The kind of in-place editor a row opens: "list", "button" or "datetime"; a row without a
    /// feel opens a text box.
    /// </summary>
    public class PropertyFeel
    {
        internal PropertyFeel(string name)
        {
            Name = name;
        }

        internal string Name { get; private set; }
    }

    /// <summary>
    /// Paints for the grid it is attached to.
    /// </summary>
    public class DrawManager
    {
        public PropertyGrid Grid { get; internal set; }
    }

    /// <summary>
    /// Asked before an entry is written; a refusal leaves its reason in Message.
    /// </summary>
    public abstract class PropertyValidatorBase
    {
        public string Message { get; set; }

        public abstract bool Check(object value, bool modify);
    }

    public class PropertyEnumerator
    {
        internal PropertyEnumerator(Property property)
        {
            Property = property;
        }

        public Property Property { get; private set; }
    }

    /// <summary>
    /// One row: a category, or a property with a value.
    /// </summary>
    public class Property
    {
        private readonly PropertyGrid grid;
        private string displayName;
        private string comment;

        internal Property(PropertyGrid grid, Property parent, int id, string displayName, string comment)
        {
            this.grid = grid;
            Parent = parent;
            Id = id;
            this.displayName = displayName;
            this.comment = comment;
            Enabled = true;
            Visible = true;
        }

        public int Id { get; private set; }

        public string DisplayName
        {
            get { return displayName; }
            set { displayName = value; grid.RefreshView(); }
        }

        public string Comment
        {
            get { return comment; }
            set { comment = value; grid.RefreshView(); }
        }

        public object Tag { get; set; }

        public PropertyFeel Feel { get; set; }

        /// <summary>
        /// Null for a category.
        /// </summary>
        public PropertyValue Value { get; internal set; }

        internal Property Parent { get; private set; }
        internal bool Enabled { get; set; }
        internal bool Visible { get; set; }

        internal int Level
        {
            get { return Parent == null ? 0 : Parent.Level + 1; }
        }

        /// <summary>
        /// A row is shown when it and every category above it are shown.
        /// </summary>
        internal bool IsShown
        {
            get { return Visible && (Parent == null || Parent.IsShown); }
        }
    }

    /// <summary>
    /// The value of a property row: a property of a target object, read and written through
    /// System.ComponentModel, so that the property's own TypeConverter gives the text shown and
    /// turns the text entered back into the value.
    /// </summary>
    public class PropertyValue : ITypeDescriptorContext
    {
        private readonly PropertyGrid grid;
        private readonly PropertyEnumerator owner;
        private readonly object target;
        private readonly PropertyDescriptor descriptor;

        internal PropertyValue(PropertyGrid grid, PropertyEnumerator owner, object target, string propertyName)
        {
            this.grid = grid;
            this.owner = owner;
            this.target = target;
            descriptor = TypeDescriptor.GetProperties(target)[propertyName];
        }

        public bool ReadOnly { get; set; }

        public ImageList ImageList { get; set; }

        public Size ImageSize { get; set; }

        public PropertyValidatorBase Validator { get; set; }

        public object GetValue()
        {
            return descriptor.GetValue(target);
        }

        /// <summary>
        /// Converts a text entry to the value, asks the Validator and, when it accepts, writes the
        /// value and raises PropertyChanged. Returns false when the entry is refused.
        /// </summary>
        public bool SetValue(object entry)
        {
            object value = entry;
            if (entry is string)
                value = descriptor.Converter.ConvertFrom(this, CultureInfo.CurrentCulture, entry);

            if (Validator != null && !Validator.Check(value, true))
            {
                grid.RaiseValueValidation(new ValueValidationEventArgs(owner, ValueValidationResults.Invalid, Validator.Message));
                return false;
            }

            descriptor.SetValue(target, value);
            grid.RaiseValueValidation(new ValueValidationEventArgs(owner, ValueValidationResults.Valid, null));
            grid.RaisePropertyChanged(owner);
            grid.RefreshView();
            return true;
        }

        /// <summary>
        /// The value as the converter shows it.
        /// </summary>
        internal string GetDisplayedText()
        {
            return (string)descriptor.Converter.ConvertTo(this, CultureInfo.CurrentCulture, GetValue(), typeof(string));
        }

        /// <summary>
        /// The position of the current value among the values that the converter lists, else 0.
        /// </summary>
        internal int GetImageIndex()
        {
            TypeConverter converter = descriptor.Converter;
            object value = GetValue();
            if (value == null || !converter.GetStandardValuesSupported(this))
                return 0;
            int index = 0;
            foreach (object listed in converter.GetStandardValues(this))
            {
                if (listed != null && listed.ToString() == value.ToString())
                    return index;
                index++;
            }
            return 0;
        }

        #region ITypeDescriptorContext, the converter's context: the target is its Instance

        IContainer ITypeDescriptorContext.Container
        {
            get { return null; }
        }

        object ITypeDescriptorContext.Instance
        {
            get { return target; }
        }

        PropertyDescriptor ITypeDescriptorContext.PropertyDescriptor
        {
            get { return descriptor; }
        }

        bool ITypeDescriptorContext.OnComponentChanging()
        {
            return true;
        }

        void ITypeDescriptorContext.OnComponentChanged()
        {
        }

        object IServiceProvider.GetService(Type serviceType)
        {
            return null;
        }

        #endregion
    }

    public class PropertyEnumEventArgs : EventArgs
    {
        public PropertyEnumEventArgs(PropertyEnumerator propertyEnum)
        {
            PropertyEnum = propertyEnum;
        }

        public PropertyEnumerator PropertyEnum { get; private set; }
    }

    public class PropertyChangedEventArgs : PropertyEnumEventArgs
    {
        public PropertyChangedEventArgs(PropertyEnumerator propertyEnum) : base(propertyEnum) { }
    }

    public class PropertyButtonClickedEventArgs : PropertyEnumEventArgs
    {
        public PropertyButtonClickedEventArgs(PropertyEnumerator propertyEnum) : base(propertyEnum) { }
    }

    /// <summary>
    /// Asks for the texts that a "list" row's drop-down offers.
    /// </summary>
    public class DisplayedValuesNeededEventArgs : PropertyEnumEventArgs
    {
        public DisplayedValuesNeededEventArgs(PropertyEnumerator propertyEnum) : base(propertyEnum) { }

        public string[] DisplayedValues { get; set; }
    }

    public class ValueValidationEventArgs : PropertyEnumEventArgs
    {
        public ValueValidationEventArgs(PropertyEnumerator propertyEnum, ValueValidationResults result, string message) : base(propertyEnum)
        {
            ValueValidationResult = result;
            Message = message;
        }

        public ValueValidationResults ValueValidationResult { get; private set; }

        public string Message { get; private set; }
    }

    /// <summary>
    /// The grid: rows painted in the order appended, a label and the value's text each, the
    /// selected row's comment below them, and an in-place editor on the row clicked.
    /// </summary>
    public class PropertyGrid : Control
    {
        public delegate void PropertyChangedEventHandler(object sender, PropertyChangedEventArgs e);

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Only these three feel names are registered in this stub. GetRegisteredFeel gives null
        /// for any other name, and a row with that result opens a plain text box. The real grid
        /// registers more feels, such as a check box.
        /// </summary>
        private static readonly Dictionary<string, PropertyFeel> feels = new Dictionary<string, PropertyFeel>
        {
            { "list", new PropertyFeel("list") },
            { "button", new PropertyFeel("button") },
            { "datetime", new PropertyFeel("datetime") }
        };

        private readonly List<PropertyEnumerator> rows = new List<PropertyEnumerator>();
        private readonly RowsView rowsView;
        private readonly Panel commentsView;
        private DrawManager drawManager;
        private PropertyEnumerator selected;
        private PropertyEnumerator editing;
        private Control editor;

        public PropertyGrid()
        {
            rowsView = new RowsView(this);
            commentsView = new Panel { Dock = DockStyle.Bottom, Height = 60 };
            commentsView.Paint += PaintComments;
            Controls.Add(rowsView);
            Controls.Add(commentsView);
            DrawManager = new DrawManager();
            SelectedBackColor = SystemColors.Highlight;
            GridColor = SystemColors.ControlDark;
            GridBackColor = SystemColors.Window;
            ReadOnlyForeColor = SystemColors.GrayText;
            PropertyVerticalMargin = 4;
            LeftColumnWidth = 15;
            LabelColumnWidthRatio = 0.5d;
        }

        #region Look

        /// <summary>
        /// In this stub these settings, and the two locks, are only stored. Nothing in the stub
        /// reads them for tooltips, the read-only look, invalid-value handling or locking the
        /// column and comment splitters. The real grid applies them.
        /// </summary>
        public ToolTipModes ToolTipMode { get; set; }
        public ReadOnlyVisuals ReadOnlyVisual { get; set; }
        public ValueNotValidBehaviorModes ValueNotValidBehaviorMode { get; set; }
        public Color SelectedBackColor { get; set; }
        public Color GridColor { get; set; }
        public Color GridBackColor { get; set; }
        public Color ReadOnlyForeColor { get; set; }
        public int PropertyVerticalMargin { get; set; }
        public int LeftColumnWidth { get; set; }
        public double LabelColumnWidthRatio { get; set; }
        public bool ColumnsLock { get; set; }
        public bool CommentsLock { get; set; }

        public bool CommentsVisibility
        {
            get { return commentsView.Visible; }
            set { commentsView.Visible = value; }
        }

        public int CommentsHeight
        {
            get { return commentsView.Height; }
            set { commentsView.Height = value; }
        }

        public DrawManager DrawManager
        {
            get { return drawManager; }
            set { drawManager = value; drawManager.Grid = this; }
        }

        #endregion

        #region Rows

        public PropertyEnumerator AppendRootCategory(int id, string label)
        {
            return Append(new Property(this, null, id, label, ""));
        }

        public PropertyEnumerator AppendSubCategory(PropertyEnumerator parent, int id, string label)
        {
            return Append(new Property(this, parent.Property, id, label, ""));
        }

        public PropertyEnumerator AppendProperty(PropertyEnumerator parent, int id, string label, object target, string propertyName, string comment)
        {
            PropertyEnumerator row = Append(new Property(this, parent.Property, id, label, comment));
            row.Property.Value = new PropertyValue(this, row, target, propertyName);
            return row;
        }

        private PropertyEnumerator Append(Property property)
        {
            PropertyEnumerator row = new PropertyEnumerator(property);
            rows.Add(row);
            RefreshView();
            return row;
        }

        public PropertyEnumerator FindProperty(int id)
        {
            return rows.Find(r => r.Property.Id == id);
        }

        public PropertyFeel GetRegisteredFeel(string name)
        {
            PropertyFeel feel;
            return feels.TryGetValue(name, out feel) ? feel : null;
        }

        public void EnableProperty(PropertyEnumerator row, bool enable)
        {
            row.Property.Enabled = enable;
            if (!enable && editing == row)
                CloseEditor();
            RefreshView();
        }

        public void ShowProperty(PropertyEnumerator row, bool show)
        {
            row.Property.Visible = show;
            if (editing != null && !editing.Property.IsShown)
                CloseEditor();
            RefreshView();
        }

        private List<PropertyEnumerator> ShownRows()
        {
            return rows.FindAll(r => r.Property.IsShown);
        }

        private int RowHeight
        {
            get { return Font.Height + PropertyVerticalMargin; }
        }

        internal void RefreshView()
        {
            rowsView.AutoScrollMinSize = new Size(0, RowHeight * ShownRows().Count);
            rowsView.Invalidate();
            commentsView.Invalidate();
        }

        #endregion

        #region Calls back

        protected virtual void OnDisplayedValuesNeeded(DisplayedValuesNeededEventArgs e)
        {
        }

        protected virtual void OnPropertyButtonClicked(PropertyButtonClickedEventArgs e)
        {
        }

        protected virtual void OnValueValidation(ValueValidationEventArgs e)
        {
        }

        internal void RaiseValueValidation(ValueValidationEventArgs e)
        {
            OnValueValidation(e);
        }

        internal void RaisePropertyChanged(PropertyEnumerator row)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(row));
        }

        #endregion

        #region In-place editor

        /// <summary>
        /// The editor open on the edited row, or null.
        /// </summary>
        public Control InPlaceControl
        {
            get { return editor; }
        }

        private void RowClicked(int contentY)
        {
            int index = contentY / RowHeight;
            List<PropertyEnumerator> shown = ShownRows();
            if (index >= 0 && index < shown.Count)
                Select(shown[index]);
        }

        /// <summary>
        /// Selects a shown row and opens its editor, where its value is editable.
        /// </summary>
        internal void Select(PropertyEnumerator row)
        {
            CloseEditor();
            selected = row;
            RefreshView();
            Property property = row.Property;
            if (property.Value != null && property.Enabled && !property.Value.ReadOnly)
                OpenEditor(row, ValueBounds(ShownRows().IndexOf(row)));
        }

        private Rectangle ValueBounds(int index)
        {
            int left = (int)(rowsView.ClientSize.Width * LabelColumnWidthRatio);
            return new Rectangle(left, index * RowHeight + rowsView.AutoScrollPosition.Y, rowsView.ClientSize.Width - left, RowHeight);
        }

        private void OpenEditor(PropertyEnumerator row, Rectangle bounds)
        {
            PropertyValue value = row.Property.Value;
            string feel = row.Property.Feel == null ? "" : row.Property.Feel.Name;
            if (feel == "list")
            {
                ComboBox combo = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
                DisplayedValuesNeededEventArgs e = new DisplayedValuesNeededEventArgs(row);
                OnDisplayedValuesNeeded(e);
                if (e.DisplayedValues != null)
                    combo.Items.AddRange(e.DisplayedValues);
                combo.SelectedItem = value.GetDisplayedText();
                combo.SelectionChangeCommitted += delegate { Commit(value, (string)combo.SelectedItem); };
                editor = combo;
            }
            else if (feel == "button")
            {
                Button button = new Button { Text = value.GetDisplayedText() + " ..." };
                button.Click += delegate
                {
                    OnPropertyButtonClicked(new PropertyButtonClickedEventArgs(row));
                    CloseEditor();
                };
                editor = button;
            }
            else if (feel == "datetime")
            {
                DateTimePicker picker = new DateTimePicker { Format = DateTimePickerFormat.Short };
                DateTime date;
                picker.Value = DateTime.TryParse(value.GetDisplayedText(), out date) ? date : DateTime.Today;
                picker.CloseUp += delegate { Commit(value, picker.Value.ToShortDateString()); };
                picker.KeyDown += (s, e) => { if (e.KeyCode == Keys.Enter) Commit(value, picker.Value.ToShortDateString()); };
                editor = picker;
            }
            else
            {
                TextBox text = new TextBox { Text = value.GetDisplayedText() };
                text.KeyDown += (s, e) =>
                {
                    if (e.KeyCode != Keys.Enter)
                        return;
                    e.SuppressKeyPress = true;
                    Commit(value, text.Text);
                };
                editor = text;
            }
            editor.KeyDown += (s, e) => { if (e.KeyCode == Keys.Escape) CloseEditor(); };
            editor.Bounds = new Rectangle(bounds.X, bounds.Y + (bounds.Height - editor.Height) / 2, bounds.Width, editor.Height);
            editing = row;
            rowsView.Controls.Add(editor);
            editor.Focus();
        }

        /// <summary>
        /// An accepted entry closes the editor; a refused one keeps it open with the text.
        /// </summary>
        private void Commit(PropertyValue value, string entry)
        {
            if (value.SetValue(entry))
                CloseEditor();
            else if (editor != null)
                editor.Focus();
        }

        private void CloseEditor()
        {
            if (editor == null)
                return;
            Control closing = editor;
            editor = null;
            editing = null;
            rowsView.Controls.Remove(closing);
            closing.Dispose();
            rowsView.Focus();
        }

        #endregion

        #region Painting

        private void PaintRows(Graphics g)
        {
            int width = rowsView.ClientSize.Width;
            int labelWidth = (int)(width * LabelColumnWidthRatio);
            int y = rowsView.AutoScrollPosition.Y;
            using (StringFormat format = new StringFormat { LineAlignment = StringAlignment.Center, Trimming = StringTrimming.EllipsisCharacter, FormatFlags = StringFormatFlags.NoWrap })
            using (Font bold = new Font(Font, FontStyle.Bold))
            using (Pen gridPen = new Pen(GridColor))
            using (Brush categoryBack = new SolidBrush(GridColor))
            using (Brush rowBack = new SolidBrush(GridBackColor))
            using (Brush selectedBack = new SolidBrush(SelectedBackColor))
            {
                foreach (PropertyEnumerator row in ShownRows())
                {
                    Property property = row.Property;
                    Rectangle bounds = new Rectangle(0, y, width, RowHeight);
                    y += RowHeight;
                    if (!bounds.IntersectsWith(Rectangle.Round(g.ClipBounds)))
                        continue;
                    int indent = LeftColumnWidth * (property.Level + 1);
                    if (property.Value == null)
                    {
                        g.FillRectangle(categoryBack, bounds);
                        g.DrawString(property.DisplayName, bold, SystemBrushes.HighlightText, new RectangleF(indent - LeftColumnWidth + 2, bounds.Y, width - indent, RowHeight), format);
                        continue;
                    }
                    g.FillRectangle(row == selected ? selectedBack : rowBack, bounds);
                    Color fore = !property.Enabled ? SystemColors.GrayText : property.Value.ReadOnly ? ReadOnlyForeColor : ForeColor;
                    using (Brush text = new SolidBrush(fore))
                    {
                        g.DrawString(property.DisplayName, Font, text, new RectangleF(indent, bounds.Y, labelWidth - indent, RowHeight), format);
                        int valueLeft = labelWidth + 4;
                        ImageList images = property.Value.ImageList;
                        if (images != null && images.Images.Count > 0)
                        {
                            int index = property.Value.GetImageIndex();
                            Image image = images.Images[index < images.Images.Count ? index : 0];
                            Size size = property.Value.ImageSize.IsEmpty ? images.ImageSize : property.Value.ImageSize;
                            g.DrawImage(image, new Rectangle(valueLeft, bounds.Y + (RowHeight - size.Height) / 2, size.Width, size.Height));
                            valueLeft += size.Width + 4;
                        }
                        g.DrawString(property.Value.GetDisplayedText(), Font, text, new RectangleF(valueLeft, bounds.Y, width - valueLeft, RowHeight), format);
                    }
                    g.DrawLine(gridPen, labelWidth, bounds.Y, labelWidth, bounds.Bottom);
                    g.DrawLine(gridPen, LeftColumnWidth, bounds.Bottom - 1, width, bounds.Bottom - 1);
                }
            }
        }

        private void PaintComments(object sender, PaintEventArgs e)
        {
            e.Graphics.DrawLine(SystemPens.ControlDark, 0, 0, commentsView.Width, 0);
            if (selected == null)
                return;
            using (Font bold = new Font(Font, FontStyle.Bold))
            using (Brush text = new SolidBrush(ForeColor))
            {
                e.Graphics.DrawString(selected.Property.DisplayName, bold, text, 4, 6);
                e.Graphics.DrawString(selected.Property.Comment, Font, text, new RectangleF(4, 10 + bold.Height, commentsView.Width - 8, commentsView.Height - 14 - bold.Height));
            }
        }

        /// <summary>
        /// The scrolling area in which the rows are painted and clicked.
        /// </summary>
        private class RowsView : Panel
        {
            private readonly PropertyGrid grid;

            public RowsView(PropertyGrid grid)
            {
                this.grid = grid;
                Dock = DockStyle.Fill;
                AutoScroll = true;
                DoubleBuffered = true;
                ResizeRedraw = true;
            }

            protected override void OnPaint(PaintEventArgs e)
            {
                base.OnPaint(e);
                grid.PaintRows(e.Graphics);
            }

            protected override void OnMouseDown(MouseEventArgs e)
            {
                base.OnMouseDown(e);
                grid.RowClicked(e.Y - AutoScrollPosition.Y);
            }
        }

        #endregion
    }
}
