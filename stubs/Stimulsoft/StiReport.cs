// Stand-in for Stimulsoft Reports (stubs/Stimulsoft), not the vendor's library. A StiReport keeps what it is given
// (template path, variables, registered data, sub-reports, components); Render lays it out as plain text pages (report
// name, variables, then every row of every registered data source, from DataTables/DataViews or the public properties
// of the objects in a collection); Show and Design write that text to <ReportName>.txt in the folder named by the
// environment variable REPORT_OUTPUT_DIR (default: the temp folder). The .mrt templates are not read.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using Stimulsoft.Report.Components;
using Stimulsoft.Report.Events;
using Stimulsoft.Report.Units;

namespace Stimulsoft.Report
{
    /// <summary>
    /// Render keeps its text pages in renderedPages, and Show reuses them, rendering first only
    /// when there are none. Data registered after a Render is therefore missing from a later Show
    /// until Render runs again, while Design always lays out afresh. paginate asks collect for one
    /// section per report, visiting sub-reports depth first. A sub-report that prints on the
    /// previous page joins the last section. Sections are cut into 60-line pages, and page
    /// numbering restarts only at a section whose reset flag is set. So a 130-line report followed
    /// by a sub-report added without flags gives pages 1 to 3, then page 4, each "of 4".
    /// </summary>
    public class StiReport
    {
        private const int LinesPerPage = 60;
        private const int MaxDepth = 5;

        private readonly List<KeyValuePair<string, object>> variables = new List<KeyValuePair<string, object>>();
        private readonly List<KeyValuePair<string, object>> dataSources = new List<KeyValuePair<string, object>>();
        // The stand-in's page header has two logo places.
        private readonly StiComponentsCollection components = new StiComponentsCollection
        {
            new StiImage { Name = "Logo1" }, new StiImage { Name = "Logo2" }
        };
        private string templateFile;
        private List<string> renderedPages;

        public StiReport()
        {
            BeginRenderEvent = new StiBeginRenderEvent();
            SubReports = new StiReportsCollection();
        }

        public string ReportName { get; set; }
        public StiUnit Unit { get; set; }
        public IStiGlobalizationManager GlobalizationManager { get; set; }
        public StiBeginRenderEvent BeginRenderEvent { get; set; }
        public StiReportsCollection SubReports { get; private set; }

        /// <summary>Sets a report variable; setting it again replaces the value.</summary>
        public object this[string name]
        {
            set { setEntry(variables, name, value); }
        }

        /// <summary>Keeps the template path; a missing file is noted in the output.</summary>
        public void Load(string file)
        {
            templateFile = file;
        }

        /// <summary>The text layout needs no compiled report code.</summary>
        public void Compile()
        {
        }

        public void RegData(string name, object data)
        {
            setEntry(dataSources, name, data);
        }

        /// <summary>Registers a table or view under its table name, other data under its type name.</summary>
        public void RegData(object data)
        {
            DataTable table = data is DataView ? ((DataView)data).Table : data as DataTable;
            RegData(table != null ? table.TableName : data.GetType().Name, data);
        }

        public StiComponentsCollection GetComponents()
        {
            return components;
        }

        public void Render()
        {
            Render(true);
        }

        /// <summary>
        /// showProgress is ignored here, while in Stimulsoft it decides whether a progress window
        /// is shown during rendering.
        /// </summary>
        public void Render(bool showProgress)
        {
            renderedPages = paginate();
        }

        public void Show()
        {
            Show(true);
        }

        /// <summary>There is no viewer: the rendered pages are written to the output file.</summary>
        public void Show(bool modal)
        {
            if (renderedPages == null)
                Render(false);
            write("Report preview", renderedPages);
        }

        /// <summary>There is no designer: the layout of what the report holds is written to the output file.</summary>
        public void Design()
        {
            write("Report design view", paginate());
        }

        private string displayName
        {
            get
            {
                if (!string.IsNullOrEmpty(ReportName))
                    return ReportName;
                return templateFile != null ? Path.GetFileNameWithoutExtension(templateFile.Replace('\\', '/')) : "Report";
            }
        }

        private static void setEntry(List<KeyValuePair<string, object>> list, string name, object value)
        {
            int i = list.FindIndex(e => e.Key == name);
            if (i >= 0)
                list[i] = new KeyValuePair<string, object>(name, value);
            else
                list.Add(new KeyValuePair<string, object>(name, value));
        }

        private void write(string kind, List<string> pages)
        {
            string folder = Environment.GetEnvironmentVariable("REPORT_OUTPUT_DIR");
            if (string.IsNullOrEmpty(folder))
                folder = Path.GetTempPath();
            Directory.CreateDirectory(folder);
            string fileName = new string(displayName.Select(c => Path.GetInvalidFileNameChars().Contains(c) ? '_' : c).ToArray());
            var text = new StringBuilder();
            text.AppendLine(kind + " written as plain text by the Stimulsoft stand-in (stubs/Stimulsoft); not a Stimulsoft document.");
            text.AppendLine("Report: " + displayName);
            text.AppendLine("Pages: " + pages.Count);
            foreach (string page in pages)
                text.Append(page);
            File.WriteAllText(Path.Combine(folder, fileName + ".txt"), text.ToString(), new UTF8Encoding(false));
        }

