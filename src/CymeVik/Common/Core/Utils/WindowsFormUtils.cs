/*
 * Centers a control over its parent by aligning their midpoints; a null parent leaves the control
 * where it is.
 */
using System.Windows.Forms;

namespace CymeVik.Common.Core.Utils
{
    public class WindowsFormUtils
    {
        public static void CenterInParent(Control control, Control parent)
        {
            if (parent == null) return;
            control.Top = parent.Top + (parent.Height/2 - control.Height/2);
            control.Left = parent.Left + (parent.Width/2 - control.Width/2);
        }
    }
}
