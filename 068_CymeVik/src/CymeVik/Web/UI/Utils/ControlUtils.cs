/*
 * Helpers over the ASP.NET control tree and Telerik tree nodes: validator checks, check-state
 * syncing between tree nodes and their children, depth-first searches for controls by type or ID,
 * reading ListView data keys and moving children between controls. Each public method that returns
 * a list creates it and hands it to a private recursive helper. That helper walks parent.Controls
 * in order and adds a match before searching inside it, so results come out parent-first in page
 * order. The parent itself is never included.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Web.UI;
using CymeVik.Common.Core.TypeComparers;
using CymeVik.Common.Core.Utils;
using Telerik.Web.UI;
using CymeVik.Common.Core;
using System.Web.UI.WebControls;

namespace CymeVik.Web.UI.Utils
{
    public static class ControlUtils
    {
        /// <summary>
        /// Runs one validator and reports whether it passes; a disabled validator counts as
        /// passing. For any validator other than a required-field one whose target is a TextBox, an
        /// empty box counts as passing. The validator is also switched off, so it stays disabled
        /// for later checks.
        /// </summary>
        public static bool IsValidatorValid(this Control control, BaseValidator validator)
        {
            if (!validator.Enabled)
                return true;

            // FindControl searches within the naming container of control, so the target must be
            // reachable from there. A target that is not found is validated in the normal way.
            var toValidate = control.FindControl(validator.ControlToValidate);
            if (toValidate is TextBox && !(validator is RequiredFieldValidator))
            {
                var box = (TextBox)toValidate;
                if(StringUtils.IsEmpty(box.Text))
                {
                    validator.Enabled = false;
                    return true;
                }
            }

            validator.Validate();
            return validator.IsValid;
            
        }

        /// <summary>
        /// Sets the node's check from its direct children: checked only when every checkable child
        /// is checked, with non-checkable children ignored. E.g. three checkable children with one
        /// unchecked leave the node unchecked. A node without children is left as it is.
        /// </summary>
        public static void CorrectNodeForChildren(this RadTreeNode node)
        {
            if (node.Nodes.Count == 0)
                return;

            var allChildrenChecked = true;
            foreach(RadTreeNode child in node.Nodes)
                if(!child.Checked && child.Checkable)
                    allChildrenChecked = false;

            node.Checked = allChildrenChecked;
        }

        public static void CorrectChildrenForNode(this RadTreeNode node)
        {
            // Pushes the node's state down, the opposite direction to CorrectNodeForChildren.
            if (node.Checked)
                node.CheckChildNodes();
            else
                node.UncheckChildNodes();
        }

        public static IList<T> FindAllControls<T>(Control parent) where T : Control
        {
            var controls = new List<T>();
            FindAllControls(parent, controls);
            return controls;
        }

        public static IList<T> FindAllControls<T>(Control parent, bool searchChildrenAfterFind) where T : Control
        {
            var controls = new List<T>();
            FindAllControls(parent, controls, searchChildrenAfterFind);
            return controls;
        }

        public static IList FindAllControls(Control parent, IList<Type> types)
        {
            IList controls = new ArrayList();
            FindAllControls(parent, controls, types);
            return controls;
        }

        public static IList<T> FindAllIControls<T>(Control parent) where T : Control
        {
            var controls = new List<T>();
            FindAllIControls(parent, controls);
            return controls;
        }

        /// <summary>
        /// Returns the list of all child controls of the given control that are 
        /// assignable to type <typeparamref name="T"/>.
        /// </summary>
        /// <typeparam name="T">The type of control to search for.</typeparam>
        /// <param name="parent">The parent control.</param>
        /// <returns>The child controls that implement type <typeparamref name="T"/>.</returns>
        public static IList<T> FindAllChildren<T>(this Control parent)
        {
            var matchingChildControls = new List<T>();
            FindAllIChildren(parent, matchingChildControls);
            return matchingChildControls;
        }

        /// <summary>
        /// Returns the first control with the given ID in depth-first order, checking a control
        /// before its descendants and ignoring naming-container boundaries. Returns null when none
        /// matches. The match is cast to T, which throws InvalidCastException when it is of another
        /// type.
        /// </summary>
        public static T FindControlRecursive<T>(Control parent, string childControlId) where T : Control
        {
            for (var i=0; i<parent.Controls.Count; i++)
            {
                var control = parent.Controls[i];
                if (control.ID == childControlId)
                    return (T)control;

                if (control.Controls.Count > 0)
                {
                    var child = FindControlRecursive<T>(control, childControlId);
                    if (child != null)
                        return child;
                }
            }

            return null;
        }

        public static T FindIControlRecursive<T>(Control parent, string childControlId) where T : Control
        {
            for (var i = 0; i < parent.Controls.Count; i++)
            {
                var control = parent.Controls[i];
                if (control.ID == childControlId)
                    return (T)control;

                if (control.Controls.Count > 0)
                {
                    var child = FindIControlRecursive<T>(control, childControlId);
                    if (child != null)
                        return child;
                }
            }

            return null;
        }

        /// <summary>
        /// Reads one key column of a ListView row: the row's DisplayIndex selects the DataKey, and
        /// keyNumber selects the value within it. The value passes through its string form before
        /// TypeConvert.ChangeType, e.g. an int key 42 becomes "42" and then the requested type,
        /// while a null value is passed on as null. item must be a ListViewDataItem or the cast
        /// throws.
        /// </summary>
        public static TType GetDataKey<TType>(this ListView listView, ListViewItem item, 
                                                                      int keyNumber)
        {
            var key = listView.DataKeys[((ListViewDataItem)item).DisplayIndex];
            var keyVal = key.Values[keyNumber];
            var newKeyVal = keyVal == null ? null : keyVal.ToString();
            return (TType) TypeConvert.ChangeType(newKeyVal, typeof (TType));
        }

        public static void MoveChildrenTo(Control fromControl, Control toControl)
        {
            // The children are copied out first because the collection changes while they are
            // moved. They are added to toControl in their original order, after any children it
            // already has.
            IList<Control> children = new List<Control>();
            foreach (Control child in fromControl.Controls)
                children.Add(child);

            while (fromControl.Controls.Count > 0)
                fromControl.Controls.RemoveAt(0);

            foreach (var child in children)
                toControl.Controls.Add(child);
        }

        #region Helper Methods
        private static void FindAllControls<T>(Control parent, IList<T> controls) where T : Control
        {
            for (var i = 0; i < parent.Controls.Count; i++)
            {
                var control = parent.Controls[i];
                if (typeof(T).IsInstanceOfType(control))
                    controls.Add((T)control);

                if (control.Controls.Count > 0)
                    FindAllControls(control, controls);
            }
        }

        /// <summary>
        /// When searchChildrenAfterFind is false, the first match ends the scan of this level, so
        /// neither the match's children nor its later siblings are searched.
        /// </summary>
        private static void FindAllControls<T>(Control parent, IList<T> controls, 
                                              bool searchChildrenAfterFind) where T : Control
        {
            for (var i = 0; i < parent.Controls.Count; i++)
            {
                var control = parent.Controls[i];
                if (typeof (T).IsInstanceOfType(control))
                {
                    controls.Add((T) control);
                    if(!searchChildrenAfterFind)
                        return;
                }

                if (control.Controls.Count > 0)
                    FindAllControls(control, controls);
            }
        }

        private static void FindAllControls(Control parent, IList controls, IList<Type> types)
        {
            for (var i = 0; i < parent.Controls.Count; i++)
            {
                var control = parent.Controls[i];
                for (var j = 0; j < types.Count; j++)
                {
                    var type = types[j];
                    if (type.IsInstanceOfType(control))
                    {
                        controls.Add(control);
                        // Stops at the first matching type, so a control that matches several
                        // types is added only once.
                        break;
                    }
                }

                if (control.Controls.Count > 0)
                    FindAllControls(control, controls, types);
            }
        }

        private static void FindAllIControls<T>(Control parent, IList<T> controls) where T : Control
        {
            for (var i = 0; i < parent.Controls.Count; i++)
            {
                var control = parent.Controls[i];
                if (control is T)
                    controls.Add((T) control);

                if(control.Controls.Count > 0)
                    FindAllIControls(control, controls);
            }

        }

        private static void FindAllIChildren<T>(Control parent, IList<T> controls)
        {
            foreach (var child in parent.Controls)
            {
                if (child is T)
                    controls.Add((T) child);

                // Items arrive as object here, so the check for Control is needed before
                // descending.
                if (child is Control && ((Control) child).Controls.Count > 0)
                    FindAllIChildren((Control) child, controls);
            }
        }
        #endregion
    }
}
