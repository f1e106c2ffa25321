/*
 * Contract for controls that expose a user role through Role.
 */
using System.Web.UI;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Web.UI.Core.UserControls
{
    public interface ISecureControl
    {
        UserRoleEnum Role { get; }
    }
}
