// Stand-in for Aspose.Cells (not the vendor's code): reads the SpreadsheetML 2003 workbook that ExportToXls
// writes and saves its sheet as an Excel 97-2003 .xls through NPOI's HSSF.
using System.Globalization;
using System.IO;
using System.Xml.Linq;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.SS.Util;

namespace Aspose.Cells
{
    public enum SaveFormat { Auto }

    public class Workbook
    {
        private static readonly XNamespace Ss = "urn:schemas-microsoft-com:office:spreadsheet";
        private readonly XElement worksheet;

        /// <summary>
        /// Reads only the first Worksheet of an XML Spreadsheet 2003 file, while Aspose.Cells opens
        /// many workbook formats and every sheet.
        /// </summary>
        public Workbook(string fileName)
        {
            worksheet = XDocument.Load(fileName).Root.Element(Ss + "Worksheet");
        }

        /// <summary>Writes the sheet's rows, cells (text or number) and merged regions at the same positions.</summary>
        public void Save(string fileName, SaveFormat format)
        {
            // The format argument is ignored and .xls is always written, whereas Aspose.Cells with
            // SaveFormat.Auto picks the format from the file extension.
            var book = new HSSFWorkbook();
            ISheet sheet = book.CreateSheet((string)worksheet.Attribute(Ss + "Name"));
            int rowIndex = 0;
            foreach (XElement rowElement in worksheet.Element(Ss + "Table").Elements(Ss + "Row"))
            {
                IRow row = sheet.CreateRow(rowIndex);
                int columnIndex = 0;
                foreach (XElement cellElement in rowElement.Elements(Ss + "Cell"))
                {
                    columnIndex = ((int?)cellElement.Attribute(Ss + "Index") ?? columnIndex + 1) - 1;
                    int across = (int?)cellElement.Attribute(Ss + "MergeAcross") ?? 0;
                    int down = (int?)cellElement.Attribute(Ss + "MergeDown") ?? 0;
                    XElement data = cellElement.Element(Ss + "Data");
                    if (data != null)
                    {
                        ICell cell = row.CreateCell(columnIndex);
                        if ((string)data.Attribute(Ss + "Type") != "Number")
                            cell.SetCellValue(data.Value);
                        else if (data.Value.Trim().Length > 0)
                            cell.SetCellValue(double.Parse(data.Value, CultureInfo.InvariantCulture));
                    }
                    if (across > 0 || down > 0)
                        sheet.AddMergedRegion(new CellRangeAddress(rowIndex, rowIndex + down, columnIndex, columnIndex + across));
                    columnIndex += across + 1;
                }
                rowIndex++;
            }
            using (FileStream stream = File.Create(fileName))
                book.Write(stream);
        }
    }
}
