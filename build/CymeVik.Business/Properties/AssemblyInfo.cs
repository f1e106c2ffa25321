using System.Runtime.CompilerServices;

// Web.UI reads UserSecurityContext.LoginResult, which is internal (BasePage, CultureSelectorActionFilter, BinaryResourceHandler).
[assembly: InternalsVisibleTo("CymeVik.Web.UI")]
