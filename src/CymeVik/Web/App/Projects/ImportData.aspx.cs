/*
 * Serves the import page for the project that ContextManager currently holds, leaving
 * ResetPageHistory off. After subjects are imported, it drops the cached all-subjects list so
 * later reads load fresh data, and it takes its cache parameters from the context's global
 * parameters.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Web.UI;
using CymeVik.Core.Value;
using CymeVik.Web.UI;
using CymeVik.Web.UI.Controls.Toolbar;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.DataLoaders;

namespace CymeVik.Web.App.Projects
{
    public class ImportData : EntityBasePage<ProjectValue>
    {
        protected BackButton BackButton;
        protected Projects_Controls_ImportData ImportDataControl;

        public ImportData()
        {
            ResetPageHistory = false;
        }

        protected override ProjectValue GetEntity()
        {
            return ContextManager.Current.CurrentProject;
        }


        /// <summary>
        /// The signature fits a standard event handler, but nothing here wires it up. Removing the
        /// GetAllSubjectsInProject entry makes the next request for that loader fetch again instead
        /// of returning the pre-import list.
        /// </summary>
        protected void OnSubjectsImported_RefreshCache(object sender, EventArgs e)
        {
            // Ensure that the subject data is fresh after updates
            DataCache.Remove(SubjectsDataLoaders.GetAllSubjectsInProject);
        }

        protected override IDictionary GetDataCacheParameters()
        {
            return ContextManager.Current.GetGlobalParameters();
        }
    }
}
