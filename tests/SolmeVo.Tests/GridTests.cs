/*
 * Exercises the banded grid control against in-memory tables. Column names are split on $ into
 * nested band captions, numeric columns get sum footers, zero and null cells show blank, and
 * GetBandInfo reports each band's level, spans and 1-based column index. The other tests cover
 * options for zero display and band grouping, summary selection, the column chooser panel,
 * SpreadsheetML export, best-fit widths and the Chinese localizer. Each test shows its grid in a
 * host form, then sets DataSource and checks the view that was rebuilt.
 */
using System;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Localization;
using Xunit;

namespace SolmeVo.Tests
{
    public class GridTests
    {
        [Fact]
        public void BandedGridBuildsBandsSummariesAndBlankZeros()
        {
            var grid = new BaseGridControl();
            using (Fixtures.Show(grid))
            {
                grid.DataSource = Fixtures.Sales();
                var view = grid.GridView;

                var s1 = view.Columns["数量$S1"];
                Assert.Equal("S1", s1.Caption);
                Assert.Equal("数量", s1.OwnerBand.Caption);
                // Adjacent plain columns share one band, while 单价, which comes after the 数量 band,
                // gets a band of its own.
                Assert.Same(view.Columns["货号"].OwnerBand, view.Columns["__SizeClass__"].OwnerBand);
                Assert.NotSame(view.Columns["货号"].OwnerBand, view.Columns["单价"].OwnerBand);

                Assert.Equal(SummaryItemType.Sum, s1.SummaryItem.SummaryType);
                // Sum of S1 over the three rows: 2 + 4 + 0 = 6.
                Assert.Equal("6", s1.SummaryText);
                Assert.Equal(SummaryItemType.None, view.Columns["货号"].SummaryItem.SummaryType);
                // Row 2 holds a zero S1 and row 1 a DBNull S3; both display as empty text.
                Assert.Equal("", view.GetRowCellDisplayText(2, s1));
                Assert.Equal("", view.GetRowCellDisplayText(1, view.Columns["数量$S3"]));
                Assert.Equal("2", view.GetRowCellDisplayText(0, s1));
                Assert.Equal(ColumnFilterMode.DisplayText, view.Columns["货号"].FilterMode);

                var info = grid.GetBandInfo().Rows.Cast<DataRow>().ToDictionary(r => (string)r["Caption"]);
                // Values are BandLevel, ColumnSpan, RowSpan and ColumnIndex, and spans count the
                // cells beyond the first. 数量 covers S1 to S3 at indexes 4 to 6, so its span is 2.
                // 货号 sits at level 1 and reaches down one more header row, so its row span is 1.
                Assert.Equal(new object[] { 1, 2, 0, 4 }, Layout(info["数量"]));
                Assert.Equal(new object[] { 2, 0, 0, 4 }, Layout(info["S1"]));
                Assert.Equal(new object[] { 2, 0, 0, 6 }, Layout(info["S3"]));
                Assert.Equal(new object[] { 1, 0, 1, 1 }, Layout(info["货号"]));
                Assert.Equal(new object[] { 1, 0, 1, 7 }, Layout(info["单价"]));

                var regions = new DataTable();
                foreach (string name in new[] { "门店", "华东$江苏$南京$销量", "华东$浙江$杭州$销量", "华东$浙江$宁波$销量", "合计" })
                    regions.Columns.Add(name, typeof(int));
                grid.DataSource = regions;
                var bands = grid.GetBandInfo().Rows.Cast<DataRow>().ToLookup(r => (string)r["Caption"]);
                // 华东 covers the three regional columns, giving span 2. 合计 is the fifth column,
                // giving index 5. 门店 reaches down past the three levels beneath 华东, giving row
                // span 3.
                Assert.Equal(2, bands["华东"].Single()["ColumnSpan"]);
                Assert.Equal(5, bands["合计"].Single()["ColumnIndex"]);
                Assert.Equal(3, bands["门店"].Single()["RowSpan"]);
            }
        }

        private static object[] Layout(DataRow r)
        {
            return new[] { r["BandLevel"], r["ColumnSpan"], r["RowSpan"], r["ColumnIndex"] };
        }

        [Fact]
        public void ZeroShowsWhenIgnoredAndPlainColumnsStandAlone()
        {
            // IgnoreZeroToEmpty keeps zeros visible, and AloneWhenEmptyBand gives each plain
            // column its own band.
            var grid = new BaseGridControl { IgnoreZeroToEmpty = true, AloneWhenEmptyBand = true };
            using (Fixtures.Show(grid))
            {
                grid.DataSource = Fixtures.Sales();
                Assert.Equal("0", grid.GridView.GetRowCellDisplayText(2, grid.GridView.Columns["数量$S1"]));
                Assert.NotSame(grid.GridView.Columns["货号"].OwnerBand, grid.GridView.Columns["货品名称"].OwnerBand);
            }
        }

