/*
 * Result of CreateControl: the built control and, when a default was applied, that default's text.
 */
using System.Web.UI.WebControls;

namespace CymeVik.Web.UI.Variables
{
    public class WebControlCreationResult
    {
        public WebControl Control { get; set; } 
        public bool DidSetDefaultValue { get; set; } 
        public string DefaultValueSet { get; set; } 
    }
}
