/*
 * A fixed set of four constraint kinds, each a shared static instance with a display name. The
 * private constructor stops outside code from creating others, so references can be compared
 * directly.
 */
namespace CymeVik.Common.Core.Db.MetaData
{
	public class ConstraintType
	{
		private string _name;
		public static readonly ConstraintType FOREIGN_KEY = new ConstraintType("Foreign Key");
		public static readonly ConstraintType PRIMARY_KEY = new ConstraintType("Primary Key");
		public static readonly ConstraintType CHECK = new ConstraintType("Check");
		public static readonly ConstraintType UNIQUE = new ConstraintType("Unique");

		public string Name
		{
			get
			{ 
				return _name;
			}
		}

		private ConstraintType(string name)
		{
			_name = name;
		}
	}
}
