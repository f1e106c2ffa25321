/*
 * Builds a rich-text editor on the Telerik RadEditor with fixed client-side handlers and a tools
 * file, and takes its language from the current thread's UI culture when it is constructed. At
 * render time it adds the "RequiredTextBox" CSS class if the field is required.
 */
using System.Threading;
using System.Web.UI;
using System.Web.UI.WebControls;
using CymeVik.Common.Core.Entities;
using Telerik.Web.UI;

namespace CymeVik.Web.UI.Controls.Input
{
    public class Editor : RadEditor
    {
        #region Constructors
        
        public Editor()
        {
            Language = Thread.CurrentThread.CurrentUICulture.Name;
            OnClientLoad = "stx.Controls.EditorAdapter.onClientLoad";
            OnClientCommandExecuted = "stx.Controls.EditorAdapter.onClientCommandExecuted";

            ToolsFile = "~/_content/EditorTools.xml";
        }

        #endregion
        
        #region Properties

        /// <summary>
        /// Kept in ViewState, like Metadata and Required, so the values survive postbacks.
        /// </summary>
        public string LabelResourceKey
        {
            get { return (string) ViewState["LabelResourceKey"]; }
            set { ViewState["LabelResourceKey"] = value; }
        }

        public PropertyMetadata Metadata
        {
            get { return (PropertyMetadata) ViewState["Metadata"]; }
            set { ViewState["Metadata"] = value; }
        }

        public bool? Required
        {
            get { return (bool?) ViewState["Required"]; }
            set { ViewState["Required"] = value; }
        }

        #endregion
        
        #region Helpers

        /// <summary>
        /// Creates a module with the given name, appends it to Modules and returns it so the caller
        /// can configure it further.
        /// </summary>
        private EditorModule AddModule(string moduleName)
        {
            var module = new EditorModule();
            module.Name = moduleName;
            Modules.Add(module);

            return module;
        }

        #endregion

        #region Overrides

        protected override void Render(HtmlTextWriter writer)
        {

            string cssClass = CssClass;
            // An explicit Required value wins. When Required is null, the metadata's IsRequired
            // decides, and with no metadata the field is not required.
            if (Required ?? (Metadata != null && Metadata.IsRequired))
            {
                CssClass += " RequiredTextBox";
            }

            base.Render(writer);

            // Restores the class so the " RequiredTextBox" suffix is never appended twice by a
            // later render.
            CssClass = cssClass;
        }

        #endregion
    }
}
