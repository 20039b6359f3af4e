// Stand-in for the CreateExcelFile helper (ExportToExcel.CreateExcelFile). It writes a real .xlsx
// workbook with the Open XML SDK (DocumentFormat.OpenXml): one sheet per table, a header row with
// the column names, then one row per data row; numbers become number cells, the rest text cells.
using System;
using System.Data;
using System.Globalization;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;

namespace ExportToExcel
{
    public static class CreateExcelFile
    {
        public static void CreateExcelDocument(DataTable table, string xlsxFilePath)
        {
            var ds = new DataSet();
            ds.Tables.Add(table.Copy());
            CreateExcelDocument(ds, xlsxFilePath);
        }

        public static void CreateExcelDocument(DataSet ds, string xlsxFilePath)
        {
            using (var document = SpreadsheetDocument.Create(xlsxFilePath, SpreadsheetDocumentType.Workbook))
            {
                WorkbookPart workbookPart = document.AddWorkbookPart();
                workbookPart.Workbook = new Workbook();
                Sheets sheets = workbookPart.Workbook.AppendChild(new Sheets());
                uint sheetId = 1;
                foreach (DataTable table in ds.Tables)
                {
                    var sheetData = new SheetData();
                    var header = new Row();
                    foreach (DataColumn column in table.Columns)
                        header.Append(MakeCell(column.ColumnName));
                    sheetData.Append(header);
                    foreach (DataRow dataRow in table.Rows)
                    {
                        var row = new Row();
                        foreach (object value in dataRow.ItemArray)
                            row.Append(MakeCell(value));
                        sheetData.Append(row);
                    }

                    WorksheetPart worksheetPart = workbookPart.AddNewPart<WorksheetPart>();
                    worksheetPart.Worksheet = new Worksheet(sheetData);
                    string name = string.IsNullOrEmpty(table.TableName) ? "Sheet" + sheetId : table.TableName;
                    sheets.Append(new Sheet { Id = workbookPart.GetIdOfPart(worksheetPart), SheetId = sheetId++, Name = name.Length > 31 ? name.Substring(0, 31) : name });
                }
            }
        }

        private static Cell MakeCell(object value)
        {
            TypeCode code = Type.GetTypeCode(value.GetType());
            if (code >= TypeCode.SByte && code <= TypeCode.Decimal)
                return new Cell { DataType = CellValues.Number, CellValue = new CellValue(Convert.ToString(value, CultureInfo.InvariantCulture)) };
            return new Cell { DataType = CellValues.InlineString, InlineString = new InlineString(new Text(Convert.ToString(value, CultureInfo.InvariantCulture))) };
        }
    }
}
