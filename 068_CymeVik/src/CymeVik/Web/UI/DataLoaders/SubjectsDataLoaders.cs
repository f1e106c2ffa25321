using System.Collections.Generic;
using CymeVik.Business.IntervalsNS;
using CymeVik.Business.ProjectsNS;
using CymeVik.Business.Subjects;
using CymeVik.Business.SubjectsNS;
using CymeVik.Business.Variables;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.FunctionInvoker;
using SubjectSearchManager = CymeVik.Business.Managers.SubjectManager;

namespace CymeVik.Web.UI.DataLoaders
{
    /// <summary>
    /// All subject data loaders for the presentation layer.
    /// </summary>
    public static class SubjectsDataLoaders
    {
        #region Subject
        /// <summary>
        /// The subject function.
        /// </summary>
        public static Function<int, int, bool, Subject> Subject = new Function<int, int, bool, Subject>(SubjectManager.SelectData);
        #endregion

        #region SubjectWithProjectData
        /// <summary>
        /// The subject function including the project data.
        /// </summary>
        public static Function<int, ProjectValue, int, bool, Subject> SubjectWithProjectData =
            new Function<int, ProjectValue, int, bool, Subject>(SubjectManager.SelectData);
        #endregion

        #region IntervalEncounters
        /// <summary>
        /// The interval encounter list function.
        /// </summary>
        public static Function<int, int, EnrollmentStatus, IntervalEncounterCollection> IntervalEncounters =
            new Function<int, int, EnrollmentStatus, IntervalEncounterCollection>(IntervalManager.SelectIntervalEncountersForSubjectDataEntry);
        #endregion

        #region AllIntervalEncounters
        /// <summary>
        /// The all interval encounters function.
        /// </summary>
        public static Function<int, int, int, EnrollmentStatus, IntervalEncounterCollection> AllIntervalEncounters =
            new Function<int, int, int, EnrollmentStatus, IntervalEncounterCollection>(IntervalManager.SelectAllIntervalEncounters);
        #endregion

        #region ProjectVariableGroupSummary
        /// <summary>
        /// The subject variable group summary function.
        /// </summary>
        public static Function<int, int, int, List<SubjectVariableGroupSummary>> ProjectVariableGroupSummary =
            new Function<int, int, int, List<SubjectVariableGroupSummary>>(VariableGroupManager.SelectSubjectAndProjectSubjectVariableGroupsForSubjectDataEntry);
        #endregion

        #region DataCollectionSummary
        /// <summary>
        /// The data collection summary function.
        /// </summary>
        public static Function<int, int, int, EnrollmentStatus, DataCollectionSummary> DataCollectionSummary =
            new Function<int, int, int, EnrollmentStatus, DataCollectionSummary>(SubjectDataEntryManager.SelectDataCollectionSummary);
        #endregion

        #region FindSubjects
        /// <summary>
        /// The <see cref="SubjectSearchResult"/> list function.
        /// </summary>
        public static Function<SubjectSearchParameters, List<SubjectSearchResult>> FindSubjects =
            new Function<SubjectSearchParameters, List<SubjectSearchResult>>(SubjectSearchManager.FindSubjects);
        #endregion

        #region GetAllSubjectsInProject
        /// <summary>
        /// Get all subjects in project
        /// </summary>
        public static Function<int, List<SubjectSearchResult>> GetAllSubjectsInProject =
            new Function<int, List<SubjectSearchResult>>(SubjectSearchManager.GetAllSubjectsInProject);
        #endregion
    }
}
