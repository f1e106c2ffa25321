using System;
using System.Text;

public partial class Tests_VariablePanel : System.Web.UI.UserControl
{
    /// <summary>
    /// The slots are group id, name and the variables list. The name is set inside single quotes
    /// without escaping.
    /// </summary>
    private const string VariableGroup = "'variableGroupId': {0}, 'name': '{1}', 'variables': \r\n\t[\r\n\t\t{2}\r\n\t]";

    protected string GetCode()
    {
        var builder = new StringBuilder();
        // Each group is enclosed in braces and groups are separated by commas; for example, group 3 is named "VG3"
        // and has an empty variables list.
        for( Int32 i = 0; i < 100; ++i )
        {
            if( i > 0 )
                builder.Append( ",\r\n" );
            builder.Append( "{ " ).AppendFormat( VariableGroup, i, "VG" + i, "" ).Append( " }" );
        }
        return builder.ToString();
    }

    private void Page_Load(object sender, EventArgs e)
    {
        DataBind();
    }
}
