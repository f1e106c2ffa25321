/*
 * Declares a delegate that builds a URL creator for a variable group.
 */
using System.Web.Mvc;
using CymeVik.Web.UI.Navigation;

public delegate UrlCreator CreateUrlDelegate(int variableGroupId);
