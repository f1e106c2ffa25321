/*
 * Pairs a variable group with a page number. The Id and Name properties read through to the
 * wrapped group, so reading them throws if the group is null.
 */
using CymeVik.Core.Value;
using CymeVik.Business.Variables;
using CymeVik.Web.UI.Core.UserControls;

public class PagingVariableGroup
{
    public IVariableGroup VariableGroup { get; private set; }

    public int VariableGroupId
    {
        get
        {
            return VariableGroup.VariableGroupId;
        }
    }

    public string Name
    {
        get
        {
            return VariableGroup.VariableGroupName;
        }
    }

    public int PageNumber{get; private set;}

    public PagingVariableGroup(IVariableGroup variableGroup, int pageNumber)
    {
        VariableGroup = variableGroup;
        // The page number is stored as given, with no range check.
        PageNumber = pageNumber;
    }
}
