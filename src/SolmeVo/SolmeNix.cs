/*
 * Extends a banded DevExpress grid for tables whose columns hold per-size quantities. A data
 * column counts as a size column when its name ends in an s (either case) followed only by digits.
 * A separate size table maps each size class plus that suffix to the label to show. Binding a data
 * source prunes the size table to the classes present, rebuilds the nested lookup, fits widths and
 * relabels size headers from the focused row's class. The Excel export paths stack one header row
 * per size class, lay out band cells and column indexes from that count, and can embed row images
 * through Aspose.Cells and NPOI.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text.RegularExpressions;
using System.Drawing;
using System.Windows.Forms;
using System.Data;
using System.IO;
using DevExpress.Data;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.BandedGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraEditors;
using Torvoza.Eip.BusinessControl;

namespace SolmeVo
{
	public class SolmeNix : BaseGridControl
	{
		private bool _NotAutoFitColumns;
		/// <summary>
		/// Lazily created by HSizeTable and filled only by the SizeTable setter. Its key order sets
		/// the order of the stacked size-class header rows in FillBandInfo and XlsWriteColumns.
		/// </summary>
		private Dictionary<String, Dictionary<String, String>> _HSizeTable;
		/// <summary>
		/// Read through columns SizeClass, FieldName and Size. FieldName holds the suffix that
		/// GetSizeFieldName returns, such as S32 for a column named QtyS32.
		/// </summary>
		private DataTable _SizeTable;
		private int sizeMinWidth = 50;
		private bool _UseDefaultExcludedSummaryColumns = true;
		/// <summary>
		/// Compared against zh and en for captions and summary exclusions. The export dialogs also
		/// treat C as English, and any other value falls back to the Chinese texts.
		/// </summary>
		private String _Local = "zh";
		private String _SizeClassFieldName = "__SizeClass__";
		/// <summary>
		/// Cache for IsExistsSizeField: 0 means not yet checked, 1 means found, -1 means none. The
		/// DataSource setter resets it to 0 so each new table is scanned again.
		/// </summary>
		private int adjustSizeField = 0;

		public int SizeMinWidth
		{
			get { return sizeMinWidth; }
			set { sizeMinWidth = value; }
		}

		public bool UseDefaultExcludedSummaryColumns
		{
			get { return _UseDefaultExcludedSummaryColumns; }
			set { _UseDefaultExcludedSummaryColumns = value; }
		}

		public String Local
		{
			get { return _Local; }
			set { _Local = value; }
		}

		public bool NotAutoFitColumns
		{ 
			get { return _NotAutoFitColumns; }
			set { _NotAutoFitColumns = value; }
		}
		
		/// <summary>
		/// 尺码表。
		/// KEY-尺码系列
		/// VALUE-该系列对应的映射表（FieldName，Size）
		/// </summary>
		[Browsable(false)]
		public Dictionary<String, Dictionary<String, String>> HSizeTable
		{
			get 
			{
				if (_HSizeTable == null) _HSizeTable = new Dictionary<String, Dictionary<string, string>>();
				return _HSizeTable;
			}
		}

		public override DataTable DataSource
		{
			get { return base.DataSource; }
			set
			{
				GridView.OptionsBehavior.AllowIncrementalSearch = true;

				adjustSizeField = 0;

				if (value == null)
				{
					base.DataSource = null;
				}
				else
				{
					//1.2012-4-15 SequenceNo:容许数据源没有这个列.
					if (value.Columns.Contains(SizeClassFieldName))
					{
						// The class column is only used for caption lookup, so it is kept hidden.
						if (!this.AlwaysHidenColumns.Contains(SizeClassFieldName)) this.AlwaysHidenColumns.Add(SizeClassFieldName);
						//删除不必显示的尺码（在SIZE表中，但是在数据表中不存在的。
						if (this.SizeTable != null && this.SizeTable.Rows.Count >= 1)
						{
							//获得SizeTable的去重复的尺码
							Dictionary<string, bool> hValue = new Dictionary<string, bool>();
							// Each distinct class is checked once and marked true when at least
							// one data row carries it. Quotes are doubled so the filter expression
							// stays valid.
							foreach (DataRow rSize in this.SizeTable.Rows)
							{
								string sizeClass = rSize["SizeClass"].ToString();
								if (hValue.ContainsKey(sizeClass))
								{
									continue;
								}
								else
								{
									hValue[sizeClass] = (value.Select(string.Format("[{0}]='{1}'", this.SizeClassFieldName, sizeClass.Replace("'", "''"))).Length >= 1);
								}
							}
							// Rows of classes missing from the data are deleted, walking
							// backwards. AcceptChanges then removes them, so they no longer
							// produce header rows.
							foreach (string sizeClass in hValue.Keys)
							{
								if (hValue[sizeClass])
								{
									continue;
								}
								else
								{
									DataRow[] rows = this.SizeTable.Select(string.Format("SizeClass='{0}'", sizeClass.Replace("'", "''")));
									for (int i = rows.Length - 1; i >= 0; i--)
									{
										rows[i].Delete();
									}
								}
							}
							this.SizeTable.AcceptChanges();
							// Assigning the table to itself runs the setter again, which rebuilds
							// HSizeTable from the pruned rows. Without this, the deleted classes
							// would remain in the lookup.
							this.SizeTable = this.SizeTable;
						}
					}

					if (NotAutoFitColumns)
					{
						//为了让GridView不自动适应列宽，这里先清空一下DataSource，计算后再赋值。
						base.DataSource = value.Clone();
						// Clone copies only the schema, so this fit measures header text alone and
						// not cell contents.
						GridView.BestFitColumns();
						base.DataSource = value;
					}
					else
					{
						base.DataSource = value;
						GridView.BestFitColumns();
					}

					//还原尺码字段的MinWidth
					foreach (BandedGridColumn c in GridView.Columns)
					{
						// After fitting, size columns get the SizeMinWidth floor back; it defaults
						// to 50.
						if (IsSizeField(c.FieldName)) c.MinWidth = SizeMinWidth;
					}

					//显示GROUP的记录数
					GridGroupSummaryItem.SummaryType = SummaryItemType.Count;
					switch (this.Local)
					{
						case "zh":
							GridGroupSummaryItem.DisplayFormat = "(记录数 = {0:N0})";
							break;
						case "en":
							GridGroupSummaryItem.DisplayFormat = "(Record count = {0:N0})";
							break;
						default:
							//P234 2016-2-29
							GridGroupSummaryItem.DisplayFormat = "(记录数 = {0:N0})";
							break;
					}

					if (value != null)
					{
						// Handle 0 is the first row, so after each bind the size captions follow
						// that row's class without waiting for the user to move focus.
						var eventArg = new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventArgs(-1, 0);
						GridView_FocusedRowChanged(GridView, eventArg);
					}
				}
			}
		}


		public String SizeClassFieldName
		{
			get
			{
				if (String.IsNullOrEmpty(_SizeClassFieldName)) _SizeClassFieldName = "__SizeClass__";
				return _SizeClassFieldName;
			}
			set
			{
				_SizeClassFieldName = value;
			}
		}

		public DataTable SizeTable
		{
			get { return _SizeTable; }
			set
			{
				_SizeTable = value;
				HSizeTable.Clear();
				if (SizeTable == null) return;
				SizeTable.DefaultView.Sort = "SizeClass";
				foreach (DataRowView v in SizeTable.DefaultView)
				{
					String sizeClass = v["SizeClass"].ToString(); //尺码系列
					if (!HSizeTable.ContainsKey(sizeClass))
					{
						HSizeTable[sizeClass] = new Dictionary<String, String>();
					}
					HSizeTable[sizeClass][v["FieldName"].ToString()] = v["Size"].ToString();
				}
			}
		}

		/// <summary>
		/// 检查是否存在尺码字段，大小写不敏感。
		/// </summary>
		[Browsable(false)]
		public bool ExistsSizeField
		{
			get { return IsExistsSizeField(); }
		}

		protected override void Initialize()
		{
			base.Initialize();
			// FocusedRowChanged drives the size captions. BeforeResetSummaryItem reapplies the
			// group count format whenever summaries are rebuilt.
			GridView.FocusedRowChanged += this.GridView_FocusedRowChanged;
			this.BeforeResetSummaryItem += this.SolmeNix_BeforeResetSummaryItem;
		}

		/// <summary>
		/// 当选中行发生改变时，检查当前行如果是颜色汇总行，则动态调整尺码表列的标题。
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void GridView_FocusedRowChanged(Object sender, DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventArgs e)
		{
			// Exits early unless the row handle is valid, the class column exists, rows exist and
			// DataSource has at least one size column.
			if (!GridView.IsValidRowHandle(e.FocusedRowHandle)) return;
			GridColumn SizeClassGridColumn = GridView.Columns[SizeClassFieldName];
			if (SizeClassGridColumn == null || GridView.DataRowCount <= 0) return;
			//只有存在尺码列的情况下才调整Caption
			if (!this.ExistsSizeField) return;

			int RowHandle = e.FocusedRowHandle;
			if (GridView.IsGroupRow(e.FocusedRowHandle))  //判断是否分组行
			{
				// A group row has no cell values of its own, so its first child supplies the
				// class.
				RowHandle = GridView.GetChildRowHandle(e.FocusedRowHandle, 0);
			}
			// A DBNull or empty class returns before relabelling, which leaves the previous
			// captions in place.
			Object sizeClass = GridView.GetRowCellValue(RowHandle, SizeClassGridColumn); //获取尺码系列
			//给尺码列重新命名
			if (sizeClass == System.DBNull.Value || String.IsNullOrEmpty((String)sizeClass)) return;
			ResetSizeCaption(sizeClass.ToString());
		}

		private void SolmeNix_BeforeResetSummaryItem(object sender, EventArgs e)
		{
			// Existing group summaries are cleared before the count format is set, using the same
			// Local rules as the DataSource setter.
			GridView.GroupSummary.Clear();	//移除默认汇总项
			//显示GROUP的记录数
			GridGroupSummaryItem.SummaryType = SummaryItemType.Count;
			switch (this.Local)
			{
				case "zh":
					GridGroupSummaryItem.DisplayFormat = "(记录数 = {0:N0})";
					break;
				case "en":
					GridGroupSummaryItem.DisplayFormat = "(Record count = {0:N0})";
					break;
				default:
					//P234 2016-2-29
					GridGroupSummaryItem.DisplayFormat = "(记录数 = {0:N0})";
					break;
			}
		}

		/// <summary>
		/// 设置默认的不允许汇总的列。
		/// </summary>
		private void InitDefaultExcludedSummaryColumns()
		{
			// Only adds to ExcludedSummaryColumns and never removes; names already listed are
			// skipped. With Local zh or any value other than en, a name containing 价 or ending in
			// 率, 折扣 or 比 is excluded. With en, nothing is added.
			foreach (BandedGridColumn c in GridView.Columns)
			{
				if (ExcludedSummaryColumns.Contains(c.FieldName)) continue;

				//2012-1-19. 修改为以"价"结束的。因为有的字段是“库存”汇总出来的。
				//2012-10-5 P116 增加 "折扣"，“比”
				switch (this.Local)
				{
					case "zh":
						if (c.FieldName.Contains("价") || c.FieldName.EndsWith("率") || c.FieldName.EndsWith("折扣") || c.FieldName.EndsWith("比"))
						{
							ExcludedSummaryColumns.Add(c.FieldName);
						}
						break;
					case "en":
						break;
					default:
						//P234 2016-2-27
						if (c.FieldName.Contains("价") || c.FieldName.EndsWith("率") || c.FieldName.EndsWith("折扣") || c.FieldName.EndsWith("比"))
						{
							ExcludedSummaryColumns.Add(c.FieldName);
						}
						break;
				}
			}
		}

		/// <summary>
		/// 自动调整列宽，尺码列除外。
		/// </summary>
		public void BestFitColumnsExcludeSize()
		{
			// Hidden columns and size columns keep their widths; every other visible column is
			// fitted to its content.
			foreach (BandedGridColumn c in GridView.Columns)
			{
				if (!c.Visible) continue;

				if (IsSizeField(c.FieldName)) continue;

				c.BestFit();
			}
		}

		/// <summary>
		/// 自动调整列宽
		/// </summary>
		/// <param name="g"></param>
		/// <param name="andCells"></param>
		protected override void BestFitColumns(Graphics g, bool andCells)
		{
			// The Graphics argument is not used. andCells selects BestFit; otherwise the width is
			// set directly from GetBestWidth. Every column is fitted, whether visible or not and
			// whether a size column or not.
			foreach (BandedGridColumn c in GridView.Columns)
			{
				if (andCells)
					c.BestFit();
				else
					c.Width = c.GetBestWidth();
			}
		}

		/// <summary>
		/// 导出Excel。
		/// </summary>
		public override void ExportToXls()
		{
			String msg = "正在操作数据，请等待";
			// Local C or en selects English dialog text; every other value gets Chinese.
			if (Local == "C" || Local == "en")
			{
				msg = "Waiting for query...";
			}
			DevExpress.Utils.WaitDialogForm form = new DevExpress.Utils.WaitDialogForm("", msg);
			try
			{
				if (Local == "C" || Local == "en")
				{
					form.Caption = "Waiting for exporting...";
				}
				else
				{
					form.Caption = "正在导出数据";
				}
				base.ExportToXls();
			}
			finally
			{
				// Closing in finally makes the wait dialog go away even when the base export
				// throws.
				form.Close();
			}
		}

		/// <summary>
		/// 导出Excel并带图片。
		/// </summary>
		/// <param name="imageFieldName">图片列的字段名称</param>
		public void ExportToXlsByImage(String imageFieldName, string referFieldName)
		{
			//2012-4-15 SequenceNo:仿照ExportToXls()的代码进行修改.
			String msg = "正在操作数据，请等待";
			if (Local == "C" || Local == "en")
			{
				msg = "Waiting for query...";
			}
			DevExpress.Utils.WaitDialogForm form = new DevExpress.Utils.WaitDialogForm("", msg);
			try
			{
				try
				{
					if (Local == "C" || Local == "en")
					{
						form.Caption = "Waiting for exporting...";
					}
					else
					{
						form.Caption = "正在导出数据";
					}
					// The base export writes to a unique temp name. Aspose.Cells then saves it
					// again under a second temp name, and that second file is the one NPOI edits
					// and the process opens.
					String fileName = System.IO.Path.GetTempPath() + "~" + Guid.NewGuid().ToString("N") + ".xls";
					ExportToXls(fileName,false);
					String fileName2 = AsposeExcelSaveAs(fileName);
					ProcessExcelImage(GridView, fileName2, imageFieldName, referFieldName);
					System.Diagnostics.Process process = new System.Diagnostics.Process();
					process.StartInfo.FileName = fileName2;
					process.StartInfo.WindowStyle = System.Diagnostics.ProcessWindowStyle.Normal;
					HandToDesktop(process.StartInfo);
					process.Start();
				}
				catch (Exception ex)
				{
					form.Close();//这里先关闭等待对话框再弹出消息。
					// Any failure is shown in a message box instead of propagating to the caller.
					XtraMessageBox.Show(ex.Message);
				}
			}
			finally
			{
				form.Close();
			}
		}

		private String AsposeExcelSaveAs(String fileName)
		{
			// Loads the exported file and saves a copy under a new temp .xls path, which is
			// returned; the input file is left in place.
			Aspose.Cells.Workbook workbook = new Aspose.Cells.Workbook(fileName);
			String fileName2 = System.IO.Path.GetTempPath() + "~" + Guid.NewGuid().ToString("N") + ".xls";
			workbook.Save(fileName2, Aspose.Cells.SaveFormat.Auto);
			return fileName2;
		}

		private void ProcessExcelImage(GridView gridView, String fileName, String imageFieldName, string referFieldName)
		{
			//为了实现图片的导出，使用aspose.cells读取和保存文件，使用npoi操作文件。
			DataTable t = gridView.GridControl.DataSource as DataTable;
			// Returns without changes when the path or image field name is empty, or when the
			// grid's DataTable lacks that column.
			if (String.IsNullOrEmpty(fileName)) return;
			if (String.IsNullOrEmpty(imageFieldName)) return;
			if (!t.Columns.Contains(imageFieldName)) return;
			DataColumn dc = t.Columns[imageFieldName];
			if (dc == null) return;
			NPOI.SS.UserModel.IWorkbook WorkBook;
			// The stream is closed once the workbook has been read, so the same path can be
			// reopened for writing at the end.
			using (Stream FileStreamPicture = new FileStream(fileName, FileMode.Open, FileAccess.ReadWrite))
				WorkBook = NPOI.SS.UserModel.WorkbookFactory.Create(FileStreamPicture);
			NPOI.SS.UserModel.ISheet Sheet = WorkBook.GetSheetAt(0);
			// Both indexes start at their data-table positions. The loop below replaces each one
			// with the position among visible grid columns whose caption equals the field name.
			// For example, visible captions Code, Photo, Name with image field Photo give
			// imageColumnIndex 1.
			int referColumnIndex = 0;
			DataColumn referColumn = null;
			if (t.Columns.Contains(referFieldName))
			{
				referColumn = t.Columns[referFieldName];
				referColumnIndex = t.Columns.IndexOf(referFieldName);
			}
			int imageColumnIndex = t.Columns.IndexOf(imageFieldName);
			int columnIndex = 0;
			//按显示的列标题确定参考列和图片列在Excel中的位置
			foreach (GridColumn c in gridView.VisibleColumns)
			{
				String gridColumnCaption = c.Caption;
				if (gridColumnCaption == referFieldName) referColumnIndex = columnIndex;
				if (gridColumnCaption == imageFieldName) imageColumnIndex = columnIndex;
				columnIndex++;
			}
			int currentExportingDataRowIndex = -1;
			int lastRowNum = Sheet.LastRowNum;
			NPOI.HSSF.UserModel.HSSFPatriarch patriarch = null;
			// Scans from row ExcelFreezeRows up to, but not including, LastRowNum. Each row
			// counted as data advances currentExportingDataRowIndex, which is used as a grid row
			// handle and mapped to a DataTable row by GetDataSourceRowIndex. Sheet rows therefore
			// follow the grid's displayed order.
			for (int rowIndex = ExcelFreezeRows; rowIndex < lastRowNum; rowIndex++)
			{
				byte[] imageBytes = null;
				NPOI.SS.UserModel.IRow excelRow = Sheet.GetRow(rowIndex);
				// With a reference column, only rows whose reference cell holds non-blank text
				// count as data. Without one, every scanned row counts.
				if (referColumn != null)
				{
					//参考列为空的行(如分组行)不查找图片,直接跳过.
					NPOI.SS.UserModel.ICell referFieldNameCell = excelRow.GetCell(referColumnIndex);
					if (referFieldNameCell != null)
					{
						string referFieldNameValue = referFieldNameCell.StringCellValue.Trim();
						if (!String.IsNullOrEmpty(referFieldNameValue))
						{
							currentExportingDataRowIndex++;
							int dataSourceRowIndex = gridView.GetDataSourceRowIndex(currentExportingDataRowIndex);
							imageBytes = t.Rows[dataSourceRowIndex][dc] as Byte[];
						}
					}
				}
				else
				{
					currentExportingDataRowIndex++;
					int dataSourceRowIndex = gridView.GetDataSourceRowIndex(currentExportingDataRowIndex);
					imageBytes = t.Rows[dataSourceRowIndex][dc] as byte[];
				}
				// A row with no image bytes or an empty array gets no picture but has still
				// advanced the counter.
				if (imageBytes == null) continue;
				if (imageBytes.Length <= 0) continue;
				// Bytes are registered as JPEG whatever their real format. A single drawing
				// patriarch is created on first use and shared by all pictures on the sheet.
				int pictureIdx = WorkBook.AddPicture(imageBytes, NPOI.SS.UserModel.PictureType.JPEG);
				if (patriarch == null)
					patriarch = Sheet.CreateDrawingPatriarch() as NPOI.HSSF.UserModel.HSSFPatriarch;
				// NPOI row height is in twentieths of a point, so 600 gives a 30-point row for the
				// picture.
				excelRow.Height = 600;
				//创建图像影响范围.如果图片只需要1个单元格,dx1=0,dy1=0,dx2=1023,dy2=255.
				NPOI.HSSF.UserModel.HSSFClientAnchor anchor = new NPOI.HSSF.UserModel.HSSFClientAnchor(0, 0, 1023, 255, imageColumnIndex, rowIndex, imageColumnIndex, rowIndex);
				// The anchor starts and ends in the same cell, so each picture fills one cell in
				// the image column of its own row.
				patriarch.CreatePicture(anchor, pictureIdx);
			}
			// The edited workbook is written back to the file it was read from.
			using (Stream FileStreamExcel = new FileStream(fileName, FileMode.Open, FileAccess.Write))
			{
				WorkBook.Write(FileStreamExcel);
			}
		}

		protected override int XlsWriteColumnProps(TextWriter tw, AdvBandedGridView view)
		{
			// Writes one SpreadsheetML Column element per visible column, in view order. Size
			// columns get a fixed width of 35 with auto-fit off, and the others use the defaults.
			// Returns the count written.
			int cnt = 0;
			// Column properties
			foreach (BandedGridColumn column in view.VisibleColumns)
			{
				if (IsSizeField(column.FieldName))
				{
					tw.WriteLine("<Column ss:AutoFitWidth=\"0\" ss:Width=\"35\"/>");
				}
				else
				{
					tw.WriteLine("<Column />");
				}
				cnt++;
			}
			return cnt;
		}

		/// <summary>
		/// 填充Band信息
		/// </summary>
		/// <param name="dt">HeadInfo格式的内部数据</param>
		/// <param name="gb"></param>
		/// <param name="maxBandLevel"></param>
		protected override void FillBandInfo(DataTable dt, GridBand gb, int maxBandLevel)
		{
			// Without a visible size column or any size class, the base layout is used unchanged.
			// Otherwise each size class adds one header level below maxBandLevel. Every dt row
			// gets BandLevel, Name, Caption, ColumnSpan and RowSpan, where the spans count extra
			// cells beyond the first.
			if (!IsExistsVisibleSizeField() || HSizeTable.Count <= 0)
			{
				base.FillBandInfo(dt, gb, maxBandLevel);
				return;
			}

			//数据列数
			int cnt = GetBandVisibleColumnCount(gb, 0);
			// An unnamed band adds no header cell of its own; its columns are written directly.
			if (String.IsNullOrEmpty(gb.Name))
			{
				foreach (BandedGridColumn c in gb.Columns)
				{
					if (!c.Visible) continue;
					if (IsSizeField(c.FieldName))
					{
						// Size columns emit one header cell per size class, named by the class
						// plus the column name. The caption is that class's size label, or blank
						// when the class lacks the suffix. Levels start at maxBandLevel, or one
						// deeper when maxBandLevel is 2 or more.
						int i = 0;
						if (maxBandLevel >= 2) i = 1;
						//一列，层数=尺码表记录数
						foreach (String sizeClass in HSizeTable.Keys)
						{
							String caption = c.Caption;
							String fieldName = GetSizeFieldName(c.FieldName);
							if (HSizeTable[sizeClass].ContainsKey(fieldName))
							{
								caption = HSizeTable[sizeClass][fieldName];
							}
							else
							{
								caption = "";
							}
							DataRow r = dt.NewRow();
							r["BandLevel"] = maxBandLevel + i;
							r["Name"] = sizeClass + c.Name;
							r["Caption"] = caption;
							r["ColumnSpan"] = 0;
							r["RowSpan"] = 0;
							dt.Rows.Add(r);
							i++;
						}
					}
					else
					{
						DataRow r = dt.NewRow();
						r["BandLevel"] = gb.BandLevel;
						r["Name"] = c.Name;
						r["Caption"] = c.Caption;
						r["ColumnSpan"] = 0;
						if (maxBandLevel >= 2)
						{
							// The column cell spans from its band's level down to the last
							// size-class level. For example, BandLevel 1, maxBandLevel 2 and 3
							// classes give RowSpan 4, covering levels 1 to 5, which matches size
							// cells on levels 3, 4 and 5.
							r["RowSpan"] = maxBandLevel - gb.BandLevel + HSizeTable.Count;
						}
						else
						{
							if (!gb.HasChildren && gb.RootBand.Children.Count >= 2)
							{
								r["RowSpan"] = HSizeTable.Count - (gb.ParentBand == gb.RootBand ? 0 : 1);

							}
							else
							{
								r["RowSpan"] = HSizeTable.Count - 1;
							}
						}
						dt.Rows.Add(r);
					}
				}
			}
			else
			{
				DataRow r = dt.NewRow();
				r["BandLevel"] = gb.BandLevel;
				r["Name"] = gb.Name;
				r["Caption"] = gb.Caption;
				// A named band spans all its visible columns. A leaf band also spans down to
				// maxBandLevel, while a band with children takes a single row.
				r["ColumnSpan"] = cnt - 1;
				if (!gb.HasChildren)
				{
					r["RowSpan"] = maxBandLevel - gb.BandLevel;
				}
				else
				{
					r["RowSpan"] = 0;
				}
				dt.Rows.Add(r);

				if (!gb.HasChildren)
				{
					foreach (BandedGridColumn c in gb.Columns)
					{
						if (!c.Visible) continue;
						if (IsSizeField(c.FieldName))
						{
							// Under a leaf band, size cells start one level below maxBandLevel.
							int i = 1;
							foreach (String sizeClass in HSizeTable.Keys)
							{
								String caption = c.Caption;
								String fieldName = GetSizeFieldName(c.FieldName);
								if (HSizeTable[sizeClass].ContainsKey(fieldName))
								{
									caption = HSizeTable[sizeClass][fieldName];
								}
								else
								{
									caption = "";
								}
								DataRow r2 = dt.NewRow();
								r2["BandLevel"] = maxBandLevel + i;
								r2["Name"] = sizeClass + c.Name;
								r2["Caption"] = caption;
								r2["ColumnSpan"] = 0;
								r2["RowSpan"] = 0;
								dt.Rows.Add(r2);
								i++;
							}
						}
						else
						{
							DataRow r2 = dt.NewRow();
							// Non-size columns sit on the first size-class level and span down
							// over the remaining Count - 1 levels. For example, maxBandLevel 2
							// with 3 classes puts the cell on level 3, spanning to level 5.
							r2["BandLevel"] = maxBandLevel + 1;
							r2["Name"] = c.Name;
							r2["Caption"] = c.Caption;
							r2["ColumnSpan"] = 0;

							//2012-3-5 最后一行刚好是sizeClass的数量
							r2["RowSpan"] = HSizeTable.Count - 1;
							dt.Rows.Add(r2);
						}
					}
				}
			}
			//Children需要继续处理
			foreach (GridBand childGb in gb.Children)
			{
				// Only visible child bands are walked, each with the same maxBandLevel.
				if (!childGb.Visible) continue;
				FillBandInfo(dt, childGb, maxBandLevel);
			}
		}

		protected override void FillBandColumnIndex(DataTable dt)
		{
			// Falls back to the base under the same test as FillBandInfo.
			if (!IsExistsVisibleSizeField() || HSizeTable.Count <= 0)
			{
				base.FillBandColumnIndex(dt);
				return;
			}
			//行循环
			for (int currentBandLevel = 1; currentBandLevel <= MaxBandLevel + HSizeTable.Count; currentBandLevel++)
			{
				// For each header level, rows on that level receive consecutive indexes in dt
				// order, each advancing by its ColumnSpan + 1. A row on a shallower level resets
				// the counter to its own index, so the rows after it start beneath it; rows deeper
				// than the current level are ignored. For example, band A on level 1 with index 1
				// and ColumnSpan 2, followed by columns X, Y and Z on level 2: the level-2 pass
				// gives X 1, Y 2 and Z 3.
				int columnIndex = 1;
				foreach (DataRow r in dt.Rows)
				{
					int bandLevel = (int)r["BandLevel"];
					if (bandLevel == currentBandLevel)
					{
						r["ColumnIndex"] = columnIndex;
						// 跨列
						columnIndex += (int)r["ColumnSpan"] + 1;
					}
					else if (bandLevel < currentBandLevel)
					{
						//2012-4-11 对于合并行中，合并方式是由下往上合并，要继续合并添加ColumnIndex.
						columnIndex = (int)r["ColumnIndex"];
					}
				}
			}
		}

		/// <summary>
		/// 写入列到Excel
		/// </summary>
		/// <param name="tw"></param>
		/// <param name="view"></param>
		protected int XlsWriteColumns(TextWriter tw, AdvBandedGridView view)
		{
			// With size columns, writes one header row per size class in HSizeTable key order.
			// Size cells carry that class's label, or the column caption when it is missing. Other
			// columns appear only in the first row, with MergeDown Count - 1. ss:Index is written
			// on every cell because later rows skip the merged columns. Returns the size-class row
			// count; the single-row branch writes one row and returns 0.
			int rowIdx = 0;
			if (IsExistsVisibleSizeField() && HSizeTable.Count >= 1)
			{
				bool isFirst = true;
				foreach (String sizeClass in HSizeTable.Keys)
				{
					tw.WriteLine("<Row ss:AutoFitHeight=\"1\">");
					int colIdx = 1;
					foreach (BandedGridColumn column in view.VisibleColumns)
					{
						String style = "Band";
						if (IsSizeField(column.FieldName))
						{
							tw.WriteLine("<Cell ss:Index=\"{0}\" ss:StyleID=\"{1}\">", colIdx, style);
							var fieldName = GetSizeFieldName(column.FieldName);
							if (HSizeTable[sizeClass].ContainsKey(fieldName))
							{
								tw.WriteLine("<Data ss:Type=\"String\">{0}</Data>", HSizeTable[sizeClass][fieldName]);
							}
							else
							{
								tw.WriteLine("<Data ss:Type=\"String\">{0}</Data>", column.Caption);
							}
							tw.WriteLine("</Cell>");
						}
						else
						{
							if (isFirst)
							{
								tw.WriteLine("<Cell ss:Index=\"{0}\" ss:StyleID=\"{1}\" ss:MergeDown=\"{2}\">", colIdx, style, HSizeTable.Count - 1);
								tw.WriteLine("<Data ss:Type=\"String\">{0}</Data>", column.Caption);
								tw.WriteLine("</Cell>");
							}
						}
						colIdx++;
					}
					tw.WriteLine("</Row>");
					isFirst = false;
					rowIdx++;
				}
			}
			else
			{
				tw.WriteLine("<Row ss:AutoFitHeight=\"1\">");
				foreach (BandedGridColumn column in view.VisibleColumns)
				{
					String style = "Band";
					tw.WriteLine("<Cell ss:StyleID=\"{0}\">", style);
					tw.WriteLine("<Data ss:Type=\"String\">{0}</Data>", column.Caption);
					tw.WriteLine("</Cell>");
				}
				tw.WriteLine("</Row>");
			}
			return rowIdx;
		}

		public bool IsExistsVisibleSizeField()
		{
			// True only when DataSource has a size column and at least one visible grid column is
			// a size field.
			if (!IsExistsSizeField()) return false;
			foreach (BandedGridColumn c in GridView.VisibleColumns)
			{
				if (IsSizeField(c.FieldName))
				{
					return true;
				}
			}
			return false;
		}

		private bool IsExistsSizeField()
		{
			if (DataSource == null) return false;
			// Returns the cached result, so the scan below runs once per bound table.
			if (adjustSizeField != 0) return adjustSizeField >= 1;
			foreach (DataColumn c in DataSource.Columns)
			{
				if (IsSizeField(c.ColumnName))
				{
					adjustSizeField = 1;
					return true;
				}
			}
			adjustSizeField = -1;
			return false;
		}

		private void ResetSizeCaption(String sizeClass)
		{
			if (SizeTable == null) return;
			foreach (BandedGridColumn c in GridView.Columns)
			{
				String fieldName = c.FieldName;
				if (IsSizeField(fieldName))
				{
					// Each size column's caption is looked up in SizeTable by class and suffix;
					// when there is no match it becomes a single space.
					DataRow[] rows = SizeTable.Select(String.Format("SizeClass='{0}' AND FieldName='{1}'", sizeClass.Replace("'", "''"), GetSizeFieldName(fieldName)));
					if (rows.Length == 0)
						c.Caption = " ";
					else
						c.Caption = rows[0]["Size"].ToString();
				}
			}
		}

		public override void ResetSummaryItem()
		{
			// The exclusion list is filled first, so it is complete when base.ResetSummaryItem
			// runs.
			if (this.UseDefaultExcludedSummaryColumns) this.InitDefaultExcludedSummaryColumns();
			base.ResetSummaryItem();
		}

		public static bool IsSizeField(String fieldName)
		{
			// The part after the last s or S must be one or more digits. QtyS32 gives 32 and
			// returns true. Sales ends in s and returns false. SizeX leaves izeX and returns
			// false.
			int index = fieldName.ToLower().LastIndexOf("s");
			if (index == -1) return false;
			if (index >= fieldName.Length - 1) return false;
			String tag = fieldName.Substring(index + 1);
			return Regex.IsMatch(tag, @"^[0-9]+$");
		}

		public static String GetSizeFieldName(String fieldName)
		{
			// Returns the suffix from the last s or S onward, keeping its case, to match FieldName
			// in SizeTable. Names without a usable s come back whole. For example, QtyS32 gives
			// S32.
			int index = fieldName.ToLower().LastIndexOf("s");
			if (index == -1) return fieldName;
			if (index >= fieldName.Length - 1) return fieldName;
			return fieldName.Substring(index);
		}
	}


	/// <summary>
	/// 中文表格本地化，修改分组面板的提示文字。
	/// </summary>
	public class ChineseGridLocalizerEx : DevExpress.XtraGrid.Localization.GridLocalizer
	{
		public override string Language
		{
			get { return "Chinese";  }
		}

		public override string GetLocalizedString(DevExpress.XtraGrid.Localization.GridStringId id)
		{
			// Only the group panel prompt is replaced; every other id falls through to the base
			// localizer.
			switch (id)
			{
				case DevExpress.XtraGrid.Localization.GridStringId.GridGroupPanelText:
					return "把输出栏目拖到这里实现分组";

				default:
					break;
			}
			return base.GetLocalizedString(id);
		}
	}
}
