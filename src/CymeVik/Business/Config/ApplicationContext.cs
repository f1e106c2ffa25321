using CymeVik.Common.Core;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Business.Config {
	/// <summary>
	/// Defines an object that provides application context and environment configuration for a CymeVik application.
	/// </summary>
	public static class ApplicationContext {
		
		/// <summary>
		/// These three stay null until their Register method runs; each Register call replaces the
		/// earlier value without any check.
		/// </summary>
		public static IConfigurationStatus ConfigurationStatus { get; private set; }

		public static CymeVikDbSettings CymeVikDbSettings { get; private set; }

		public static CymeVikSettings CymeVikSettings { get; private set; }

		/// <summary>
		/// Registers the configuration state for the application context.
		/// </summary>
		/// <param name="configurationStatus">A <see cref="IConfigurationStatus"/> object containing current configuration state.</param>
		public static void RegisterConfigurationState( IConfigurationStatus configurationStatus ) {
			// Every property of the object is traced to the log on registration.
			Loggers.Application.TraceObjectProperties("Registering Configuration Status:\r\n", configurationStatus);
			ConfigurationStatus = configurationStatus;
		}

		/// <summary>
		/// Registers the CymeVik DB-based settings.
		/// </summary>
		/// <param name="settings">A <see cref="CymeVikDbSettings"/> object containing the DB-based settings.</param>
		public static void RegisterCymeVikDbSettings( CymeVikDbSettings settings ) {
			// Every property of these settings is traced, SMTP configuration included, so log
			// output may hold credentials.
			Loggers.Application.TraceObjectProperties("Registering DB Settings:\r\n", settings);
			CymeVikDbSettings = settings;
		}

		/// <summary>
		/// Registers the CymeVik file-based settings.
		/// </summary>
		/// <param name="settings">A <see cref="CymeVikSettings"/> object containing the file-based settings.</param>
		public static void RegisterCymeVikSettings( CymeVikSettings settings ) {
			// CymeVikDbSettings.ExternalServerUrl reads this instance, so it must be registered
			// before that URL is built.
			Loggers.Application.TraceObjectProperties("Registering CymeVik Settings:\r\n", settings);
			CymeVikSettings = settings;
		}

	}
}
