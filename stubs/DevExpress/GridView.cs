// Stand-in for the DevExpress XtraGrid views, columns, bands and summaries that SolmeVo calls (not the vendor's
// code). The rows, groups and summaries are computed from the bound DataTable.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.BandedGrid;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;

namespace DevExpress.XtraGrid
{
    public class GridSummaryItem
    {
        public SummaryItemType SummaryType { get; set; } = SummaryItemType.None;

        public string FieldName { get; set; }

        public string DisplayFormat { get; set; }

        internal string Format(object value)
        {
            return string.IsNullOrEmpty(DisplayFormat) ? Convert.ToString(value) : string.Format(DisplayFormat, value);
        }
    }

    public class GridGroupSummaryItem : GridSummaryItem
    {
        public GridGroupSummaryItem()
        {
        }

        public GridGroupSummaryItem(SummaryItemType summaryType, string fieldName, GridColumn showInGroupColumnFooter, string displayFormat)
        {
            SummaryType = summaryType;
            FieldName = fieldName;
            ShowInGroupColumnFooter = showInGroupColumnFooter;
            DisplayFormat = displayFormat;
        }

        public GridColumn ShowInGroupColumnFooter { get; set; }
    }
}

namespace DevExpress.XtraGrid.Columns
{
    public class GridColumn
    {
        private string caption;
        private bool visible = true;
        private int width = 75;
        private int minWidth = 20;

        public GridView View { get; internal set; }

        public string Name { get; set; }

        public string FieldName { get; set; }

        public Type ColumnType { get; internal set; }

        public ColumnFilterMode FilterMode { get; set; }

        /// <summary>
        /// Never read in this stub, so a header alignment set through it does not change what is
        /// drawn, unlike DevExpress.
        /// </summary>
        public AppearanceObject AppearanceHeader { get; } = new AppearanceObject();

        public GridSummaryItem SummaryItem { get; } = new GridSummaryItem();

        public string Caption
        {
            get { return caption; }
            set { caption = value; View?.LayoutChanged(); }
        }

        /// <summary>False while the column is grouped; it comes back when ungrouped.</summary>
        public bool Visible
        {
            get { return visible && GroupIndex < 0; }
            set { visible = value; View?.LayoutChanged(); }
        }

        public int Width
        {
            get { return width; }
            set { width = Math.Max(value, minWidth); View?.LayoutChanged(); }
        }

        public int MinWidth
        {
            get { return minWidth; }
            set
            {
                minWidth = value;
                if (width < value)
                    Width = value;
            }
        }

        public int GroupIndex
        {
            get { return View == null ? -1 : View.GroupedColumns.IndexOf(this); }
            set { View.SetGroupIndex(this, value); }
        }

        public int VisibleIndex
        {
            get { return View == null ? -1 : View.VisibleColumns.IndexOf(this); }
        }

        /// <summary>The column's summary over all data rows.</summary>
        public string SummaryText
        {
            get
            {
                if (View == null || SummaryItem.SummaryType == SummaryItemType.None)
                    return "";
                return SummaryItem.Format(View.Summarize(SummaryItem.SummaryType, FieldName, View.AllDataRows));
            }
        }

        public void Group()
        {
            if (GroupIndex < 0)
                GroupIndex = View.GroupCount;
        }

        /// <summary>The width that fits the caption and every cell's text, not below MinWidth.</summary>
        public int GetBestWidth()
        {
            var font = View?.GridControl?.Font ?? Control.DefaultFont;
            int best = TextRenderer.MeasureText(Caption ?? "", font).Width;
            for (int handle = 0; View != null && handle < View.DataRowCount; handle++)
                best = Math.Max(best, TextRenderer.MeasureText(View.GetRowCellDisplayText(handle, this), font).Width);
            return Math.Max(best + 10, MinWidth);
        }

        public void BestFit()
        {
            Width = GetBestWidth();
        }
    }
}

namespace DevExpress.XtraGrid.Views.Base
{
    public delegate void DragObjectDropEventHandler(object sender, DragObjectDropEventArgs e);

