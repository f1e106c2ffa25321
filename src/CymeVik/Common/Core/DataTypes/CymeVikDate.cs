/*
 * Holds a calendar day as yyyy-MM-dd text and converts implicitly to and from DateTime, so callers
 * can pass either. The time of day is dropped on construction and comes back as midnight when
 * parsed with the invariant culture. Equality compares the stored text.
 */
using System;
using System.Globalization;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace CymeVik.Common.Core.DataTypes
{
    /// <summary>
    /// A stand-alone Date datatype to be represented like CymeVikDateTime if a Date is needed exclusively.
    /// </summary>
    public class CymeVikDate : IEquatable<CymeVikDate>
    {
        public string Date { get; set; }
        
        public CymeVikDate(DateTime date)
        {
            Date = date.ToString("yyyy-MM-dd");
        }

        public static CymeVikDate FromJObject(JObject jObject)
        {
            // A null JObject returns null without calling Json.NET.
            return jObject?.ToObject<CymeVikDate>();
        }

        public static implicit operator DateTime(CymeVikDate d)
        {
            return DateTime.ParseExact(d.Date, "yyyy-MM-dd", CultureInfo.InvariantCulture);
        }

        public static implicit operator DateTime?(CymeVikDate d)
        {
            // Unlike the non-nullable conversion, a null instance maps to null instead of reading
            // Date.
            return d != null ? DateTime.ParseExact(d.Date, "yyyy-MM-dd", CultureInfo.InvariantCulture) : (DateTime?)null;
        }

        public static implicit operator CymeVikDate(DateTime d)
        {
            return new CymeVikDate(d);
        }

        public bool Equals(CymeVikDate other)
        {
            return Date == other?.Date;
        }

        public override bool Equals(object obj)
        {
            var val = obj as CymeVikDate;
            return Date == val?.Date;
        }

        public override string ToString()
        {
            return Date;
        }
    }
}
