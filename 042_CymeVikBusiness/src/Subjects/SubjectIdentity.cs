/*
 * Holds the identifying fields of one subject, and whether that subject is in the project, as
 * plain settable properties.
 */
using System;

namespace CymeVik.Business.Subjects
{
    public class SubjectIdentity
    {
        public Int32 SubjectId { get; set; }
        public String ReferenceId { get; set; }
        public String FirstName { get; set; }
        public String LastName { get; set; }
        public String ProjectSpecificId { get; set; }
        public String RandomizationId { get; set; }
        public Boolean IsInProject { get; set; }
    }
}
