/*
 * Declares the name text box and description text area of a user control typed to Query, with no
 * logic of its own.
 */
using System.Web.UI;

using CymeVik.Business;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.Controls.Input.Generic;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.DataLoaders;
using CymeVik.Web.UI.Core.Pages;
using CymeVik.Business.QueryNS;

public class Queries_Controls_Attributes : EntityUserControl<Query>
{
	protected TextBox QueryName;
	protected TextArea Description;
}
