/*
 * Shared constants for building data-entry panels: placeholder tag strings, attribute names for a
 * variable id, value and group id, a format string for a named anchor per variable group, and
 * fixed pixel sizes and a required-field marker.
 */
using CymeVik.Common.Core;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Entity;
using CymeVik.ObjectModel.Variables;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Controls.Grid;
using CymeVik.Web.UI.Controls.Grid.Value;
using CymeVik.Web.UI.Core.Pages;
using CymeVik.Web.UI.Controls.Input;
using CymeVik.Web.UI.Controls.Input.Generic;
using CymeVik.Web.UI.Controls.Input.Value;
using CymeVik.Web.UI.Controls.Panel;
using CymeVik.Web.UI.Navigation.UI;
using CymeVik.Web.UI.Navigation.Pages;
using CymeVik.Web.UI.Resource;
using CymeVik.Web.UI.Resource.Culture;
using CymeVik.Web.UI.Utils;
using CymeVik.Web.UltraWebGrid;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI;
using CymeVik.Web.UI.Controls.Buttons;
using CymeVik.Web.UI.Variables;
using CymeVik.Common.Core.Applications.User;
using CymeVik.Data;
using CymeVik.Data.Identity;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Business.Extensions;
using CymeVik.Data.Extensions.Naming;
using CymeVik.Web.UI.Formula;
using CymeVik.Web.UI.Resource.Markup;
using CymeVik.Common.Core.Applications.Culture;
using CymeVik.Data.Extensions.Identity;
using CymeVik.Data.Extensions.Entities;
using CymeVik.Web.UI.Navigation.Pages.Documents;
using CymeVik.Web.UI.Navigation.Pages.VariableGroup;

namespace CymeVik.Web.UI.Variables
{
	public class DataEntryPanelConstants
	{
        /// <summary>
        /// The tag constants are exact strings, so any markup meant to match them must use the same
        /// spelling and case.
        /// </summary>
        public const string AnswerTag = "<Answer>";
        public const string BackgroundColorTag = "<BackgroundColor>";
        public const string DataEntryPromptTag = "<DataEntryPrompt>";
        public const int DateAnswerControlAdjustment = -25;
        public const int IndentPixels = 20;
        public const int NumberPanelWidth = 30;
        public const string RequiredFieldIndicatorTag = "<RequiredFieldIndicator>";
        public const string RequiredIndicator = "*";
        public const int RequiredIndicatorWidth = 15;
        /// <summary>
        /// The attribute names differ in case, "variableId" and "VariableGroupId", so they must be
        /// used exactly as written.
        /// </summary>
        public const string VariableIdAttribute = "variableId";
        public const string VariableGroupIdAttribute = "VariableGroupId";
        /// <summary>
        /// {0} is filled by string.Format; an argument of 12 gives &lt;a
        /// name='vgid12'&gt;&lt;/a&gt;.
        /// </summary>
        public const string VariableGroupNameAnchor = "<a name='vgid{0}'></a>";
        public const string VariableSequenceNumberTag = "<VariableSequenceNumber>";
        public const string VariableToolsIconTag = "<InfoIcon>";
        public const string VariableValueAttribute = "variableValue";

	}
}
