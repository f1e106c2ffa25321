/*
 * Property-only attribute that stores the abbreviation strings passed to its constructor in
 * Abbreviations. Passing no arguments gives an empty array.
 */
using System;

namespace CymeVik.Business.Workspaces.Utils
{
    [AttributeUsage(AttributeTargets.Property)]
    public class AggregationMethodAttribute : Attribute
    {
        public AggregationMethodAttribute(params string[] abbreviations)
        {
            Abbreviations = abbreviations;
        }

        public string[] Abbreviations { get; set; }
    }
}