    public class DragObjectDropEventArgs : EventArgs
    {
        public DragObjectDropEventArgs(object dragObject)
        {
            DragObject = dragObject;
        }

        public object DragObject { get; }
    }

    public class FocusedRowChangedEventArgs : EventArgs
    {
        public FocusedRowChangedEventArgs(int prevFocusedRowHandle, int focusedRowHandle)
        {
            PrevFocusedRowHandle = prevFocusedRowHandle;
            FocusedRowHandle = focusedRowHandle;
        }

        public int PrevFocusedRowHandle { get; }

        public int FocusedRowHandle { get; }
    }

    public class CustomColumnDisplayTextEventArgs : EventArgs
    {
        public CustomColumnDisplayTextEventArgs(GridColumn column, object value, string displayText)
        {
            Column = column;
            Value = value;
            DisplayText = displayText;
        }

        public GridColumn Column { get; }

        public object Value { get; }

        public string DisplayText { get; set; }
    }

    public class BaseView : Component, ISupportInitialize
    {
        private int lockCount;

        public string Name { get; set; }

        public GridControl GridControl { get; set; }

        public event EventHandler DataSourceChanged;

        public event DragObjectDropEventHandler DragObjectDrop;

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        public void BeginUpdate()
        {
            lockCount++;
        }

        public void EndUpdate()
        {
            if (lockCount > 0)
                lockCount--;
            LayoutChanged();
        }

        internal void LayoutChanged()
        {
            if (lockCount == 0)
                GridControl?.RefreshView();
        }

        internal virtual void OnDataSourceChanged()
        {
            DataSourceChanged?.Invoke(this, EventArgs.Empty);
        }

        internal void OnDragObjectDrop(object dragObject)
        {
            DragObjectDrop?.Invoke(this, new DragObjectDropEventArgs(dragObject));
        }
    }
}

namespace DevExpress.XtraGrid.Views.Grid
{
    public enum GroupFooterShowMode { Hidden, VisibleIfExpanded, VisibleAlways }

    public class GridOptionsView
    {
        public bool ColumnAutoWidth { get; set; } = true;
        public bool ShowFooter { get; set; }
        public bool ShowColumnHeaders { get; set; } = true;
        public bool ShowChildrenInGroupPanel { get; set; }
        public GroupFooterShowMode GroupFooterShowMode { get; set; }
    }

    public class GridOptionsBehavior
    {
        public bool Editable { get; set; } = true;
        public bool AllowIncrementalSearch { get; set; }
    }

    public class GridOptionsNavigation
    {
        public bool EnterMoveNextColumn { get; set; }
    }

    public class GridOptionsPrint
    {
        public bool ExpandAllDetails { get; set; }
        public bool PrintDetails { get; set; }
    }

    /// <summary>
    /// Rows of the bound DataTable ordered by the group values, table order within a group, all groups expanded.
    /// Data row handles are 0..DataRowCount-1 in display order; group rows are -1, -2, ... depth-first.
    /// </summary>
    public abstract class GridView : BaseView
    {
        private const int InvalidRowHandle = int.MinValue;

        private class GroupRow
        {
            public int Level;
            public GridColumn Column;
            public object Value;
            public int Start;
            public int End;
            public readonly List<int> Children = new List<int>();
        }

        private static readonly IComparer<object> ValueComparer = Comparer<object>.Create((a, b) =>
            a == null || a == DBNull.Value ? (b == null || b == DBNull.Value ? 0 : -1)
            : b == null || b == DBNull.Value ? 1 : Comparer.Default.Compare(a, b));

        private readonly List<GridColumn> groupedColumns = new List<GridColumn>();
        private List<int> sourceIndexes;
        private List<DataRow> dataRows;
        private List<GroupRow> groups;
        private List<int> visibleRows;
        private int focusedRowHandle = InvalidRowHandle;

        public event EventHandler<CustomColumnDisplayTextEventArgs> CustomColumnDisplayText;

        public event EventHandler<FocusedRowChangedEventArgs> FocusedRowChanged;

