/*
 * Fills %tag% placeholders in subject data entry text from a subject, a username and an interval
 * name. The first and last name tags are allowed only when allowNames is true.
 */
using System.Text.RegularExpressions;
using CymeVik.Business.SubjectsNS;
using CymeVik.Business.UserNS;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Business.Batch
{
    public static class SubjectDataEntryTemplateUtils
    {
        public static string ReplaceSubjectFields(bool allowNames, string template, string userName, Subject subject, string intervalName = "")
        {
            var context = new EmailTemplateContext();
            
            if (allowNames)
            { 
                context.AllowedTags.Add(EmailTemplateTag.LastName);
                context.AllowedTags.Add(EmailTemplateTag.FirstName);
            }
            
            context.AllowedTags.Add(EmailTemplateTag.IntervalName);
            context.AllowedTags.Add(EmailTemplateTag.ReferenceId);
            context.AllowedTags.Add(EmailTemplateTag.Username);

            
            // This User only carries the names and username into the context; its ids are -1.
            context.User = new User(-1, -1, UserType.Subject)
                {
                    FirstName = subject.FirstName,
                    LastName = subject.LastName,
                    Username = userName
                };

            context.ReferenceId = subject.ReferenceId;
            context.IntervalName = intervalName;

            return ProcessTemplate(template, context);
        }

        private static string ProcessTemplate(string template, EmailTemplateContext context)
        {
            // The lazy pattern pairs each percent sign with the next one. For example,
            // "%FirstName% day %IntervalName%" yields two matches, and the text " day " between
            // them is left as it is.
            string processedTemplate = Regex.Replace(template, "%(?<tag>.*?)%",
                                                     match => ProcessTemplateMatch(match, context));
            return processedTemplate;
        }

        private static string ProcessTemplateMatch(Match match, EmailTemplateContext context)
        {
            // Tags are lowercased before lookup, so %ReferenceId% and %referenceid% resolve alike;
            // GetTagValue decides what an unallowed tag returns.
            string tag = match.Groups["tag"].Value.ToLower();
            return context.GetTagValue(tag);
        }


    }
}
