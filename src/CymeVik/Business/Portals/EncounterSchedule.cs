/*
 * Filters a project's follow-up encounters into due and current lists, each computed once on first
 * read and then cached for the life of the schedule. Both lists read FollowUpEncounters from the
 * collection passed in, while GetEncounter searches the full IntervalEncounterList instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CymeVik.Business.IntervalsNS;
using CymeVik.Common.Core.Enums;
using CymeVik.Core.Value;

namespace CymeVik.Business.Portals
{
    public class EncounterSchedule
    {
        private readonly Lazy<List<IntervalEncounter>> _dueEncounters;
        private readonly Lazy<List<IntervalEncounter>> _currentEncounters;
        private readonly IntervalEncounterCollection _intervalEncounterCollection;
        private readonly ProjectValue _project;

        public List<IntervalEncounter> DueEncounters { get { return _dueEncounters.Value; } }
        public List<IntervalEncounter> CurrentEncounters { get { return _currentEncounters.Value; } }
        /// <summary>
        /// Returns the very same cached list object as CurrentEncounters, so adding to or removing
        /// from one is seen in the other.
        /// </summary>
        public List<IntervalEncounter> ViewableFollowupEncounters { get { return _currentEncounters.Value; } }
        public IntervalEncounterCollection IntervalEncounterCollection { get { return _intervalEncounterCollection; } }
        public ProjectValue Project { get { return _project; } }

        public EncounterSchedule(ProjectValue project, IntervalEncounterCollection intervalEncounterCollection)
        {
            _project = project;
            _intervalEncounterCollection = intervalEncounterCollection;
            _dueEncounters = new Lazy<List<IntervalEncounter>>(GetDueEncounters);
            _currentEncounters = new Lazy<List<IntervalEncounter>>(GetCurrentEncounters);
        }

        /// <summary>
        /// Keeps an encounter only if its status is due or occurred and IsInDueRange is also true,
        /// so an occurred encounter outside its due range is left out.
        /// </summary>
        private List<IntervalEncounter> GetDueEncounters()
        {
            return _intervalEncounterCollection.FollowUpEncounters
                .Where(i => (i.SubjectIntervalStatus == SubjectIntervalStatus.EncounterDue || i.SubjectIntervalStatus == SubjectIntervalStatus.EncounterOccurred) && i.IsInDueRange)
                .ToList();
        }

        private List<IntervalEncounter> GetCurrentEncounters()
        {
            // DateTime.Now is read only at the first access, so an encounter whose range begins
            // later shows up only in a new EncounterSchedule; a non-occurred encounter with no
            // ExpectedDateRange is excluded.
            return _intervalEncounterCollection.FollowUpEncounters
                .Where(i => i.SubjectIntervalStatus == SubjectIntervalStatus.EncounterOccurred || (i.ExpectedDateRange != null && i.ExpectedDateRange.BeginDate < DateTime.Now))
                .ToList();
        }

        public IntervalEncounter GetEncounter(int intervalId, int? encounterId)
        {
            // With an encounter id the interval id is ignored; SingleOrDefault returns null when
            // nothing matches and throws if two entries match.
            if (encounterId == null)
            {
                return IntervalEncounterCollection.IntervalEncounterList.SingleOrDefault(e => e.IntervalId == intervalId);
            }
            return IntervalEncounterCollection.IntervalEncounterList.SingleOrDefault(e => e.EncounterId == encounterId);
        }
    }
}
