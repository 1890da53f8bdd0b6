/*
 * Tests the size-aware grid SolmeNix. Each row's __SizeClass__ selects captions from the size
 * table for the S1, S2 and S3 quantity columns, and those captions follow the focused row. It also
 * checks record-count group text in Chinese and English, SpreadsheetML export with one
 * size-caption row per class, and grouped export totals. Further cases cover picture export to an
 * XLS workbook read back with NPOI, the message shown when picture export runs on an empty grid,
 * and the size-field name rules.
 */
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Data;
using NPOI.HSSF.UserModel;
using Xunit;

namespace SolmeVo.Tests
{
    public class SizeTableTests
    {
        [Fact]
        public void SizeColumnsTakeTheFocusedRowsSizes()
        {
            var nix = new SolmeNix { SizeTable = Fixtures.Sizes(), SizeMinWidth = 90 };
            using (Fixtures.Show(nix))
            {
                nix.DataSource = Fixtures.Sales();
                var view = nix.GridView;
                Assert.False(view.Columns["__SizeClass__"].Visible);
                // Only size classes present in the data are kept: 帽 has size rows but no sales
                // row, so it is dropped from both HSizeTable and SizeTable.
                Assert.Equal(new[] { "服装", "鞋" }, nix.HSizeTable.Keys);
                Assert.Empty(nix.SizeTable.Select("SizeClass='帽'"));

                Assert.Equal(new[] { "S", "M", "L" }, Enumerable.Range(1, 3).Select(i => view.Columns["数量$S" + i].Caption));
                view.FocusedRowHandle = 2;
                // Row 2 is X1, of class 鞋, so the captions switch from S M L to its sizes.
                Assert.Equal(new[] { "38", "39", "40" }, Enumerable.Range(1, 3).Select(i => view.Columns["数量$S" + i].Caption));
                Assert.True(view.Columns["数量$S1"].Width >= 90);

                // In this locale 单价 gets no sum while 金额 does; the English test expects 单价 to be
                // summed.
                Assert.Equal(SummaryItemType.None, view.Columns["单价"].SummaryItem.SummaryType);
                Assert.Equal(SummaryItemType.Sum, view.Columns["金额"].SummaryItem.SummaryType);
                view.Columns["__SizeClass__"].Group();
                // Group handle -1 is the first group, 服装, which holds T1 and T2.
                Assert.Equal("__SizeClass__: 服装 (记录数 = 2)", view.GetGroupRowDisplayText(-1));

                nix.ExportToXls();
                var rows = Fixtures.Rows(Fixtures.WaitOpened());
                // Header rows start at 1, after the title; __SizeClass__ is left out, and one
                // caption row follows for each size class.
                Assert.Equal(new[] { "货号", "货品名称", "数量", "单价", "金额" }, Fixtures.Texts(rows[1]));
                Assert.Equal(new[] { "S", "M", "L" }, Fixtures.Texts(rows[2]));
                Assert.Equal(new[] { "38", "39", "40" }, Fixtures.Texts(rows[3]));
                Assert.Equal("35", (string)rows[0].Parent.Elements(Fixtures.Ss + "Column").ElementAt(2).Attribute(Fixtures.Ss + "Width"));
                // No wait dialog may remain open once export is done.
                Assert.DoesNotContain(Application.OpenForms.Cast<Form>(), f => f is DevExpress.Utils.WaitDialogForm);
            }
        }

        [Fact]
        public void EnglishCountsRecordsAndSumsPrices()
        {
            var nix = new SolmeNix { Local = "en", SizeTable = Fixtures.Sizes() };
            using (Fixtures.Show(nix))
            {
                nix.DataSource = Fixtures.Sales();
                nix.GridView.Columns["__SizeClass__"].Group();
                Assert.Equal("__SizeClass__: 鞋 (Record count = 1)", nix.GridView.GetGroupRowDisplayText(-2));
                Assert.Equal(SummaryItemType.Sum, nix.GridView.Columns["单价"].SummaryItem.SummaryType);

                string waiting = null;
                nix.GridView.CustomColumnDisplayText += (sender, e) =>
                    waiting = Application.OpenForms.OfType<DevExpress.Utils.WaitDialogForm>().Select(f => f.Text + " " + f.Caption).FirstOrDefault() ?? waiting;
                nix.ExportToXls();
                Fixtures.WaitOpened();
                Assert.Equal("Waiting for query... Waiting for exporting...", waiting);
            }
        }

