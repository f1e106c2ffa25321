/*
 * Carries one changed site field from a list to its event handlers: the site id, which field
 * changed and that field's integer value, which may be null.
 */
using System;
using System.Data.Linq;
using System.Diagnostics.CodeAnalysis;


using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Exceptions;
using CymeVik.Core;
using CymeVik.Data;
using CymeVik.Web.UI.Controls.Buttons;
using CymeVik.Web.UI.Controls.ListViews;
using CymeVik.Web.UI.Core;

using CymeVik.Business.Variables;
using CymeVik.Web.UI.App_Code;
using CymeVik.Web.UI.Controls;

public class SiteListEventArgs : EntityEventArgs
{
    #region Enumeration(s)

    /// <summary>
    /// MaxEnrollment is the only field, and its value travels in IntValue.
    /// </summary>
    public enum Field
    {
        MaxEnrollment
    }

    #endregion

    #region Constructor(s)

    public SiteListEventArgs(Int32 entityId, Field field, int? intValue) : base(entityId)
    {
        // The same id is also passed to the base as the entity id.
        SiteId = entityId;
        FieldEnum = field;
        IntValue = intValue;
    }

    #endregion

    #region Data

    public Int32 SiteId { get; set; }
    public Field FieldEnum { get; set; }
    public int? IntValue { get; set; }

    #endregion
}
