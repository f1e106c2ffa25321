using System.Web.UI;
using System.Web.UI.WebControls;
using CymeVik.Business;
using CymeVik.Business.Randomizers;
using CymeVik.Data.Xsd;
using CymeVik.Web.UI.App_Code;
using CymeVik.Web.UI.Controls.ListViews;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.UserControls;

public partial class Randomizations_Controls_AttributesView : EntityUserControl<RandomizationConfiguration> {
}