        /// <summary>
        /// These option objects are plain settings here that nothing reads, so Editable false,
        /// ShowFooter or a GroupFooterShowMode change nothing shown, unlike DevExpress, where they
        /// control editing, footers and group footers.
        /// </summary>
        public GridOptionsView OptionsView { get; } = new GridOptionsView();

        public GridOptionsBehavior OptionsBehavior { get; } = new GridOptionsBehavior();

        public GridOptionsNavigation OptionsNavigation { get; } = new GridOptionsNavigation();

        public GridOptionsPrint OptionsPrint { get; } = new GridOptionsPrint();

        public List<GridGroupSummaryItem> GroupSummary { get; } = new List<GridGroupSummaryItem>();

        /// <summary>Visible columns of visible bands, in band order then column order.</summary>
        public abstract List<GridColumn> VisibleColumns { get; }

        /// <summary>
        /// GridView is abstract in this stub, so only the banded views can be created, whereas
        /// DevExpress's GridView is itself a usable view.
        /// </summary>
        protected abstract IEnumerable<GridColumn> AllColumns { get; }

        internal List<GridColumn> GroupedColumns
        {
            get { return groupedColumns; }
        }

        public int GroupCount
        {
            get { return groupedColumns.Count; }
        }

        public int DataRowCount
        {
            get { return AllDataRows.Count; }
        }

        public int RowCount
        {
            get { EnsureRows(); return visibleRows.Count; }
        }

        public int FocusedRowHandle
        {
            get { return focusedRowHandle; }
            set
            {
                if (value == focusedRowHandle)
                    return;
                int previous = focusedRowHandle;
                focusedRowHandle = value;
                FocusedRowChanged?.Invoke(this, new FocusedRowChangedEventArgs(previous, value));
            }
        }

        internal List<DataRow> AllDataRows
        {
            get { EnsureRows(); return dataRows; }
        }

        public void BeginDataUpdate()
        {
            BeginUpdate();
        }

        public void EndDataUpdate()
        {
            InvalidateRows();
            EndUpdate();
        }

        /// <summary>
        /// Empty in this stub because its groups are never collapsed, whereas DevExpress expands
        /// every collapsed group here.
        /// </summary>
        public void ExpandAllGroups()
        {
        }

        public void BestFitColumns()
        {
            BeginUpdate();
            foreach (GridColumn column in AllColumns)
                column.BestFit();
            EndUpdate();
        }

        public GridColumn GetVisibleColumn(int index)
        {
            List<GridColumn> columns = VisibleColumns;
            return index >= 0 && index < columns.Count ? columns[index] : null;
        }

        public bool IsValidRowHandle(int rowHandle)
        {
            EnsureRows();
            return rowHandle >= 0 ? rowHandle < dataRows.Count : rowHandle >= -groups.Count;
        }

        public bool IsGroupRow(int rowHandle)
        {
            return rowHandle < 0 && IsValidRowHandle(rowHandle);
        }

        public int GetVisibleRowHandle(int rowVisibleIndex)
        {
            EnsureRows();
            return rowVisibleIndex >= 0 && rowVisibleIndex < visibleRows.Count ? visibleRows[rowVisibleIndex] : InvalidRowHandle;
        }

        /// <summary>The visible index after the given one, or an invalid handle past the last row.</summary>
        public int GetNextVisibleRow(int rowVisibleIndex)
        {
            return rowVisibleIndex + 1 < RowCount ? rowVisibleIndex + 1 : InvalidRowHandle;
        }

        public int GetRowLevel(int rowHandle)
        {
            return IsGroupRow(rowHandle) ? groups[-rowHandle - 1].Level : GroupCount;
        }

        public int GetChildRowCount(int rowHandle)
        {
            return IsGroupRow(rowHandle) ? groups[-rowHandle - 1].Children.Count : 0;
        }

        public int GetChildRowHandle(int rowHandle, int childIndex)
        {
            if (!IsGroupRow(rowHandle))
                return InvalidRowHandle;
            List<int> children = groups[-rowHandle - 1].Children;
            return childIndex >= 0 && childIndex < children.Count ? children[childIndex] : InvalidRowHandle;
        }

