using System;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Applications;

namespace CymeVik.Business.Config { 
	/// <summary>
	/// Defines an object that provides user-interface configuration for the application.
	/// </summary>
	public static class ApplicationUIContext {

		/// <summary>
		/// Stays null until RegisterHelpUrlMap runs, so readers must not use it earlier in startup.
		/// </summary>
		public static HelpUrlMap HelpUrlMap { get; private set; }

		/// <summary>
		/// Fixed once, when the class is first used, in local server time.
		/// </summary>
		public static readonly DateTime ApplicationStartTime = DateTime.Now;

		/// <summary>
		/// Registers the help URL map for the application context.
		/// </summary>
		/// <param name="map">A <see cref="HelpUrlMap"/> object containing the application's help content mapping data.</param>
		public static void RegisterHelpUrlMap( HelpUrlMap map ) {
			// map.BaseUrl is read for the log before the assignment, so a null map throws here and
			// leaves the previous map registered.
			Loggers.Application.Info("Registering Help URL Map.  URL is: {0}", map.BaseUrl);

			HelpUrlMap = map;
		}

	}
}
