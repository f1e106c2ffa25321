using System.Collections.Generic;
using CymeVik.Business.Variables;
using CymeVik.Data.Xsd;

namespace CymeVik.Web.App.Forms
{
	/// <summary>
	/// The parts needed to print a form: the PDF document the printed html goes into, and the
	/// project's intervals and variable groups the Print control offers (FormPrinterManager
	/// packages them; PrintForm and Controls/Print read them).
	/// </summary>
	public class FormPrinter
	{
		public FormPrinter() : this(new CymeVik.Business.Pdf.PdfDocument(), null, null)
		{
		}

		public FormPrinter(CymeVik.Business.Pdf.PdfDocument pdfDocument, IntervalDataSet.IntervalDataTable intervals, IList<IReferenceableVariableGroup> variableGroups)
		{
			PdfDocument = pdfDocument;
			Intervals = intervals;
			VariableGroups = variableGroups;
		}

		public CymeVik.Business.Pdf.PdfDocument PdfDocument { get; }
		public IntervalDataSet.IntervalDataTable Intervals { get; }
		public IList<IReferenceableVariableGroup> VariableGroups { get; }
	}
}
