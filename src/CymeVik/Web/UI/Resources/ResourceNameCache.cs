/*
 * Keeps, per ResourceType, a read-only list of every resource name in that type's resx file, taken
 * from the /root/data name attributes on first request. Readers check the cache under a read lock.
 * On a miss that lock is released, and the list is built under the write lock, which rechecks the
 * cache first. Lock timeouts and exceptions are logged and yield null with nothing cached, so a
 * later call tries again.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Web;
using System.Xml;
using NLog;
using CymeVik.Common.Core.Applications;

namespace CymeVik.Web.UI.Resources
{
	public static class ResourceNameCache
	{
		private const int LockWaitSeconds = 120;
		private const int MillisecondsInOneSecond = 1000;

		private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
		private static readonly IDictionary<ResourceType, IList<string>> _cache = new Dictionary<ResourceType, IList<string>>();
		private static readonly ReaderWriterLockSlim CacheLock = new ReaderWriterLockSlim();

		public static IList<string> GetEntityListResourceNames(string enumName) {
			// Matches a bare prefix without a period, so "Status" also matches names such as
			// "StatusCode.1".
			return GetResourceNameList(ResourceType.EntityList).Where(v => v.StartsWith(enumName)).ToList();
		}

		public static IList<string> GetResourceNameList(ResourceType type) {
			var list = GetResourceNameListFromCache(type);
			if (list == null) {
				list = AddResourceNameListToCache(type);
			}
			return list;
		}

		private static IList<string> AddResourceNameListToCache(ResourceType type) {
			// Reached only after GetResourceNameListFromCache has released its read lock.
			// ReaderWriterLockSlim with its default no-recursion policy throws if a thread holding
			// a read lock asks for the write lock.
			if (!CacheLock.TryEnterWriteLock(LockWaitSeconds * MillisecondsInOneSecond)) {
				LogTimeoutGettingLock(MethodBase.GetCurrentMethod().Name);
				return null;
			}
			try {
				IList<string> list;
				// Another thread may have filled this entry between the read check and this write
				// lock, so the cache is checked again before loading.
				if (!_cache.TryGetValue(type, out list)) {
					list = GetResourceNames(type);
					// The read-only copy keeps callers from changing the shared cached list.
					list = new List<string>(list).AsReadOnly();
					_cache.Add(type, list);
				}
				return list;
			} catch (Exception exception) {
				LogException(exception);
			} finally {
				CacheLock.ExitWriteLock();
			}
			return null;
		}
		
		private static IList<string> GetResourceNames(ResourceType type) {
			var nodeList = GetXmlDocument(type).SelectNodes("/root/data");
			IList<string> list = new List<string>();
			foreach(XmlElement element in nodeList) {
				list.Add(element.GetAttribute("name"));
			}
			return list;
		}

		private static IList<string> GetResourceNameListFromCache(ResourceType type) {
			if (!CacheLock.TryEnterReadLock(LockWaitSeconds * MillisecondsInOneSecond)) {
				LogTimeoutGettingLock(MethodBase.GetCurrentMethod().Name);
				return null;
			}
			try {
				IList<string> list;
				if (_cache.TryGetValue(type, out list)) {
					return list;
				}
			} catch (Exception exception) {
				LogException(exception);
			} finally {
				CacheLock.ExitReadLock();
			}
			return null;
		}
		
		private static XmlDocument GetXmlDocument(ResourceType type) {
			var xmlDocument = new XmlDocument();
			var appDomainAppPath = HttpRuntime.AppDomainAppPath;
			var resourceClass = ResourceUtils.GetResourceClass(type);
			var filePath = Path.Combine(appDomainAppPath, "App_Data/" + resourceClass + ".resx");
			// App_Data takes precedence. If neither file exists, Load throws, and
			// AddResourceNameListToCache logs that before returning null.
			if (!File.Exists(filePath)) {
				filePath = Path.Combine(appDomainAppPath, "App_GlobalResources/" + resourceClass + ".resx");
			}
			xmlDocument.Load(filePath);
			return xmlDocument;
		}
		
		private static void LogException(Exception exception) {
			Logger.FatalException("", exception);
		}
		
		private static void LogTimeoutGettingLock(string location) {
			LogException(new Exception("ResourceNameCache: Timeout getting lock: " + location));
		}
	}
}
