/*
 * Toolbar composite that shows an icon, a text label and a project drop-down, and exposes the
 * drop-down's projects, roles, selection and change event. The children are built lazily: each
 * forwarding member calls EnsureChildControls first, so _dropDownList exists before it is touched.
 * ProjectsSetter turns project ids into cached, name-sorted project values and hands them to the
 * drop-down.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Enums;
using CymeVik.Core.Caches;
using CymeVik.Core.Value;
using CymeVik.Web.UI.Controls.Input.DataBound;

namespace CymeVik.Web.UI.Controls.Toolbar
{
    public class ToolbarProjectDrop : WebControl, INamingContainer
    {
        /// <summary>
        /// Null until CreateChildControls runs; ProjectId uses that to decide whether to bind.
        /// </summary>
        private ProjectDrop _dropDownList = null;

        public ProjectDrop ProjectDrop
        {
            get { return _dropDownList; }
        }

        /// <summary>
        /// This forwards to the inner drop-down, creating the children first if needed.
        /// </summary>
        public event EventHandler ProjectChanged
        {
            add { EnsureChildControls(); _dropDownList.ProjectChanged += value; }
            remove { EnsureChildControls(); _dropDownList.ProjectChanged -= value; }
        }

	    public bool AllowAll
	    {
	        get
	        {
	            EnsureChildControls();
	            return _dropDownList.AllowAll;
	        }
	        set
	        {
	            EnsureChildControls();
	            _dropDownList.AllowAll = value;
	        }
	    }
        public ICollection<ProjectValue> Projects
        {
            get
            {
                EnsureChildControls();
                return _dropDownList.Projects;
            }
            // Only ProjectsSetter assigns this, after sorting.
            private set
            {
                EnsureChildControls();
                _dropDownList.Projects = value;
            }
        }

        /// <summary>
        /// Note: due to limitations with 'required properties', this is a 'set' only property.
        /// </summary>
        public IEnumerable<int> ProjectsSetter
        {
            set
            {
                // A null list is ignored, leaving the current projects in place.
                if (value != null)
                {
                    var projectList = ProjectValueCache.GetValueList(value);
                    // Case-insensitive ordinal order, so "beta" and "Alpha" come out as Alpha,
                    // beta.
                    Projects = projectList.OrderBy(p => p.ProjectName, StringComparer.OrdinalIgnoreCase).ToList();
                }
            }
        }

        public int? ProjectId
        {
            get
            {
                // On first access the children are created and the control is bound so the
                // drop-down has items before SelectedValue is read; later reads skip the bind.
                if (_dropDownList == null)
                {
                    EnsureChildControls();
                    DataBind();
                }
                // SelectedValue is converted to a nullable int, e.g. "42" to 42.
                return TypeConvert.ChangeType<int?>(_dropDownList.SelectedValue);
            }
        }

        public UserRole[] Roles
        {
            get
            {
                EnsureChildControls();
                return _dropDownList.Roles;
            }
            set
            {
                EnsureChildControls();
                _dropDownList.Roles = value;
            }
        }

        protected override void CreateChildControls()
        {
            // Clearing first keeps a rebuild from adding the children twice.
            Controls.Clear();

            _dropDownList = new ProjectDrop { StoreResultInPreferences = true };
			ToolTip = ResourceContext.ResourceProvider.GetToolTip(ResourceType.ToolbarButton, "ProjectDrop");
			Image image = new Image();
			image.ImageUrl = ResourceContext.ResourceProvider.GetIcon(ResourceType.ToolbarButton, "ProjectDrop", ImageResolution.R16);
			string label = ResourceContext.ResourceProvider.GetText(ResourceType.ToolbarButton, "ProjectDrop");

            Controls.Add(image);
            Controls.Add(new LiteralControl(label));
			Controls.Add(_dropDownList);
        	ChildControlsCreated = true;
        }
    }
}
