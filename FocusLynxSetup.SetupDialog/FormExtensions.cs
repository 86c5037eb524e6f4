using System.Windows.Forms;

namespace FocusLynxSetup.SetupDialog
{
    internal static class FormExtensions
    {
        /// <summary>
        /// True while the mouse pointer is inside the control's client area, whether or not a
        /// button is pressed.
        /// </summary>
        internal static bool IsMouseOverControl(this Control control)
        {
            return control.ClientRectangle.Contains(control.PointToClient(Control.MousePosition));
        }
    }
}