        [Fact]
        public void SummaryColumnsCanBeExcludedOrChosen()
        {
            var grid = new BaseGridControl();
            // A column added here before DataSource is set is left without a footer.
            grid.ExcludedSummaryColumns.Add("金额");
            using (Fixtures.Show(grid))
            {
                grid.DataSource = Fixtures.Sales();
                Assert.Equal(SummaryItemType.None, grid.GridView.Columns["金额"].SummaryItem.SummaryType);
                Assert.Equal(SummaryItemType.Sum, grid.GridView.Columns["单价"].SummaryItem.SummaryType);

                // With custom summaries, only columns listed in ColumnAddedInfo get a summary.
                // Here 单价 takes its maximum, 299 from X1, and is the only group summary.
                grid.UseCustomSummary = true;
                grid.ColumnAddedInfo["单价"] = new BaseGridControl.ColumnAddedInfoClass { SummaryItemType = SummaryItemType.Max, SummaryDisplayFormat = "{0}" };
                grid.DataSource = Fixtures.Sales();
                Assert.Equal(SummaryItemType.None, grid.GridView.Columns["数量$S1"].SummaryItem.SummaryType);
                Assert.Equal("299", grid.GridView.Columns["单价"].SummaryText);
                Assert.Equal(new[] { "单价" }, grid.GridView.GroupSummary.Select(i => i.FieldName));
            }
        }

        [Fact]
        public void ChooserHidesGroupsAndFollowsTheGrid()
        {
            // The chooser's checked lists mirror columns and bands; 货品名称 is grouped from the start
            // and __SizeClass__ is forced hidden.
            var grid = new BaseGridControl { ShowGridHelperControl = true };
            grid.AlwaysHidenColumns.Add("__SizeClass__");
            grid.GridHelperControl.FirstGroupedColumns.Add("货品名称");
            using (Fixtures.Show(grid))
            {
                grid.DataSource = Fixtures.Sales();
                var view = grid.GridView;
                Assert.False(view.Columns["__SizeClass__"].Visible);
                Assert.Equal(0, view.Columns["货品名称"].GroupIndex);

                var show = Fixtures.Find<CheckedListBox>(grid, "clbcShow");
                var group = Fixtures.Find<CheckedListBox>(grid, "clbcGroup");
                // Chooser item positions: 货号 at 0, __SizeClass__ at 2, and S1 to S3 from 3 onward,
                // in data-column order.
                int sizeClass = 2, s1 = 3, goodsId = 0;
                for (int i = s1; i < s1 + 3; i++)
                    show.SetItemChecked(i, false);
                // With all three size columns unchecked their band is hidden, and checking S1
                // again shows the band once more.
                Assert.False(view.Columns["数量$S1"].OwnerBand.Visible);
                show.SetItemChecked(s1, true);
                Assert.True(view.Columns["数量$S1"].OwnerBand.Visible);
                // 货品名称 is absent because it is grouped, and S2 and S3 are still unchecked.
                Assert.Equal(new[] { "货号", "S1", "单价", "金额" }, view.VisibleColumns.Select(c => c.Caption));

                // Checking an always-hidden column is undone, and the column stays hidden.
                show.SetItemChecked(sizeClass, true);
                Assert.False(show.GetItemChecked(sizeClass));
                Assert.False(view.Columns["__SizeClass__"].Visible);

                group.SetItemChecked(goodsId, true);
                // A newly grouped column goes after the existing 货品名称 group, so its index is 1.
                Assert.Equal(1, view.Columns["货号"].GroupIndex);

                view.Columns["货号"].GroupIndex = -1;
                view.Columns["货号"].RowIndex = 1;
                var table = grid.GridControl.Controls.OfType<ListView>().Single();
                var header = table.Columns.Cast<ColumnHeader>().Single(h => h.Tag == view.Columns["货号"]);
                // Grouping and row index were changed on the view directly. A header reorder on
                // the grid's ListView is then expected to clear the chooser's group check and put
                // 货号 back at RowIndex 0.
                Fixtures.Raise(table, "OnColumnReordered", new ColumnReorderedEventArgs(0, 1, header));
                Assert.False(group.GetItemChecked(goodsId));
                Assert.Equal(0, view.Columns["货号"].RowIndex);

                var split = Fixtures.Find<SplitContainerControl>(grid, "splitContainerControl1");
                // Double-clicking the splitter leaves only Panel2 visible; a second double-click
                // shows both panels again.
                Fixtures.Raise(split, "OnDoubleClick", EventArgs.Empty);
                Assert.Equal(SplitPanelVisibility.Panel2, split.PanelVisibility);
                Fixtures.Raise(split, "OnDoubleClick", EventArgs.Empty);
                Assert.Equal(SplitPanelVisibility.Both, split.PanelVisibility);

                var regions = new DataTable();
                regions.Columns.Add("门店");
                regions.Columns.Add("华东$江苏$销量", typeof(int));
                grid.DataSource = regions;
                // Unchecking item 1, the 华东$江苏$销量 column, is expected to hide its 华东 parent band
                // as well.
                show.SetItemChecked(1, false);
                Assert.False(view.Columns["华东$江苏$销量"].OwnerBand.ParentBand.Visible);
                show.SetItemChecked(1, true);
                Assert.Contains(view.Columns["华东$江苏$销量"], view.VisibleColumns);
            }
        }

