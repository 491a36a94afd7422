// Stand-in for Infragistics.Win.UltraWinGrid, built on DataGridView in virtual mode: it binds the data source, shows
// the columns that the layout names (caption, width, hidden, position), sorts by header click and by SortedColumns
// (with a column's SortComparer), selects rows, shows value-list text and pictures, and lets the draw filter paint
// the image elements and the focus rectangle. Styling that DataGridView can't show is accepted and ignored.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Win;

namespace Infragistics.Win.UltraWinGrid
{
    public enum AutoFitStyle { None, ResizeAllColumns, ExtendLastColumn }
    public enum ColumnStyle { Default, Image }
    public enum AllowAddNew { Default, No, Yes }
    public enum AllowColMoving { Default, NotAllowed, WithinBand }
    public enum AllowColSwapping { Default, NotAllowed, WithinBand }
    public enum CellClickAction { Default, EditAndSelectText, RowSelect }
    public enum ColumnAutoSizeMode { Default, None, VisibleRows, AllRowsInBand }
    public enum HeaderClickAction { Default, Select, SortSingle, SortMulti }
    public enum SelectType { Default, None, Single, Extended }
    public enum SummaryDisplayAreas { None, BottomFixed, InGroupByRows }
    public enum ScrollBounds { ScrollToLastItem, ScrollToFill }
    public enum ScrollStyle { Deferred, Immediate }
    public enum ViewStyleBand { Basic, OutlookGroupBy }
    public enum SortIndicator { None, Ascending, Descending, Disabled }
    public enum RefreshRow { RefreshDisplay, ReloadData }
    public enum PerformAutoSizeType { None, VisibleRows, AllRowsInBand }

    public delegate void AfterSelectChangeEventHandler(object sender, AfterSelectChangeEventArgs e);

    /// <summary>
    /// Empty in this stub, while UltraGrid's AfterSelectChangeEventArgs carries the Type of what
    /// was selected.
    /// </summary>
    public class AfterSelectChangeEventArgs : EventArgs
    {
    }

    public class CellUIElement : UIElement
    {
        public CellUIElement(UltraGridCell cell, Rectangle rect)
            : base(null, rect, cell.Column, cell)
        {
            Cell = cell;
        }

        public UltraGridCell Cell { get; private set; }
        public UltraGridColumn Column { get { return Cell.Column; } }
    }

    public class HeaderUIElement : UIElement
    {
        public HeaderUIElement(ColumnHeader header, Rectangle rect)
            : base(null, rect, header, null) { }
    }

    /// <summary>The grid's whole display area: finds the element under a point.</summary>
    public class UltraGridUIElement
    {
        private readonly UltraGrid _grid;

        internal UltraGridUIElement(UltraGrid grid)
        {
            _grid = grid;
        }

        public UIElement ElementFromPoint(Point point)
        {
            return _grid.ElementFromPoint(point);
        }
    }

    public class ColumnHeader
    {
        internal ColumnHeader(UltraGridColumn column)
        {
            Column = column;
            VisiblePosition = -1;
        }

        public UltraGridColumn Column { get; private set; }
        public string Caption { get; set; }
        public int VisiblePosition { get; set; }
        public Appearance Appearance { get; set; }
    }

    public class UltraGridColumn
    {
        private SortIndicator _sortIndicator;

        public UltraGridColumn(string key)
            : this(key, -1, null) { }

        /// <param name="valueList">the id of the layout's ValueList that the column shows its values through</param>
        public UltraGridColumn(string key, int position, object valueList)
            : this(key, position, valueList, 0, SortIndicator.None, false) { }

        public UltraGridColumn(string key, int position, object valueList, int sortIndex, SortIndicator sortIndicator, bool hidden)
        {
            Key = key;
            Header = new ColumnHeader(this);
            ValueListId = valueList as int?;
            _sortIndicator = sortIndicator;
            Hidden = hidden;
        }

        internal UltraGridBand Band { get; set; }
        internal int? ValueListId { get; private set; }
        internal PropertyDescriptor Property { get; set; }
        internal DataGridViewColumn GridColumn { get; set; }

