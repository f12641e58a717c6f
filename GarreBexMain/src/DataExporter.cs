/*
 * Writes the non-deleted rows of one DataTable as a SpreadsheetML workbook, a BIFF2 .xls file,
 * CSV, or tab-delimited text. Every format starts with a row of column captions, then the rows in
 * table order from rows(). All formats share two helpers: isNumber decides which values become
 * numeric cells, and text formats the other values in the current culture. The two text formats
 * share writeText and differ only in the separator and the per-field escaping function they pass
 * in.
 */
using System;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;

namespace GarreBex.Main
{
    /// <summary>
    /// Writes a DataTable to a file that a spreadsheet opens: a first row with the column
    /// captions, then one row per data row. Text and dates are written as the current culture
    /// shows them; only the XML spreadsheet keeps numbers and dates typed.
    /// </summary>
    public class DataExporter
    {
        /// <summary>
        /// Held by reference, so each export reads the table's contents at the time it is called.
        /// </summary>
        private readonly DataTable dataTable;

        public DataExporter(DataTable dataTable)
        {
            this.dataTable = dataTable;
        }

        /// <summary>
        /// Microsoft Excel XP: an XML spreadsheet (SpreadsheetML, Excel 2002/2003) with one
        /// worksheet.
        /// </summary>
        public void ExportExcelXP(string path)
        {
            // Every element and attribute is written in this namespace; the ss prefix declared
            // below makes attributes appear as ss:Name, ss:Type and so on.
            const string ss = "urn:schemas-microsoft-com:office:spreadsheet";
            XmlWriterSettings settings = new XmlWriterSettings { Indent = true, Encoding = new UTF8Encoding(false) };
            using (XmlWriter writer = XmlWriter.Create(path, settings))
            {
                writer.WriteStartDocument();
                writer.WriteProcessingInstruction("mso-application", "progid=\"Excel.Sheet\"");
                writer.WriteStartElement("Workbook", ss);
                writer.WriteAttributeString("xmlns", "ss", null, ss);
                // Two styles, "Header" (bold) and "Date" (General Date format), which cells refer
                // to by StyleID.
                writer.WriteStartElement("Styles", ss);
                writer.WriteStartElement("Style", ss);
                writer.WriteAttributeString("ID", ss, "Header");
                writer.WriteStartElement("Font", ss);
                writer.WriteAttributeString("Bold", ss, "1");
                writer.WriteEndElement();
                writer.WriteEndElement();
                writer.WriteStartElement("Style", ss);
                writer.WriteAttributeString("ID", ss, "Date");
                writer.WriteStartElement("NumberFormat", ss);
                writer.WriteAttributeString("Format", ss, "General Date");
                writer.WriteEndElement();
                writer.WriteEndElement();
                writer.WriteEndElement();

                writer.WriteStartElement("Worksheet", ss);
                writer.WriteAttributeString("Name", ss, sheetName());
                writer.WriteStartElement("Table", ss);
                writer.WriteStartElement("Row", ss);
                foreach (DataColumn column in dataTable.Columns)
                {
                    writeCell(writer, ss, "Header", "String", column.Caption);
                }
                writer.WriteEndElement();
                foreach (DataRow row in rows())
                {
                    writer.WriteStartElement("Row", ss);
                    foreach (DataColumn column in dataTable.Columns)
                    {
                        object value = row[column];
                        // An empty Cell without Data keeps the following cells in their columns.
                        if (value == DBNull.Value || value == null)
                        {
                            writer.WriteElementString("Cell", ss, string.Empty);
                        }
                        else if (value is DateTime)
                        {
                            // Written in the invariant sortable form that the DateTime type
                            // expects, with the Date style so it is shown in the culture's format.
                            writeCell(writer, ss, "Date", "DateTime", ((DateTime)value).ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture));
                        }
                        else if (isNumber(value))
                        {
                            // Invariant culture keeps '.' as the decimal separator, e.g. 1.5 stays
                            // "1.5" under a comma culture.
                            writeCell(writer, ss, null, "Number", Convert.ToString(value, CultureInfo.InvariantCulture));
                        }
                        else
                        {
                            writeCell(writer, ss, null, "String", text(value));
                        }
                    }
                    writer.WriteEndElement();
                }
                // Closes Table, Worksheet and Workbook in turn.
                writer.WriteEndElement();
                writer.WriteEndElement();
                writer.WriteEndElement();
                writer.WriteEndDocument();
            }
        }

