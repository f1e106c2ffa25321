using CymeVik.Business.Randomizers;
using CymeVik.Common.Core.Enums;

using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.UserControls;

public partial class Randomizations_Controls_AttributesView : EntityUserControl<RandomizationConfiguration> {
    
}
