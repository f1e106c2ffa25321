/*
 * The default page binds its data on every load, postbacks included. The file also defines the
 * event data for a change to whether missing values are included for an output variable.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

public class _Default : Page
{
    protected HtmlForm Form1;

    protected void Page_Load(object sender, EventArgs e)
    {
        this.DataBind();
    }
}

/// <summary>
/// Carries the output variable id and the new include flag, both set only by the constructor.
/// </summary>
public class IncludeMissingValueChangedEventArgs : EventArgs
{
    public bool IncludeMissingValues { get; private set; }
    public int OutputVariableId { get; private set; }

    public IncludeMissingValueChangedEventArgs(int outputVariableId, bool includeMissingValues)
    {
        OutputVariableId = outputVariableId;
        IncludeMissingValues = includeMissingValues;
    }
}
