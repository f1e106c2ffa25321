/*
 * Holds a test record of an integer id and a name; the constructor sets both, and the properties
 * can change either afterwards.
 */
using System.Web;

namespace App_Code.TestData
{
	public class TestObject
	{
		private string _name;
		private int _id;

		#region Properties

		public string Name
		{
			get
			{
				return _name;
			}
			set
			{
				_name = value;
			}
		}

		public int Id
		{
			get
			{
				return _id;
			}
			set
			{
				_id = value;
			}
		}

		#endregion

		#region Constructors

		public TestObject(int id, string name)
		{
			_name = name;
			_id = id;
		}


		#endregion

	}
}