        private static void writeCell(XmlWriter writer, string ss, string style, string type, string value)
        {
            writer.WriteStartElement("Cell", ss);
            if (style != null)
            {
                writer.WriteAttributeString("StyleID", ss, style);
            }
            writer.WriteStartElement("Data", ss);
            writer.WriteAttributeString("Type", ss, type);
            writer.WriteString(value);
            writer.WriteEndElement();
            writer.WriteEndElement();
        }

        /// <summary>
        /// Microsoft Excel (.xls): a BIFF2 worksheet, the plainest binary Excel file: a BOF
        /// record, the dimensions, one LABEL (text in Windows code page 1252, at most 255
        /// characters) or NUMBER record per cell, and the EOF record.
        /// </summary>
        public void ExportExcel(string path)
        {
            Encoding encoding = Encoding.GetEncoding(1252);
            DataRow[] data = rows();
            using (BinaryWriter writer = new BinaryWriter(File.Create(path)))
            {
                // BOF record: BIFF version 2, document type 0x0010 (worksheet).
                writeRecord(writer, 0x0009, BitConverter.GetBytes((short)2).Concat(BitConverter.GetBytes((short)0x0010)).ToArray());
                writeRecord(writer, 0x0042, BitConverter.GetBytes((ushort)0x8001));
                // DIMENSIONS: first row, last row + 1, first column, last column + 1; e.g. 10 rows
                // and 3 columns give 0, 11, 0, 3, with the caption row counted.
                writeRecord(writer, 0x0000, new ushort[] { 0, (ushort)(data.Length + 1), 0, (ushort)dataTable.Columns.Count }
                    .SelectMany(BitConverter.GetBytes).ToArray());
                for (int col = 0; col < dataTable.Columns.Count; col++)
                {
                    writeLabel(writer, encoding, 0, col, dataTable.Columns[col].Caption);
                }
                for (int row = 0; row < data.Length; row++)
                {
                    for (int col = 0; col < dataTable.Columns.Count; col++)
                    {
                        object value = data[row][col];
                        if (value == DBNull.Value || value == null)
                        {
                            // No record is written for a null value, so the cell stays blank.
                            continue;
                        }
                        if (isNumber(value))
                        {
                            // NUMBER record: cell header plus an 8-byte double; row + 1 skips the
                            // caption row. Dates are not numbers here, so they go out as LABEL
                            // text.
                            writeRecord(writer, 0x0003, cellHeader(row + 1, col).Concat(BitConverter.GetBytes(Convert.ToDouble(value))).ToArray());
                        }
                        else
                        {
                            writeLabel(writer, encoding, row + 1, col, text(value));
                        }
                    }
                }
                // EOF record, with an empty payload.
                writeRecord(writer, 0x000A, new byte[0]);
            }
        }

        private static void writeLabel(BinaryWriter writer, Encoding encoding, int row, int col, string value)
        {
            // Code page 1252 has one byte per character, so the 255-character cut keeps the length
            // within its one-byte field.
            byte[] bytes = encoding.GetBytes(value.Length > 255 ? value.Substring(0, 255) : value);
            writeRecord(writer, 0x0004, cellHeader(row, col).Concat(new byte[] { (byte)bytes.Length }).Concat(bytes).ToArray());
        }

