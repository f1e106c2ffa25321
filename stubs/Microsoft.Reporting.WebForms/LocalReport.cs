// Stand-in for the ReportViewer local report engine (namespace Microsoft.Reporting.WebForms), which no
// registry serves. It does not lay out the .rdlc design: it renders the report as a PDF (through
// PDFsharp) that lists its title (the report file's name), its parameters, and the rows of each data
// source, one line per row. Written for this project from the calls its code makes; it is not the
// vendor's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using StandIn.Pdf;

namespace Microsoft.Reporting.WebForms
{
    /// <summary>Opens the stream a rendered report is written to.</summary>
    public delegate Stream CreateStreamCallback(string name, string extension, Encoding encoding, string mimeType, bool willSeek);

    public class LocalReport
    {
        private readonly List<ReportParameter> _parameters = new List<ReportParameter>();

        public LocalReport()
        {
            DataSources = new ReportDataSourceCollection();
        }

        /// <summary>Path of the report's .rdlc file; its name is the report's title.</summary>
        public string ReportPath { get; set; }

        public ReportDataSourceCollection DataSources { get; private set; }

        public void SetParameters(IEnumerable<ReportParameter> parameters)
        {
            foreach (var parameter in parameters)
            {
                _parameters.RemoveAll(p => p.Name == parameter.Name);
                _parameters.Add(parameter);
            }
        }

        /// <summary>Renders to PDF (the one format here) into the stream the callback opens.</summary>
        public void Render(string format, string deviceInfo, CreateStreamCallback createStream, out Warning[] warnings)
        {
            if (!string.Equals(format, "PDF", StringComparison.OrdinalIgnoreCase))
                throw new NotSupportedException("Report format '" + format + "' is not available; only PDF is.");

            var title = Path.GetFileNameWithoutExtension(ReportPath ?? "Report");
            var runs = new List<TextRun> { Run(title, 16, true) };
            foreach (var parameter in _parameters)
                runs.Add(Run(parameter.Name + ": " + string.Join(", ", parameter.Values), 10, false));
            foreach (var dataSource in DataSources)
                AddTable(runs, dataSource);

            var bytes = new TextPdfWriter { Title = title }.Write(runs);
            var stream = createStream(title, "pdf", null, "application/pdf", false);
            stream.Write(bytes, 0, bytes.Length);
            stream.Flush();
            warnings = new Warning[0];
        }

        private static void AddTable(List<TextRun> runs, ReportDataSource dataSource)
        {
            runs.Add(Run(dataSource.Name, 12, true));
            var rows = Rows(dataSource.Value).ToList();
            if (rows.Count == 0)
            {
                runs.Add(Run("(no rows)", 10, false));
                return;
            }
            runs.Add(Run(string.Join("  |  ", rows[0].Keys), 9, true));
            foreach (var row in rows)
                runs.Add(Run(string.Join("  |  ", row.Values.Select(v => Convert.ToString(v))), 9, false));
        }

        /// <summary>Each row's named values: columns of a DataTable or DataView, else public properties.</summary>
        private static IEnumerable<IDictionary<string, object>> Rows(object value)
        {
            var view = value as DataView;
            var table = view != null ? view.ToTable() : value as DataTable;
            if (table != null)
            {
                foreach (DataRow row in table.Rows)
                    yield return table.Columns.Cast<DataColumn>().ToDictionary(c => c.ColumnName, c => row[c]);
                yield break;
            }
            var items = value as IEnumerable;
            if (items == null)
                yield break;
            foreach (var item in items)
            {
                if (item == null)
                    continue;
                var properties = item.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance).Where(p => p.GetIndexParameters().Length == 0);
                var row = new Dictionary<string, object>();
                foreach (var property in properties)
                    row[property.Name] = property.GetValue(item, null);
                yield return row;
            }
        }

        private static TextRun Run(string text, double size, bool bold)
        {
            return new TextRun { Text = text, FontFamily = "Helvetica", FontSize = size, Bold = bold };
        }
    }

    public class ReportDataSourceCollection : IEnumerable<ReportDataSource>
    {
        private readonly List<ReportDataSource> _dataSources = new List<ReportDataSource>();

        internal ReportDataSourceCollection()
        {
        }

        public void Add(ReportDataSource dataSource)
        {
            _dataSources.Add(dataSource);
        }

        public IEnumerator<ReportDataSource> GetEnumerator()
        {
            return _dataSources.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    /// <summary>A named data set for the report: a DataTable, a DataView or a sequence of objects.</summary>
    public class ReportDataSource
    {
        public ReportDataSource(string name, object dataSourceValue)
        {
            Name = name;
            Value = dataSourceValue;
        }

        internal string Name { get; private set; }

        internal object Value { get; private set; }
    }

    public class ReportParameter
    {
        public ReportParameter(string name, string value)
        {
            Name = name;
            Values = new[] { value };
        }

        internal string Name { get; private set; }

        internal string[] Values { get; private set; }
    }

    /// <summary>A problem met while rendering; this renderer reports none.</summary>
    public class Warning
    {
        private Warning()
        {
        }
    }
}
