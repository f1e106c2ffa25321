/*
 * Base web control for variable panel items. It renders as a div and keeps the display context,
 * the variable being shown and a read-only flag, which it also exposes through
 * IVariablePanelContext.
 */
using CymeVik.Business.Variables.ValueProcessor;

namespace App_Code.Controls.DataEntryPanelCore
{
    public class VariablePanelItemBase : global::System.Web.UI.WebControls.WebControl, IVariablePanelContext
    {
        /// <summary>
        /// Copies all three values from an existing context, so a child item shares its parent's
        /// display context, variable and read-only flag.
        /// </summary>
        public VariablePanelItemBase(IVariablePanelContext item) 
            : this(item.DisplayContext, item.VariablePanelContext, item.ReadOnly)
        {
        }

        public VariablePanelItemBase(DataEntryPanelDisplayContext displayContext, VariablePanelVariable variablePanelContext, bool readOnly)
            : base(global::System.Web.UI.HtmlTextWriterTag.Div)
        {
            DisplayContext = displayContext;
            VariablePanelContext = variablePanelContext;
            ReadOnly = readOnly;
        }

        public DataEntryPanelDisplayContext DisplayContext { get; private set; }
        public VariablePanelVariable VariablePanelContext { get; private set; }
        public bool ReadOnly { get; private set; }
    }
}