        public DataRow GetDataRow(int rowHandle)
        {
            return rowHandle >= 0 && IsValidRowHandle(rowHandle) ? dataRows[rowHandle] : null;
        }

        public DataRow GetFocusedDataRow()
        {
            return GetDataRow(FocusedRowHandle);
        }

        public int GetDataSourceRowIndex(int rowHandle)
        {
            return rowHandle >= 0 && IsValidRowHandle(rowHandle) ? sourceIndexes[rowHandle] : InvalidRowHandle;
        }

        public object GetRowCellValue(int rowHandle, GridColumn column)
        {
            if (IsGroupRow(rowHandle))
            {
                GroupRow group = groups[-rowHandle - 1];
                return group.Column == column ? group.Value : null;
            }
            DataRow row = GetDataRow(rowHandle);
            return row == null ? null : row[column.FieldName];
        }

        public string GetRowCellDisplayText(int rowHandle, GridColumn column)
        {
            object value = GetRowCellValue(rowHandle, column);
            var e = new CustomColumnDisplayTextEventArgs(column, value, value == null ? "" : Convert.ToString(value));
            CustomColumnDisplayText?.Invoke(this, e);
            return e.DisplayText;
        }

        /// <summary>"caption: value", then each group summary that is not shown in a group footer.</summary>
        public string GetGroupRowDisplayText(int rowHandle)
        {
            if (!IsGroupRow(rowHandle))
                return "";
            GroupRow group = groups[-rowHandle - 1];
            string text = group.Column.Caption + ": " + GetRowCellDisplayText(rowHandle, group.Column);
            Hashtable values = GetGroupSummaryValues(rowHandle);
            foreach (GridGroupSummaryItem item in GroupSummary.Where(i => i.ShowInGroupColumnFooter == null))
                text += " " + item.Format(values[item]);
            return text;
        }

        public Hashtable GetGroupSummaryValues(int rowHandle)
        {
            var values = new Hashtable();
            if (!IsGroupRow(rowHandle))
                return values;
            List<DataRow> rows = GroupDataRows(rowHandle);
            foreach (GridGroupSummaryItem item in GroupSummary)
                values[item] = Summarize(item.SummaryType, item.FieldName, rows);
            return values;
        }

        /// <summary>The group summary item shown in the column's group footer, with its value; an empty entry when none.</summary>
        public DictionaryEntry GetRowSummaryItem(int rowHandle, GridColumn column)
        {
            GridGroupSummaryItem item = GroupSummary.FirstOrDefault(i => i.ShowInGroupColumnFooter == column);
            if (item == null || !IsGroupRow(rowHandle))
                return new DictionaryEntry();
            return new DictionaryEntry(item, Summarize(item.SummaryType, item.FieldName, GroupDataRows(rowHandle)));
        }

        private List<DataRow> GroupDataRows(int groupRowHandle)
        {
            GroupRow group = groups[-groupRowHandle - 1];
            return dataRows.GetRange(group.Start, group.End - group.Start);
        }

        internal object Summarize(SummaryItemType type, string fieldName, List<DataRow> rows)
        {
            if (type == SummaryItemType.Count)
                return rows.Count;
            if (string.IsNullOrEmpty(fieldName))
                return null;
            List<object> values = rows.Select(r => r[fieldName]).Where(v => v != DBNull.Value).ToList();
            switch (type)
            {
                case SummaryItemType.Sum:
                    return values.Sum(v => Convert.ToDecimal(v));
                case SummaryItemType.Average:
                    return values.Count == 0 ? null : (object)values.Average(v => Convert.ToDecimal(v));
                case SummaryItemType.Min:
                    return values.Min();
                case SummaryItemType.Max:
                    return values.Max();
                // Custom gives null here, whereas DevExpress raises the view's
                // CustomSummaryCalculate event to get a custom summary's value.
                default:
                    return null;
            }
        }

        internal void SetGroupIndex(GridColumn column, int index)
        {
            groupedColumns.Remove(column);
            if (index >= 0)
                groupedColumns.Insert(Math.Min(index, groupedColumns.Count), column);
            InvalidateRows();
            LayoutChanged();
        }

