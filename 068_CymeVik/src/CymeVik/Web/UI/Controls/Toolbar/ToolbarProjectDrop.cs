/*
 * Wraps a ProjectDrop list in a labelled toolbar item made of an icon, a text label and the list,
 * with the tooltip on the wrapper. Most members forward to the inner list and call
 * EnsureChildControls first. That way the list exists whenever a property is read or set or a
 * handler is attached, even before the page's normal child-creation step. The selected project
 * comes back as a nullable integer.
 */
using System;
using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.WebControls;

using CymeVik.Business.ProjectsNS;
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
        private ProjectDrop _dropDownList;

        public ProjectDrop ProjectDrop
        {
            get { return _dropDownList; }
        }

        /// <summary>
        /// Handlers are attached to the inner list, so they fire on that list's project change, not
        /// on an event of this wrapper.
        /// </summary>
        public event EventHandler ProjectChanged
        {
            add { EnsureChildControls(); _dropDownList.ProjectChanged += value;  }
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

        public ICollection<ProjectValue2> Projects
        {
            get
            {
                EnsureChildControls();
                return _dropDownList.Projects;
            }
            private set
            {
                EnsureChildControls();
                _dropDownList.Projects = value;
            }
        }

        public ICollection<ProjectValue> ProjectsSetter
        {
            // Converts the incoming ProjectValue items through ProjectCache before handing them to
            // the list's ProjectValue2 collection.
            set { Projects = ProjectCache.GetValueList(value); }
        }

        public int? ProjectId
        {
            get
            {
                // Controls are created and bound only on the first access. Once the list exists,
                // its current SelectedValue is read without rebinding.
                if (_dropDownList == null)
                {
                    EnsureChildControls();
                    DataBind();
                }
                
                return TypeConvert.ChangeType<int?>(_dropDownList.SelectedValue);
            }
        }

        public UserRoleEnum[] Roles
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
            // Clearing first keeps the icon, label and list from being duplicated if child
            // creation runs again.
            Controls.Clear();

            _dropDownList = new ProjectDrop();
            _dropDownList.StoreResultInPreferences = true;

            ToolTip = ApplicationContext.ResourceProvider.GetToolTip(ResourceType.Util, "ProjectDrop");

            Image image = new Image();
            image.ImageUrl = ApplicationContext.ResourceProvider.GetIcon(ResourceType.Util, "ProjectDrop", ImageResolution.I16x16);
            string label = ApplicationContext.ResourceProvider.GetText(ResourceType.Util, "ProjectDrop");

            // The order of adding sets the render order: icon, then label, then list.
            Controls.Add(image);
            Controls.Add(new LiteralControl(label));
            Controls.Add(_dropDownList);

            // Marking creation as done stops later EnsureChildControls calls from rebuilding the
            // list and losing its state.
            ChildControlsCreated = true;
        }
    }
}
