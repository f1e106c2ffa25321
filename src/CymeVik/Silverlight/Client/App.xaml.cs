using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Browser;

namespace CymeVik.Silverlight.Client
{
	public partial class App
	{
		public IDictionary<string, string> InitParams { get { return _initParams; } }

		private IDictionary<string, string> _initParams;

		public App()
		{
			this.Startup += Application_Startup;
			this.Exit += Application_Exit;
			this.UnhandledException += Application_UnhandledException;

			InitializeComponent();
		}


		private void ReportErrorToDOM(ApplicationUnhandledExceptionEventArgs e)
		{
			try
			{
				string errorMsg = e.ExceptionObject.Message + e.ExceptionObject.StackTrace;
				// Escapes backslashes, quotes and line breaks so the message can sit inside a
				// script string literal without breaking the Eval.
				errorMsg = errorMsg.Replace(@"\", @"\\").Replace('"', '\'').Replace("\r\n", @"\n").Replace("\r", @"\n").Replace("\n", @"\n");

				// Any failure while reporting is swallowed, so the report itself cannot raise
				// another unhandled error.
				HtmlPage.Window.Eval("throw new Error(\"Unhandled Error in Silverlight Application " + errorMsg + "\");");
			}
			catch (Exception)
			{
			}
		}

		private void Application_Exit(object sender, EventArgs e)
		{

		}

		private void Application_Startup(object sender, StartupEventArgs e)
		{
			_initParams = e.InitParams;
			// The "Page" value must equal a type's full name in this assembly; the type needs a
			// public parameterless constructor and must be a UIElement.
			if (_initParams.ContainsKey("Page"))
			{
				String defaultValue = _initParams["Page"];
				Type[] allExportedTypes = System.Reflection.Assembly.GetExecutingAssembly().GetTypes();
				foreach (Type type in allExportedTypes)
				{
					if (type.FullName == defaultValue)
					{
						RootVisual = (UIElement)Activator.CreateInstance(type);
            // Only the chosen page is exposed to script as "RootVisual"; DefaultPage is not.
            HtmlPage.RegisterScriptableObject("RootVisual",RootVisual);
						return;
					}
				}
			}
			
			RootVisual = new DefaultPage();
		}

		private void Application_UnhandledException(object sender, ApplicationUnhandledExceptionEventArgs e)
		{
			// If the app is running outside of the debugger then report the exception using
			// the browser's exception mechanism. On IE this will display it a yellow alert 
			// icon in the status bar and Firefox will display a script error.
			if (!System.Diagnostics.Debugger.IsAttached)
			{
				// NOTE: This will allow the application to continue running after an exception has been thrown
				// but not handled. 
				// For production applications this error handling should be replaced with something that will 
				// report the error to the website and stop the application.
				e.Handled = true;
				// Deferred through the dispatcher so the report runs after this handler has
				// returned.
				Deployment.Current.Dispatcher.BeginInvoke(delegate
				{
					ReportErrorToDOM(e);
				});
			}
		}
	}
}
