/*
 * Supplies data to a dashboard control bound to a Subject entity. A timeline gets a
 * DataCollectionSummary from the session data cache, and the subject is the control's own Entity.
 */
using System.Web.Profile;
using CymeVik.Business.SubjectsNS;
using CymeVik.Business.Variables;
using CymeVik.Common.Core.Utils;
using CymeVik.Common.Core.Enums;
using CymeVik.Web.UI;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.DataLoaders;

//------------------------------------------------------------------------------
// This is system generated file. Customizations can go in the next level class.
//------------------------------------------------------------------------------
public partial class Subjects_Controls_Dashboard : EntityUserControl<Subject>
{
    #region Properties

    #endregion


    #region Methods

    protected DataCollectionSummary TimeLine_GetData()
    {
        // The summary comes from the session-wide cache through the
        // SubjectsDataLoaders.DataCollectionSummary loader, whose inputs are typed as three ints
        // and an EnrollmentStatus.
        return SessionManager.DataCache.GetCachedObject<int, int, int, EnrollmentStatus, DataCollectionSummary>(SubjectsDataLoaders.DataCollectionSummary);
    }

    protected Subject Subject_GetData()
    {
        return Entity;
    }

    #endregion
}
