/*
 * Holds a list of Medication objects and derives new collections from it: those active on a given
 * day, and sorted copies. Indexing past the end returns one shared NullMedication rather than
 * failing.
 */
using System;
using System.Collections;
using System.Data.SqlTypes;

namespace CymeVik.Business.Projects.ReportTemplates
{
    public class MedicationCollection
    {
        private readonly IList _medications = new ArrayList();


        public MedicationCollection()
        {
        }


        /// <summary>
        /// Keeps the given list itself, not a copy, so later changes to it show in this collection.
        /// </summary>
        public MedicationCollection(IList medications)
        {
            _medications = medications;
        }


        public void Add(Medication medication)
        {
            _medications.Add(medication);
        }


        public MedicationCollection CurrentMedications()
        {
            return MedicationsAsOf(DateTime.Now);
        }


        public int Count
        {
            get { return _medications.Count; }
        }


        public int length
        {
            get { return _medications.Count; }
        }
        
        
        /// <summary>
        /// One instance shared by every collection and every out-of-range read.
        /// </summary>
        private static Medication NULL = new NullMedication();


        public Medication GetMedication(int index)
        {
            // Only indexes at or past Count are caught; a negative index goes to the list, which
            // for an ArrayList throws ArgumentOutOfRangeException.
            if (_medications.Count <= index)
            {
                return NULL;
            }
            
            return (Medication)_medications[index];
        }


        public Medication this[int index]
        {
            get
            {
                if (_medications.Count <= index)
                {
                    return NULL;
                }

                return (Medication)_medications[index];
            }
        }


        public IList Medications
        {
            get { return _medications; }
        }


        public MedicationCollection MedicationsAsOf(object date)
        {
            if (date is String)
            {
                // DateTime.Parse follows the current culture and throws FormatException on text it
                // cannot read; any type other than string or DateTime returns null, not an empty
                // collection.
                return MedicationsAsOf(DateTime.Parse((String)date));
            }
            
            if (date is DateTime)
            {
                return MedicationsAsOf((DateTime)date);
            }

            return null;
        }


        public MedicationCollection MedicationsAsOf(DateTime date)
        {
            // Drops the time of day, so 3:00 PM becomes midnight of that day and an end date on
            // that same day still counts as active.
            date = new DateTime(date.Year, date.Month, date.Day);

            IList list = new ArrayList();
            
            foreach (Medication medication in _medications)
            {
                // Compared with the start of the next day, so a medication that starts later on
                // the given day is still included.
                if (medication.StartDateDate < date.AddDays(1))
                {
                    if (medication.EndDateDate.IsNull || (medication.EndDateDate.Value >= date))
                    {
                        list.Add(medication);
                    }
                }
            }

            return new MedicationCollection(list);
        }
        
        
        /// <summary>
        /// Sorts a copy, so this collection keeps its order; MedicationCollectionComparer
        /// interprets the field name and direction.
        /// </summary>
        public MedicationCollection Sort(string field, bool isAscending)
        {
            MedicationCollectionComparer comparer = new MedicationCollectionComparer(field, isAscending);
    
            ArrayList list = new ArrayList(_medications);
            
            list.Sort(comparer);

            return new MedicationCollection(list);
        }
    }
}
