/*
 * A rich text editor that takes the current UI culture, two client-side script hooks and a tools
 * file when constructed. It keeps its label key, property metadata and required flag in view state
 * so they survive postbacks. While rendering, it adds a CSS class that marks the field as
 * required.
 */
using System.Threading;
using System.Web.UI;
using CymeVik.Business.Core;
using CymeVik.Common.Core.Entities;
using Telerik.Web.UI;
using CymeVik.Web.UI.Controls.Constants;
using CymeVik.Web.UI.Core;

namespace CymeVik.Web.UI.Controls.Input
{
    public class Editor : RadEditor
    {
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

        public Editor()
        {
            Language = Thread.CurrentThread.CurrentUICulture.Name;
            OnClientLoad = "stx.Controls.EditorAdapter.onClientLoad";
            OnClientCommandExecuted = "stx.Controls.EditorAdapter.onClientCommandExecuted";
            ToolsFile = "~/_content/EditorTools.xml";
        }

        /// <summary>
        /// Creates an editor module under the given name, registers it in Modules and returns it so
        /// the caller can set it up further.
        /// </summary>
        private EditorModule AddModule(string moduleName)
        {
            var module = new EditorModule();
            module.Name = moduleName;
            Modules.Add(module);

            return module;
        }

        protected override void Render(HtmlTextWriter writer)
        {
            var originalCssClass = CssClass;
            
            // ?? binds looser than &&, so an explicit Required value always wins. Only when
            // Required is null does Metadata.IsRequired decide, and with neither set the field is
            // not marked.
            if (Required ?? Metadata != null && Metadata.IsRequired)
            {
                CssClass += " RequiredTextBox";
            }

            base.Render(writer);
            // Putting the original class back keeps the suffix out of the stored CssClass, so
            // repeated renders do not keep appending " RequiredTextBox".
            CssClass = originalCssClass;
        }
    }
}
