/*
 * Builds views over one project's interval encounters: a list of distinct interval actions that
 * can be created, follow-up encounters that are due, and follow-up encounters that are current.
 * Each list is produced by a private or public query method and wrapped in a Lazy, so it is
 * computed on first property read and then cached for the object's lifetime. Later changes to the
 * collection, and the passing of time for the date check in current encounters, are not reflected
 * after that first read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CymeVik.Common.Core.Entities;
using CymeVik.Business.IntervalsNS;
using CymeVik.Common.Core.Enums;
using CymeVik.Core.Value;

namespace CymeVik.Business.Portals
{
    public class EncounterSchedule
    {
        /// <summary>
        /// Filled on first read of Actions from GetActions. Calling GetActions directly recomputes
        /// the list instead.
        /// </summary>
        private readonly Lazy<List<IEntity>> _actions;
        private readonly Lazy<List<IntervalEncounter>> _dueEncounters;
        private readonly Lazy<List<IntervalEncounter>> _currentEncounters;

        private readonly IntervalEncounterCollection _intervalEncounterCollection;
        private readonly ProjectValue _project;

        public List<IEntity> Actions
        {
            get { return _actions.Value; }
        }

        public List<IntervalEncounter> DueEncounters
        {
            get { return _dueEncounters.Value; }
        }

        public List<IntervalEncounter> CurrentEncounters
        {
            get { return _currentEncounters.Value; }
        }

        /// <summary>
        /// Backed by the same lazy value as CurrentEncounters, so both properties return the very
        /// same list instance.
        /// </summary>
        public List<IntervalEncounter> ViewableFollowupEncounters
        {
            get { return _currentEncounters.Value; }
        }

        public IntervalEncounterCollection IntervalEncounterCollection
        {
            get { return _intervalEncounterCollection; }
        }

        public ProjectValue Project
        {
            get { return _project; }
        }

        public EncounterSchedule(ProjectValue project, IntervalEncounterCollection intervalEncounterCollection)
        {
            _project = project;
            _intervalEncounterCollection = intervalEncounterCollection;
            _actions = new Lazy<List<IEntity>>(GetActions);
            _dueEncounters = new Lazy<List<IntervalEncounter>>(GetDueEncounters);
            _currentEncounters = new Lazy<List<IntervalEncounter>>(GetCurrentEncounters);
        }

        /// <summary>
        /// Keeps only intervals that are not fixed, can be created, and share the collection's own
        /// usage type, then reduces them to one entity per interval id.
        /// </summary>
        public List<IEntity> GetActions()
        {
            var intervalType = _intervalEncounterCollection.IntervalUsageType;

            var actionableIntervals = _intervalEncounterCollection.IntervalEncounterList.Where(i => !i.IsIntervalFixed && i.IntervalUsageType == intervalType && i.Creatable);

            return CreateListOfUniqueIntervals(actionableIntervals);
        }

        private List<IntervalEncounter> GetDueEncounters()
        {
            // An encounter qualifies when it is due or has occurred, and in both cases it must
            // also be in its due range.
            return (from i in _intervalEncounterCollection.FollowUpEncounters
                    where (i.SubjectIntervalStatus == SubjectIntervalStatus.EncounterDue || i.SubjectIntervalStatus == SubjectIntervalStatus.EncounterOccurred)
                    && i.IsInDueRange
                    select i).ToList();
        }

        private List<IntervalEncounter> GetCurrentEncounters()
        {
            // Occurred encounters always qualify. Others qualify only when they have an expected
            // range whose begin date is already earlier than the moment the list is first built.
            // An encounter with no range qualifies only if it has occurred.
            return (from i in _intervalEncounterCollection.FollowUpEncounters
                    where i.SubjectIntervalStatus == SubjectIntervalStatus.EncounterOccurred
                    || (i.ExpectedDateRange != null && i.ExpectedDateRange.BeginDate < DateTime.Now)
                    select i).ToList();
        }

        /// <summary>
        /// A null encounterId looks up by interval, and otherwise the lookup is by encounter id
        /// alone. SingleOrDefault returns null on no match and throws InvalidOperationException if
        /// more than one entry matches, for example two encounters sharing one interval id.
        /// </summary>
        public IntervalEncounter GetEncounter(int intervalId, int? encounterId)
        {
            if (encounterId == null)
            {
                return IntervalEncounterCollection.IntervalEncounterList.SingleOrDefault(e => e.IntervalId == intervalId);
            }

            return IntervalEncounterCollection.IntervalEncounterList.SingleOrDefault(e => e.EncounterId == encounterId);
        }

        /// <summary>
        /// Keeps the first encounter seen for each interval id and preserves input order: ids 3, 5,
        /// 3 give entities for 3 and 5.
        /// </summary>
        static List<IEntity> CreateListOfUniqueIntervals(IEnumerable<IntervalEncounter> encounters)
        {
            var entities = new List<IEntity>();
            var intervalIds = new HashSet<int>();

            foreach (var encounter in encounters)
            {
                if (!intervalIds.Contains(encounter.IntervalId))
                {
                    var entity = new EntityImpl(encounter.IntervalId, encounter.IntervalName);
                    entities.Add(entity);
                    // The check tests IntervalId but records the new entity's EntityId, so
                    // duplicates are dropped only while the two are equal.
                    intervalIds.Add(entity.EntityId);
                }
            }

            return entities;
        }
    }
}
