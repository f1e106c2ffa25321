/*
 * Defines what a data-entry variable panel offers its parts: a display context, the panel variable
 * and a read-only flag, all get-only.
 */
using CymeVik.Business.Variables;
using CymeVik.Common;
using CymeVik.Core.Value;
using CymeVik.Data;
using CymeVik.Data.Xsd;
using CymeVik.Web.UI;
using CymeVik.Web.UI.Core;
using CymeVik.Business.Variables.ValueProcessor;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace App_Code.Controls.DataEntryPanelCore
{
    public interface IVariablePanelContext
    {
        DataEntryPanelDisplayContext DisplayContext { get; }

        /// <summary>
        /// The property named VariablePanelContext returns a VariablePanelVariable, not a context
        /// object.
        /// </summary>
        VariablePanelVariable VariablePanelContext { get; }

        bool ReadOnly { get; }
    }
}
