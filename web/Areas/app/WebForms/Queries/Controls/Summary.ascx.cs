/*
 * Serves as a user control typed to Query that adds no members of its own.
 */
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.Core;
using CymeVik.Business.QueryNS;
using CymeVik.Core;
using CymeVik.Web.UI.Core.Pages;
using CymeVik.Common.Core.Enums;

public class Queries_Controls_Summary : EntityUserControl<Query>
{
}
