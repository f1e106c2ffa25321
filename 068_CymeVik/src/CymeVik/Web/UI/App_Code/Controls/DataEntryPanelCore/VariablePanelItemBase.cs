/*
 * Base control for the parts of a variable panel. It renders as a div and carries the display
 * context, the variable and a read-only flag, all set once at construction. The constructor that
 * takes an IVariablePanelContext copies those three values from another item, so child parts share
 * their parent's settings.
 */
namespace CymeVik.Web.UI.App_Code.Controls.DataEntryPanelCore
{
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using Business.Variables.ValueProcessor;

	public class VariablePanelItemBase : WebControl, IVariablePanelContext
	{
		public DataEntryPanelDisplayContext DisplayContext { get; private set; }
		public VariablePanelVariable VariablePanelContext { get; private set; }
		public bool ReadOnly { get; private set; }

		/// <summary>
		/// Class constructor passing a variable panel context
		/// </summary>
		public VariablePanelItemBase(IVariablePanelContext item)
			: this(item.DisplayContext, item.VariablePanelContext, item.ReadOnly)
		{
		}

		/// <summary>
		/// Class constructor
		/// </summary>
		public VariablePanelItemBase(DataEntryPanelDisplayContext displayContext, VariablePanelVariable variablePanelContext, bool readOnly)
			: base(HtmlTextWriterTag.Div)
		{
			DisplayContext = displayContext;
			VariablePanelContext = variablePanelContext;
			ReadOnly = readOnly;
		}
	}
}
