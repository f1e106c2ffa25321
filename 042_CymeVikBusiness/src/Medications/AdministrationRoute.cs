/*
 * Defines a fixed set of medication administration routes as shared static instances, each pairing
 * a numeric id with a display name. The private constructor keeps other code from creating
 * instances, so FromId returns one of these nine shared objects and routes can be compared by
 * reference.
 */
namespace CymeVik.Business.Medications
{
	public class AdministrationRoute
	{
		public static readonly AdministrationRoute Oral = new AdministrationRoute(1, "Oral");
		public static readonly AdministrationRoute Subcutaneous = new AdministrationRoute(2, "Subcutaneous (s.c.)");
		public static readonly AdministrationRoute Intramuscular = new AdministrationRoute(3, "Intramuscular (i.m.)");
		public static readonly AdministrationRoute Intravenous = new AdministrationRoute(4, "Intravenous (i.v.)");
		public static readonly AdministrationRoute Rectal = new AdministrationRoute(5, "Rectal");
		public static readonly AdministrationRoute Topical = new AdministrationRoute(6, "Topical");
		public static readonly AdministrationRoute Nasal = new AdministrationRoute(7, "Nasal");
		public static readonly AdministrationRoute Inhaled = new AdministrationRoute(8, "Inhaled");
		public static readonly AdministrationRoute Transdermal = new AdministrationRoute(9, "Transdermal");

		/// <summary>
		/// Id is the value FromId switches on, so it must stay in step with the case labels.
		/// </summary>
		public int Id;
		public string Name;

		/// <summary>
		/// Maps ids 1 to 9 back to the matching static instance, for example 4 returns Intravenous;
		/// any other id, including 0, throws an exception.
		/// </summary>
		public static AdministrationRoute FromId(int id)
		{
			switch (id)
			{
				case 1:
					return Oral;
				case 2:
					return Subcutaneous;
				case 3:
					return Intramuscular;
				case 4:
					return Intravenous;
				case 5:
					return Rectal;
				case 6:
					return Topical;
				case 7:
					return Nasal;
				case 8:
					return Inhaled;
				case 9:
					return Transdermal;
				default:
					throw new System.Exception("No Administration Route for ID: " + id);
			}
		}

		private AdministrationRoute(int id, string name)
		{
			Id = id;
			Name = name;
		}
	}
}
