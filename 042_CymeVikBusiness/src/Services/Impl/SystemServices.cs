/*
 * Implements ISystemServices. The directory and permission methods create an ImpersonationHelper
 * from the login context's user name and password. Each acts only when Impersonate returns null,
 * and calls Unimpersonate in finally, so it always returns to the original identity. Paths and
 * state come from the static ApplicationContext: CymeVikDbSettings supplies the log and temp
 * directories, and ConfigurationStatus reports whether they are writable. After a change,
 * ConfigurationStatus.Refresh updates that report. GetSystemSettings and TestSettings need no
 * impersonation.
 */
using System.Security.AccessControl;
using System.Security.Principal;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Db;
using CymeVik.Common.Core.Utils;
using SystemWrapper = System.IO;

namespace CymeVik.Business.Services.Impl {
	public class SystemServices : ISystemServices {

		public void CreateLogDirectory(LoginContext context) {
			var impersonation = new ImpersonationHelper(context.Username, context.Password);
			try {
				var errors = impersonation.Impersonate();
				// A non-null result means impersonation failed. In that case the method does
				// nothing and does not report those errors.
				if (errors == null) {

					var settings = ApplicationContext.CymeVikDbSettings;

					string logDir = settings.LogDirectory;

					// Directory.CreateDirectory succeeds without change when the directory already
					// exists.
					SystemWrapper.Directory.CreateDirectory(logDir);

					// Impersonation ends before Refresh, so the status check runs under the
					// original identity. The finally block then calls Unimpersonate once more.
					impersonation.Unimpersonate();

					ApplicationContext.ConfigurationStatus.Refresh();
				}
			}
			finally {
				impersonation.Unimpersonate();
			}
		}

		public ICymeVikSettings GetSystemSettings() {
			return ApplicationContext.CymeVikSettings;
		}

		public void GrantFilePermissions(WindowsIdentity identity, LoginContext context) {
			var impersonation = new ImpersonationHelper(context.Username, context.Password);
			try {
				var errors = impersonation.Impersonate();
				if (errors == null) {
					// FullControl is granted only on a directory that ConfigurationStatus reports
					// as not writable; a directory already writable is left untouched.
					if (!ApplicationContext.ConfigurationStatus.LogDirectoryWritable) {
						FileUtils.GrantFileSecurity(identity, ApplicationContext.CymeVikDbSettings.LogDirectory, FileSystemRights.FullControl, AccessControlType.Allow);
					}
					if (!ApplicationContext.ConfigurationStatus.TempDirectoryWritable) {
						FileUtils.GrantFileSecurity(identity, ApplicationContext.CymeVikDbSettings.PhysicalTempDirectory, FileSystemRights.FullControl, AccessControlType.Allow);
					}
				}
			}
			finally {
				impersonation.Unimpersonate();
			}
		}

		public string TestSettings(string server, string domain, string username, string password, int port, string emailAddress) {
			return SmtpConfig.TestSettings(server, domain, username, password, port, emailAddress);
		}

		public void SetupLogDirectory(WindowsIdentity identity, LoginContext context, string directory) {
			var impersonation = new ImpersonationHelper(context.Username, context.Password);
			try {
				var errors = impersonation.Impersonate();
				if (errors == null) {

					// The directory argument is the one created here. The grants below apply to
					// the configured LogDirectory and PhysicalTempDirectory, not to this argument.
					if (!SystemWrapper.Directory.Exists(directory)) {
						SystemWrapper.Directory.CreateDirectory(directory);
					}

					if (!ApplicationContext.ConfigurationStatus.LogDirectoryWritable) {
						FileUtils.GrantFileSecurity(identity, ApplicationContext.CymeVikDbSettings.LogDirectory, FileSystemRights.FullControl, AccessControlType.Allow);
					}
					if (!ApplicationContext.ConfigurationStatus.TempDirectoryWritable) {
						FileUtils.GrantFileSecurity(identity, ApplicationContext.CymeVikDbSettings.PhysicalTempDirectory, FileSystemRights.FullControl, AccessControlType.Allow);
					}

					// Unlike CreateLogDirectory, Refresh here runs while still impersonating.
					ApplicationContext.ConfigurationStatus.Refresh();
				}
			}
			finally {
				impersonation.Unimpersonate();
			}
		}
	}
}
