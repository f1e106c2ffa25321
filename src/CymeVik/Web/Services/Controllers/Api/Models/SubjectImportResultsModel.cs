/*
 * Carries the outcome of a subject import to the web API: lists of error and warning messages,
 * plus one Result per display row that FromBusinessObject copies from the import action plan.
 */
using static CymeVik.Business.ImportExport.SubjectData.Import.ImportActionPlan;
using System.Collections.Generic;

namespace CymeVik.Web.Services.Controllers.Api.Models
{
    /// <summary>
    /// Import outcome: messages plus one row of counts per display row.
    /// </summary>
    public class SubjectImportResultsModel
    {
        public sealed class Result
        {
            #region Extension Methods

            /// <summary>
            /// Copies the title and all six counts straight from the row, so a null count on the
            /// row stays null here; a count later added to DisplayRow is not carried over unless it
            /// is also set in this initializer.
            /// </summary>
            public static Result FromBusinessObject(DisplayRow row)
            {
                return new Result
                {
                    Title = row.Title,
                    UnknownStatus = row.UnknownStatus,
                    RecordsNew = row.RecordsNew,
                    RecordsUpdated = row.RecordsUpdated,
                    VariablesAdded = row.VariablesAdded,
                    VariablesUpdated = row.VariablesUpdated,
                    VariablesDeleted = row.VariablesDeleted
                };
            }

            #endregion

            #region Properties

            public string Title { get; set; }
            /// <summary>
            /// Counts stay nullable so rows that do not apply to a count can leave it empty.
            /// </summary>
            public int? UnknownStatus { get; set; }
            public int? RecordsNew { get; set; }
            public int? RecordsUpdated { get; set; }
            public int? VariablesAdded { get; set; }
            public int? VariablesUpdated { get; set; }
            public int? VariablesDeleted { get; set; }

            #endregion
        }
        
        #region Properties

        /// <summary>
        /// No defaults are set, so Errors, Warnings and Results stay null until a caller assigns
        /// them.
        /// </summary>
        public IEnumerable<string> Errors { get; set; }
        public IEnumerable<string> Warnings { get; set; }
        public IEnumerable<Result> Results { get; set; }

        #endregion
    }
}