        public string Key { get; private set; }
        public ColumnHeader Header { get; private set; }
        public int Width { get; set; }
        public int MinWidth { get; set; }
        public int MaxWidth { get; set; }
        public bool Hidden { get; set; }
        public ColumnStyle Style { get; set; }
        public IComparer SortComparer { get; set; }
        public ValueList ValueList { get; set; }

        /// <summary>Setting it sorts the band by this column (alone).</summary>
        public SortIndicator SortIndicator
        {
            get { return _sortIndicator; }
            set
            {
                _sortIndicator = value;
                if (Band != null)
                    Band.SortedColumns.SortBy(this, false);
            }
        }

        internal void SetSortIndicator(SortIndicator value)
        {
            _sortIndicator = value;
        }
    }

    public class ColumnsCollection : IEnumerable<UltraGridColumn>
    {
        private readonly List<UltraGridColumn> _columns = new List<UltraGridColumn>();
        private readonly UltraGridBand _band;

        internal ColumnsCollection(UltraGridBand band)
        {
            _band = band;
        }

        public int Count { get { return _columns.Count; } }

        public UltraGridColumn this[int index] { get { return _columns[index]; } }

        /// <summary>Throws when the band has no column of that key.</summary>
        public UltraGridColumn this[string key]
        {
            get
            {
                UltraGridColumn column = _columns.Find(c => c.Key == key);
                if (column == null)
                    throw new ArgumentException("Key not found: " + key, "key");
                return column;
            }
        }

        public void AddRange(object[] columns)
        {
            foreach (UltraGridColumn column in columns)
                Add(column);
        }

        internal void Add(UltraGridColumn column)
        {
            column.Band = _band;
            _columns.Add(column);
        }

        internal bool Exists(string key)
        {
            return _columns.Exists(c => c.Key == key);
        }

