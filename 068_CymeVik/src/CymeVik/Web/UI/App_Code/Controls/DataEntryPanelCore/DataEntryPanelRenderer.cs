/*
 * Declares the three render modes for a data entry panel and the context that every variable panel
 * part exposes: a display context, a variable and a read-only flag.
 */
namespace CymeVik.Web.UI.App_Code.Controls.DataEntryPanelCore
{
	using System.Web.UI;
	using Business.Variables;
	using Business.Variables.ValueProcessor;

	public enum DataEntryPanelRenderMode
	{
		Normal,
		Form,
		Report,
	}

	public interface IVariablePanelContext
	{
		DataEntryPanelDisplayContext DisplayContext { get; }
		VariablePanelVariable VariablePanelContext { get; }
		bool ReadOnly { get; }
	}
}