        [Fact]
        public void ExportWritesTitleHeaderBandsRowsAndTotals()
        {
            // The ampersands in the title and sheet name must come out escaped, because Rows has
            // to load the file as XML.
            var grid = new BaseGridControl { XlsExportTitle = "销售 & 退货报表", XlsSheetName = "华东&华南" };
            grid.XlsHeader.Add("期间: 2026-12");
            using (Fixtures.Show(grid))
            {
                grid.DataSource = Fixtures.Sales();
                string file = Path.GetTempFileName();
                grid.ExportToXls(file, false);
                // Expected layout: title, one extra header line, two band header rows, three data
                // rows and one totals row, eight in all.
                var rows = Fixtures.Rows(file);

                Assert.Equal(new[] { "销售 & 退货报表" }, Fixtures.Texts(rows[0]));
                Assert.Equal(new[] { "期间: 2026-12" }, Fixtures.Texts(rows[1]));
                Assert.Equal(new[] { "货号", "货品名称", "__SizeClass__", "数量", "单价", "金额" }, Fixtures.Texts(rows[2]));
                // The 数量 cell merges across its two extra size columns, and 货号 merges down over
                // the second header row.
                Assert.Equal("2", (string)rows[2].Elements(Fixtures.Ss + "Cell").ElementAt(3).Attribute(Fixtures.Ss + "MergeAcross"));
                Assert.Equal("1", (string)rows[2].Elements(Fixtures.Ss + "Cell").First().Attribute(Fixtures.Ss + "MergeDown"));
                Assert.Equal(new[] { "S1", "S2", "S3" }, Fixtures.Texts(rows[3]));
                Assert.Equal(new[] { "T1", "纯棉T恤", "服装", "2", "", "1", "59", "177" }, Fixtures.Texts(rows[4]));
                Assert.Equal(8, rows.Length);
                // Totals: S1 2+4+0=6, S2 0+3+5=8, S3 1+2=3 with T2's null skipped, 单价
                // 59+129+299=487, 金额 177+903+2093=3173.
                Assert.Equal(new[] { "", "", "", "6", "8", "3", "487", "3173" }, Fixtures.Texts(rows[7]));
                // The panes are split below the four rows that sit above the data.
                Assert.Equal("4", XmlValue(file, "SplitHorizontal"));

                grid.GridView.Columns["__SizeClass__"].Group();
                grid.ExportToXls(file, false);
                rows = Fixtures.Rows(file);
                // Once __SizeClass__ is grouped it drops out of the data columns, and a total row
                // follows the 服装 group: S1 2+4=6, S2 0+3=3, S3 1, 单价 59+129=188, 金额 177+903=1080.
                Assert.Equal(new[] { "__SizeClass__: 服装", "", "6", "3", "1", "188", "1080" }, Fixtures.Texts(rows[6]));
                Assert.Equal(new[] { "X1", "运动鞋", "", "5", "2", "299", "2093" }, Fixtures.Texts(rows[7]));
            }
        }

        private static string XmlValue(string file, string name)
        {
            return System.Xml.Linq.XDocument.Load(file).Descendants().First(e => e.Name.LocalName == name).Value;
        }

        [Fact]
        public void BestFitWidensColumnsToCellsAndBandsToCaptions()
        {
            string longName = "一件名字非常非常长的纯棉短袖T恤";
            string bandCaption = "这是一个非常非常非常长的分组标题";
            var table = new DataTable();
            table.Columns.Add("货品名称");
            table.Columns.Add(bandCaption + "$A", typeof(int));
            table.Rows.Add(longName, 1);
            var grid = new BaseGridControl();
            using (Fixtures.Show(grid))
            {
                grid.DataSource = table;
                grid.BestFitHeader(true);

                var name = grid.GridView.Columns["货品名称"];
                var a = grid.GridView.Columns[bandCaption + "$A"];
                // Best fit must make the column at least as wide as its longest cell text.
                Assert.True(name.Width >= TextRenderer.MeasureText(longName, Control.DefaultFont).Width);
                using (Graphics g = grid.CreateGraphics())
                {
                    // The band caption is measured with GDI+, and both the band and its only
                    // column must reach that width.
                    int captionWidth = (int)g.MeasureString(bandCaption, Control.DefaultFont).Width;
                    Assert.True(a.OwnerBand.Width >= captionWidth);
                    Assert.True(a.Width >= captionWidth);
                }
            }
        }

        [Fact]
        public void ChineseLocalizerTextIsInTheGroupPanel()
        {
            // GridLocalizer.Active is process-wide, so the finally block restores the default for
            // the tests that follow.
            GridLocalizer.Active = new ChineseGridLocalizerEx();
            try
            {
                var grid = new BaseGridControl();
                using (Fixtures.Show(grid))
                    Assert.Equal("把输出栏目拖到这里实现分组", grid.GridControl.Controls.OfType<Label>().Single().Text);
            }
            finally
            {
                GridLocalizer.Active = new GridLocalizer();
            }
        }
    }
}
