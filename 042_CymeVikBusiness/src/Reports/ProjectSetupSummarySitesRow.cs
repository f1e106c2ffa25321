/*
 * Represents one mapped row with site id, customer id, site name, description and address,
 * deriving from PersistenceBase so the base class tracks changes and modification state. Each
 * setter first passes string input through StringUtils.TrimAndNullOutEmptyString, then raises
 * OnPropertyChanging, stores the field and raises OnPropertyChanged, but only when the new value
 * differs from the stored one. ClassMetadata exposes one shared set of PropertyMetadata
 * descriptors whose flags and lengths match the Column attributes. Reset clears IsModified, and
 * Clone returns a shallow copy.
 */
using System;

using System.Diagnostics;
using System.Data.Linq.Mapping;

using CymeVik.Common.Core.Utils;
using CymeVik.Common.Core.Controls;
using CymeVik.Business.Core;
using CymeVik.Common.Core.Collections;
using CymeVik.Common.Core.Exceptions;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.StateManagement;
using CymeVik.Common.Core.Queries;
using CymeVik.Business.Queries;
using CymeVik.Business.StaticMethods;
#pragma warning disable 1591

namespace CymeVik.Business.Reports {
	public class ProjectSetupSummarySitesRow : PersistenceBase {

		#region Private Fields

		private int _siteId;
		private int _customerId;
		private string _siteName;
		private string _description;
		private string _address;
		/// <summary>
		/// Evaluated once per type and returned by GetEntityType, so no typeof lookup runs on each
		/// call.
		/// </summary>
		private static readonly Type _type = typeof(ProjectSetupSummarySitesRow);
		#endregion

		// Internal container for the metadata that describes this ProjectSetupSummarySitesRow so it is accesable to 
		// other classes.
		public class ClassMetadata {
	
			/// <summary>
			/// A private constructor leaves the static Instance as the only way to reach these
			/// descriptors.
			/// </summary>
			private ClassMetadata() {}

			/// <summary>
			/// The second argument is true exactly where the Column attribute says NOT NULL, and
			/// the third is the column's character length, null for int columns.
			/// </summary>
			public PropertyMetadata SiteId = new PropertyMetadata("SiteId", true, null, typeof(int));
			public PropertyMetadata CustomerId = new PropertyMetadata("CustomerId", true, null, typeof(int));
			public PropertyMetadata SiteName = new PropertyMetadata("SiteName", true, 80, typeof(string));
			public PropertyMetadata Description = new PropertyMetadata("Description", false, 500, typeof(string));
			public PropertyMetadata Address = new PropertyMetadata("Address", false, 2000, typeof(string));
			// Singleton pattern

			public static ClassMetadata Instance {
				get { return _instance; }
			}

			private static readonly ClassMetadata _instance = new ClassMetadata();
		}

		/// <summary>
		/// Every row returns the same ClassMetadata object, so changing one of its public fields
		/// changes it for all rows.
		/// </summary>
		public ClassMetadata Metadata {
			get { return ClassMetadata.Instance; }
			set { }
		}
		#region Public Properties


		/// <summary>
		/// Storage names the private field, so LINQ to SQL writes _siteId directly when loading
		/// rows and bypasses this setter and its change events.
		/// </summary>
		[Column(Name="SiteId", Storage="_siteId", DbType="int NOT NULL", CanBeNull=false)]
		public int SiteId {
			get { return this._siteId; }
			set {

				// Setting 5 when the field already holds 5 raises neither event and leaves the
				// field untouched.
				if ((this._siteId != value)) {
					OnPropertyChanging("SiteId");
					this._siteId = value;
					OnPropertyChanged("SiteId");
				}
			}
		}

		[Column(Name="CustomerId", Storage="_customerId", DbType="int NOT NULL", CanBeNull=false)]
		public int CustomerId {
			get { return this._customerId; }
			set {

				if ((this._customerId != value)) {
					OnPropertyChanging("CustomerId");
					this._customerId = value;
					OnPropertyChanged("CustomerId");
				}
			}
		}

		[Column(Name="SiteName", Storage="_siteName", DbType="varchar(80) NOT NULL", CanBeNull=false)]
		public string SiteName {
			get { return this._siteName; }
			set {
                // The comparison below uses the normalized value, so the stored string is always
                // the helper's output.
                value = StringUtils.TrimAndNullOutEmptyString(value);
				if ((this._siteName != value)) {
					OnPropertyChanging("SiteName");
					this._siteName = value;
					OnPropertyChanged("SiteName");
				}
			}
		}

		[Column(Name="Description", Storage="_description", DbType="varchar(500)")]
		public string Description {
			get { return this._description; }
			set {
                value = StringUtils.TrimAndNullOutEmptyString(value);
				if ((this._description != value)) {
					OnPropertyChanging("Description");
					this._description = value;
					OnPropertyChanged("Description");
				}
			}
		}

		[Column(Name="Address", Storage="_address", DbType="varchar(2000)")]
		public string Address {
			get { return this._address; }
			set {
                value = StringUtils.TrimAndNullOutEmptyString(value);
				if ((this._address != value)) {
					OnPropertyChanging("Address");
					this._address = value;
					OnPropertyChanged("Address");
				}
			}
		}
		#endregion

		#region Public Methods

		/// <summary>
		/// Returns this class's type even when called on a derived instance that does not override
		/// it.
		/// </summary>
		public override Type GetEntityType() {
			return _type;
		}

		[DebuggerStepThrough]
		public ProjectSetupSummarySitesRow() {}

		private void UpdateChildrensPrimaryKey() {
		}

		/// <summary>
		/// Only the modification flag is cleared; property values stay as they are.
		/// </summary>
		public void Reset() {
			IsModified = false;

		}

		/// <summary>
		/// MemberwiseClone copies every field, including those held by PersistenceBase; here all
		/// fields are ints or immutable strings, so later property sets on either object do not
		/// affect the other.
		/// </summary>
		public ProjectSetupSummarySitesRow Clone() {
			ProjectSetupSummarySitesRow copy = (ProjectSetupSummarySitesRow)MemberwiseClone();

			return copy;
		}
		#endregion

	}
}

#pragma warning restore 1591
