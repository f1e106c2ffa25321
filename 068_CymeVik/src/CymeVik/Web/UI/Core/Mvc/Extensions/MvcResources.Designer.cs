namespace CymeVik.Web.UI.Core.Mvc.Extensions {
  /// <summary>
  ///   Message strings used by the MVC extensions.
  /// </summary>
  public static class MvcResources {
    public static string HtmlHelper_MissingSelectData = "";

    public static string HtmlHelper_WrongSelectDataType = "";

    public static string Common_NullOrEmpty = "";
  }
}
