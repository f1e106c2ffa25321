/*
 * Describes application settings that raise change notifications and can be saved; unlike the
 * database settings interface it declares no Load, and only the connection string and the security
 * flag are settable.
 */
using System.ComponentModel;

namespace CymeVik.Common.Core.Applications
{
	public interface ICymeVikSettings : INotifyPropertyChanging, INotifyPropertyChanged
	{
		void Save();

		bool AllowCulturePreference { get; }
		bool AllowCustomerToTurnOnRawExports { get; }
		bool AllowLocalhostAutoLogin { get; }
		string AutoLoginPassword { get; }
		string AutoLoginUsername { get; }
		string DatabaseName { get; }
		string DbConnectionString { get; set; }
		string DevelopmentPassword { get; }
		string DevelopmentUser { get; }
		bool EncryptParameters { get; }
		bool IsSecurityOn { get; set; }
		int RenewSessionIntervalMinutes { get; }
		string SettingsFilePath { get; }
	}
}
