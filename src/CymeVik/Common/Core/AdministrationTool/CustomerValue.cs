/*
 * Holds one customer's account and password-policy settings as plain get/set properties, with no
 * validation and no defaults beyond those of the field types.
 */
using System;
using System.Data.SqlTypes;


namespace CymeVik.Common.Core.AdministrationTool
{
	public class CustomerValue
	{
		#region Instance Variables

		/// <summary>
		/// SqlInt32 rather than int, so the id can hold SqlInt32.Null as well as a number.
		/// </summary>
		private SqlInt32 _customerId;
		private String _customerName;
		/// <summary>
		/// These int and bool fields start at 0 and false until they are set.
		/// </summary>
		private int		 _minimumPasswordLength;
        private int _daysPasswordIsValid;
        private bool _hideInaccessibleUniversalVariables;
        private int _numberOfUsers;
        private int _passwordNonRepeatCount;
        private int _failedLoginAttemptsAllowed;
        private String _licenseKey;

		#endregion
	
		#region Public Properties

		public SqlInt32 CustomerId
		{
			get
			{
				return _customerId;
			}
			set
			{
				_customerId = value;
			}
		}

		public String CustomerName
		{
			get
			{
				return _customerName;
			}
			set
			{
				_customerName = value;
			}
		}
		
		public int MinimumPasswordLength
		{
			get
			{
				return _minimumPasswordLength;
			}
			set
			{
				_minimumPasswordLength = value;
			}
		}

        public int DaysPasswordIsValid
        {
            get { return _daysPasswordIsValid; }
            set { _daysPasswordIsValid = value; }
        }

        public bool HideInaccessibleUniversalVariables
        {
            get { return _hideInaccessibleUniversalVariables; }
            set { _hideInaccessibleUniversalVariables = value; }
        }

        public int NumberOfUsers
        {
            get { return _numberOfUsers; }
            set { _numberOfUsers = value; }
        }

        public int PasswordNonRepeatCount
        {
            get { return _passwordNonRepeatCount; }
            set { _passwordNonRepeatCount = value; }
        }

        public int FailedLoginAttemptsAllowed
        {
          get { return _failedLoginAttemptsAllowed; }
          set { _failedLoginAttemptsAllowed = value; }
        }
        
        public String LicenseKey
        {
          get { return _licenseKey; }
          set { _licenseKey = value; }
        }

    #endregion
    }
}
