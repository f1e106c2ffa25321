/*
 * Renders a printable data-entry form from objects that an earlier step of the same request placed
 * in HttpContext.Items. Page_Load reads the adapter, encounter and subject from those items and
 * then data-binds, so the markup's binding expressions can use Provider, Encounter, Subject and
 * ProjectValue. ProjectValue is loaded from the cache service on first use and depends on the
 * adapter, so it is usable only after Page_Load has run.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Business.IntervalsNS;
using CymeVik.Business.SubjectsNS;
using CymeVik.Business.Variables.ValueProcessor;
using CymeVik.Common.Core.Utils;
using CymeVik.Core.Value;
using CymeVik.Web.UI.App_Code;
using CymeVik.Web.UI.App_Code.Controls.DataEntryPanelCore;
using CymeVik.Business.Config;

namespace CymeVik.Web.Services.Areas.app.WebForms.VariableGroups
{
    public class DataEntryPrintFormPage : System.Web.UI.Page
    {
        private DataEntryDataSetAdapter _adapter;
        private ProjectValue _project;
        private Subject _subject;
        protected HtmlLink SmallCss;
        protected HtmlLink MediumCss;
        protected HtmlLink LargeCss;
        protected HtmlForm form1;
        protected DataEntryPanel VariableGroupPanel;
        public Encounter Encounter { get; private set; }
        public IVariablePanelItemProvider Provider => _adapter;

        public ProjectValue ProjectValue
        {
            get
            {
                // The project is looked up once per page instance, using the adapter's project id,
                // and then reused for later reads.
                if (_project == null)
                {
                    var projectId = _adapter.ProjectId.Value;
                    _project = ServiceLocator<ICacheServices>.Instance.GetProjectValue(projectId);
                }
                return _project;
            }
        }
        public Subject Subject => _subject;

        protected string GetAbsolutePath(string relativePath)
        {
            // The path resolved for this application is appended to the configured external server
            // URL, which yields an absolute link that can be used outside the current request.
            return UrlUtils.Combine(
                ApplicationContext.CymeVikDbSettings.ExternalServerUrl,
                ResolveUrl(relativePath)
                );
        }

#pragma warning disable RCS1163
#pragma warning disable RCS1046
        protected void Page_Load(object sender, EventArgs e)
#pragma warning restore RCS1046
#pragma warning restore RCS1163
        {

            // A missing item gives null here, while an item of another type makes the cast throw.
            // The keys must match the ones the producer used when it filled HttpContext.Items.
            _adapter = (DataEntryDataSetAdapter)System.Web.HttpContext.Current.Items["PrintReportAdapter"];
            Encounter = (Encounter)System.Web.HttpContext.Current.Items["PrintReportEncounter"];
            _subject = (Subject)System.Web.HttpContext.Current.Items["PrintReportSubject"];
            // Binding runs only after all three fields are set, so expressions that read Provider,
            // Encounter or Subject see the values for this request.
            DataBind();
        }
    }
}
