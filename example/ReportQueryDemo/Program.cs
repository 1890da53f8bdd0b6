/*
 * Opens one window filled by a ReportQueryPanel with its print button shown. Each click of the
 * panel's query button loads two hand-built tables into the panel's grid: the size table first,
 * then the sales rows as its DataSource. The sales rows' __SizeClass__ values 服装 and 鞋 also appear
 * as SizeClass values in the size table. The suffixes S1 to S4 of the quantity columns appear as
 * its FieldName values.
 */
using System;
using System.Data;
using System.Windows.Forms;
using DevExpress.XtraGrid.Localization;
using SolmeVo;

namespace ReportQueryDemo
{
    /// <summary>
    /// 示例：报表查询窗口，查询后显示尺码表数据（F3 显示货品图片）。
    /// </summary>
    internal static class Program
    {
        [STAThread]
        private static void Main()
        {
            GridLocalizer.Active = new ChineseGridLocalizerEx();

            Form form = new Form();
            form.Text = "销售尺码报表";
            form.Size = new System.Drawing.Size(900, 500);

            ReportQueryPanel queryPanel = new ReportQueryPanel();
            queryPanel.Dock = DockStyle.Fill;
            queryPanel.PrintButtonVisible = true;
            queryPanel.GridControl.ShowGridHelperControl = true;
            queryPanel.QueryClick += delegate
            {
                queryPanel.GridControl.SizeTable = CreateSizeTable();
                queryPanel.GridControl.DataSource = CreateSales();
            };
            form.Controls.Add(queryPanel);

            Application.Run(form);
        }

        private static DataTable CreateSizeTable()
        {
            DataTable sizes = new DataTable();
            sizes.Columns.Add("SizeClass");
            sizes.Columns.Add("FieldName");
            sizes.Columns.Add("Size");
            string[] clothes = { "S", "M", "L", "XL" };
            string[] shoes = { "38", "39", "40", "41" };
            // Each pass adds two rows, eight in all, so each FieldName S1 to S4 appears once per
            // size class; i = 0 adds (服装, S1, S) and (鞋, S1, 38).
            for (int i = 0; i < 4; i++)
            {
                sizes.Rows.Add("服装", "S" + (i + 1), clothes[i]);
                sizes.Rows.Add("鞋", "S" + (i + 1), shoes[i]);
            }
            return sizes;
        }

        private static DataTable CreateSales()
        {
            DataTable sales = new DataTable();
            sales.Columns.Add("货号");
            sales.Columns.Add("货品名称");
            sales.Columns.Add("__SizeClass__");
            for (int i = 1; i <= 4; i++)
                sales.Columns.Add("数量$S" + i, typeof(int));
            sales.Columns.Add("单价", typeof(decimal));
            sales.Columns.Add("金额", typeof(decimal));
            // Values follow the column order, and 金额 is the quantity total times 单价: T1001 has
            // 3+5+0+2 = 10 at 59, giving 590.
            sales.Rows.Add("T1001", "纯棉T恤", "服装", 3, 5, 0, 2, 59m, 590m);
            sales.Rows.Add("T1002", "牛仔裤", "服装", 1, 4, 4, 1, 129m, 1290m);
            sales.Rows.Add("X2001", "运动鞋", "鞋", 2, 0, 6, 3, 299m, 3289m);
            sales.Rows.Add("X2002", "皮鞋", "鞋", 0, 1, 2, 2, 399m, 1995m);
            return sales;
        }
    }
}
