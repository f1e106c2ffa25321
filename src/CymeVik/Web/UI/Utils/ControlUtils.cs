/*
 * Helpers for ASP.NET Web Forms and Telerik controls. They run a single validator, keep a
 * RadTreeNode's check state in line with its children, find controls by type or ID through
 * depth-first walks of the control tree, read ListView data keys from a row or an event sender,
 * and move child controls between parents. The public finders create a result list and fill it
 * through private recursive overloads. These walk each Controls collection by index, so matches
 * come out in tree order, each parent ahead of its descendants.
 */
using System;
using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.WebControls;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Utils;
using Telerik.Web.UI;

namespace CymeVik.Web.UI.Utils
{
    public static class ControlUtils
    {
        #region Extension Methods

        /// <summary>
        /// Returns true for a disabled validator. The control to check is found through FindControl
        /// on the given control, using the validator's ControlToValidate ID.
        /// </summary>
        public static bool IsValidatorValid(this Control control, BaseValidator validator)
        {
            if (!validator.Enabled)
            {
                return true;
            }

            var ctl = control.FindControl(validator.ControlToValidate);

            // The validator stays disabled after this, so later calls for it return true at the
            // first check until something turns it back on.
            if ((ctl is TextBox) && !(validator is RequiredFieldValidator) && ((TextBox)ctl).Text.IsEmpty())
            {
                // Disable all validation except RequiredFieldValidator when textbox is empty
                validator.Enabled = false;
                return true;
            }

            validator.Validate();

            if (!validator.IsValid)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Checks the node only when every checkable child is checked; children that can't be
        /// checked are ignored. For example, one checked child plus one unchecked, non-checkable
        /// child leaves the node checked. A node with no children is left as it is.
        /// </summary>
        public static void CorrectNodeForChildren(this RadTreeNode node)
        {
            if (node.Nodes.Count == 0)
            {
                return;
            }

            var check = true;

            foreach (RadTreeNode childNode in node.Nodes)
            {
                if (!childNode.Checked && childNode.Checkable)
                {
                    check = false;
                }
            }

            node.Checked = check;
        }

        /// <summary>
        /// Pushes the node's own state down to its child nodes, the reverse direction of
        /// CorrectNodeForChildren.
        /// </summary>
        public static void CorrectChildrenForNode(this RadTreeNode node)
        {
            if (node.Checked)
            {
                node.CheckChildNodes();
            }
            else
            {
                node.UncheckChildNodes();
            }
        }

        #endregion Extension Methods

        #region Public Static Methods

        public static IList<T> FindAllControls<T>(this Control parent) where T : Control
        {
            IList<T> controls = new List<T>();
            FindAllControls(parent, controls);
            return controls;
        }

        /// <summary>
        /// With searchChildrenAfterFind false, the scan of each child list stops at its first
        /// match.
        /// </summary>
        public static IList<T> FindAllControls<T>(Control parent, bool searchChildrenAfterFind) where T : Control
        {
            IList<T> controls = new List<T>();
            FindAllControls(parent, controls, searchChildrenAfterFind);
            return controls;
        }

        /// <summary>
        /// A control that matches more than one of the given types is added once, because the type
        /// loop breaks at the first match.
        /// </summary>
        public static System.Collections.IList FindAllControls(Control parent, IList<Type> types)
        {
            var controls = new System.Collections.ArrayList();
            FindAllControls(parent, controls, types);
            return controls;
        }

        public static IList<T> FindAllIControls<T>(Control parent) where T : Control
        {
            IList<T> controls = new List<T>();
            FindAllIControls(parent, controls);
            return controls;
        }

        public static IList<T> FindAllChildren<T>(this Control parent)
        {
            IList<T> controls = new List<T>();
            FindAllIChildren(parent, controls);
            return controls;
        }

        /// <summary>
        /// Depth-first search that returns the first control with the ID, or null if there is none.
        /// The cast throws if the control found with that ID is not a T.
        /// </summary>
        public static T FindControlRecursive<T>(Control parent, string childControlId) where T : Control
        {
            for (var x = 0; x < parent.Controls.Count; x++)
            {
                var control = parent.Controls[x];
                if (control.ID == childControlId)
                {
                    return (T)control;
                }

                if (control.Controls.Count > 0)
                {
                    var found = FindControlRecursive<T>(control, childControlId);
                    if (found != null)
                    {
                        return found;
                    }
                }
            }

            return null;
        }

        public static T FindIControlRecursive<T>(Control parent, string childControlId) where T : Control
        {
            for (var x = 0; x < parent.Controls.Count; x++)
            {
                var control = parent.Controls[x];
                if (control.ID == childControlId)
                {
                    return (T)control;
                }

                if (control.Controls.Count > 0)
                {
                    var found = FindIControlRecursive<T>(control, childControlId);
                    if (found != null)
                    {
                        return found;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Extension methods
        /// </summary>
        public static TType GetDataKey<TType>(this ListView listView, ListViewItem item, int keyNumber)
        {
            // DisplayIndex picks the row's entry in DataKeys, and keyNumber the key within it. The
            // value passes through its string form to TypeConvert.ChangeType, and a null key value
            // is passed on as null.
            var value = listView.DataKeys[((ListViewDataItem)item).DisplayIndex].Values[keyNumber];
            return (TType)TypeConvert.ChangeType(value == null ? null : value.ToString(), typeof(TType));
        }

        /// <summary>
        /// The data key of the row that is, or holds, the given control (an event sender such as a
        /// button in the row); the first key unless another is named.
        /// </summary>
        public static TType GetDataKey<TType>(this ListView listView, object control, int keyNumber = 0)
        {
            var item = (Control)control;
            // Climbs naming containers from the sender up to its row, so the control must sit
            // inside a ListViewDataItem.
            while (!(item is ListViewDataItem))
            {
                item = item.NamingContainer;
            }
            return listView.GetDataKey<TType>((ListViewItem)item, keyNumber);
        }

        /// <summary>
        /// This will move all of the children of the fromControl to the toControl.  If this is done
        /// and a placeholder was hooked up to the from control it would be lost.
        /// </summary>
        public static void MoveChildrenTo(Control fromControl, Control toControl)
        {
            // Snapshotting the children first means the collection is not changed while it is
            // being enumerated. The children are then added to toControl in their original order.
            IList<Control> controls = new List<Control>();
            foreach (Control control in fromControl.Controls)
            {
                controls.Add(control);
            }
            while (fromControl.Controls.Count > 0)
            {
                fromControl.Controls.RemoveAt(0);
            }
            foreach (var control in controls)
            {
                toControl.Controls.Add(control);
            }
        }

        /// <summary>
        /// Matched controls are still searched, so nested matches are collected too.
        /// </summary>
        private static void FindAllControls<T>(Control parent, IList<T> controls) where T : Control
        {
            for (var x = 0; x < parent.Controls.Count; x++)
            {
                var control = parent.Controls[x];
                if (typeof(T).IsInstanceOfType(control))
                {
                    controls.Add((T)control);
                }

                if (control.Controls.Count > 0)
                {
                    FindAllControls(control, controls);
                }
            }
        }

        private static void FindAllControls<T>(Control parent, IList<T> controls, bool searchChildrenAfterFind) where T : Control
        {
            for (var x = 0; x < parent.Controls.Count; x++)
            {
                var control = parent.Controls[x];
                if (typeof(T).IsInstanceOfType(control))
                {
                    controls.Add((T)control);
                    // The break skips the found control's own children and the rest of its
                    // siblings.
                    if (!searchChildrenAfterFind)
                    {
                        break;
                    }
                }

                if (control.Controls.Count > 0)
                {
                    // Deeper levels recurse through the two-argument overload, so the
                    // stop-after-find rule applies only to the top-level children.
                    FindAllControls(control, controls);
                }
            }
        }

        private static void FindAllControls(Control parent, System.Collections.IList controls, IList<Type> types)
        {
            for (var x = 0; x < parent.Controls.Count; x++)
            {
                var control = parent.Controls[x];
                for (var y = 0; y < types.Count; y++)
                {
                    if (types[y].IsInstanceOfType(control))
                    {
                        controls.Add(control);
                        break;
                    }
                }
                if (control.Controls.Count > 0)
                {
                    FindAllControls(control, controls, types);
                }
            }
        }

        private static void FindAllIControls<T>(Control parent, IList<T> controls) where T : Control
        {
            for (var x = 0; x < parent.Controls.Count; x++)
            {
                var control = parent.Controls[x];
                if (control is T)
                {
                    controls.Add((T)control);
                }

                if (control.Controls.Count > 0)
                {
                    FindAllIControls(control, controls);
                }
            }
        }

        /// <summary>
        /// T has no Control constraint here, so it may be any type, including an interface. Each
        /// entry is tested with is T, and only entries that are Controls are descended into.
        /// </summary>
        private static void FindAllIChildren<T>(Control parent, IList<T> controls)
        {
            foreach (var control in parent.Controls)
            {
                if (control is T)
                {
                    controls.Add((T)control);
                }

                if ((control is Control) && ((Control)control).Controls.Count > 0)
                {
                    FindAllIChildren((Control)control, controls);
                }
            }
        }

        #endregion Public Static Methods
    }
}
