/*
 * Lets a user pick which of a project's intervals belong to an output interval group. DataBind
 * splits the project's intervals into fixed and non-fixed lists for two list views. Save reads
 * each row's IsIncluded checkbox and adds or removes the matching link on the entity. The interval
 * table is loaded once into DataCache with IsIncluded preset from the entity's existing links.
 * Every later add or remove updates that flag, so the cached table stays in step with the entity.
 */
using System.Linq;
using System.Web.UI.WebControls;
using CymeVik.Business.IntervalsNS;
using CymeVik.Business.Intervals;
using CymeVik.Data.Xsd;
using CymeVik.Web.UI.Controls;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Common.Core.Enums;
using CymeVik.Web.UI.Utils;
using OutputIntervalGroup = CymeVik.Business.Intervals.OutputIntervalGroup;

namespace CymeVik.Web.App.OutputIntervalGroups.Controls {
    public class IntervalSelector : UpdateEntityUserControl<OutputIntervalGroup> {
        /// <summary>
        /// The DataCache key for the project's interval table, so that DataBind, Save and the add
        /// and remove helpers all work on one shared table.
        /// </summary>
        const string IntervalsDataCacheKey = "OutputIntervalGroups.IntervalsDataCacheKey";

        protected EntityDescriptionPanel EntityDescriptionPanel1;
        protected CymeVik.Web.UI.Controls.Input.Generic.ValidationSummary ValidationSummary;
        protected CymeVik.Web.UI.Controls.Standard.Label Label1;
        protected CymeVik.Web.UI.Controls.Standard.Label Label2;
        protected CymeVik.Web.UI.Controls.Input.Generic.CheckBox AllFixedIntervals;
        protected ListView FixedIntervalListView;
        protected CymeVik.Web.UI.Controls.Standard.Label Label3;
        protected ListView NonFixedIntervalListView;

        public override void DataBind() {
            IntervalDataSet.IntervalDataTable projectIntervals = IntervalsInProject;

            // An interval counts as fixed only when its type id equals IntervalType.Fixed; every
            // other type goes to the second list, so each interval appears in exactly one list
            // view.
            var fixedIntervals = projectIntervals.Where(i => i.IntervalTypeId == (int) IntervalType.Fixed).ToList();
            var nonFixedIntervals = projectIntervals.Where(i => i.IntervalTypeId != (int) IntervalType.Fixed).ToList();

            FixedIntervalListView.DataSource = fixedIntervals;
            NonFixedIntervalListView.DataSource = nonFixedIntervals;

            base.DataBind();
        }

        public override void Save() {
            OutputIntervalGroup outputIntervalGroup = Entity;

            // This checkbox value can be overridden in the loop below: AddInterval resets the flag
            // to false whenever a fixed interval is ticked, so it stays true only if no fixed
            // interval is checked.
            outputIntervalGroup.UseAllFixedIntervals = AllFixedIntervals.Checked;

            foreach (ListViewDataItem item in FixedIntervalListView.Items) {
                // Key index 0 of each row is read as the interval id, so the list view's first
                // data key has to be the id.
                int intervalId = ControlUtils.GetDataKey<int>(FixedIntervalListView, item, 0);
                if (((CheckBox)(item.FindControl("IsIncluded"))).Checked) {
                    AddInterval(outputIntervalGroup, intervalId);
                }
                else {
                    RemoveInterval(outputIntervalGroup, intervalId);
                }
            }

            foreach (ListViewDataItem item in NonFixedIntervalListView.Items) {
                int intervalId = ControlUtils.GetDataKey<int>(NonFixedIntervalListView, item, 0);
                if (((CheckBox)(item.FindControl("IsIncluded"))).Checked) {
                    AddInterval(outputIntervalGroup, intervalId);
                }
                else {
                    RemoveInterval(outputIntervalGroup, intervalId);
                }
            }
        }

        /// <summary>
        /// Links one interval to the group and marks it included in the cached table; if the
        /// interval is fixed, it also clears UseAllFixedIntervals.
        /// </summary>
        void AddInterval(OutputIntervalGroup outputIntervalGroup, int intervalId) {
            // Single throws when the id is missing from the cached project table or appears in it
            // more than once.
            IntervalDataSet.IntervalRow interval = IntervalsInProject.Single(i => i.IntervalId == intervalId);
            if (interval.IntervalTypeId == (int) IntervalType.Fixed) {
                outputIntervalGroup.UseAllFixedIntervals = false;
            }

            // When UnDeleteOuputIntervalGroupInterval returns true, no new link is added.
            // Otherwise an existing link with this id causes an early return, which also skips the
            // flag update, and only a missing link leads to a new one being appended.
            if (!outputIntervalGroup.UnDeleteOuputIntervalGroupInterval(intervalId)) {
                if (outputIntervalGroup.OutputIntervalGroupIntervalList.Any(i => i.IntervalId == intervalId)) {
                    return;
                }

                OutputIntervalGroupInterval intervalLink = new OutputIntervalGroupInterval {
                                                                                            IntervalId = intervalId
                                                                                        };
                outputIntervalGroup.OutputIntervalGroupIntervalList.Add(intervalLink);
            }
            MarkOneIntervalAsIncluded(IntervalsInProject, intervalId, true);
        }

        /// <summary>
        /// Unticked intervals that were never linked are left alone. SingleOrDefault throws if two
        /// links share the id.
        /// </summary>
        void RemoveInterval(OutputIntervalGroup outputIntervalGroup, int intervalId) {
            OutputIntervalGroupInterval interval = outputIntervalGroup.OutputIntervalGroupIntervalList
                                                                      .SingleOrDefault(i => i.IntervalId == intervalId);
            if (interval != null) {
                outputIntervalGroup.OutputIntervalGroupIntervalList.Remove(interval);
                MarkOneIntervalAsIncluded(IntervalsInProject, intervalId, false);
            }
        }

        IntervalDataSet.IntervalDataTable IntervalsInProject {
            get {
                // Loaded on first access only, and only after Entity is set, because the query
                // needs Entity.ProjectId. The flags are marked before caching, so later reads see
                // the entity's saved links.
                if (!DataCache.Contains(IntervalsDataCacheKey)) {
                    IntervalDataSet.IntervalDataTable projectIntervals = IntervalManager.SelectIntervalsOrOutputIntervals(Entity.ProjectId, null);
                    MarkAllIncludedIntervals(projectIntervals);
                    DataCache.AddCachedObject(IntervalsDataCacheKey, projectIntervals);
                }

                return DataCache.GetCachedObject<IntervalDataSet.IntervalDataTable>(IntervalsDataCacheKey);
            }
        }

        void MarkAllIncludedIntervals(IntervalDataSet.IntervalDataTable projectIntervals) {
            foreach (OutputIntervalGroupInterval intervalRow in Entity.OutputIntervalGroupIntervalList) {
                MarkOneIntervalAsIncluded(projectIntervals, intervalRow.IntervalId, true);
            }
        }

        /// <summary>
        /// Static, so it can mark the freshly loaded table before it is cached. Single throws
        /// unless the id matches exactly one row, so every link on the entity must refer to an
        /// interval of this project.
        /// </summary>
        static void MarkOneIntervalAsIncluded(IntervalDataSet.IntervalDataTable projectIntervals, int intervalId, bool isIncluded) {
            var interval = projectIntervals.Single(i => i.IntervalId == intervalId);
            interval.IsIncluded = isIncluded;
        }
    }
}