        public IEnumerator<UltraGridColumn> GetEnumerator() { return _columns.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    /// <summary>The band's sort: the columns whose SortIndicator is set, in the order they were set.</summary>
    public class SortedColumnsCollection : IEnumerable<UltraGridColumn>
    {
        private readonly List<UltraGridColumn> _sorted = new List<UltraGridColumn>();
        private readonly UltraGridBand _band;

        internal SortedColumnsCollection(UltraGridBand band)
        {
            _band = band;
        }

        public int Count { get { return _sorted.Count; } }

        internal void SortBy(UltraGridColumn column, bool add)
        {
            if (!add)
            {
                foreach (UltraGridColumn other in _sorted.Where(c => c != column).ToList())
                    other.SetSortIndicator(SortIndicator.None);
                _sorted.Clear();
            }
            _sorted.Remove(column);
            if (column.SortIndicator == SortIndicator.Ascending || column.SortIndicator == SortIndicator.Descending)
                _sorted.Add(column);
            RefreshSort(false);
        }

        /// <summary>Sorts the rows again by the sorted columns.</summary>
        public void RefreshSort(bool regroup)
        {
            if (_band.Grid != null)
                _band.Grid.ApplySort();
        }

        internal int Compare(UltraGridRow x, UltraGridRow y)
        {
            foreach (UltraGridColumn column in _sorted)
            {
                UltraGridCell cx = x.Cells[column.Key], cy = y.Cells[column.Key];
                int result = column.SortComparer != null ? column.SortComparer.Compare(cx, cy) : CompareValues(cx.Value, cy.Value);
                if (result != 0)
                    return column.SortIndicator == SortIndicator.Descending ? -result : result;
            }
            return x.ListIndex.CompareTo(y.ListIndex);
        }

        private static int CompareValues(object x, object y)
        {
            if (x == null || x is DBNull)
                return y == null || y is DBNull ? 0 : -1;
            if (y == null || y is DBNull)
                return 1;
            return x is IComparable && x.GetType() == y.GetType() ? ((IComparable)x).CompareTo(y) : string.Compare(x.ToString(), y.ToString(), StringComparison.CurrentCulture);
        }

        public IEnumerator<UltraGridColumn> GetEnumerator() { return _sorted.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public class UltraGridBand
    {
        /// <summary>
        /// parentIndex is ignored and the grid uses only its first band, unlike UltraGrid, which
        /// shows child bands for hierarchical data.
        /// </summary>
        public UltraGridBand(string key, int parentIndex)
        {
            Key = key;
            Columns = new ColumnsCollection(this);
            SortedColumns = new SortedColumnsCollection(this);
        }

        internal UltraGrid Grid { get; set; }
        public string Key { get; private set; }
        public ColumnsCollection Columns { get; private set; }
        public SortedColumnsCollection SortedColumns { get; private set; }
    }

    public class BandsCollection : List<UltraGridBand>
    {
    }

    public class ValueListsCollection : List<ValueList>
    {
    }

    public class GroupByBox
    {
        public Appearance Appearance { get; set; }
        public Appearance BandLabelAppearance { get; set; }
        public Appearance PromptAppearance { get; set; }
        public UIElementBorderStyle BorderStyle { get; set; }
        public bool Hidden { get; set; }
    }

    public class UltraGridOverride
    {
        public AllowAddNew AllowAddNew { get; set; }
        public AllowColMoving AllowColMoving { get; set; }
        public AllowColSwapping AllowColSwapping { get; set; }
        public DefaultableBoolean AllowDelete { get; set; }
        public DefaultableBoolean AllowUpdate { get; set; }
        public UIElementBorderStyle BorderStyleCell { get; set; }
        public UIElementBorderStyle BorderStyleRow { get; set; }
        public Appearance CardAreaAppearance { get; set; }
        public Appearance CellAppearance { get; set; }
        public CellClickAction CellClickAction { get; set; }
        public DefaultableBoolean CellMultiLine { get; set; }
        public int CellPadding { get; set; }
        public ColumnAutoSizeMode ColumnAutoSizeMode { get; set; }
        public TextOrientationInfo ColumnHeaderTextOrientation { get; set; }
        public DefaultableBoolean GroupByColumnsHidden { get; set; }
        public Appearance GroupByRowAppearance { get; set; }
        public string GroupByRowDescriptionMask { get; set; }
        public Appearance HeaderAppearance { get; set; }
        public HeaderClickAction HeaderClickAction { get; set; }
        public HeaderStyle HeaderStyle { get; set; }
        public Appearance RowAppearance { get; set; }
        public DefaultableBoolean RowSelectors { get; set; }
        public SelectType SelectTypeCell { get; set; }
        public SelectType SelectTypeCol { get; set; }
        public SelectType SelectTypeRow { get; set; }
        public SummaryDisplayAreas SummaryDisplayArea { get; set; }
        public Appearance TemplateAddRowAppearance { get; set; }
    }

    public class UltraGridLayout
    {
        private readonly UltraGrid _grid;

        internal UltraGridLayout(UltraGrid grid)
        {
            _grid = grid;
            Bands = new BandsCollection();
            BandsSerializer = new BandsCollection();
            GroupByBox = new GroupByBox();
            Override = new UltraGridOverride();
            ValueLists = new ValueListsCollection();
            UIElement = new UltraGridUIElement(grid);
        }

        public Appearance Appearance { get; set; }
        public AutoFitStyle AutoFitStyle { get; set; }
        public BandsCollection Bands { get; private set; }
        /// <summary>The bands that the designer laid out; the first one is used when data is bound.</summary>
        public BandsCollection BandsSerializer { get; private set; }
        public UIElementBorderStyle BorderStyle { get; set; }
        public DefaultableBoolean CaptionVisible { get; set; }
        public GroupByBox GroupByBox { get; private set; }
        public int MaxColScrollRegions { get; set; }
        public int MaxRowScrollRegions { get; set; }
        public UltraGridOverride Override { get; private set; }
        public ScrollBounds ScrollBounds { get; set; }
        public ScrollStyle ScrollStyle { get; set; }
        public ValueListsCollection ValueLists { get; private set; }
        public ViewStyleBand ViewStyleBand { get; set; }
        public UltraGridUIElement UIElement { get; private set; }

        /// <summary>
        /// sizeHiddenColumns is ignored here, and any type but VisibleRows sizes to all cells; in
        /// UltraGrid that argument decides whether hidden columns are sized too.
        /// </summary>
        public void PerformAutoResizeColumns(bool sizeHiddenColumns, PerformAutoSizeType type)
        {
            _grid.View.AutoResizeColumns(type == PerformAutoSizeType.VisibleRows ? DataGridViewAutoSizeColumnsMode.DisplayedCells : DataGridViewAutoSizeColumnsMode.AllCells);
        }
    }

    public class UltraGridCell
    {
        internal UltraGridCell(UltraGridRow row, UltraGridColumn column)
        {
            Row = row;
            Column = column;
        }

        public UltraGridRow Row { get; private set; }
        public UltraGridColumn Column { get; private set; }

        public object Value
        {
            // Read-only in this stub, while a cell's Value can also be set in UltraGrid.
            get { return Column.Property == null ? null : Column.Property.GetValue(Row.ListObject); }
        }
    }

    public class CellsCollection
    {
        private readonly UltraGridRow _row;

        internal CellsCollection(UltraGridRow row)
        {
            _row = row;
        }

        public UltraGridCell this[string key]
        {
            get { return new UltraGridCell(_row, _row.Band.Columns[key]); }
        }
    }

    public class UltraGridRow
    {
        private readonly UltraGrid _grid;

        internal UltraGridRow(UltraGrid grid, UltraGridBand band, object listObject, int listIndex)
        {
            _grid = grid;
            Band = band;
            ListObject = listObject;
            ListIndex = listIndex;
            Cells = new CellsCollection(this);
        }

        internal int ListIndex { get; set; }
        public UltraGridBand Band { get; private set; }
        public object ListObject { get; private set; }
        public CellsCollection Cells { get; private set; }
        public int Index { get { return _grid.RowList.IndexOf(this); } }

        public bool Selected
        {
            get { int i = Index; return i >= 0 && i < _grid.View.RowCount && _grid.View.Rows[i].Selected; }
            set
            {
                int i = Index;
                if (i < 0)
                    return;
                _grid._selectionTouched = true;
                if (value && !_grid.View.MultiSelect)
                    _grid.View.ClearSelection();
                _grid.View.Rows[i].Selected = value;
                if (value && _grid.View.ColumnCount > 0)
                    _grid.SetCurrentRow(i);
            }
        }

        /// <summary>
        /// Both actions only repaint the row here, while UltraGrid's ReloadData re-reads the row
        /// from its data. Each paint here reads values from the list object anyway.
        /// </summary>
        public void Refresh(RefreshRow action)
        {
            int i = Index;
            if (i >= 0)
                _grid.View.InvalidateRow(i);
        }
    }

    public class RowsCollection : IEnumerable<UltraGridRow>
    {
        private readonly UltraGrid _grid;

        internal RowsCollection(UltraGrid grid)
        {
            _grid = grid;
        }

        public int Count { get { return _grid.RowList.Count; } }
        public UltraGridRow this[int index] { get { return _grid.RowList[index]; } }
        public IEnumerator<UltraGridRow> GetEnumerator() { return _grid.RowList.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public class SelectedRowsCollection : IEnumerable<UltraGridRow>
    {
        private readonly UltraGrid _grid;

        internal SelectedRowsCollection(UltraGrid grid)
        {
            _grid = grid;
        }

        private List<UltraGridRow> Rows
        {
            get { return _grid.RowList.Where((r, i) => i < _grid.View.RowCount && _grid.View.Rows[i].Selected).ToList(); }
        }

        public int Count { get { return Rows.Count; } }
        public UltraGridRow this[int index] { get { return Rows[index]; } }
        public IEnumerator<UltraGridRow> GetEnumerator() { return Rows.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    /// <summary>
    /// Only Rows is offered here, while UltraGrid's Selected also has Cells and Columns.
    /// </summary>
    public class Selected
    {
        internal Selected(UltraGrid grid)
        {
            Rows = new SelectedRowsCollection(grid);
        }

        public SelectedRowsCollection Rows { get; private set; }
    }

    public class UltraGrid : Control, ISupportInitialize
    {
        internal readonly DataGridView View = new GridView();

        /// <summary>Hands Enter on as a KeyPress, as UltraGrid does, instead of moving to the next row.</summary>
        private class GridView : DataGridView
        {
            protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
            {
                if (keyData != Keys.Enter)
                    return base.ProcessCmdKey(ref msg, keyData);
                OnKeyPress(new KeyPressEventArgs('\r'));
                return true;
            }
        }
        internal readonly List<UltraGridRow> RowList = new List<UltraGridRow>();
        private readonly List<UltraGridColumn> _shownColumns = new List<UltraGridColumn>();
        private object _dataSource;
        private bool _inSelection;
        internal bool _selectionTouched;

        public UltraGrid()
        {
            DisplayLayout = new UltraGridLayout(this);
            Rows = new RowsCollection(this);
            Selected = new Selected(this);
            View.Dock = DockStyle.Fill;
            View.VirtualMode = true;
            // Cells are never editable, and rows can't be added or deleted, whatever AllowUpdate,
            // AllowAddNew, AllowDelete or CellClickAction say. In UltraGrid these settings allow
            // editing, adding and deleting.
            View.ReadOnly = true;
            View.AllowUserToAddRows = false;
            View.AllowUserToDeleteRows = false;
            View.AllowUserToResizeRows = false;
            View.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            View.BackgroundColor = SystemColors.Window;
            View.CellValueNeeded += (s, e) => e.Value = CellAt(e.RowIndex, e.ColumnIndex).Value;
            View.CellPainting += ViewCellPainting;
            View.ColumnHeaderMouseClick += ViewColumnHeaderMouseClick;
            View.SelectionChanged += (s, e) => { if (!_inSelection && AfterSelectChange != null) AfterSelectChange(this, new AfterSelectChangeEventArgs()); };
            // AfterRowActivate is raised on every current-cell change, also between cells of one
            // row, while UltraGrid raises it when a row becomes active.
            View.CurrentCellChanged += (s, e) => { if (!_inSelection && AfterRowActivate != null) AfterRowActivate(this, EventArgs.Empty); };
            // Unlike DataGridView, the grid selects no row by itself: the first row that DataGridView makes current
            // when it is shown is unselected again, unless a row was selected first.
            View.HandleCreated += (s, e) => View.BeginInvoke((MethodInvoker)(() =>
            {
                if (_selectionTouched)
                    return;
                _inSelection = true;
                View.CurrentCell = null;
                View.ClearSelection();
                _inSelection = false;
            }));
            View.MouseDown += (s, e) => _selectionTouched = true;
            View.MouseClick += (s, e) => OnMouseClick(e);
            View.MouseDoubleClick += (s, e) => OnMouseDoubleClick(e);
            View.KeyPress += (s, e) => OnKeyPress(e);
            Controls.Add(View);
        }

        public event AfterSelectChangeEventHandler AfterSelectChange;
        public event EventHandler AfterRowActivate;

        public UltraGridLayout DisplayLayout { get; private set; }
        public RowsCollection Rows { get; private set; }
        public Selected Selected { get; private set; }
        public IUIElementDrawFilter DrawFilter { get; set; }

        /// <summary>Binding a list (or a list source such as a DataTable) shows its items as rows.</summary>
        public object DataSource
        {
            get { return _dataSource; }
            set
            {
                _dataSource = value;
                Bind();
            }
        }

        /// <summary>
        /// Does nothing here; EndInit alone applies the layout.
        /// </summary>
        public void BeginInit()
        {
        }

        /// <summary>Applies the designer's layout to the DataGridView.</summary>
        public void EndInit()
        {
            // The layout reaches the DataGridView only here, so settings made after EndInit don't
            // show, except HeaderClickAction, which is read at each click. UltraGrid applies
            // layout changes when they are made.
            UltraGridOverride o = DisplayLayout.Override;
            // None and Default both give multi-select here, while SelectTypeRow None allows no row
            // selection in UltraGrid.
            View.MultiSelect = o.SelectTypeRow != SelectType.Single;
            View.RowHeadersVisible = o.RowSelectors != DefaultableBoolean.False;
            View.AllowUserToOrderColumns = o.AllowColMoving != AllowColMoving.NotAllowed;
            View.BorderStyle = DisplayLayout.BorderStyle == UIElementBorderStyle.None ? BorderStyle.None : BorderStyle.FixedSingle;
            View.CellBorderStyle = o.BorderStyleRow == UIElementBorderStyle.None ? DataGridViewCellBorderStyle.SingleVertical : DataGridViewCellBorderStyle.Single;
            // ExtendLastColumn maps to None here, unlike UltraGrid, which widens the last column
            // to fill the grid.
            View.AutoSizeColumnsMode = DisplayLayout.AutoFitStyle == AutoFitStyle.ResizeAllColumns ? DataGridViewAutoSizeColumnsMode.Fill : DataGridViewAutoSizeColumnsMode.None;
            if (DisplayLayout.Appearance != null && !DisplayLayout.Appearance.BackColor.IsEmpty)
                View.BackgroundColor = DisplayLayout.Appearance.BackColor;
            Appearance row = o.RowAppearance ?? o.CellAppearance;
            if (row != null && !row.BackColor.IsEmpty)
                View.DefaultCellStyle.BackColor = row.BackColor;
            if (row != null && !row.BorderColor.IsEmpty)
                View.GridColor = row.BorderColor;
        }

        internal void SetCurrentRow(int index)
        {
            UltraGridColumn first = _shownColumns.FirstOrDefault(c => !c.Hidden);
            if (first == null)
                return;
            bool keep = View.MultiSelect;
            List<int> selected = Enumerable.Range(0, View.RowCount).Where(i => View.Rows[i].Selected).ToList();
            View.CurrentCell = View.Rows[index].Cells[first.GridColumn.Index];
            foreach (int i in selected)
                View.Rows[i].Selected = keep || i == index;
        }

        private UltraGridBand Band
        {
            get { return DisplayLayout.Bands.Count > 0 ? DisplayLayout.Bands[0] : null; }
        }

        private UltraGridCell CellAt(int row, int column)
        {
            return new UltraGridCell(RowList[row], _shownColumns[column]);
        }

        private void Bind()
        {
            IList list = _dataSource == null ? null : ListBindingHelper.GetList(_dataSource) as IList;
            if (Band == null)
            {
                UltraGridBand band = DisplayLayout.BandsSerializer.Count > 0 ? DisplayLayout.BandsSerializer[0] : new UltraGridBand("Band 0", -1);
                band.Grid = this;
                DisplayLayout.Bands.Add(band);
            }
            if (list != null)
            {
                // The layout's columns are matched to the data's properties; properties that it doesn't name are added.
                foreach (PropertyDescriptor property in ListBindingHelper.GetListItemProperties(_dataSource))
                {
                    if (!Band.Columns.Exists(property.Name))
                        Band.Columns.Add(new UltraGridColumn(property.Name));
                    Band.Columns[property.Name].Property = property;
                }
                BuildColumns();
            }
            ReloadRows(list);
        }

        private void BuildColumns()
        {
            View.Columns.Clear();
            _shownColumns.Clear();
            foreach (UltraGridColumn column in Band.Columns.Where(c => c.Property != null))
            {
                if (column.ValueList == null && column.ValueListId != null)
                    column.ValueList = DisplayLayout.ValueLists.Find(v => v.Id == column.ValueListId.Value);
                var gridColumn = new DataGridViewTextBoxColumn
                {
                    Name = column.Key,
                    HeaderText = column.Header.Caption ?? column.Property.DisplayName,
                    Visible = !column.Hidden,
                    SortMode = DataGridViewColumnSortMode.Programmatic,
                    MinimumWidth = Math.Max(2, column.MinWidth),
                };
                if (column.Width > 0)
                {
                    gridColumn.Width = column.Width;
                    gridColumn.FillWeight = column.Width;
                }
                if (column.MaxWidth > 0 && column.MaxWidth == column.MinWidth)
                {
                    gridColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
                    gridColumn.Resizable = DataGridViewTriState.False;
                }
                column.GridColumn = gridColumn;
                View.Columns.Add(gridColumn);
                _shownColumns.Add(column);
            }
            foreach (UltraGridColumn column in _shownColumns.Where(c => c.Header.VisiblePosition >= 0).OrderBy(c => c.Header.VisiblePosition))
                column.GridColumn.DisplayIndex = Math.Min(column.Header.VisiblePosition, View.Columns.Count - 1);
            foreach (UltraGridColumn column in _shownColumns.Where(c => c.SortIndicator != SortIndicator.None && !Band.SortedColumns.Contains(c)))
                Band.SortedColumns.SortBy(column, true);
        }

        /// <summary>Makes a row for each item of the list, keeping the rows of items that are still there.</summary>
        private void ReloadRows(IList list)
        {
            List<UltraGridRow> selected = Selected.Rows.ToList();
            var old = new Dictionary<object, UltraGridRow>(new ReferenceComparer());
            foreach (UltraGridRow row in RowList)
                old[row.ListObject] = row;
            RowList.Clear();
            if (list != null)
            {
                for (int i = 0; i < list.Count; i++)
                {
                    UltraGridRow row;
                    if (old.TryGetValue(list[i], out row))
                        row.ListIndex = i;
                    else
                        row = new UltraGridRow(this, Band, list[i], i);
                    RowList.Add(row);
                }
            }
            ApplySort(selected);
        }

        /// <summary>Re-reads the bound list, for a list that was changed in place.</summary>
        public override void Refresh()
        {
            if (_dataSource != null)
                ReloadRows(ListBindingHelper.GetList(_dataSource) as IList);
            base.Refresh();
        }

        internal void ApplySort(List<UltraGridRow> selected = null)
        {
            selected = selected ?? Selected.Rows.ToList();
            _inSelection = true;
            try
            {
                if (Band != null && Band.SortedColumns.Count > 0)
                    RowList.Sort(Band.SortedColumns.Compare);
                View.RowCount = 0;
                View.RowCount = RowList.Count;
                // Unlike DataGridView, the grid selects no row by itself.
                if (selected.Count == 0)
                    View.CurrentCell = null;
                View.ClearSelection();
                foreach (UltraGridRow row in selected.Where(RowList.Contains))
                    View.Rows[row.Index].Selected = true;
                foreach (UltraGridColumn column in _shownColumns)
                    column.GridColumn.HeaderCell.SortGlyphDirection = column.SortIndicator == SortIndicator.Ascending ? SortOrder.Ascending
                        : column.SortIndicator == SortIndicator.Descending ? SortOrder.Descending : SortOrder.None;
            }
            finally
            {
                _inSelection = false;
            }
            View.Invalidate();
        }

        private void ViewColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            HeaderClickAction action = DisplayLayout.Override.HeaderClickAction;
            if (e.Button != MouseButtons.Left || (action != HeaderClickAction.SortMulti && action != HeaderClickAction.SortSingle))
                return;
            UltraGridColumn column = _shownColumns[e.ColumnIndex];
            column.SetSortIndicator(column.SortIndicator == SortIndicator.Ascending ? SortIndicator.Descending : SortIndicator.Ascending);
            Band.SortedColumns.SortBy(column, action == HeaderClickAction.SortMulti && (ModifierKeys & Keys.Control) != 0);
        }

        /// <summary>The text and picture that a cell shows: its value, through the column's value list.</summary>
        private static void Display(UltraGridColumn column, object value, out string text, out Image image)
        {
            text = column.Style == ColumnStyle.Image ? null : Convert.ToString(value);
            image = value as Image;
            if (column.ValueList == null)
                return;
            ValueListItem item = column.ValueList.Find(value);
            ValueListDisplayStyle style = column.ValueList.DisplayStyle;
            if (item == null)
            {
                text = style == ValueListDisplayStyle.Picture ? null : text;
                return;
            }
            text = style == ValueListDisplayStyle.Picture ? null : item.DisplayText;
            image = style == ValueListDisplayStyle.DisplayText || item.Appearance == null ? null : item.Appearance.Image as Image;
        }

        /// <summary>The elements of a cell, innermost first: its image or its text, inside the cell element.</summary>
        private UIElement ElementOf(int rowIndex, int columnIndex, Rectangle bounds)
        {
            UltraGridCell cell = CellAt(rowIndex, columnIndex);
            string text;
            Image image;
            Display(cell.Column, cell.Value, out text, out image);
            var cellElement = new CellUIElement(cell, bounds);
            if (image != null || cell.Column.Style == ColumnStyle.Image)
                return new ImageUIElement(new EmbeddableImageRendererUIElement(cellElement, bounds, cell.Column, cell), bounds, cell.Column, cell);
            return new EditorWithTextDisplayTextUIElement(cellElement, bounds, cell.Column, cell);
        }

        internal UIElement ElementFromPoint(Point point)
        {
            DataGridView.HitTestInfo hit = View.HitTest(point.X, point.Y);
            if (hit.Type == DataGridViewHitTestType.ColumnHeader)
            {
                Rectangle bounds = View.GetCellDisplayRectangle(hit.ColumnIndex, -1, false);
                return new UIElement(new HeaderUIElement(_shownColumns[hit.ColumnIndex].Header, bounds), bounds, _shownColumns[hit.ColumnIndex].Header, null);
            }
            if (hit.Type == DataGridViewHitTestType.Cell)
                return ElementOf(hit.RowIndex, hit.ColumnIndex, View.GetCellDisplayRectangle(hit.ColumnIndex, hit.RowIndex, false));
            return null;
        }

        private bool Filtered(DrawPhase phase, UIElement element, Graphics graphics)
        {
            if (DrawFilter == null)
                return false;
            var p = new UIElementDrawParams(element, graphics);
            return (DrawFilter.GetPhasesToFilter(ref p) & phase) != 0 && DrawFilter.DrawElement(phase, ref p);
        }

        private void ViewCellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            if (e.RowIndex < 0 || e.ColumnIndex < 0 || e.RowIndex >= RowList.Count)
                return;
            bool selected = (e.State & DataGridViewElementStates.Selected) != 0;
            using (var back = new SolidBrush(selected ? e.CellStyle.SelectionBackColor : e.CellStyle.BackColor))
                e.Graphics.FillRectangle(back, e.CellBounds);
            e.Paint(e.ClipBounds, DataGridViewPaintParts.Border);
            UIElement element = ElementOf(e.RowIndex, e.ColumnIndex, e.CellBounds);
            string text;
            Image image;
            UltraGridCell cell = CellAt(e.RowIndex, e.ColumnIndex);
            Display(cell.Column, cell.Value, out text, out image);
            if (element is ImageUIElement)
            {
                if (!Filtered(DrawPhase.BeforeDrawImage, element, e.Graphics) && image != null)
                {
                    Rectangle r = element.RectInsideBorders;
                    e.Graphics.DrawImage(image, r.X + (r.Width - image.Width) / 2, r.Y + (r.Height - image.Height) / 2, image.Width, image.Height);
                }
            }
            else if (!string.IsNullOrEmpty(text))
            {
                TextRenderer.DrawText(e.Graphics, text, e.CellStyle.Font, Rectangle.Inflate(e.CellBounds, -2, 0),
                    selected ? e.CellStyle.SelectionForeColor : e.CellStyle.ForeColor,
                    TextFormatFlags.VerticalCenter | TextFormatFlags.Left | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix);
            }
            if (View.Focused && View.CurrentCellAddress.Y == e.RowIndex && View.CurrentCellAddress.X == e.ColumnIndex
                && !Filtered(DrawPhase.BeforeDrawFocus, element.Parent ?? element, e.Graphics))
                ControlPaint.DrawFocusRectangle(e.Graphics, Rectangle.Inflate(e.CellBounds, -1, -1));
            e.Handled = true;
        }

        private class ReferenceComparer : IEqualityComparer<object>
        {
            public new bool Equals(object x, object y) { return ReferenceEquals(x, y); }
            public int GetHashCode(object o) { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(o); }
        }
    }
}
