/*
 * Pairs a set of subject identities with TotalRecords. The count is passed in separately and is
 * not derived from the number of items.
 */
using System;
using System.Collections.Generic;

namespace CymeVik.Business.Subjects
{
    public class SubjectIdentityList
    {
        public Int32 TotalRecords { get; set; }
        public IList<SubjectIdentity> Items { get; set; }

        public SubjectIdentityList(Int32 totalRecords, IList<SubjectIdentity> items)
        {
            TotalRecords = totalRecords;
            Items = items;
        }
    }
}
