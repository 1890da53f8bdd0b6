using System.Windows.Forms;

namespace SolmeVo
{
    partial class BaseGridHelperControl
    {
        /// <summary> 
        /// 설계자 변수입니다.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// 사용 중인 모든 리소스를 정리합니다.
        /// </summary>
        /// <param name="disposing">관리되는 리소스를 삭제해야 하면 true이고, 그렇지 않으면 false입니다.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 구성 요소 디자이너에서 생성한 코드

        /// <summary> 
        /// 디자이너 지원에 필요한 메서드입니다. 
        /// 이 메서드의 내용을 코드 편집기로 수정하지 마십시오.
        /// </summary>
        private void InitializeComponent()
        {
            this.xtraTabControl1 = new DevExpress.XtraTab.XtraTabControl();
            this.tpGroup = new DevExpress.XtraTab.XtraTabPage();
            this.clbcGroup = new DevExpress.XtraEditors.CheckedListBoxControl();
            this.tpShow = new DevExpress.XtraTab.XtraTabPage();
            this.clbcShow = new DevExpress.XtraEditors.CheckedListBoxControl();
            ((System.ComponentModel.ISupportInitialize)(this.xtraTabControl1)).BeginInit();
            this.xtraTabControl1.SuspendLayout();
            this.tpGroup.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.clbcGroup)).BeginInit();
            this.tpShow.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.clbcShow)).BeginInit();
            this.SuspendLayout();
            // 
            // xtraTabControl1
            // 
            this.xtraTabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.xtraTabControl1.Location = new System.Drawing.Point(0, 0);
            this.xtraTabControl1.Name = "xtraTabControl1";
            this.xtraTabControl1.SelectedTabPage = this.tpGroup;
            this.xtraTabControl1.Size = new System.Drawing.Size(163, 247);
            this.xtraTabControl1.TabIndex = 0;
            this.xtraTabControl1.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this.tpGroup,
            this.tpShow});
            this.xtraTabControl1.Text = "xtraTabControl1";
            // 
            // tpGroup
            // 
            this.tpGroup.Controls.Add(this.clbcGroup);
            this.tpGroup.Name = "tpGroup";
            this.tpGroup.Size = new System.Drawing.Size(157, 220);
            this.tpGroup.Text = "Group";
            // 
            // clbcGroup
            // 
            this.clbcGroup.CheckOnClick = true;
            this.clbcGroup.Dock = System.Windows.Forms.DockStyle.Fill;
            this.clbcGroup.Location = new System.Drawing.Point(0, 0);
            this.clbcGroup.Name = "clbcGroup";
            this.clbcGroup.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.clbcGroup.Size = new System.Drawing.Size(157, 220);
            this.clbcGroup.TabIndex = 0;
            // 
            // tpShow
            // 
            this.tpShow.Controls.Add(this.clbcShow);
            this.tpShow.Name = "tpShow";
            this.tpShow.Size = new System.Drawing.Size(157, 220);
            this.tpShow.Text = "Show";
            // 
            // clbcShow
            // 
            this.clbcShow.CheckOnClick = true;
            this.clbcShow.Dock = System.Windows.Forms.DockStyle.Fill;
            this.clbcShow.Location = new System.Drawing.Point(0, 0);
            this.clbcShow.Name = "clbcShow";
            this.clbcShow.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.clbcShow.Size = new System.Drawing.Size(157, 220);
            this.clbcShow.TabIndex = 0;
            // 
            // BaseGridHelperControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.xtraTabControl1);
            this.Name = "BaseGridHelperControl";
            this.Size = new System.Drawing.Size(163, 247);
            ((System.ComponentModel.ISupportInitialize)(this.xtraTabControl1)).EndInit();
            this.xtraTabControl1.ResumeLayout(false);
            this.tpGroup.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.clbcGroup)).EndInit();
            this.tpShow.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.clbcShow)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private DevExpress.XtraTab.XtraTabControl xtraTabControl1;
        private DevExpress.XtraTab.XtraTabPage tpGroup;
        private DevExpress.XtraEditors.CheckedListBoxControl clbcGroup;
        private DevExpress.XtraTab.XtraTabPage tpShow;
        private DevExpress.XtraEditors.CheckedListBoxControl clbcShow;
    }
}
