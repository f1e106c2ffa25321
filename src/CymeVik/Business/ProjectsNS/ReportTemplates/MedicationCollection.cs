using System;
using System.Collections;
using System.Collections.Generic;

namespace CymeVik.Business.ProjectsNS.ReportTemplates
{
    /// <summary>
    /// Holds medications in insertion order; indexing past the end returns a shared NullMedication
    /// instead of throwing.
    /// </summary>
    public class MedicationCollection
    {
        /// <summary>
        /// One shared null object; IsNull is true and every field is empty.
        /// </summary>
        private static readonly Medication NULL = new NullMedication();

        private readonly IList _medications = new ArrayList();

        /// <summary>
        /// Gets the length of this collection.
        /// <summary />
        public int Count
        {
            get { return this._medications.Count; }
        }

        /// <summary>
        /// Gets the length of this medication collection.
        /// <summary />
        public int length
        {
            get { return this._medications.Count; }
        }

        /// <summary>
        /// Returns the medication at a specified index in this medication collection.
        /// <summary />
        public Medication this[int index]
        {
            get
            {
                // Only indexes past the end are caught; a negative index still throws.
                if (_medications.Count <= index)
                {
                    return NULL;
                }
                else
                {
                    return (Medication) this._medications[index];
                }
            }
        }

        public MedicationCollection()
        {
        }

        public MedicationCollection(IList medications)
        {
            // The list is kept as given and not copied, so changes by the caller show up here.
            this._medications = medications;
        }

        public void Add(Medication medication)
        {
            this._medications.Add(medication);
        }

        /// <summary>
        /// Return the medications current as of the current date.
        /// <summary />
        public MedicationCollection CurrentMedications()
        {
            // Uses local time; MedicationsAsOf drops the time part.
            return this.MedicationsAsOf(DateTime.Now);
        }

        /// <summary>
        /// Returns the medication at a specified index in this medication collection.
        /// <summary />
        public Medication GetMedication(int index)
        {
            if (this._medications.Count <= index)
            {
                return NULL;
            }
            else
            {
                return (Medication) this._medications[index];
            }
        }

        /// <summary>
        /// Returns the medications contained in this medication collection.
        /// <summary />
        public IList Medications
        {
            get { return this._medications; }
        }

        public MedicationCollection MedicationsAsOf(object date)
        {
            if (date is string)
            {
                // An empty string gives an empty collection, while text that can't be parsed
                // throws.
                if ((string) date == string.Empty) return new MedicationCollection();
                DateTime dt;

                if (DateTime.TryParse((string) date, out dt))
                {
                    return this.MedicationsAsOf(dt);
                }
                else
                {
                    throw new Exception(string.Format("Cannot convert ({0}) into a valid date.", date));
                }
            }
            else if (date is DateTime)
            {
                return this.MedicationsAsOf((DateTime) date);
            }
            else
            {
                // Null or any other type gives an empty collection and no error.
                return new MedicationCollection();
            }
        }

        /// <summary>
        /// Returns the medications as of a specified date.
        /// <summary />
        public MedicationCollection MedicationsAsOf(DateTime date)
        {
            // Only the date is kept, so a medication that starts later on the same day is still
            // included.
            date = new DateTime(date.Year, date.Month, date.Day);
            IList medications = new ArrayList();
            foreach (Medication medication in this._medications)
            {
                //added to fix Edgecase scenarios where date= starteDate,  because we are truncating the time off it
                //then it incorrectly sorts.

                if (medication.StartDateDate < date.AddDays(1))
                {
                    // Both ends are inclusive and no end date means still current; a medication
                    // ending on 3/1 counts on 3/1 but only if its time part is midnight or later.
                    if (medication.EndDateDate == null || medication.EndDateDate.Value >= date)
                    {
                        medications.Add(medication);
                    }
                }
            }

            return new MedicationCollection(medications);
        }

        /// <summary>
        /// Sorts this collection of medications based on a specified property.
        /// <summary />
        public MedicationCollection Sort(string field, bool isAscending)
        {
            var comparer = new MedicationCollectionComparer(field, isAscending);
            var medications = new ArrayList(this._medications);
            medications.Sort(comparer);
            return new MedicationCollection(medications);
        }
    }
}
