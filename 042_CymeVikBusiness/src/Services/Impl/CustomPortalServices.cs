/*
 * Supplies portal data for a project: the intervals that can still be created, and a subject's
 * encounter schedule. The schedule combines the cached project value with the interval encounters
 * selected for the subject's enrollment status. That status is read inside the same SqlContext as
 * the encounters.
 */
using CymeVik.Business.Data.Dao.Intervals;
using CymeVik.Business.Data.Dao.Sites;
using CymeVik.Business.Data.Dao.Subjects;
using CymeVik.Business.Entry;
using CymeVik.Business.IntervalsNS;
using CymeVik.Business.Portals;
using CymeVik.Business.Services.Locator;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Presentation;
using CymeVik.Common.Core.Utils;
using CymeVik.Core.Dynamic.Reports;
using CymeVik.Core.File;
using CymeVik.Core.Util;
using CymeVik.Data.Core;
using CymeVik.Data.Tables;
using CymeVik.Core.Caches;
using System.Collections.Generic;
using System.Data.Linq;
using CymeVik.Business.ProjectsNS;

namespace CymeVik.Business.Services.Impl
{
    public class CustomPortalServices : ICustomPortalServices
    {
        public const string PortalFileMatchPrefix = "/p/";

        public List<IInterval> GetCreatableNonFixedIntervals( int projectId )
        {
            return IntervalDAO.GetCreatableNonFixedIntervals( projectId );
        }

        public EncounterSchedule GetEncounterSchedule( int updateUserId, int projectId, int subjectId )
        {
            // The cached project value provides the CustomerId needed for encounter selection, and
            // it is also passed into the EncounterSchedule that is returned.
            var value = ServiceLocator<ICacheServices>.Instance.GetProjectValue( projectId );

            IntervalEncounterCollection collection;
            // The status lookup and the encounter selection share one context, and it is disposed
            // before the schedule object is built.
            using( var context = new SqlContext() )
            {
                var currentStatus = SubjectDAO.GetEnrollmentStatus( projectId, subjectId, context );
                // A status of None is replaced with Enrolled, so encounters for such a subject are
                // selected as though the subject were enrolled.
                if( currentStatus == EnrollmentStatus.None )
                {
                    currentStatus = EnrollmentStatus.Enrolled;
                }

                collection = IntervalManager.SelectIntervalEncountersForSubjectDataEntry( value.CustomerId, projectId, subjectId, currentStatus, context );
            }

            return new EncounterSchedule( value, collection );
        }
    }
}
