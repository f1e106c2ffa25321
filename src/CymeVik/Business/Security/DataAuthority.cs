/*
 * Defines three access levels for data: none, view and edit.
 */
using CymeVik.Common.Core.Enums;
using CymeVik.Data.Xsd;

namespace CymeVik.Business.Security
{
    public enum DataAuthority
    {
        None, View, Edit
    }
}