        [Fact]
        public void GroupedExportWritesATotalRowPerGroup()
        {
            var nix = new SolmeNix { SizeTable = Fixtures.Sizes() };
            nix.GridHelperControl.FirstGroupedColumns.Add("__SizeClass__");
            using (Fixtures.Show(nix))
            {
                nix.DataSource = Fixtures.Sales();
                string file = Path.GetTempFileName();
                nix.ExportToXls(file, false);
                // Rows 0 to 3 are the lines above the data, two of them size-caption rows.
                var rows = Fixtures.Rows(file).Skip(4).Select(Fixtures.Texts).ToArray();

                Assert.Equal("T1", rows[0][0]);
                Assert.Equal("T2", rows[1][0]);
                // 服装 total: S1 2+4=6, S2 0+3=3, S3 1, 金额 177+903=1080; 单价 is blank because it has
                // no summary here.
                Assert.Equal(new[] { "__SizeClass__: 服装", "", "6", "3", "1", "", "1080" }, rows[2]);
                Assert.Equal("X1", rows[3][0]);
                // In a total row a zero shows as 0, not blank.
                Assert.Equal(new[] { "__SizeClass__: 鞋", "", "0", "5", "2", "", "2093" }, rows[4]);
                // Three goods rows, two group totals and one row after them.
                Assert.Equal(6, rows.Length);
            }
        }

        [Fact]
        public void ExportWithPicturesPlacesEachRowsPicture()
        {
            var sales = Fixtures.Sales();
            sales.Columns.Add("图片", typeof(byte[]));
            sales.Rows[0]["图片"] = Fixtures.Jpeg(8, 8);
            sales.Rows[2]["图片"] = Fixtures.Jpeg(8, 8);
            var nix = new SolmeNix { SizeTable = Fixtures.Sizes() };
            using (Fixtures.Show(nix))
            {
                nix.DataSource = sales;
                // With or without a reference field, the pictures must land on the same rows.
                foreach (string referField in new[] { "货号", "" })
                {
                    nix.ExportToXlsByImage("图片", referField);
                    string xls = Fixtures.WaitOpened();

                    using (var stream = File.OpenRead(xls))
                    {
                        var sheet = new HSSFWorkbook(stream).GetSheetAt(0);
                        Assert.Equal(new[] { "T1", "T2", "X1" }, Enumerable.Range(4, 3).Select(r => sheet.GetRow(r).GetCell(0).StringCellValue));
                        // Sheet row 6 is X1, and cell 5 is its 单价, 299, because __SizeClass__ is
                        // not exported.
                        Assert.Equal(299, sheet.GetRow(6).GetCell(5).NumericCellValue);
                        var anchors = ((HSSFPatriarch)sheet.DrawingPatriarch).Children.OfType<HSSFPicture>().Select(p => (HSSFClientAnchor)p.Anchor);
                        // Only rows 4 and 6 hold image bytes, and each picture is anchored at
                        // column 7, after the seven exported data columns.
                        Assert.Equal(new[] { 4, 6 }, anchors.Select(a => a.Row1));
                        Assert.All(anchors, a => Assert.Equal(7, a.Col1));
                    }
                }
            }
        }

        [Fact]
        public void ExportWithPicturesShowsAFailure()
        {
            var nix = new SolmeNix();
            using (Fixtures.Show(nix))
            {
                Form shown = null;
                var timer = new Timer { Interval = 100 };
                // The message box blocks ExportToXlsByImage, but its message loop keeps running
                // timer ticks, so this handler finds the box and closes it, letting the call
                // return.
                timer.Tick += (sender, e) =>
                {
                    shown = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "MessageBoxForm");
                    if (shown == null) return;
                    timer.Stop();
                    shown.Close();
                };
                timer.Start();
                nix.ExportToXlsByImage("图片", "货号");
                timer.Dispose();
                Assert.NotNull(shown);
            }
        }

        [Fact]
        public void SizeFieldNamesEndInSAndDigits()
        {
            // A size field ends in S or s followed by digits, after any $ prefix; GetSizeFieldName
            // returns that trailing part, or the name unchanged when there is none.
            Assert.True(SolmeNix.IsSizeField("数量$S12"));
            Assert.True(SolmeNix.IsSizeField("s3"));
            Assert.False(SolmeNix.IsSizeField("Size"));
            Assert.False(SolmeNix.IsSizeField("Class"));
            Assert.False(SolmeNix.IsSizeField("金额"));
            Assert.Equal("S2", SolmeNix.GetSizeFieldName("数量$S2"));
            Assert.Equal("金额", SolmeNix.GetSizeFieldName("金额"));
        }
    }
}
