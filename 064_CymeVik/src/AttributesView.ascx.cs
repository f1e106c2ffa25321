/*
 * Exposes two child controls for a user control bound to a RandomizationConfiguration: a configure
 * button and a stratification factor list view.
 */
using CymeVik.Business.Randomizers;
using CymeVik.Web.UI.App_Code;
using CymeVik.Web.UI.Core.UserControls;

public partial class Randomizations_Controls_AttributesView : EntityUserControl<RandomizationConfiguration> {
	protected CymeVik.Web.UI.Controls.Buttons.ConfigureButton ConfigureRandomizationButton;
	protected StratificationFactorListView ListView;
}