        /// <summary>
        /// Every report starts on a new page unless it prints on the previous one; page numbers count from the start
        /// or from the last sub-report that resets them.
        /// </summary>
        private List<string> paginate()
        {
            var sections = new List<KeyValuePair<bool, List<string>>>();
            collect(sections, true, false);
            var pages = new List<List<string>>();
            var groups = new List<int>();
            int group = 0;
            foreach (var section in sections)
            {
                if (section.Key || pages.Count == 0)
                    group++;
                for (int i = 0; i < section.Value.Count; i += LinesPerPage)
                {
                    pages.Add(section.Value.Skip(i).Take(LinesPerPage).ToList());
                    groups.Add(group);
                }
            }
            var result = new List<string>();
            for (int p = 0; p < pages.Count; p++)
            {
                int number = groups.Take(p + 1).Count(g => g == groups[p]);
                var page = new StringBuilder();
                page.AppendLine();
                page.AppendLine(string.Format("=== Page {0} of {1} ===", number, groups.Count(g => g == groups[p])));
                pages[p].ForEach(l => page.AppendLine(l));
                result.Add(page.ToString());
            }
            return result;
        }

        private void collect(List<KeyValuePair<bool, List<string>>> sections, bool resetPageNumber, bool printOnPreviousPage)
        {
            if (printOnPreviousPage && sections.Count > 0)
                sections[sections.Count - 1].Value.AddRange(layout());
            else
                sections.Add(new KeyValuePair<bool, List<string>>(resetPageNumber, layout()));
            foreach (StiReportsCollection.Entry sub in SubReports)
                sub.Report.collect(sections, sub.ResetPageNumber, sub.PrintOnPreviousPage);
        }

        private List<string> layout()
        {
            var lines = new List<string> { displayName };
            if (templateFile != null)
                lines.Add("Template: " + templateFile + (fileExists(templateFile) ? "" : " (not found)"));
            Match watermark = Regex.Match(BeginRenderEvent.Script ?? "", "Watermark\\.Image\\s*=\\s*Image\\.FromFile\\(\"([^\"]*)\"\\)");
            if (watermark.Success)
                lines.Add("Watermark: " + watermark.Groups[1].Value + (fileExists(watermark.Groups[1].Value) ? "" : " (not found)"));
            foreach (StiImage image in components.OfType<StiImage>())
                lines.Add(image.Name + ": " + (image.Image == null ? "none" : format(image.Image)));
            if (variables.Count > 0)
                lines.Add("Variables:");
            foreach (var variable in variables)
                lines.Add("  " + variable.Key + " = " + format(variable.Value));
            foreach (var source in dataSources)
            {
                lines.Add(string.Format("Data \"{0}\" ({1}):", source.Key, source.Value == null ? "null" : source.Value.GetType().Name));
                addRows(lines, source.Value, "  ", 0);
            }
            if (SubReports.Count > 0)
                lines.Add("Sub-reports: " + SubReports.Count);
            return lines;
        }

        private static bool fileExists(string file)
        {
            return File.Exists(file) || File.Exists(file.Replace('\\', '/'));
        }

        /// <summary>One numbered line per row; collections held by a row follow it, indented.</summary>
        private static void addRows(List<string> lines, object data, string indent, int depth)
        {
            if (data == null || depth > MaxDepth)
                return;
            if (data is DataTable)
                data = ((DataTable)data).DefaultView;
            IEnumerable rows = data is IEnumerable && !(data is string) ? (IEnumerable)data : new[] { data };
            int n = 0;
            foreach (object row in rows)
            {
                n++;
                var nested = new List<KeyValuePair<string, object>>();
                lines.Add(indent + n + ". " + string.Join(" | ", fields(row, nested)));
                foreach (var child in nested)
                {
                    lines.Add(indent + "   " + child.Key + ":");
                    addRows(lines, child.Value, indent + "     ", depth + 1);
                }
            }
            if (n == 0)
                lines.Add(indent + "(no rows)");
        }

        private static IEnumerable<string> fields(object row, List<KeyValuePair<string, object>> nested)
        {
            DataRow dataRow = row is DataRowView ? ((DataRowView)row).Row : row as DataRow;
            if (dataRow != null)
            {
                foreach (DataColumn column in dataRow.Table.Columns)
                    yield return column.ColumnName + ": " + format(dataRow[column]);
                yield break;
            }
            if (row == null || row is string || row.GetType().IsPrimitive)
            {
                yield return format(row);
                yield break;
            }
            foreach (PropertyInfo property in row.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (!property.CanRead || property.GetIndexParameters().Length > 0)
                    continue;
                object value = property.GetValue(row, null);
                if (value is IEnumerable && !(value is string))
                    nested.Add(new KeyValuePair<string, object>(property.Name, value));
                else
                    yield return property.Name + ": " + format(value);
            }
        }

        private static string format(object value)
        {
            if (value == null || value is DBNull)
                return "";
            if (value is Image)
                return string.Format("image {0} x {1}", ((Image)value).Width, ((Image)value).Height);
            if (value is DateTime)
            {
                var date = (DateTime)value;
                return date.ToString(date.TimeOfDay == TimeSpan.Zero ? "yyyy-MM-dd" : "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
            }
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }
    }

    /// <summary>The sub-reports rendered after a report, in the order they were added.</summary>
    public class StiReportsCollection : List<StiReportsCollection.Entry>
    {
        public class Entry
        {
            public StiReport Report;
            public bool ResetPageNumber;
            public bool PrintOnPreviousPage;
        }

        public void Add(StiReport report)
        {
            Add(report, false, false);
        }

        public void Add(StiReport report, bool resetPageNumber, bool printOnPreviousPage)
        {
            Add(new Entry { Report = report, ResetPageNumber = resetPageNumber, PrintOnPreviousPage = printOnPreviousPage });
        }
    }
}
