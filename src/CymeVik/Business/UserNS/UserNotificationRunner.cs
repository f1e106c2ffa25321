/*
 * Builds one administration-service client per configured URL when constructed, then on Run asks
 * each to send user notifications. URLs come from numbered settings read in order until one is
 * missing. Errors are logged and written to the console rather than thrown, so one bad service
 * does not stop the rest.
 */
using System;
using System.Collections.Generic;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Configuration;
using CymeVik.CymeVikAdministratriveServices;

namespace CymeVik.Business.UserNS {
	public sealed class UserNotificationRunner {
		private readonly Logger _logger;

		public IList<AdministrationServices> AdministrativeServicesList {
			get { return _administrativeServicesList; }
		}

		private readonly IList<AdministrationServices> _administrativeServicesList = new List<AdministrationServices>();


		public UserNotificationRunner(string configFile, Logger logger) {
			_logger = logger;
			PopulateWebServices(configFile);
		}

		/// <summary>
		/// The list indexer throws when the index is outside the loaded services.
		/// </summary>
		public string GetUrl(int index) {
			return AdministrativeServicesList[index].Url;
		}

		public void Run() {
			RunUserNotifications();
		}

		private void PopulateWebServices(string configFile) {
			int i = 1;
			// Clearing keeps the list to what this config file supplies.
			_administrativeServicesList.Clear();
			ConfigurationSettingsExt config = new ConfigurationSettingsExtImpl(configFile);

			while(true) {
				// Keys are numbered from 1, e.g. AdministrativeServicesUrl1, then
				// AdministrativeServicesUrl2; a gap ends reading, so later keys are ignored.
				string key = "AdministrativeServicesUrl" + i;
				try {
					string url = config.GetApplicationSettingString(key);
					if (url == null) {
						break;
					}
					var authService = new AdministrationServices();
					authService.Url = url;
					_administrativeServicesList.Add(authService);
				} catch (Exception ex) {
					_logger.Log(ex);
					Console.Write(ex);
				}
				i++;
			}
		}

		private void RunUserNotifications() {
			// Each service has its own try block, so a failure is logged and the loop moves on.
			foreach (AdministrationServices authService in _administrativeServicesList) {
				try {
					authService.RunUserNotifications("AUTHORIZATION_TOKEN_PLACEHOLDER");
					string message = "RunUserNotifications ran for: " + authService.Url;
					_logger.Log(message);
					Console.WriteLine(message);
				} catch (Exception ex) {
					_logger.Log(ex);
					Console.Write(ex);
				}
			}	
		}
	}
}
