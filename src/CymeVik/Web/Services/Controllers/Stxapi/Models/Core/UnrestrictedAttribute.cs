using System;

namespace CymeVik.Web.Services.Controllers.Stxapi.Models.Core
{
    /// <summary>
    /// Marks a model property that ModelCensor keeps when it censors a model. With AllowForUsers
    /// the property is kept for users but not for subjects (the Public strategy).
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class UnrestrictedAttribute : Attribute
    {
        public bool AllowForUsers { get; set; }
    }
}
