/*
 * Test page whose GetCode builds 100 variable groups of 100 variables each. It returns the
 * JavaScript that VariableMetaDataJavaScriptBuilder produces for all 10,000 variables.
 */
using System;
using System.Collections.Generic;
using CymeVik.Business.Variables;
using CymeVik.Common.Core.Enums;
using CymeVik.Web.UI.VariablePanel;

public partial class Tests_VariablePanelTest : System.Web.UI.Page
{
    protected string GetCode()
    {
        int numberOfVariableGroups = 100;
        var variableGroupMetaDatas = new List<IVariableGroupExt>();
        int numberOfVariable = 100;
        
        for(int vg = 0; vg < numberOfVariableGroups; vg++)
        {
            // Every group is built with the same constructor arguments, and only the names VG0 to
            // VG99 differ.
            var variableGroupMetaData = new VariableGroup(1, 1, null, false, VariableGroupCategory.USER_VARIABLE_GROUP);
            variableGroupMetaDatas.Add(variableGroupMetaData);
            variableGroupMetaData.VariableGroupName = "VG" + vg;
            for (int v = 0; v < numberOfVariable; v++)
            {

                var variableMetaData = variableGroupMetaData.CreateNewVariable();
                variableMetaData.VariableName = "v" + v;
                variableMetaData.VariableType = VariableType.NUMERIC;
                variableMetaData.DefaultValue = v.ToString();
                // Each variable starts numeric with its index as the default value. Even ones,
                // such as v = 4, become drop-down lists with three pick-list entries.
                if (v % 2 == 0)
                {
                    variableMetaData.VariableType = VariableType.DROP_DOWN_LIST;
                    variableMetaData.CreateNewPickListElement(1, "One");
                    variableMetaData.CreateNewPickListElement(2, "Two");
                    variableMetaData.CreateNewPickListElement(3, "Three");
                }
                else if (v % 3 == 0)
                {
                    // Only odd multiples of three reach here, such as v = 3, 9 and 15. Each gets
                    // two missing-value entries built from v.
                    variableMetaData.CreateNewMissingValue(v, v, v.ToString());
                    variableMetaData.CreateNewMissingValue(v, v, v.ToString());
                }

            }
        }

        
        return new VariableMetaDataJavaScriptBuilder().GetJavaScript(variableGroupMetaDatas);
    }
    private void Page_Load(object sender, EventArgs e)
    {
        this.DataBind();
    }
}