        /// <summary>Row, column and three bytes of cell attributes (default format).</summary>
        private static byte[] cellHeader(int row, int col)
        {
            // BitConverter uses the machine's byte order, little-endian on x86/x64, as BIFF
            // records expect.
            return BitConverter.GetBytes((ushort)row).Concat(BitConverter.GetBytes((ushort)col)).Concat(new byte[3]).ToArray();
        }

        /// <summary>
        /// Each record is its id, the payload length and the payload, both numbers as 16-bit
        /// values.
        /// </summary>
        private static void writeRecord(BinaryWriter writer, int id, byte[] data)
        {
            writer.Write((ushort)id);
            writer.Write((ushort)data.Length);
            writer.Write(data);
        }

        /// <summary>
        /// Comma-separated values (RFC 4180): a value holding a comma, a quote or a line break is
        /// put in quotes, with its quotes doubled.
        /// </summary>
        public void ExportCSV(string path)
        {
            // Example: a,"b" becomes "a,""b"""; this also quotes decimal commas produced by text
            // under a comma culture.
            writeText(path, ",", value =>
                value.IndexOfAny(new[] { ',', '"', '\r', '\n' }) < 0 ? value : "\"" + value.Replace("\"", "\"\"") + "\"");
        }

        /// <summary>
        /// Text, tab-delimited: tabs and line breaks inside a value become spaces.
        /// </summary>
        public void ExportTabDelimited(string path)
        {
            // "\r\n" is replaced first, so a Windows line break becomes one space rather than two.
            writeText(path, "\t", value => value.Replace("\r\n", " ").Replace('\t', ' ').Replace('\r', ' ').Replace('\n', ' '));
        }

        private void writeText(string path, string separator, Func<string, string> field)
        {
            // Overwrites the file; Encoding.UTF8 writes a byte order mark first.
            using (StreamWriter writer = new StreamWriter(path, false, Encoding.UTF8))
            {
                writer.WriteLine(string.Join(separator, dataTable.Columns.Cast<DataColumn>().Select(column => field(column.Caption))));
                foreach (DataRow row in rows())
                {
                    // ItemArray is in column order; every value, numbers included, goes through
                    // text and so is formatted in the current culture.
                    writer.WriteLine(string.Join(separator, row.ItemArray.Select(value => field(text(value)))));
                }
            }
        }

        private DataRow[] rows()
        {
            // Deleted rows are left out, since reading their values throws
            // DeletedRowInaccessibleException.
            return dataTable.Rows.Cast<DataRow>().Where(row => row.RowState != DataRowState.Deleted).ToArray();
        }

        private static bool isNumber(object value)
        {
            // Other numeric types, such as uint, ushort, ulong and sbyte, are treated as text.
            return value is int || value is short || value is long || value is double || value is float || value is decimal || value is byte;
        }

        /// <summary>
        /// A value as the user sees it: a date without a time of day is written as a date only.
        /// </summary>
        private static string text(object value)
        {
            if (value == null || value == DBNull.Value)
            {
                return string.Empty;
            }
            if (value is DateTime)
            {
                DateTime date = (DateTime)value;
                // A value at midnight is shown as the short date alone; any other time gives the
                // full date and time.
                return date.TimeOfDay == TimeSpan.Zero ? date.ToShortDateString() : date.ToString(CultureInfo.CurrentCulture);
            }
            return Convert.ToString(value, CultureInfo.CurrentCulture);
        }

        /// <summary>The table's name as a worksheet name (at most 31 characters, no []:*?/\).</summary>
        private string sheetName()
        {
            // The removal happens before Trim, so spaces left next to removed characters at the
            // ends are trimmed too; an empty result falls back to "Sheet1".
            string name = new string((dataTable.TableName ?? string.Empty).Where(c => "[]:*?/\\".IndexOf(c) < 0).ToArray()).Trim();
            if (name.Length == 0)
            {
                name = "Sheet1";
            }
            return name.Length > 31 ? name.Substring(0, 31) : name;
        }
    }
}
