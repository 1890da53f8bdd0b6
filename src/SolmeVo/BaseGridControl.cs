/*
 * Shows tabular data in a banded grid, builds its band headers from the column field names, adds
 * sum summaries, and writes the grid to a SpreadsheetML workbook. When the helper control signals
 * a data-source change, InitBands splits each field name on BandedSeparator into nested bands,
 * then ResetSummaryItem rebuilds the footer and group summaries. For export, GetBandInfo flattens
 * the band tree into a DataTable of header cells with spans and 1-based positions. ExportToXls
 * writes those header cells as merged cells, then the data rows (flat, or grouped through
 * WriteGroupDetailRow and WriteGroupTotalRow), a footer row and freeze-pane options.
 * IsNumericColumn decides which columns have zeros blanked, get summed and are typed as numbers in
 * the export.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Linq;

using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.BandedGrid;
using System.Diagnostics;
using System.IO;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Base;

using Aspose.Cells;

namespace SolmeVo
{
    public partial class BaseGridControl : DevExpress.XtraEditors.XtraUserControl
    {
        /// <summary>
        /// InitializeComponent must run first, because Initialize subscribes to events on the
        /// controls it creates.
        /// </summary>
        public BaseGridControl()
        {
            InitializeComponent();
            Initialize();
        }

        /// <summary>
        /// Subclasses that override this must call the base, or bands are never rebuilt on a
        /// data-source change and numeric zeros are not blanked.
        /// </summary>
        protected virtual void Initialize()
        {
            // Every data-source change seen by the helper control rebuilds the bands from the
            // grid's current columns.
            gridHelperControl1.BeforeGridViewDataSourceChange += new EventHandler(gridHelperControl1_BeforeGridViewDataSourceChange);
            GridView.CustomColumnDisplayText += GridView_CustomColumnDisplayText;

            //Embedded navigator
            GridControl.UseEmbeddedNavigator = true;
            // The navigator shows the current record and the total record count; the buttons
            // hidden below are the editing ones, which matches the read-only view set up in the
            // designer.
            GridControl.EmbeddedNavigator.TextStringFormat = "{0}/{1}";
            GridControl.EmbeddedNavigator.Buttons.Append.Visible = false;
            GridControl.EmbeddedNavigator.Buttons.Edit.Visible = false;
            GridControl.EmbeddedNavigator.Buttons.Remove.Visible = false;
            GridControl.EmbeddedNavigator.Buttons.EndEdit.Visible = false;
            GridControl.EmbeddedNavigator.Buttons.CancelEdit.Visible = false;

            //Panel hide default
            splitContainerControl1.PanelVisibility = SplitPanelVisibility.Panel2;
        }

        #region events

        /// <summary>
        /// Blanks numeric cells that are null, DBNull or zero, so a column of 0, 0.00 and 12.5
        /// shows only 12.5. It runs only while IgnoreZeroToEmpty is false.
        /// </summary>
        private void GridView_CustomColumnDisplayText(object sender, CustomColumnDisplayTextEventArgs e)
        {
            if (IgnoreZeroToEmpty)
                return;

            if (IsNumericColumn(e.Column.FieldName))
            {
                object val = e.Value;
                // Null and DBNull both mean "no value" here and are shown as empty text rather
                // than the grid's default.
                if (val == DBNull.Value
                    || val == null)
                {
                    
                    e.DisplayText = "";
                }
                else
                {
                    //0,00,0.00일때 표시 안하기
                    decimal param = 0.0M;
                    // A failed parse leaves param at zero, so numeric text that cannot be parsed
                    // in the current culture is blanked as well.
                    decimal.TryParse(val.ToString(), out param);

                    if (param == 0.0M)                    
                        e.DisplayText = "";
                }
            }
        }
        /// <summary>
        /// The bands are rebuilt from the columns that exist when the helper control raises this
        /// event.
        /// </summary>
        private void gridHelperControl1_BeforeGridViewDataSourceChange(object sender, EventArgs e)
        {
            InitBands();
        }

        /// <summary>
        /// Double-click toggles the helper panel only when ShowGridHelperControl is true; otherwise
        /// the grid stays alone.
        /// </summary>
        private void splitContainerControl1_DoubleClick(object sender, EventArgs e)
        {
            if (ShowGridHelperControl)
            {
                if (splitContainerControl1.PanelVisibility == SplitPanelVisibility.Panel2)
                    splitContainerControl1.PanelVisibility = SplitPanelVisibility.Both;
                else
                    splitContainerControl1.PanelVisibility = SplitPanelVisibility.Panel2;
            }

        }

        #endregion

        /// <summary>
        /// Raised by ResetSummaryItem after it removes its own group summaries and before it adds
        /// new ones, so handlers can add their own summary items that survive the reset.
        /// </summary>
        public event EventHandler BeforeResetSummaryItem;

        /// <summary>
        /// Define fields for exporting xls
        /// </summary>
        public List<string> XlsHeader
        {
            // Created on first read. Each string becomes one merged row below the title in the
            // export, written by XlsWriteHeader.
            get
            {
                if (_XlsHeader == null)
                    _XlsHeader = new List<string>();
                return _XlsHeader;
            }
        }

        private List<string> _XlsHeader;

        [Category("Export Excel")]
        public string XlsSheetName
        {
            // A null or empty name falls back to "Sheet1", and the fallback is stored.
            get
            {
                if (string.IsNullOrEmpty(_XlsSheetName))
                    _XlsSheetName = "Sheet1";
                return _XlsSheetName;
            }
            set { _XlsSheetName = value; }
        }
        private string _XlsSheetName;

        [Category("Export Excel")]
        public string XlsExportTitle
        {
            // Written into the merged title row of the export. When null, EncodeXml passes null
            // through and the title cell is empty.
            get { return _XlsExportTitle; }
            set { _XlsExportTitle = value; }
        }

        private string _XlsExportTitle;

        /// <summary>
        /// Read by InitBands for columns whose field name has no separator. False lets consecutive
        /// such columns share one unnamed band; true gives each of them its own band.
        /// </summary>
        public bool AloneWhenEmptyBand
        {
            get { return _AloneWhenEmptyBand; }
            set { _AloneWhenEmptyBand = value; }
        }
        private bool _AloneWhenEmptyBand;

        /// <summary>
        /// Returns the helper control's list, not a copy.
        /// </summary>
        public List<string> AlwaysHidenColumns
        {
            get { return gridHelperControl1.AlwaysHidenColumns; }
        }

        public BaseGridHelperControl GridHelperControl
        {
            get { return gridHelperControl1; }
        }

        /// <summary>
        /// The bar sits in the auto-sized second row of the table layout, so hiding it gives its
        /// height to the grid.
        /// </summary>
        public bool ShowProgressBar
        {
            get { return progressBarControl1.Visible; }
            set { progressBarControl1.Visible = value; }
        }

        /// <summary>
        /// Besides showing or hiding the helper panel, the stored flag controls whether
        /// double-clicking the splitter may toggle it.
        /// </summary>
        public bool ShowGridHelperControl
        {
            get { return _ShowGridHelperControl; }
            set
            {
                _ShowGridHelperControl = value;
                if (value)
                    splitContainerControl1.PanelVisibility = SplitPanelVisibility.Both;
                else
                    splitContainerControl1.PanelVisibility = SplitPanelVisibility.Panel2;
            }
        }
        private bool _ShowGridHelperControl;

        //DataSource 가 변경될 경우 뿐 아니라, 일단 Band가 형성되면 lazy 형태로 값 구함.
        [Browsable(false)]
        public int MaxBandLevel
        {
            // Computed again on every read by walking the band tree from Bands[0], the root band
            // InitBands creates. For field "A$B$C", band A is at level 1 and A$B at level 2, so
            // this returns 2.
            get { return GetMaxBandLevel(GridView.Bands[0], 0); }
        }

        /// <summary>
        /// When true, the display-text handler returns at once, so zeros and nulls keep the grid's
        /// own formatting.
        /// </summary>
        public bool IgnoreZeroToEmpty
        {
            get { return _IgnoreZeroToEmpty; }
            set { _IgnoreZeroToEmpty = value; }
        }
        private bool _IgnoreZeroToEmpty;

        /// <summary>
        /// GridView에서 Group-Summary를 바꿈 false일때
        /// ExcludedSummaryColumns에 보여줄 필드를 추가하는 방식으로 변경 됨
        /// Rows, Size 등 행 갯수 같은 계산 필드는 목록에 추가할 필요 없음 true, false 상관 없이
        /// </summary>
        public bool UseCustomSummary
        {
            // Read by ResetSummaryItem: true takes summary types only from ColumnAddedInfo; false
            // sums every numeric column.
            get { return _UseCustomSummary; }
            set { _UseCustomSummary = value; }
        }
        private bool _UseCustomSummary;

        /// <summary>
        /// Field names listed here are skipped by ResetSummaryItem in both modes, so their column
        /// footer summary keeps whatever type it already had.
        /// </summary>
        public List<string> ExcludedSummaryColumns
        {
            get
            {
                if (_ExcludedSummaryColumns == null)
                    _ExcludedSummaryColumns = new List<string>();
                return _ExcludedSummaryColumns;
            }
        }
        private List<string> _ExcludedSummaryColumns;

        /// <summary>
        /// UseCustomSummary == true 일때 컬럼 추가 하기
        /// </summary>
        public Dictionary<string, ColumnAddedInfoClass> ColumnAddedInfo
        {
            // Keyed by column FieldName and consulted only when UseCustomSummary is true; columns
            // without an entry get no summary.
            get
            {
                if (_ColumnAddedInfo == null)
                    _ColumnAddedInfo = new Dictionary<string, ColumnAddedInfoClass>();
                return _ColumnAddedInfo;
            }
        }
        private Dictionary<string, ColumnAddedInfoClass> _ColumnAddedInfo;

        /// <summary>
        /// The summary type goes to both the column footer and a group summary; the display format
        /// is used only by the group summary item.
        /// </summary>
        public class ColumnAddedInfoClass
        {
            public DevExpress.Data.SummaryItemType SummaryItemType
            {
                get { return _SummaryItemType; }
                set { _SummaryItemType = value; }
            }
            private DevExpress.Data.SummaryItemType _SummaryItemType;

            public string SummaryDisplayFormat
            {
                get { return _SummaryDisplayFormat; }
                set { _SummaryDisplayFormat = value; }
            }
            private string _SummaryDisplayFormat;
        }

        /// <summary>
        /// Reading this property changes the view: with no group summaries it adds a new empty one.
        /// An item added here is removed by ResetSummaryItem only if ShowInGroupColumnFooter gets
        /// set on it.
        /// </summary>
        public GridSummaryItem GridGroupSummaryItem
        {
            get
            {
                if (GridView.GroupSummary.Count > 0)
                {
                    return GridView.GroupSummary[0];
                }
                else
                {
                    GridGroupSummaryItem gsi = new GridGroupSummaryItem();
                    GridView.GroupSummary.Add(gsi);
                    return gsi;
                }

            }

        }

        /// <summary>
        /// Use xtracontrol without defining.
        /// </summary>
        public GridControl GridControl
        {
            get { return gridControl1; }
        }

        public AdvBandedGridView GridView
        {
            get { return advBandedGridView1; }
        }

        public ProgressBarControl ProgressBarControl
        {
            get { return progressBarControl1; }
        }

        /// <summary>
        /// The getter casts, so GridControl.DataSource must be a DataTable or null when read here;
        /// the export also reads rows back through GetDataRow.
        /// </summary>
        public virtual DataTable DataSource
        {
            get { return (DataTable)GridControl.DataSource; }
            set { GridControl.DataSource = value; }
        }

        /// <summary>
        /// InitBands splits field names on this character, so a change takes effect at the next
        /// band rebuild. With '$', "Product$Worker$Quantity" becomes two nested bands and a column
        /// captioned Quantity.
        /// </summary>
        public char BandedSeparator
        {
            get { return _BandedSeparator; }
            set { _BandedSeparator = value; }
        }

        private char _BandedSeparator = '$';

        public bool IgnoreGroupHeaderWhenExport
        {
            get { return _IgnoreGroupHeaderWhenExport; }
            set { _IgnoreGroupHeaderWhenExport = value; }
        }
        private bool _IgnoreGroupHeaderWhenExport;

        /// <summary>
        /// Set by ExportToXls to the number of rows above the data (title, XlsHeader rows and band
        /// header rows); stays 0 until an export has run.
        /// </summary>
        protected int ExcelFreezeRows
        {
            get 
            {
                return _ExcelFreezeRows;
            }
        }
        private int _ExcelFreezeRows = 0;
        /// <summary>
        /// 2008-03-04추가
        /// 
        /// fieldname 에 delimed 문자가 포함되어 있을 경우 그룹으로 생각하고
        /// Band 생성한다.(수량, 중량, 금액 등)
        /// [Ex]
        /// Product$Worker$Quantity
        /// Product$Worker$Weight
        /// 와같이 주었을떄 Product의 하부에 Worker가 있으며 그 하부에 Quantity가 컬럼이 존재
        /// Weight도 마찬가지
        /// </summary>
        /// <param name="dt">bandInfo DataTable, type object</param>
        /// <param name="gb">Band</param>
        protected virtual void FillBandInfo(DataTable dt, GridBand gb, int maxBandLevel)
        {
            // The visible leaf-column count under this band becomes a merge width: a band over 3
            // visible columns gets ColumnSpan 2, the number of extra cells merged to its right.
            int bandVisibleColumnCount = GetBandVisibleColumnCount(gb, 0);

            // Bands with an empty Name are the unnamed bands InitBands makes for field names
            // without a separator. They get no header cell of their own; each visible column is
            // written as its own cell at the band's level.
            if (string.IsNullOrEmpty(gb.Name))
            {
                int rowSpan;
                // A column here spans down over all band rows. With a single unnamed band under
                // the root there are no other header rows, so the span is 0. Otherwise the span
                // equals maxBandLevel, and 0 becomes 1. Example: maxBandLevel 2 puts named-band
                // columns at row 3, so a column here spans rows 1 to 3 (RowSpan 2).
                if (gb.RootBand.Children.Count == 1)
                    rowSpan = 0;
                else if (maxBandLevel <= 1)
                    rowSpan = 1;
                else
                    rowSpan = maxBandLevel;

                foreach (BandedGridColumn gc in gb.Columns)
                {
                    if (!gc.Visible)
                        continue;

                    DataRow dr = dt.NewRow();
                    dr["BandLevel"] = gb.BandLevel;
                    dr["Name"] = gc.Name;
                    dr["Caption"] = gc.Caption;
                    dr["ColumnSpan"] = 0;
                    dr["RowSpan"] = rowSpan;
                    // ColumnIndex here is a placeholder; FillBandColumnIndex overwrites it with
                    // the 1-based sheet position.
                    dr["RowIndex"] = gb.BandLevel;
                    dr["ColumnIndex"] = gc.ColVIndex;
                    dt.Rows.Add(dr);
                }
            }
            else
            {
                // A named band gets one header cell at its own level, spanning all its visible
                // leaf columns.
                DataRow drb = dt.NewRow();
                drb["BandLevel"] = gb.BandLevel;

                drb["Name"] = gb.Name;
                drb["Caption"] = gb.Caption;
                drb["RowIndex"] = gb.BandLevel;
                drb["ColumnSpan"] = bandVisibleColumnCount - 1;

                // A band without child bands spans down to the last band row, so its columns all
                // sit in the same bottom row. Example: maxBandLevel 2 and a leaf band at level 1
                // gives RowSpan 1, covering rows 1 and 2, with its columns on row 3.
                if (!gb.HasChildren)
                {
                    drb["RowSpan"] = maxBandLevel - gb.BandLevel;
                }
                else
                {
                    drb["RowSpan"] = 0;
                }

                dt.Rows.Add(drb);

                if (!gb.HasChildren)
                {
                    foreach (BandedGridColumn gc in gb.Columns)
                    {
                        if (!gc.Visible)
                            continue;

                        //Band의 하위 col 생성
                        DataRow dr = dt.NewRow();
                        // The columns of named leaf bands all go to level maxBandLevel + 1, the
                        // single row below every band row.
                        dr["BandLevel"] = maxBandLevel + 1;

                        dr["Name"] = gc.Name;
                        dr["Caption"] = gc.Caption;
                        dr["ColumnSpan"] = 0;
                        dr["RowSpan"] = 0;
                        dr["RowIndex"] = maxBandLevel + 1;
                        dr["ColumnIndex"] = gc.ColVIndex;
                        dt.Rows.Add(dr);
                    }
                }
            }

            // Depth-first recursion adds each parent row before its children. FillBandColumnIndex
            // depends on this order to place children under their parent.
            foreach (GridBand ch in gb.Children)
            {
                if (!ch.Visible)
                    continue;

                FillBandInfo(dt, ch, maxBandLevel);
            }
        }

        /// <summary>
        /// 밴드 정보를 DataTable로 리턴
        /// </summary>
        public DataTable GetBandInfo()
        {
            // Uses the band depth computed now; the export calls the overload with the same value.
            return GetBandInfo(MaxBandLevel);
        }

        /// <summary>
        /// The root band itself is not written; traversal starts from its visible children, so only
        /// real bands and columns become header cells.
        /// </summary>
        public DataTable GetBandInfo(int maxBandLevel)
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("BandLevel", typeof(int));
            dt.Columns.Add("Name");
            dt.Columns.Add("Caption");
            dt.Columns.Add("ColumnSpan", typeof(int));
            dt.Columns.Add("RowSpan", typeof(int));
            dt.Columns.Add("RowIndex", typeof(int));
            dt.Columns.Add("ColumnIndex", typeof(int));


            foreach (GridBand gb in GridView.Bands[0].Children)
            {
                if (!gb.Visible)
                    continue;

                FillBandInfo(dt, gb, maxBandLevel);
            }

            FillBandColumnIndex(dt);

            return dt;
        }

        /// <summary>
        /// Turns the depth-first rows into 1-based sheet positions one level at a time, in
        /// ascending order, so a parent's ColumnIndex is final before its children are placed. At
        /// each level a running index gives each row of that level a position and moves past its
        /// ColumnSpan + 1 cells. A shallower row resets the index to its own position, so its
        /// children start under it. Example: band A with 2 columns, then band B with 1 column.
        /// Level 1 gives A=1 and B=3; level 2 gives A's columns 1 and 2 and B's column 3.
        /// </summary>
        protected virtual void FillBandColumnIndex(DataTable dt)
        {
            //해당 레벨 별로 인덱스 해주기
            for (int level = 1; level <= this.MaxBandLevel + 1; level++)
            {
                int nIndex = 1;
                foreach (DataRow dataRow in dt.Rows)
                {
                    int bandLevel = (int)dataRow["BandLevel"];

                    if (bandLevel == level)
                    {
                        dataRow["ColumnIndex"] = nIndex;
                        nIndex += (int)dataRow["ColumnSpan"] + 1;
                    }
                    else
                    {
                        if (bandLevel < level)
                        {
                            // Rows deeper than the current level are ignored here; they are
                            // handled in a later pass.
                            nIndex = (int)dataRow["ColumnIndex"];
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A band without children returns its own visible column count; otherwise it sums the
        /// counts of every child band. The count argument is a starting value added to that sum;
        /// callers pass 0.
        /// </summary>
        public int GetBandVisibleColumnCount(GridBand gb, int count)
        {
            if (!gb.HasChildren)
            {
                return gb.Columns.VisibleColumnCount;
            }
            else
            {
                foreach (GridBand gbc in gb.Children)
                {
                    count += GetBandVisibleColumnCount(gbc, 0);
                }
                return count;
            }
        }

        /// <summary>
        /// Rebuilds the band tree from scratch out of the column field names. Columns keep their
        /// objects; only their OwnerBand and Caption are changed.
        /// </summary>
        protected virtual void InitBands()
        {
            // Returning before BeginUpdate keeps the Begin and End calls balanced.
            if (GridView.Columns.Count <= 0)
                return;

            GridView.BeginUpdate();
            GridView.BeginDataUpdate();

            GridView.Bands.Clear();
            GridBand rootGb = GridView.Bands.AddBand("");
            // A GUID name keeps the root from matching any field-path name or the empty name of
            // the unnamed bands.
            rootGb.Name = Guid.NewGuid().ToString();

            GridView.OptionsView.ColumnAutoWidth = false;

            //바로 이전 가리킴
            BandedGridColumn currGridColumn = null;
            // Named bands are given their full path ("A", "A$B") as Name and only the last segment
            // as Caption, so equal segments under different parents stay separate bands. Example
            // "P$W$Q": band P under the root, then band P$W under P, and the column is placed in
            // P$W with caption Q.
            foreach (BandedGridColumn gridColumn in GridView.Columns)
            {


                gridColumn.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;

                StringBuilder sb = new StringBuilder();
                GridBand prevBand = null;

                // For each segment, sb holds the path before this segment. lastBand is found by
                // walking that prefix down from the root, one name lookup per segment.
                foreach (string s in gridColumn.FieldName.Split(BandedSeparator))
                {
                    string currName = sb.ToString();

                    GridBand lastBand = null;

                    if (!string.IsNullOrEmpty(currName))
                    {
                        bool isFirst = true;
                        StringBuilder sbb = new StringBuilder();

                        // 밴드 찾기
                        foreach (string ss in sb.ToString().Split(BandedSeparator))
                        {
                            if (isFirst)
                            {
                                lastBand = rootGb.Children[ss];
                                sbb.Append(ss);
                                isFirst = false;
                            }
                            else
                            {
                                sbb.Append(BandedSeparator);
                                sbb.Append(ss);
                                lastBand = lastBand.Children[sbb.ToString()];
                            }
                        }
                    }

                    // The separator goes in only after the first segment, so paths look like "P$W"
                    // with no leading separator.
                    if (!(sb.Length < 1))
                        sb.Append(BandedSeparator);

                    sb.Append(s);

                    currName = sb.ToString();

                    // lastBand is non-null only from the second segment onward, when the parent
                    // band for the prefix has been found.
                    if (lastBand != null)
                    {
                        // The final segment is the column itself: it joins the parent band and
                        // takes the segment as its header.
                        if (currName == gridColumn.FieldName)
                        {
                            gridColumn.OwnerBand = lastBand;
                            gridColumn.Caption = s;
                        }
                        else
                        {
                            // A band that an earlier column created for the same path is reused,
                            // so columns sharing a prefix end up side by side under one band.
                            if (lastBand.Children[currName] != null)
                            {
                                continue;
                            }
                            else
                            {
                                prevBand = lastBand.Children.AddBand(s);
                                prevBand.Name = currName;
                                prevBand.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
                            }
                        }
                    }
                    else
                    {
                        // First and only segment: the field name has no separator.
                        if (currName == gridColumn.FieldName)
                        {
                            if (lastBand == null)
                            {
                                // Shares the previous column's band when AloneWhenEmptyBand is
                                // false and that band's Name is empty. Otherwise a new unnamed
                                // band is added under the root.
                                if (AloneWhenEmptyBand == false && currGridColumn != null && currGridColumn.OwnerBand.Name == "")
                                {
                                    gridColumn.OwnerBand = currGridColumn.OwnerBand;
                                }
                                else gridColumn.OwnerBand = rootGb.Children.AddBand("");
                            }
                            else gridColumn.OwnerBand = lastBand;
                            gridColumn.Caption = s;
                        }
                        else
                        {
                            // First segment of a multi-segment name: a top-level band is created
                            // once per distinct first segment.
                            if (rootGb.Children[currName] != null)
                            {
                                continue;
                            }
                            else
                            {
                                prevBand = rootGb.Children.AddBand(s);
                                prevBand.Name = currName;
                                prevBand.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
                            }
                        }
                    }


                    // Records the column last handled, so the next separator-free column can
                    // compare against its owner band.
                    currGridColumn = gridColumn;
                }
            }

            // Summaries are rebuilt inside the same update block, after the bands, while every
            // column is still present.
            ResetSummaryItem();

            GridView.EndDataUpdate();
            GridView.EndUpdate();
        }

        /// <summary>
        /// This method can be called manually with GridGroupSummaryItem
        /// </summary>
        public virtual void ResetSummaryItem()
        {
            // Goes backwards so RemoveAt does not shift items that have not been checked yet. Only
            // items tied to a footer column (those built with a column below) are removed.
            for (int i = GridView.GroupSummary.Count - 1; i >= 0; i--)
                if (GridView.GroupSummary[i].ShowInGroupColumnFooter != null) GridView.GroupSummary.RemoveAt(i);

            if (BeforeResetSummaryItem != null)
                BeforeResetSummaryItem(this, EventArgs.Empty);

            // With the footer hidden, no summaries are added and existing column summary types are
            // left as they are.
            if (!GridView.OptionsView.ShowFooter)
                return;

            foreach (BandedGridColumn gridColumn in GridView.Columns)
            {
                if (ExcludedSummaryColumns.Contains(gridColumn.FieldName))
                    continue;

                if (UseCustomSummary)
                {
                    ColumnAddedInfoClass cai;
                    // A column without an entry gets cai null, so no summary is added for it.
                    ColumnAddedInfo.TryGetValue(gridColumn.FieldName, out cai);
                    if (cai != null)
                    {
                        gridColumn.SummaryItem.SummaryType = cai.SummaryItemType;

                        GridView.GroupSummary.Add(
                            new GridGroupSummaryItem(cai.SummaryItemType,
                                gridColumn.FieldName,
                                gridColumn,
                                cai.SummaryDisplayFormat
                                )
                            );
                    }
                }
                else
                {
                    // Non-numeric columns keep their current summary type in this mode.
                    if (IsNumericColumn(gridColumn.FieldName))
                    {
                        // The footer sums the column, and the group summary sums it per group with
                        // the plain "{0}" format.
                        gridColumn.SummaryItem.SummaryType = DevExpress.Data.SummaryItemType.Sum;

                        GridView.GroupSummary.Add(new GridGroupSummaryItem(
                            DevExpress.Data.SummaryItemType.Sum,
                            gridColumn.FieldName,
                            gridColumn,
                            "{0}")
                        );


                    }
                }
            }
        }

        /// <summary>
        /// Matches on the short name of the column's runtime type. Int16, Int32, Int64, Single,
        /// Double and Decimal count as numeric. Byte, unsigned types, and nullable types (whose
        /// Name is "Nullable`1") do not.
        /// </summary>
        public virtual bool IsNumericColumn(string fieldName)
        {
            BandedGridColumn gridColumn = GridView.Columns[fieldName];

            switch(gridColumn.ColumnType.Name)
            {
                case "Int16":
                case "Int32":
                case "Int64":
                case "Single":
                case "Double":
                case "Decimal":

                    return true;

                default:

                    return false;
            }
        }

        /// <summary>
        /// Carries the running maximum through the recursion and raises it only at bands without
        /// children, since those are the deepest on their path. A root without children returns the
        /// level passed in.
        /// </summary>
        protected virtual int GetMaxBandLevel(GridBand gb, int level)
        {
            foreach (GridBand b in gb.Children)
            {
                if (b.HasChildren)
                    level = GetMaxBandLevel(b, level);
                else
                {
                    if (b.BandLevel > level)
                        level = b.BandLevel;
                }
            }

            return level;
        }

        /// <summary>
        /// Writes one empty Column element per visible column and returns the count.
        /// </summary>
        protected virtual int XlsWriteColumnProps(TextWriter tw, AdvBandedGridView view)
        {
            int nCols = 0;
            foreach (BandedGridColumn col in view.VisibleColumns)
            {
                tw.WriteLine("<Column />");
                ++nCols;
            }

            return nCols;
        }

        /// <summary>
        /// Each XlsHeader string becomes one row merged across every visible column. With 5
        /// columns, MergeAcross is 4. The returned row count lets the caller advance its row
        /// counter.
        /// </summary>
        protected virtual int XlsWriteHeader(TextWriter tw, AdvBandedGridView view)
        {
            int nCols = view.VisibleColumns.Count;
            foreach (string text in XlsHeader)
            {
                tw.WriteLine(@"<Row ss:AutoFitHeight=""1"">");
                tw.WriteLine(@"<Cell ss:StyleID=""MyHeader"" ss:MergeAcross=""{0}"">", nCols - 1);
                tw.WriteLine(@"<Data ss:Type=""String"">{0}</Data>", EncodeXml(text));
                tw.WriteLine("</Cell>");
                tw.WriteLine("</Row>");
            }

            return XlsHeader.Count;
        }

        #region SpreadSheet XML
        /// <summary>
        /// Writes to a new file in the temp folder and opens it. The content is SpreadsheetML XML
        /// even though the extension is .xls.
        /// </summary>
        public virtual void ExportToXls()
        {
            string path = Path.GetTempPath() + "~" + Guid.NewGuid().ToString("N") + ".xls";
            ExportToXls(path, true);
        }

        /// <summary>
        /// Writes nothing when there is no DataTable or it has no columns.
        /// </summary>
        public virtual void ExportToXls(string fileName, bool open)
        {
            if (DataSource == null || !(DataSource.Columns.Count > 0))
                return;

            AdvBandedGridView v = GridView;
            // Expands every group in the grid itself, and the groups stay expanded after the
            // export.
            v.ExpandAllGroups();
            int nTotalCols = v.VisibleColumns.Count;
            // Overwrites any existing file and writes UTF-8.
            using (TextWriter tw = new StreamWriter(fileName, false, Encoding.UTF8))
            {
                // Both border blocks hold the same thin grey outline; the second one is used only
                // by the Footer style.
                StringBuilder sbBorders = new StringBuilder();
                sbBorders.AppendLine("<Borders>");
                sbBorders.AppendLine(@"<Border ss:Position=""Bottom"" ss:LineStyle=""Continuous"" ss:Weight=""1"" ss:Color=""#808080""/>");
                sbBorders.AppendLine(@"<Border ss:Position=""Left"" ss:LineStyle=""Continuous"" ss:Weight=""1"" ss:Color=""#808080""/>");
                sbBorders.AppendLine(@"<Border ss:Position=""Right"" ss:LineStyle=""Continuous"" ss:Weight=""1"" ss:Color=""#808080""/>");
                sbBorders.AppendLine(@"<Border ss:Position=""Top"" ss:LineStyle=""Continuous"" ss:Weight=""1"" ss:Color=""#808080""/>");
                sbBorders.AppendLine("</Borders>");
                // for total row
                StringBuilder sbFooterBorders = new StringBuilder();
                sbFooterBorders.AppendLine("<Borders>");
                sbFooterBorders.AppendLine(@"<Border ss:Position=""Bottom"" ss:LineStyle=""Continuous"" ss:Weight=""1"" ss:Color=""#808080""/>");
                sbFooterBorders.AppendLine(@"<Border ss:Position=""Left"" ss:LineStyle=""Continuous"" ss:Weight=""1"" ss:Color=""#808080""/>");
                sbFooterBorders.AppendLine(@"<Border ss:Position=""Right"" ss:LineStyle=""Continuous"" ss:Weight=""1"" ss:Color=""#808080""/>");
                sbFooterBorders.AppendLine(@"<Border ss:Position=""Top"" ss:LineStyle=""Continuous"" ss:Weight=""1"" ss:Color=""#808080""/>");
                sbFooterBorders.AppendLine("</Borders>");

                // The mso-application processing instruction is what marks the XML as an Excel
                // workbook.
                tw.WriteLine(@"<?xml version=""1.0""?>");
                tw.WriteLine(@"<?mso-application progid=""Excel.Sheet""?>");
                tw.WriteLine(@"<Workbook xmlns=""urn:schemas-microsoft-com:office:spreadsheet""");
                tw.WriteLine(@"xmlns:o=""urn:schemas-microsoft-com:office:office""");
                tw.WriteLine(@"xmlns:x=""urn:schemas-microsoft-com:office:excel""");
                tw.WriteLine(@"xmlns:ss=""urn:schemas-microsoft-com:office:spreadsheet""");
                tw.WriteLine(@"xmlns:html=""http://www.w3.org/TR/REC-html40"">");

                tw.WriteLine("<Styles>");

                tw.WriteLine(@"<Style ss:ID=""MyDefault"">");
                tw.WriteLine(@"<Font ss:Size=""9"" ss:FontName=""Tahoma"" x:Family=""Swiss""/>");
                tw.WriteLine(sbBorders);
                tw.WriteLine("</Style>");

                tw.WriteLine(@"<Style ss:ID=""Band"">");
                tw.WriteLine(sbBorders);
                tw.WriteLine(@"<Alignment ss:Horizontal=""Center"" ss:Vertical=""Center""/>");
                tw.WriteLine(@"<Font ss:Size=""9"" ss:FontName=""Tahoma"" x:Family=""Swiss""/>");
                tw.WriteLine("</Style>");

                tw.WriteLine(@"<Style ss:ID=""BandQuantityCell"">");
                tw.WriteLine(sbBorders);
                tw.WriteLine(@"<Alignment ss:Horizontal=""Center"" ss:Vertical=""Center""/>");
                tw.WriteLine(@"<Font ss:Color=""#0000FF"" ss:Size=""9"" ss:FontName=""Tahoma"" x:Family=""Swiss""/>");
                tw.WriteLine("</Style>");

                tw.WriteLine(@"<Style ss:ID=""Title"">");
                tw.WriteLine(@"<Font ss:Size=""22"" ss:FontName=""Tahoma"" x:Family=""Swiss""/>");
                tw.WriteLine(@"<Alignment ss:Horizontal=""Center"" ss:Vertical=""Center""/>");
                tw.WriteLine("</Style>");

                tw.WriteLine(@"<Style ss:ID=""MyHeader"">");
                tw.WriteLine(@"<Font ss:Size=""9"" ss:FontName=""Tahoma"" x:Family=""Swiss""/>");
                tw.WriteLine(@"<Alignment ss:Horizontal=""Left"" ss:Vertical=""Center""/>");
                tw.WriteLine("</Style>");

                tw.WriteLine(@"<Style ss:ID=""Footer"">");
                tw.WriteLine(sbFooterBorders);
                tw.WriteLine(@"<Font ss:Color=""#0000FF"" ss:Size=""9"" ss:FontName=""Tahoma"" x:Family=""Swiss""/>");
                tw.WriteLine("</Style>");

                // Percent cells hold the raw fraction, so 0.25 shows as 25.00%.
                tw.WriteLine(@"<Style ss:ID=""Percent""><Interior/><NumberFormat ss:Format=""0.00%""/>");
                tw.WriteLine(@"<Font ss:Size=""9"" ss:FontName=""Tahoma"" x:Family=""Swiss""/>");
                tw.WriteLine(sbBorders);
                tw.WriteLine("</Style>");

                // The "#" format shows nothing for zero; numeric cells that would be zero use this
                // style.
                tw.WriteLine(@"<Style ss:ID=""EmptyNumber""><Interior/><NumberFormat ss:Format=""#""/>");
                tw.WriteLine(@"<Font ss:Size=""9"" ss:FontName=""Tahoma"" x:Family=""Swiss""/>");
                tw.WriteLine(sbBorders);
                tw.WriteLine("</Style>");

                tw.WriteLine("</Styles>");

                tw.WriteLine(@"<Worksheet ss:Name=""{0}"">", EncodeXml(XlsSheetName));
                tw.WriteLine(@"<Table>");

                XlsWriteColumnProps(tw, v);

                // Title Row
                int rowIndex = 1;
                // The title row is row 1, merged across all visible columns. rowIndex counts rows
                // so the number of frozen rows can be computed after the headers.
                tw.WriteLine(@"<Row ss:AutoFitHeight=""1"">");
                tw.WriteLine(@"<Cell ss:StyleID=""Title"" ss:MergeAcross=""{0}"">", nTotalCols - 1);
                tw.WriteLine(@"<Data ss:Type=""String"">{0}</Data>", EncodeXml(XlsExportTitle));
                tw.WriteLine("</Cell>");
                tw.WriteLine("</Row>");
                rowIndex++;

                // Header
                if (v.OptionsView.ShowColumnHeaders)
                {
                    // Rows for XlsHeader are counted first, then one row per band level below.
                    rowIndex += XlsWriteHeader(tw, v);

                    int maxBandLevel = this.MaxBandLevel;
                    DataTable dt = GetBandInfo(maxBandLevel);

                    // Named leaf bands put their columns at maxBandLevel + 1, so this can exceed
                    // MaxBandLevel by one; the loop then writes every header row.
                    int bandMaxBandLevel = (int)dt.Compute("MAX(BandLevel)", "");

                    // render header groups
                    for (int nLevel = 1; nLevel <= bandMaxBandLevel; nLevel++)
                    {
                        rowIndex++;

                        DataRow[] drs = dt.Select(string.Format("BandLevel={0}", nLevel));
                        // Cells from FillBandColumnIndex are placed by ss:Index, so positions
                        // covered by merged cells from rows above are skipped. ColumnSpan and
                        // RowSpan become MergeAcross and MergeDown.
                        tw.WriteLine(@"<Row ss:AutoFitHeight=""1"" rowIndex=""{0}"">", rowIndex);
                        foreach (DataRow dr in drs)
                        {
                            string style = "Band";

                            tw.WriteLine(@"<Cell ss:StyleID=""{0}"" ss:MergeAcross=""{1}"" ss:MergeDown=""{2}"" ss:Index=""{3}"">",
                                style, dr["ColumnSpan"], dr["RowSpan"], dr["ColumnIndex"]);
                            tw.WriteLine(@"<Data ss:Type=""String"">{0}</Data>", EncodeXml(dr["Caption"].ToString()));
                            tw.WriteLine("</Cell>");
                        }
                        tw.WriteLine("</Row>");
                    }
                }

                // 2009-09-09 freeze에 사용할 row갯수
                int rowsForHeader = rowIndex - 1;
                // Title plus header rows. Example: one XlsHeader line and two band levels give 1 +
                // 1 + 2 = 4 frozen rows.
                _ExcelFreezeRows = rowsForHeader;

                // data rows
                if (v.GroupCount == 0)
                {
                    // flat data
                    int rh = v.GetNextVisibleRow(-1);
                    // Visits rows in the grid's current sort and filter order. Only visible rows
                    // are exported.
                    while (v.IsValidRowHandle(rh))
                    {
                        tw.WriteLine(@"<Row ss:AutoFitHeight=""1"">");
                        foreach (GridColumn col in v.VisibleColumns)
                        {
                            string style = "MyDefault";

                            // Display text is used, so the grid's formatting and the zero blanking
                            // above carry into the sheet.
                            string stringValue = v.GetRowCellDisplayText(rh, col).Trim();
                            bool isNumeric = IsNumericColumn(col.FieldName);

                            // A percent display text would not parse as a number, so the raw value
                            // is read from the DataRow and formatted by the Percent style instead.
                            if (isNumeric && stringValue.Contains("%"))
                            {
                                object colValue = v.GetDataRow(rh)[col.FieldName];

                                if (colValue != null)
                                    stringValue = colValue.ToString();
                                else
                                    stringValue = "0.00";

                                style = "Percent";
                            }
                            else if (isNumeric)
                            {
                                decimal param = 0.0M;
                                decimal.TryParse(stringValue, out param);

                                // Blanked zeros show up here as empty text, so the failed parse
                                // also leaves 0 and gives an empty EmptyNumber cell.
                                if (param == 0.0M)
                                {
                                    stringValue = null;
                                    style = "EmptyNumber";
                                }
                            }

                            tw.WriteLine(@"<Cell ss:StyleID=""{0}"">", style);
                            // Cells of numeric columns are written with type Number; EncodeXml
                            // passes null through, giving an empty Data element.
                            tw.WriteLine(@"<Data ss:Type=""{0}"">{1}</Data>", isNumeric ? "Number" : "String", EncodeXml(stringValue));
                            tw.WriteLine("</Cell>");
                        }
                        tw.WriteLine("</Row>");
                        rh = v.GetNextVisibleRow(rh);
                    }
                }
                else
                {
                    // grouped data
                    int nGroups = v.GroupCount;
                    // Counts group rows visited by WriteGroupDetailRow, so the loop can skip past
                    // a whole top-level group.
                    int nGroupRowCount = 0;
                    // Group rows have negative handles, so the loop walks -1, -2, … and stops at
                    // the first handle that is not a group row. It expects each top-level group's
                    // subgroups to take the handles directly after it. Example: top group -1 with
                    // subgroups -2 and -3 gives a count of 3, so the next top-level group is read
                    // at -4.
                    for (int rh = 1; rh <= v.RowCount * nGroups; )
                    {
                        if (v.IsGroupRow(rh * -1))
                        {
                            int groupRowHandle = -rh;
                            // The deepest group level is nGroups - 1; groups at that level hold
                            // the data rows.
                            int levelCount = nGroups - 1;
                            WriteGroupDetailRow(tw, groupRowHandle, levelCount, ref nGroupRowCount);
                            rh += nGroupRowCount;
                            nGroupRowCount = 0;
                        }
                        else
                        {
                            break;
                        }
                    }
                }

                // footer row
                tw.WriteLine(@"<Row ss:AutoFitHeight=""1"">");
                // The footer row writes each column's formatted summary text under the grid's
                // footer.
                for (int i = 0; i < v.VisibleColumns.Count; i++)
                {
                    DevExpress.XtraGrid.Columns.GridColumn col = v.VisibleColumns[i];
                    tw.WriteLine(@"<Cell ss:StyleID=""Footer"">");
                    string summaryItem = string.Empty;
                    if (col.SummaryItem.SummaryType != DevExpress.Data.SummaryItemType.None)
                        summaryItem = col.SummaryText;

                    bool isEmpty = string.IsNullOrEmpty(summaryItem);
                    // A cell is typed Number only when the column is numeric and has summary text,
                    // so empty footer cells stay valid String cells.
                    tw.WriteLine(@"<Data ss:Type=""{0}"">{1}</Data>", 
                        (IsNumericColumn(col.FieldName) && !isEmpty) ? "Number" : "String", 
                        EncodeXml(summaryItem));
                    tw.WriteLine("</Cell>");

                }
                tw.WriteLine("</Row>");

                tw.WriteLine("</Table>");
                tw.WriteLine(@"<WorksheetOptions xmlns=""urn:schemas-microsoft-com:office:excel"">");
                // The freeze settings keep the title and header rows in place while scrolling;
                // DoNotDisplayZeros hides zero values across the sheet.
                tw.WriteLine(@"<Selected/><FreezePanes/><FrozenNoSplit/><DoNotDisplayZeros/>");
                tw.WriteLine("<SplitHorizontal>{0}</SplitHorizontal>", rowsForHeader);
                tw.WriteLine("<TopRowBottomPane>{0}</TopRowBottomPane>", rowsForHeader);
                tw.WriteLine("<ActivePane>2</ActivePane>");
                tw.WriteLine("</WorksheetOptions>");
                tw.WriteLine("</Worksheet>");

                tw.WriteLine("</Workbook>");
            }

            if (open)
            {
                Process p = new Process();
                p.StartInfo.FileName = fileName;
                p.StartInfo.WindowStyle = ProcessWindowStyle.Normal;
                // Rewrites the start info on Unix only; elsewhere the file name is started as
                // given.
                HandToDesktop(p.StartInfo);
                p.Start();
            }
        }

        /// <summary>
        /// Mono cannot shell-execute a document: on Unix the file is handed to xdg-open.
        /// </summary>
        protected static void HandToDesktop(ProcessStartInfo startInfo)
        {
            // On any platform other than Unix, the start info is left unchanged.
            if (Environment.OSVersion.Platform != PlatformID.Unix)
                return;

            // Quoting keeps a path containing spaces as a single argument to xdg-open.
            startInfo.Arguments = "\"" + startInfo.FileName + "\"";
            startInfo.FileName = "xdg-open";
            startInfo.UseShellExecute = false;
        }

        /// <summary>
        /// Writes one group subtree depth-first. Inner groups recurse into their child groups;
        /// groups at the deepest level write their data rows. Each group's total row follows its
        /// contents, so subgroup totals come before the parent's. RowIndex is increased once per
        /// group row visited, and the caller uses it to step to the next top-level group.
        /// </summary>
        private void WriteGroupDetailRow(TextWriter tw, int GroupRowHandle, int LevelCount, ref int RowIndex)
        {
            AdvBandedGridView v = GridView;

            // detail rows
            if (v.GetRowLevel(GroupRowHandle) < LevelCount)
            {
                int nRows = v.GetChildRowCount(GroupRowHandle);
                // levelcount 까지 depth 검색
                for (int i = 0; i < nRows; i++)
                {
                    int ch = v.GetChildRowHandle(GroupRowHandle, i);
                    WriteGroupDetailRow(tw, ch, LevelCount, ref RowIndex);

                    // The parent's total row is written only after its last child subtree.
                    if (i == nRows - 1)
                    {
                        WriteGroupTotalRow(tw, GroupRowHandle);
                    }
                }
                RowIndex++;
            }
            else
            {
                int nRows = v.GetChildRowCount(GroupRowHandle);
                for (int j = 0; j < nRows; j++)
                {
                    // Child handles of a deepest-level group are data rows. The loop stops early
                    // at the first invalid handle.
                    int rowHandle = v.GetChildRowHandle(GroupRowHandle, j);
                    // no more data
                    if (!v.IsValidRowHandle(rowHandle))
                        break;

                    tw.WriteLine(@"<Row ss:AutoFitHeight=""1"">");
                    foreach (GridColumn col in v.VisibleColumns)
                    {
                        string style = "MyDefault";

                        // Unlike the flat export, zero values here are written as they appear,
                        // without the EmptyNumber style.
                        string stringValue = v.GetRowCellDisplayText(rowHandle, col).Trim();

                        bool isNumeric = IsNumericColumn(col.FieldName);

                        if (isNumeric && stringValue.Contains("%"))
                        {
                            object colValue = v.GetDataRow(rowHandle)[col.FieldName];

                            if (colValue != null)
                                stringValue = colValue.ToString();
                            else
                                stringValue = "0.00";

                            style = "Percent";
                        }

                        tw.WriteLine(@"<Cell ss:StyleID=""{0}"">", style);
                        tw.WriteLine(@"<Data ss:Type=""{0}"">{1}</Data>", isNumeric ? "Number" : "String", EncodeXml(stringValue));
                        tw.WriteLine("</Cell>");
                    }
                    tw.WriteLine("</Row>");

                    if (j == nRows - 1)
                    {
                        WriteGroupTotalRow(tw, GroupRowHandle);
                    }
                }
                RowIndex++;
            }
        }

        /// <summary>
        /// Writes one Footer-styled row for a group: its label in the first visible column and its
        /// summary values in the rest.
        /// </summary>
        private void WriteGroupTotalRow(TextWriter tw, int GroupRowHandle)
        {
            AdvBandedGridView v = GridView;
            tw.WriteLine(@"<Row ss:AutoFitHeight=""1"">");

            for (int i = 0; i < v.VisibleColumns.Count; i++)
            {
                DevExpress.XtraGrid.Columns.GridColumn col = v.GetVisibleColumn(i);
                tw.WriteLine(@"<Cell ss:StyleID=""Footer"">");
                if (col.VisibleIndex == 0)
                {
                    // first column
                    string caption = this.GridView.GetGroupRowDisplayText(GroupRowHandle);

                    // Keeps only the text before the last "(". For example "East (12 items)"
                    // becomes "East ", and EncodeXml trims it to "East".
                    if (caption.Contains("("))
                        caption = caption.Substring(0, caption.LastIndexOf("("));
                    tw.WriteLine(@"<Data ss:Type=""{0}"">{1}</Data>", "String", EncodeXml(caption));
                    tw.WriteLine("</Cell>");
                }
                else
                {
                    string s = string.Empty;

                    if (col.SummaryItem.SummaryType != DevExpress.Data.SummaryItemType.None)
                    {

                        // The entry's Key is the group summary item for this column. Its value is
                        // then looked up in the group's summary table, and the raw value's
                        // ToString is written, not the formatted text.
                        DictionaryEntry r = v.GetRowSummaryItem(GroupRowHandle, col);
                        if (r.Key != null)
                        {
                            GridGroupSummaryItem groupSummary = (GridGroupSummaryItem)r.Key;
                            Hashtable summary = v.GetGroupSummaryValues(GroupRowHandle);


                            if (summary != null)
                            {
                                if (summary[groupSummary] != null)
                                    s = summary[groupSummary].ToString();
                            }
                        }
                    }

                    bool isEmpty = string.IsNullOrEmpty(s);
                    tw.WriteLine(@"<Data ss:Type=""{0}"">{1}</Data>", 
                        (IsNumericColumn(col.FieldName) && !isEmpty) ? "Number" : "String", 
                        EncodeXml(s));
                    tw.WriteLine("</Cell>");
                }
            }
            tw.WriteLine("</Row>");
        }
        #endregion

        /// <summary>
        /// For columns of type string, filtering uses display text. This applies to the columns
        /// present when the data source changes.
        /// </summary>
        private void gridControl1_DataSourceChanged(object sender, EventArgs e)
        {
            foreach (GridColumn column in this.advBandedGridView1.Columns)
                {
                    if (column.ColumnType.Equals(typeof(string)))
                    {
                        column.FilterMode = DevExpress.XtraGrid.ColumnFilterMode.DisplayText;
                    }
                }
            
        }

        /// <summary>
        /// Widens a band whose caption is wider than the band. When the band has exactly one
        /// column, that column is widened too. Child bands are then handled the same way.
        /// </summary>
        protected virtual void BestFitHeader(System.Drawing.Graphics g, GridBand gb)
        {
            System.Drawing.SizeF sizef = g.MeasureString(gb.Caption, gb.AppearanceHeader.GetFont());

            int width = (int)sizef.Width;
            if (gb.Width < width)
            {
                if (gb.Columns.Count == 1)
                {
                    BandedGridColumn gc = gb.Columns[0];
                    if (gc.Width < width)
                        gc.Width = width;
                }

                gb.Width = width;
            }

            foreach (GridBand b in gb.Children)
            {
                BestFitHeader(g, b);
            }
        }

        /// <summary>
        /// With andCells, BestFit fits each column to its content; otherwise the width is set from
        /// GetBestWidth.
        /// </summary>
        protected virtual void BestFitColumns(Graphics g, bool andCells)
        {
            foreach (BandedGridColumn col in GridView.Columns)
            {
                if (andCells)
                    col.BestFit();
                else
                    col.Width = col.GetBestWidth();
            }
        }

        /// <summary>
        /// Columns are fitted first, inside one update block, and bands are checked afterwards, so
        /// band widths are compared against the new column widths. The Graphics object made here is
        /// disposed at the end.
        /// </summary>
        public virtual void BestFitHeader(bool andCells)
        {
            Graphics g = this.CreateGraphics();

            GridView.BeginUpdate();

            BestFitColumns(g, andCells);

            GridView.EndUpdate();

            foreach (GridBand b in GridView.Bands)
            {
                BestFitHeader(g, b);
            }

            g.Dispose();
        }

        /// <summary>
        /// Escapes &amp;, &gt; and &lt; in element text, &amp; first, so the entities added by the
        /// later replacements are not escaped twice. It also trims the text, and null passes
        /// through as null.
        /// </summary>
        public virtual string EncodeXml(string src)
        {
            string tar = src;
            if (src != null)
                tar = src.Replace("&", "&amp;").Replace(">", "&gt;").Replace("<", "&lt;").Trim();
            return tar;
        }
    }
}