        internal void ClearGrouping()
        {
            groupedColumns.Clear();
            InvalidateRows();
        }

        internal override void OnDataSourceChanged()
        {
            InvalidateRows();
            base.OnDataSourceChanged();
        }

        internal void FocusFirstRow()
        {
            FocusedRowHandle = GetVisibleRowHandle(0);
        }

        private void InvalidateRows()
        {
            dataRows = null;
        }

        private void EnsureRows()
        {
            // Rows stay cached until the data source is reassigned, grouping changes or
            // EndDataUpdate runs, so edits to the bound DataTable are not seen on their own,
            // unlike XtraGrid, which follows the table's change notifications.
            if (dataRows != null)
                return;
            // Only a DataTable source gives rows in this stub; a DataView or another list yields
            // none, whereas XtraGrid binds those too.
            DataView source = (GridControl?.DataSource as DataTable)?.DefaultView;
            IEnumerable<int> order = Enumerable.Range(0, source?.Count ?? 0);
            IOrderedEnumerable<int> sorted = null;
            foreach (GridColumn column in groupedColumns)
            {
                Func<int, object> key = i => source[i][column.FieldName];
                sorted = sorted == null ? order.OrderBy(key, ValueComparer) : sorted.ThenBy(key, ValueComparer);
            }
            sourceIndexes = (sorted ?? order).ToList();
            dataRows = sourceIndexes.Select(i => source[i].Row).ToList();
            groups = new List<GroupRow>();
            visibleRows = new List<int>();
            AddRows(null, 0, 0, dataRows.Count);
        }

        private void AddRows(GroupRow parent, int level, int start, int end)
        {
            if (level == groupedColumns.Count)
            {
                for (int handle = start; handle < end; handle++)
                {
                    visibleRows.Add(handle);
                    parent?.Children.Add(handle);
                }
                return;
            }
            GridColumn column = groupedColumns[level];
            for (int i = start; i < end; )
            {
                object value = dataRows[i][column.FieldName];
                int j = i;
                while (j < end && ValueComparer.Compare(dataRows[j][column.FieldName], value) == 0)
                    j++;
                var group = new GroupRow { Level = level, Column = column, Value = value, Start = i, End = j };
                groups.Add(group);
                visibleRows.Add(-groups.Count);
                parent?.Children.Add(-groups.Count);
                AddRows(group, level + 1, i, j);
                i = j;
            }
        }
    }
}

namespace DevExpress.XtraGrid.Views.BandedGrid
{
    public class BandedGridColumn : GridColumn
    {
        private GridBand ownerBand;

        /// <summary>Setting it moves the column into that band.</summary>
        public GridBand OwnerBand
        {
            get { return ownerBand; }
            set
            {
                ownerBand?.Columns.Remove(this);
                ownerBand = value;
                value?.Columns.Add(this);
                View?.LayoutChanged();
            }
        }

        public int ColVIndex
        {
            get { return ownerBand == null || !Visible ? -1 : ownerBand.Columns.Where(c => c.Visible).ToList().IndexOf(this); }
        }

        /// <summary>
        /// Stored but never read, so every column lies in one row of its band, unlike DevExpress
        /// banded views, which place columns by RowIndex.
        /// </summary>
        public int RowIndex { get; set; }
    }

    public class BandedGridColumnCollection : Collection<BandedGridColumn>
    {
        public BandedGridColumn this[string fieldName]
        {
            get { return this.FirstOrDefault(c => c.FieldName == fieldName); }
        }

        public int VisibleColumnCount
        {
            get { return this.Count(c => c.Visible); }
        }
    }

    public class GridBandCollection : Collection<GridBand>
    {
        private readonly BandedGridView view;
        private readonly GridBand ownerBand;

        internal GridBandCollection(BandedGridView view, GridBand ownerBand)
        {
            this.view = view;
            this.ownerBand = ownerBand;
        }

        public GridBand this[string name]
        {
            get { return this.FirstOrDefault(b => b.Name == name); }
        }

