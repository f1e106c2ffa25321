/*
 * Holds portal settings read from an import or passed in as overrides. Each field is nullable so
 * that "not given" can be told apart from false or empty. ApplyValues copies only the given values
 * onto a Portal and leaves every other field of that portal as it was.
 */
using CymeVik.Business.ImportExport.Common;
using CymeVik.Business.Portals;

namespace CymeVik.Business.ImportExport.Portals {
	public class PortalImportValue {
	
		public bool? AllowAnonymousDataEntry { get; set; }

		public bool? AllowRegistration { get; set; }

		public string Code { get; set; }

		public bool? IsDefault { get; set; }

		public string Description { get; set; }

		public string Fqdn { get; set; }

		public string Name { get; set; }

		public int? PortalId { get; set; }

		public PortalUrlType? PreferredUrlType { get; set; }

		/// <summary>
		/// Not nullable, unlike the other fields, so it always has a value, 0 if never set.
		/// </summary>
		public int ProjectId { get; set; }

		public bool? SendEncounterDueNotifications { get; set; }

		public int? SiteId { get; set; }

		public PortalUserType? UserType { get; set; }

		/// <summary>
		/// Null strings are skipped, but empty strings are copied, so "" clears a field. PortalId
		/// and ProjectId are never applied. Example: with only Name = "X" set, only portal.Name
		/// changes.
		/// </summary>
		public void ApplyValues(Portal portal) {
			if (AllowAnonymousDataEntry.HasValue) portal.AllowAnonymousDataEntry = AllowAnonymousDataEntry.Value;
			if (AllowRegistration.HasValue) portal.AllowRegistration = AllowRegistration.Value;
			if (Code != null) portal.Code = Code;
			if (IsDefault.HasValue) portal.IsDefault = IsDefault.Value;
			if (Description != null) portal.Description = Description;
			if (Fqdn != null) portal.Fqdn = Fqdn;
			if (Name != null) portal.Name = Name;
			if (PreferredUrlType.HasValue) portal.PreferredUrlType = PreferredUrlType.Value;
			if (SendEncounterDueNotifications.HasValue) portal.SendEncounterDueNotifications = SendEncounterDueNotifications.Value;
			if (SiteId.HasValue) portal.SiteId = SiteId.Value;
			if (UserType.HasValue) portal.UserType = UserType.Value;
		}
	}
}
