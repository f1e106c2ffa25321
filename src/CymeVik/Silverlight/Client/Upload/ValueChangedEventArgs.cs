/*
 * Event data holding one string. ScriptableType exposes it to browser script through the
 * Silverlight HTML bridge.
 */
using System;
using System.Windows.Browser;

namespace CymeVik.Silverlight.Client.Upload
{
    [ScriptableType]
    public class ValueChangedEventArgs : EventArgs
    {
        public string Value { get; private set; }

        public ValueChangedEventArgs(string value)
        {
            Value = value;
        }
    }
}
