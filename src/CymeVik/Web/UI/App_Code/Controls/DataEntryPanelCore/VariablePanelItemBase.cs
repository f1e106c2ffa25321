/*
 * Base div control that holds the three pieces of state every variable panel item needs: the
 * display context, the variable being shown and the read-only flag. All three are set once at
 * construction and are read-only from outside.
 */
using System.Diagnostics;
using System.Web.UI;
using System.Web.UI.WebControls;
using CymeVik.Business.Variables;
using CymeVik.Business.Variables.ValueProcessor;
namespace CymeVik.Web.UI.App_Code.Controls.DataEntryPanelCore
{
    [DebuggerDisplay("{VariablePanelContext}")]
    public class VariablePanelItemBase: WebControl, IVariablePanelContext
    {
        public DataEntryPanelDisplayContext DisplayContext { get; private set; }
        public VariablePanelVariable VariablePanelContext { get; private set; }
        public bool ReadOnly { get; private set; }

        /// <summary>
        /// Copies the display context, variable and read-only flag from another
        /// IVariablePanelContext, such as an enclosing panel.
        /// </summary>
        public VariablePanelItemBase(IVariablePanelContext item): 
                this(item.DisplayContext, item.VariablePanelContext, item.ReadOnly)
        {

        }

        public VariablePanelItemBase(DataEntryPanelDisplayContext displayContext, VariablePanelVariable variablePanelContext, bool readOnly)
            :base(HtmlTextWriterTag.Div)
        {
            DisplayContext = displayContext;
            VariablePanelContext = variablePanelContext;
            ReadOnly = readOnly;
        }
    }
}
