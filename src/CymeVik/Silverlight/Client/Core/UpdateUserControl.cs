/*
 * Adds an exit protocol that page JavaScript drives. Save or Cancel stores a callback function
 * name, then asks the SaveForExit or CancelForExit hook whether exit can happen now, and if so
 * invokes that callback. A hook that returns false leaves the subclass to call FinalizeBeforeExit
 * later. UpdatesInProgress counts pending work that WaitForUpdates polls.
 */
using System;
using System.Windows.Browser;
using System.Threading;

namespace CymeVik.Silverlight.Client.Core
{
    [ScriptableType]
    public class UpdateUserControl : BaseUserControl
    {
        /// <summary>
        /// Polling limit in one-second steps, so WaitForUpdates gives up after about 30 seconds.
        /// </summary>
        private int TimeOut = 30;

        public int UpdatesInProgress
        {
            get { return _updatesInProgress; }
            set { _updatesInProgress = value; }
        }
        private int _updatesInProgress;
        
        protected string JavaScriptSaveCallback { get; private set; }

        protected virtual Boolean SaveForExit()
        {
            return true;
        }

        protected virtual Boolean CancelForExit()
        {
            return true;
        }

        
        [ScriptableMember]
        public void Cancel(string callback)
        {
            JavaScriptSaveCallback = callback;
            if (CancelForExit())
            {
                FinalizeBeforeExit();
            }
        }

        [ScriptableMember]
        public void Save(string callback)
        {
            JavaScriptSaveCallback = callback;
            if (SaveForExit())
            {
                FinalizeBeforeExit();
            }
        }

        protected void FinalizeBeforeExit()
        {
            // Calls the global JavaScript function whose name the last Save or Cancel stored.
            HtmlPage.Window.Invoke(JavaScriptSaveCallback);
        }

        [ScriptableMember]
        public bool WaitForUpdates()
        {
          for(int i = 0; i < TimeOut; i++)
          {
              if (_updatesInProgress == 0)
                  return true;
              else
                  Thread.Sleep(1000);  
          }

          return false;
        }



    }
}
