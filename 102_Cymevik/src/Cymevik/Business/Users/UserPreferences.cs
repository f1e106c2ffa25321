/*
 * Holds one user's preferences in memory, keyed by page, type and subtype. Any preference that is
 * asked for but missing is created on the spot. PersistChanges then sends every entry, both loaded
 * and newly created, to UserPreferenceManager. Tab controls restore their selected index from a
 * preference and store it back, with index 0 saved as null.
 */
using System;
using System.Collections;
using System.Data.SqlTypes;
using CymeVik.Core;
using CymeVik.Web.Controls;

namespace CymeVik.Business.Users
{
	public sealed class UserPreferences
	{
		private SqlInt32 _userId;

		private Hashtable _preferenceTable = new Hashtable();

		public UserPreferences(SqlInt32 userId, IList userPreferences)
		{
	
			_userId = userId;
			
			foreach(Object o in userPreferences)
			{
				IUserPreference pref = (IUserPreference) o;
				// Loaded preferences store Type as "page.type", so this key matches the three-part
				// key built for lookups. For example, page "Home", type "Tab" and subtype "tabs1"
				// both give "Home.Tab-tabs1". Duplicate keys in the list make Hashtable.Add throw.
				string key = GetKey(pref.Type, pref.SubType);
				_preferenceTable.Add(key, o);
			}
		}

		public void PersistChanges()
		{
			UserPreferenceManager.UpdateData(_preferenceTable.Values);
		}


		public IUserPreference GetUserPreference(string pageName, string type)
		{
			return GetUserPreference(pageName, type, null);
		}

		public IUserPreference GetUserPreference(string pageName, string type, string subType)
		{
			string key = GetKey(pageName, type, subType);

			IUserPreference pref = (IUserPreference) _preferenceTable[key];
			if(pref == null)
			{
				pref = CreateNewValue(pageName, type, subType);			
			}
			return pref;
		}


		public void BindControl(string pageName, string preferenceType, ITabControl control)
		{
			if(control == null) return;
			IUserPreference pref = GetUserPreference(pageName, preferenceType, control.ID);
			// A null value means nothing was saved, which includes the zero state, so the control
			// keeps its current tab.
			if(pref.Value != null)
			{
				control.SelectedTabIndex = DataTypeConvert.ToInt(pref.Value);
			}
		}

		public void SaveState(string pageName, string preferenceType, ITabControl control)
		{
			if(control == null) return;
			IUserPreference pref = GetUserPreference(pageName, preferenceType, control.ID);

			// Don't save the zero state to clean up the database a little.
			if(control.SelectedTabIndex == 0)
			{
				pref.Value = null;
				return;
			}

			pref.Value = control.SelectedTabIndex.ToString();
			
		}
		#region Utility methods

		private IUserPreference CreateNewValue(string pageName, string type, string subType)
		{
			UserPreferenceValue pref = new UserPreferenceValue();
			pref.UserId = _userId;
			pref.Type = (pageName + "." + type);
			// A null subtype is stored as an empty string. It produces the same key as before,
			// because concatenating null adds nothing.
			pref.SubType = subType == null ? string.Empty : subType;
			string key = GetKey(pageName, type, subType);
			_preferenceTable.Add(key, pref);
			return pref;
		}

		private string GetKey(string type, string subType)
		{
			return type + "-" + subType;
		}

		private string GetKey(string pageName, string type, string subType)
		{
			return pageName + "." + type + "-" + subType;
		}
		#endregion
	}
}
