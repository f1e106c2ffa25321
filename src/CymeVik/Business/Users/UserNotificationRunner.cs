using System;
using System.Collections.Generic;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Configuration;
using CymeVik.CymeVikAdministratriveServices; 
using CymeVik.Business.Users;

namespace CymeVik.Business.Users
{
	public class UserNotificationRunner
	{
        private Logger _logger;

        // Collection of administrative services for which
        // RunUserNotifications() will be called.
        // Not every site will have administrative services, so the collection
        // starts empty, and One WebService object is added for each service
        // that is configured.
        private IList<AdministrationServices> _administrativeServicesList = new List<AdministrationServices>();

        public IList<AdministrationServices> AdministrativeServicesList
        {
            get { return _administrativeServicesList; }
        }


        public UserNotificationRunner(string configFile, Logger logger)
        {
            _logger = logger;

            PopulateWebServices(configFile);
        }

		public string GetUrl(int index) 
        {
			return this.AdministrativeServicesList[index].Url;
		}

        /// <summary>
        /// During initialization of this class, create one
        /// AdministrationServices object for 
        /// each administrative service that is configured.
        /// </summary>
        private void PopulateWebServices(string configFile)
        {
            // Service URLs are read as AdministrativeServicesUrl1, 2, 3 and so on; the first
            // missing key ends the list.
            int i = 1;

            _administrativeServicesList.Clear();

            ConfigurationSettingsExt settings = new ConfigurationSettingsExtImpl(configFile);
            while (true)
            {
                string key = "AdministrativeServicesUrl" + i;
                // An exception while reading one key is logged and the loop moves on to the next
                // index; only a null URL stops the loop.
                try
                {
                    string url = settings.GetApplicationSettingString(key);
                    if (url == null)
                    {
                        break;
                    }
                    AdministrationServices service = new AdministrationServices();
                    service.Url = url;
                    _administrativeServicesList.Add(service);
                }
                catch(Exception ex)
                {
                    _logger.Log(ex);
                    Console.Write(ex);
                }

                i++;
            }
        }

        /// <summary>
        /// Call RunUserNotifications() in each of the administrative services that was
        /// configured during PopulateWebServices().
        /// </summary>
        private void RunUserNotifications()
        {
            // Each service is called on its own: a failure is logged and the remaining services
            // still run.
            foreach (AdministrationServices service in _administrativeServicesList)
            {
                try
                {
                    // This literal is the authorization key sent to every service.
                    service.RunUserNotifications("YOUR_WEB_SERVICES_AUTHORIZATION_KEY");
                    string message = "RunUserNotifications ran for: " + service.Url;
                    _logger.Log(message);
                    Console.WriteLine(message);
                }
                catch (Exception ex)
                {
                    _logger.Log(ex);
                    Console.Write(ex);
                }
            }
        }

        /// <summary>
        /// This is the public method that runs all the
        /// user notifications.
        /// </summary>
        public void Run()
        {
            RunUserNotifications();
        }
	}
}
