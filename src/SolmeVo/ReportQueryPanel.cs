/*
 * Wraps a report grid and a bottom row of Close, Query, Export and Print buttons in one reusable
 * panel that hosts place on a form. The constructor builds the designer controls, then wires the
 * button handlers, then hooks Load; on Load the button captions switch to English when the locale
 * is "C" and a key handler is attached to the parent. Querying is left to subscribers of
 * QueryClick, while export, print and close act directly on the inner grid or the parent form. A
 * shortcut on the parent looks up the focused row's goods fields and opens a picture for that
 * item.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Torvoza.Eip;
using Torvoza.Eip.BusinessControl;


namespace SolmeVo
{
    /// <summary>
    /// 报表查询窗口。
    /// </summary>
    /// <remarks>
    /// 这是一个统一的报表查询窗口，该窗口的特点提供统一的界面，包含有Grid，和操作按钮（查询，导出Excel，关闭，打印）。
    /// 用户使用该报表查询窗口可以非常方便的建立一个报表查询窗口，同时还可以统一修改，非常有利于对于基础框架的维护和开发
    /// 用户可以创建该窗口的实例也可以继承该窗口。用户只需要设置GridControl的数据源，统一可以得到格式化的报表的显示和输出
    /// <p>
    /// 使用的例子：
    /// <blockquote><pre>
    /// {
    ///     // 用户业务逻辑数据集
    ///     BusinessDataSet bizDataSet;
    ///     
    ///     // 报表查询窗口创建，并且设置显示标题
    ///     ReportQueryPanel queryPanel;
    ///     queryPanel = new ReportQueryPanel();
    ///     queryPanel.Text = "会员资料查询";
    ///     
    ///     // 绑定用户业务逻辑数据集的表到查询窗口的GridControl控件上
    ///     queryPanel.GridControl.DataSource = bizDataSet.Tables["Member"];
    /// }
    /// </pre></blockquote>
    /// </p>
    /// </remarks>
    public partial class ReportQueryPanel : XtraUserControl
    {

        /// <summary>
        /// 报表查询窗口构造函数。
        /// </summary>
        public ReportQueryPanel()
        {
            // Must run before Initialize, because the buttons that Initialize wires are created
            // here.
            InitializeComponent();
            this.Initialize();
            this.Load += new EventHandler(this.ReportQueryPanel_Load);
        }

        /// <summary>
        /// Stays null until the Locale setter runs; it is read only once, on Load, so changing it
        /// later does not relabel the buttons.
        /// </summary>
        private string locale;

        private void ReportQueryPanel_Load(object sender, EventArgs e)
        {

            if (this.locale == "C")
            {
                this.btnClose.Text = "Close";
                this.btnPrint.Text = "Print";
                this.btnQuery.Text = "Query";
                this.btnExport.Text = "Export";
            }

            // Subscribes to the parent's KeyDown rather than the panel's own, so the shortcut is
            // caught at form level once the form receives keys first.
            this.Parent.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ReportQueryPanel_KeyDown);
             
        }

        /// <summary>
        /// 初始化查询窗口，包括的初始化查询按钮，打印按钮，导出Excel按钮，关闭按钮的事件
        /// </summary>
        protected virtual void Initialize()
        {
            // An override that does not call the base method leaves all four buttons without
            // handlers.
            this.btnClose.Click += new EventHandler(this.btnClose_Click);
            this.btnPrint.Click += new EventHandler(this.btnPrint_Click);
            this.btnQuery.Click += new EventHandler(this.btnQuery_Click);
            this.btnExport.Click += new EventHandler(this.btnExport_Click);
        }

        /// <summary>
        /// 语言代码
        /// </summary>
        [Browsable(false)]
        public string Locale
        {
            get
            {
                return this.locale;
            }

            set
            {
                this.locale = value;
                // Keeps the grid's language setting in step with the panel's own locale.
                this.GridControl.Local = this.locale;
            }
        }

        /// <summary>
        /// 查询按钮，提供用户外挂查询功能
        /// </summary>
        [Browsable(true)]
        public event EventHandler QueryClick;

        /// <summary>
        /// GridControl公开接口
        /// </summary>
        [Category("Data")]
        [Browsable(true)]
        public SolmeNix GridControl
        {
            get
            {
                return this.solmeNix1;
            }
        }

        /// <summary>
        /// 关闭按钮是否可见，用户可以根据业务需要设置关闭按钮是否显示，统一报表显示
        /// </summary>
        [Category("Behavior")]
        [Browsable(true)]
        public bool CloseButtonVisible
        {
            get
            {
                return this.btnClose.Visible;
            }

            set
            {
                this.btnClose.Visible = value;
            }
        }

        /// <summary>
        /// 打印按钮是否可见，用户可以根据业务需要设置打印按钮是否显示，统一报表显示
        /// </summary>
        [Category("Behavior")]
        [Browsable(true)]
        public bool PrintButtonVisible
        {
            get
            {
                return this.btnPrint.Visible;
            }

            set
            {
                this.btnPrint.Visible = value;
            }
        }

        /// <summary>
        /// 导出Excel按钮是否可见，用户可以根据业务需要设置导出Excel按钮是否显示，统一报表显示
        /// </summary>
        [Category("Behavior")]
        [Browsable(true)]
        public bool ExportButtonVisible
        {
            get
            {
                return this.btnExport.Visible;
            }

            set
            {
                this.btnExport.Visible = value;
            }
        }

        /// <summary>
        /// 查询按钮是否可见，用户可以根据业务需要设置查询按钮是否显示，统一报表显示
        /// </summary>
        [Category("Behavior")]
        [Browsable(true)]
        public bool QueryButtonVisible
        {
            get
            {
                return this.btnQuery.Visible;
            }

            set
            {
                this.btnQuery.Visible = value;
            }
        }

        private void btnPrint_Click(object sender, EventArgs e)
        {
            // The Print button is hidden by default in the designer, so this runs only after
            // PrintButtonVisible is set to true.
            this.solmeNix1.GridControl.ShowPrintPreview();
        }

        private void btnQuery_Click(object sender, EventArgs e)
        {
            // With no subscriber, clicking Query does nothing.
            if (this.QueryClick != null)
            {
                ((Form)this.Parent).KeyPreview = true;
                // Turning on KeyPreview lets the form see key presses aimed at child controls,
                // which is what makes the Ctrl+3/F3 shortcut reach the parent KeyDown handler.
                this.QueryClick(sender, EventArgs.Empty);
            }

        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            // Closes the whole hosting form, not just this panel.
            this.ParentForm.Close();
        }

        private void btnExport_Click(object sender, EventArgs e)
        {
            // Uses the hosting form's caption as the title of the exported sheet, so it must be
            // set before the export call.
            this.solmeNix1.XlsExportTitle = this.ParentForm.Text;
            this.solmeNix1.ExportToXls();
        }



        private void ReportQueryPanel_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            // Ctrl+3 on either the top row or the number pad, or F3 alone, opens the picture.
            if ((e.Control && (e.KeyCode == Keys.D3 || e.KeyCode == Keys.NumPad3)) || e.KeyCode == Keys.F3)
            {
                ShowPic(false);
            }
        }

        public void AddControl(System.Windows.Forms.Control control)
        {
            // The panel lays out right to left, so each added control lands to the left of the
            // ones already there.
            this.flowLayoutPanel1.Controls.Add(control);
        }

        private void ShowPic(bool isRefresh)
        {
            // With no focused data row there is nothing to look up.
            if (this.solmeNix1.GridView.GetFocusedDataRow() == null) return;

            string goodsId = "";
            string goodsName = "";

            // Columns are scanned by position, and the same index is used to read the value from
            // the focused row.
            for (int i = 0; i < this.solmeNix1.GridView.Columns.Count; i++)
            {
                string fieldName = this.solmeNix1.GridView.Columns[i].FieldName;
                if (fieldName.Contains("货品名称"))
                {
                    goodsName = this.solmeNix1.GridView.GetFocusedDataRow()[i].ToString();
                }

                if (fieldName.Contains("货号"))
                {
                    goodsId = this.solmeNix1.GridView.GetFocusedDataRow()[i].ToString();
                    // If the goods name was found first, the picture opens at once; for example,
                    // columns [name, id] trigger the call at index 1 and stop the loop.
                    if (goodsName != "")
                    {
                        BusinessControlComm.ShowPicture(isRefresh, goodsId, goodsName);
                        return;
                    }
                }

            }
            // This covers an id column that comes before the name column, e.g. [id, name]: the
            // name is filled in later in the loop, or stays empty if no such column exists.
            if (goodsId != "")
            {
                BusinessControlComm.ShowPicture(isRefresh, goodsId, goodsName);
            }
        }
    }
}
