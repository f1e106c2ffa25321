/*
 * Builds test metadata of 100 variable groups with 100 numbered variables each and converts it to
 * JavaScript through the metadata builder. Page_Load data-binds the page on every load.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using CymeVik.Web.UI.VariablePanel;
using CymeVik.Business.Variables;
using CymeVik.Common.Core.Enums;

public partial class Tests_VariablePanelTest : System.Web.UI.Page
{
    protected string GetCode()
    {
        List<IVariableGroupExt> list = new List<IVariableGroupExt>();

        const int numVariableGroups = 100;
        const int numVariables = 100;

        for (int i = 0; i < numVariableGroups; i++)
        {
            // Every group is built with the same constructor arguments and differs only in its
            // name, "VG0" to "VG99".
            VariableGroup variableGroup = new VariableGroup(1, 1, null, false, false, VariableGroupCategory.Subject);
            list.Add(variableGroup);
            variableGroup.VariableGroupName = "VG" + i;

            for (int j = 0; j < numVariables; j++)
            {
                Variable variable = variableGroup.CreateNewVariable();
                variable.VariableName = "v" + j;
                // Numeric is the default type, and the even-index branch below overrides it.
                variable.VariableType = VariableType.Numeric;
                variable.DefaultValue = j.ToString();

                // Even indexes become drop-down lists with three pick-list entries. Odd multiples
                // of 3 stay numeric and get two identical missing values. For example, j=4 is a
                // list, j=9 gets missing value 9 twice, and j=5 gets neither.
                if (j % 2 == 0)
                {
                    variable.VariableType = VariableType.DropDownList;
                    variable.CreateNewPickListElement(1, "One");
                    variable.CreateNewPickListElement(2, "Two");
                    variable.CreateNewPickListElement(3, "Three");
                }
                else if (j % 3 == 0)
                {
                    variable.CreateNewMissingValue(j, j, j.ToString());
                    variable.CreateNewMissingValue(j, j, j.ToString());
                }
            }
        }

        // All 10,000 variables go to the builder in one call.
        return new VariableMetaDataJavaScriptBuilder().GetJavaScript(list);
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        DataBind();
    }
}
