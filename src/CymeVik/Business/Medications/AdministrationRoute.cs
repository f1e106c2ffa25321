/*
 * Defines a fixed set of nine medication administration routes as shared instances, each pairing a
 * numeric id with a display name. The static constructor builds the instances and fills Routes in
 * id order. FromId maps a stored id back to the same shared instance, so callers can compare
 * routes by reference.
 */
using System;
using System.Collections.Generic;
using CymeVik.Data.Core;

namespace CymeVik.Business.Medications
{
    public class AdministrationRoute
    {
        #region Fields

       public int Id;
       public string Name;


        public static readonly AdministrationRoute Oral;
        public static readonly AdministrationRoute Subcutaneous;
        public static readonly AdministrationRoute Intramuscular;
        public static readonly AdministrationRoute Intravenous;
        public static readonly AdministrationRoute Rectal;
        public static readonly AdministrationRoute Topical;
        public static readonly AdministrationRoute Nasal;
        public static readonly AdministrationRoute Inhaled;
        public static readonly AdministrationRoute Transdermal;
        /// <summary>
        /// The property initializer runs before the static constructor body, so the list already
        /// exists when the constructor adds to it.
        /// </summary>
        public static IList<AdministrationRoute> Routes { get; } = new List<AdministrationRoute>();
        #endregion

        #region Public Methods
        /// <summary>
        /// Returns the shared instance for ids 1 through 9. For example, 4 gives Intravenous, named
        /// "Intravenous (i.v.)". Any other id, such as 0 or 10, throws. The cases must stay in step
        /// with the ids given in the static constructor.
        /// </summary>
        public static AdministrationRoute FromId(int id)
        {
            switch(id)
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
                    throw new Exception("No Administration Route for ID: " + id);
            }
        }        
        #endregion

        #region Constructors
        /// <summary>
        /// The constructor is private, so the nine static instances are the only ones this code
        /// creates.
        /// </summary>
        private AdministrationRoute(int id, string name)
        {
            Id = id;
            Name = name;
        }        
        #endregion

        static AdministrationRoute()
        {
            Oral = new AdministrationRoute(1, "Oral");
            Subcutaneous = new AdministrationRoute(2, "Subcutaneous (s.c.)");
            Intramuscular = new AdministrationRoute(3, "Intramuscular (i.m.)");
            Intravenous = new AdministrationRoute(4, "Intravenous (i.v.)");
            Rectal = new AdministrationRoute(5, "Rectal");
            Topical = new AdministrationRoute(6, "Topical");
            Nasal = new AdministrationRoute(7, "Nasal");
            Inhaled = new AdministrationRoute(8, "Inhaled");
            Transdermal = new AdministrationRoute(9, "Transdermal");
            Routes.Add(Oral);
            Routes.Add(Subcutaneous);
            Routes.Add(Intramuscular);
            Routes.Add(Intravenous);
            Routes.Add(Rectal);
            Routes.Add(Topical);
            Routes.Add(Nasal);
            Routes.Add(Inhaled);
            Routes.Add(Transdermal);
        }
    }
}
