namespace CymeVik.Business.Security
{
	using System;
	using System.Text;
	using Common.Core.Enums;

	/// <summary>
	/// This is a legacy class that is currently being used in the login to test
	/// for USER access, or PROJECT ADMIN access, or whatever.  These should
	/// be specific to Entities.  Fortunately, the canonical permissions are being created
	/// already, fully aligned with the Entities.  But the legacy permissions are still used
	/// in the login code to test permissions.  Someone should change this and eliminate
	/// these legacy permissions.  At that time, the UserPermissions class should be moved
	/// to a new permissions assembly and this can be removed.
	/// </summary>
	public class UserPermission2
	{
		public UserPermission2(EntityType entity, string permissionString)
		{
			this.Entity = entity;
			this.Permission = permissionString;
		}

		public EntityType Entity { get; set; }

		public bool Create { get; private set; }

		public bool Delete { get; private set; }

		public bool Execute { get; private set; }

		public bool Read { get; private set; }

		public bool Update { get; private set; }

		public string Permission
		{
			get
			{
				return this.GetPermissionString();
			}

			set
			{
				// Parsing is by letter presence, so order and repeats don't matter. Null or empty
				// gives no rights, and letters other than C, D, X, R and U are ignored.
				this.Create = value?.Contains("C") == true;
				this.Delete = value?.Contains("D") == true;
				this.Execute = value?.Contains("X") == true;
				this.Read = value?.Contains("R") == true;
				this.Update = value?.Contains("U") == true;
			}
		}

		public override string ToString()
		{
			return "Entity: " + Enum.GetName(typeof(EntityType), this.Entity) + " - " + this.Permission + ".";
		}

		/// <summary>
		/// Produce a single-character-per-op permission string from the flags on each operation.
		/// </summary>
		private string GetPermissionString()
		{
			// Output is always in CDXRU order, so "CRUX" reads back as "CXRU". Compare flags
			// rather than strings.
			var sb = new StringBuilder();

			if (this.Create)
			{
				sb.Append("C");
			}

			if (this.Delete)
			{
				sb.Append("D");
			}

			if (this.Execute)
			{
				sb.Append("X");
			}

			if (this.Read)
			{
				sb.Append("R");
			}

			if (this.Update)
			{
				sb.Append("U");
			}

			return sb.ToString();
		}
	}
}
