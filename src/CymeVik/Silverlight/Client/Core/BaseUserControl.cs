/*
 * Base class for Silverlight user controls. It is marked scriptable so page JavaScript can call
 * its scriptable members, such as showing a message box. Subclasses get reflection helpers that
 * read, compare and write a public property by name, and static helpers that report a failed
 * asynchronous call in a message box.
 */
using System.ComponentModel;
using System.Reflection;
using System.Windows;
using System.Windows.Browser;
using System.Windows.Controls;

namespace CymeVik.Silverlight.Client.Core
{
    [ScriptableType]
    public class BaseUserControl : UserControl
    {
        [ScriptableMember]
        public void EchoMessageBox(string message)
        {
            MessageBox.Show(message);
        }

        /// <summary>
        /// The name must match a public property on the runtime type of parent.
        /// </summary>
        protected object GetProperty(object parent, string propertyName)
        {
            var type = parent.GetType();
            var property = type.GetProperty(propertyName);
            return property.GetValue(parent, null);
        }

        /// <summary>
        /// Returns true after showing the message and stack trace, so callers return early; false
        /// means the result can be used.
        /// </summary>
        public static bool HandleError(AsyncCompletedEventArgs e)
        {
            if (e.Error == null)
            {
                return false;
            }

            var errorMessage = string.Format("{0}\r\n\r\n{1}", e.Error.Message, e.Error.StackTrace);
            BaseUserControl.ShowError(errorMessage);

            return true;
        }

        public static void ShowError(string errorMessage)
        {
            MessageBox.Show(errorMessage, "Error", MessageBoxButton.OK);
            
        }

        /// <summary>
        /// Compares the ToString text of both values, so an int 5 and the string "5" count as
        /// unchanged.
        /// </summary>
        protected bool IsChanged(object parent, string propertyName, object value)
        {
            var type = parent.GetType();
            var property = type.GetProperty(propertyName);
            var result = property.GetValue(parent, null);
            return  result.ToString() != value.ToString();
        }

        protected void SetProperty(object parent, string propertyName, object value)
        {
            var type = parent.GetType();
            var property = type.GetProperty(propertyName);   
            property.SetValue(parent, value, null);            
        }
    }
}
