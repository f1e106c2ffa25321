/*
 * Builds SOAP clients for the QuickEdit and file upload web services, each pointed at a URL under
 * the application's own path. GetUrl derives the endpoint from the host source, and GetBinding
 * picks transport security when that URL starts with https, with buffer and message size limits
 * raised to Int32.MaxValue.
 */
using System;
using System.ServiceModel;
using System.Windows;
using CymeVik.Silverlight.Client.FileUploadServiceReference;
using CymeVik.Silverlight.Client.QuickEditServiceReference;

namespace CymeVik.Silverlight.Client.Core
{
	public static class ServiceUtils
	{
		public static QuickEditServiceSoapClient GetClientReference()
		{
			string serviceUrl = GetUrl("QuickEditService", "asmx");
			var service = new QuickEditServiceSoapClient(GetBinding(serviceUrl), new EndpointAddress(serviceUrl));
			return service;
		}

		public static FileUploadServiceSoapClient GetFileUploadServiceReference()
		{
			string serviceUrl = GetUrl("FileUploadService", "asmx");
			var service = new FileUploadServiceSoapClient(GetBinding(serviceUrl), new EndpointAddress(serviceUrl));
			return service;
		}

		private static System.ServiceModel.Channels.Binding GetBinding(string url)
		{
			var bindingMode = BasicHttpSecurityMode.None;
			// The prefix check is case-sensitive, so an address starting with "HTTPS" keeps
			// security mode None.
			if (url.StartsWith("https"))
			{
				bindingMode = BasicHttpSecurityMode.Transport;
			}

			return new BasicHttpBinding(bindingMode)
			       	{
			       		MaxBufferSize = Int32.MaxValue,
			       		MaxReceivedMessageSize = Int32.MaxValue
			       	};
		}

		private static string GetUrl(string service, string serviceType)
		{
			//This grabs the application path from the host source
			string url = UrlUtils.CreateApplicationPathUrl(Application.Current.Host.Source);

			//Then, we add the service to the end
			url += $"WebServices/{service}.{serviceType}";

			return url;
		}
	}
}
