namespace SolmeVo
{
    partial class ReportQueryPanel
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.btnClose = new DevExpress.XtraEditors.SimpleButton();
            this.btnQuery = new DevExpress.XtraEditors.SimpleButton();
            this.btnExport = new DevExpress.XtraEditors.SimpleButton();
            this.btnPrint = new DevExpress.XtraEditors.SimpleButton();
            this.solmeNix1 = new SolmeNix();
            this.flowLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.Controls.Add(this.btnClose);
            this.flowLayoutPanel1.Controls.Add(this.btnQuery);
            this.flowLayoutPanel1.Controls.Add(this.btnExport);
            this.flowLayoutPanel1.Controls.Add(this.btnPrint);
            this.flowLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.flowLayoutPanel1.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
            this.flowLayoutPanel1.Location = new System.Drawing.Point(0, 260);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(439, 35);
            this.flowLayoutPanel1.TabIndex = 0;
            this.flowLayoutPanel1.WrapContents = false;
            // 
            // btnClose
            // 
            this.btnClose.Location = new System.Drawing.Point(349, 3);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(87, 27);
            this.btnClose.TabIndex = 0;
            this.btnClose.Text = "关闭";
            // 
            // btnQuery
            // 
            this.btnQuery.Location = new System.Drawing.Point(256, 3);
            this.btnQuery.Name = "btnQuery";
            this.btnQuery.Size = new System.Drawing.Size(87, 27);
            this.btnQuery.TabIndex = 1;
            this.btnQuery.Text = "统计";
            // 
            // btnExport
            // 
            this.btnExport.Location = new System.Drawing.Point(163, 3);
            this.btnExport.Name = "btnExport";
            this.btnExport.Size = new System.Drawing.Size(87, 27);
            this.btnExport.TabIndex = 2;
            this.btnExport.Text = "导出";
            // 
            // btnPrint
            // 
            this.btnPrint.Location = new System.Drawing.Point(70, 3);
            this.btnPrint.Name = "btnPrint";
            this.btnPrint.Size = new System.Drawing.Size(87, 27);
            this.btnPrint.TabIndex = 3;
            this.btnPrint.Text = "打印";
            this.btnPrint.Visible = false;
            // 
            // solmeNix1
            // 
            this.solmeNix1.AloneWhenEmptyBand = false;
            this.solmeNix1.BandedSeparator = '$';
            this.solmeNix1.DataSource = null;
            this.solmeNix1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.solmeNix1.IgnoreGroupHeaderWhenExport = false;
            this.solmeNix1.IgnoreZeroToEmpty = false;
            this.solmeNix1.Local = "zh";
            this.solmeNix1.Location = new System.Drawing.Point(0, 0);
            this.solmeNix1.Name = "solmeNix1";
            this.solmeNix1.NotAutoFitColumns = false;
            this.solmeNix1.ShowGridHelperControl = false;
            this.solmeNix1.ShowProgressBar = false;
            this.solmeNix1.Size = new System.Drawing.Size(439, 260);
            this.solmeNix1.SizeClassFieldName = "__SizeClass__";
            this.solmeNix1.SizeMinWidth = 50;
            this.solmeNix1.SizeTable = null;
            this.solmeNix1.TabIndex = 1;
            this.solmeNix1.UseCustomSummary = false;
            this.solmeNix1.UseDefaultExcludedSummaryColumns = true;
            this.solmeNix1.XlsExportTitle = null;
            this.solmeNix1.XlsSheetName = "Sheet1";
            // 
            // ReportQueryPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.solmeNix1);
            this.Controls.Add(this.flowLayoutPanel1);
            this.Name = "ReportQueryPanel";
            this.Size = new System.Drawing.Size(439, 295);
            this.flowLayoutPanel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private SolmeNix solmeNix1;
        private DevExpress.XtraEditors.SimpleButton btnClose;
        private DevExpress.XtraEditors.SimpleButton btnQuery;
        private DevExpress.XtraEditors.SimpleButton btnExport;
        private DevExpress.XtraEditors.SimpleButton btnPrint;
    }
}
