/*
 * Drives the report query panel inside a shown host form: its query, export, print and close
 * buttons, extra controls, and F3 or Ctrl+3 opening the focused row's goods picture. ShowPanel
 * wires QueryClick to load the sample size and sales tables and gives the form a title, which
 * export reuses as its first row. The last test calls ShowPicture directly to check refresh-only
 * calls and missing picture files.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Torvoza.Eip.BusinessControl;
using Xunit;

namespace SolmeVo.Tests
{
    public class ReportQueryPanelTests
    {
        private static HostForm ShowPanel(ReportQueryPanel panel)
        {
            panel.QueryClick += (sender, e) =>
            {
                panel.GridControl.SizeTable = Fixtures.Sizes();
                panel.GridControl.DataSource = Fixtures.Sales();
            };
            HostForm form = Fixtures.Show(panel);
            form.Text = "销售报表";
            return form;
        }

        [Fact]
        public void ButtonsQueryExportPrintAndClose()
        {
            // Locale "C" gives the English button captions, and PrintButtonVisible shows the print
            // button.
            var panel = new ReportQueryPanel { Locale = "C", PrintButtonVisible = true };
            HostForm form = ShowPanel(panel);
            Func<string, Button> button = name => Fixtures.Find<Button>(panel, name);
            Assert.Equal(new[] { "Close", "Query", "Export", "Print" }, new[] { "btnClose", "btnQuery", "btnExport", "btnPrint" }.Select(n => button(n).Text));

            button("btnQuery").PerformClick();
            // Querying turns on KeyPreview for the host form; the F3 test presses its keys on the
            // form itself.
            Assert.True(form.KeyPreview);
            Assert.Equal(3, panel.GridControl.GridView.DataRowCount);

            button("btnExport").PerformClick();
            // Export hands its file to the desktop, and the file's first row is the host form's
            // title.
            Assert.Equal(new[] { "销售报表" }, Fixtures.Texts(Fixtures.Rows(Fixtures.WaitOpened())[0]));

            button("btnPrint").PerformClick();
            Form preview = Application.OpenForms.Cast<Form>().Single(f => f.Text == "Print Preview");
            preview.Close();

            var extra = new Button { Name = "extra" };
            // AddControl puts the new control in the same container as the close button.
            panel.AddControl(extra);
            panel.ExportButtonVisible = false;
            Assert.Same(button("btnClose").Parent, extra.Parent);
            Assert.False(button("btnExport").Visible);

            button("btnClose").PerformClick();
            Assert.True(form.IsDisposed);
        }

        [Fact]
        public void F3ShowsTheFocusedGoodsPicture()
        {
            string pictures = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Pictures");
            Directory.CreateDirectory(pictures);
            // The two images have different shapes, so the loaded picture can be told apart by its
            // Size.
            File.WriteAllBytes(Path.Combine(pictures, "T1.jpg"), Fixtures.Jpeg(20, 10));
            File.WriteAllBytes(Path.Combine(pictures, "X1.jpg"), Fixtures.Jpeg(10, 20));
            var panel = new ReportQueryPanel();
            using (HostForm form = ShowPanel(panel))
            {
                Fixtures.Find<Button>(panel, "btnQuery").PerformClick();
                form.Press(Keys.F3);
                Form window = Application.OpenForms.Cast<Form>().Single(f => f.Text == "T1 纯棉T恤");
                Assert.Equal(new Size(20, 10), window.Controls.OfType<PictureBox>().Single().Image.Size);

                panel.GridControl.GridView.FocusedRowHandle = 2;
                // Ctrl+3 on row 2, X1, reuses the same window with a new title and picture.
                form.Press(Keys.Control | Keys.D3);
                Assert.Equal("X1 运动鞋", window.Text);
                Assert.Equal(new Size(10, 20), window.Controls.OfType<PictureBox>().Single().Image.Size);
                window.Close();
            }
        }

        [Fact]
        public void PictureWindowWithoutFileOrWhenOnlyRefreshing()
        {
            // A refresh-only call with no window open must not create one.
            BusinessControlComm.ShowPicture(true, "T2", "牛仔裤");
            Assert.DoesNotContain(Application.OpenForms.Cast<Form>(), f => f.Text.StartsWith("T2"));

            BusinessControlComm.ShowPicture(false, "T2", "牛仔裤");
            Form window = Application.OpenForms.Cast<Form>().Single(f => f.Text == "T2 牛仔裤");
            Assert.Null(window.Controls.OfType<PictureBox>().Single().Image);
            // Refreshing retitles the open window even though no T9.jpg exists.
            BusinessControlComm.ShowPicture(true, "T9", "帽子");
            Assert.Equal("T9 帽子", window.Text);
            window.Close();
        }
    }
}