        /// <summary>A new band with that caption and an empty Name.</summary>
        public GridBand AddBand(string caption)
        {
            var band = new GridBand { Caption = caption };
            Add(band);
            return band;
        }

        public void AddRange(GridBand[] bands)
        {
            foreach (GridBand band in bands)
                Add(band);
        }

        protected override void InsertItem(int index, GridBand item)
        {
            item.ParentBand = ownerBand;
            item.TopView = view;
            base.InsertItem(index, item);
        }
    }

    public class GridBand
    {
        private bool visible = true;

        public GridBand()
        {
            Children = new GridBandCollection(null, this);
        }

        internal BandedGridView TopView { get; set; }

        public string Name { get; set; } = "";

        public string Caption { get; set; } = "";

        public GridBand ParentBand { get; internal set; }

        public GridBandCollection Children { get; }

        public BandedGridColumnCollection Columns { get; } = new BandedGridColumnCollection();

        public AppearanceObject AppearanceHeader { get; } = new AppearanceObject();

        public GridBand RootBand
        {
            get { return ParentBand == null ? this : ParentBand.RootBand; }
        }

        public int BandLevel
        {
            get { return ParentBand == null ? 0 : ParentBand.BandLevel + 1; }
        }

        public bool HasChildren
        {
            get { return Children.Count > 0; }
        }

        public bool Visible
        {
            get { return visible; }
            set { visible = value; RootBand.TopView?.LayoutChanged(); }
        }

        /// <summary>The width of its visible columns or child bands; a wider width goes to the last of them.</summary>
        public int Width
        {
            get { return HasChildren ? Children.Where(b => b.Visible).Sum(b => b.Width) : Columns.Where(c => c.Visible).Sum(c => c.Width); }
            set
            {
                int extra = value - Width;
                if (HasChildren)
                {
                    GridBand last = Children.LastOrDefault(b => b.Visible);
                    if (last != null)
                        last.Width += extra;
                }
                else
                {
                    BandedGridColumn last = Columns.LastOrDefault(c => c.Visible);
                    if (last != null)
                        last.Width += extra;
                }
            }
        }

        internal void AddVisibleColumns(List<GridColumn> list)
        {
            if (!Visible)
                return;
            list.AddRange(Columns.Where(c => c.Visible));
            foreach (GridBand child in Children)
                child.AddVisibleColumns(list);
        }
    }

    public class BandedGridView : GridView
    {
        public BandedGridView()
        {
            Bands = new GridBandCollection(this, null);
        }

        public GridBandCollection Bands { get; }

        public BandedGridColumnCollection Columns { get; } = new BandedGridColumnCollection();

        protected override IEnumerable<GridColumn> AllColumns
        {
            get { return Columns; }
        }

        public override List<GridColumn> VisibleColumns
        {
            get
            {
                var list = new List<GridColumn>();
                foreach (GridBand band in Bands)
                    band.AddVisibleColumns(list);
                return list;
            }
        }

        /// <summary>One column per DataTable column, in the first band, replacing the old ones.</summary>
        public void PopulateColumns()
        {
            BeginUpdate();
            ClearGrouping();
            foreach (BandedGridColumn old in Columns)
                old.OwnerBand = null;
            Columns.Clear();
            var table = GridControl?.DataSource as DataTable;
            foreach (DataColumn dataColumn in table?.Columns.Cast<DataColumn>() ?? Enumerable.Empty<DataColumn>())
            {
                var column = new BandedGridColumn
                {
                    Name = "col" + dataColumn.ColumnName,
                    FieldName = dataColumn.ColumnName,
                    Caption = dataColumn.ColumnName,
                    ColumnType = dataColumn.DataType,
                    View = this,
                };
                Columns.Add(column);
                column.OwnerBand = Bands.Count > 0 ? Bands[0] : null;
            }
            EndUpdate();
        }
    }

    /// <summary>
    /// Adds nothing to BandedGridView in this stub, so columns are laid out as in a plain banded
    /// view, unlike DevExpress's AdvBandedGridView with its multi-row column layout.
    /// </summary>
    public class AdvBandedGridView : BandedGridView
    {
    }
}
