/*
 * Checks that EmailTemplateValidator.Validate adds to the caller's list each tag the template type
 * does not allow.
 */
using System.Collections.Generic;
using CymeVik.Business.Batch;
using Xunit;

namespace CymeVik.Tests.Business
{
    public class EmailTemplateValidatorTests
    {
        [Fact]
        public void ANewMessageTemplateIsCheckedAgainstItsAllowedTags()
        {
            var invalidTags = new List<string>();

            EmailTemplateValidator.Validate("Hello %FirstName%, see %EntityUrl% %ProjectName%", EmailTemplateType.NewMessage, invalidTags);

            // Only ProjectName is reported, so FirstName and EntityUrl pass for a NewMessage
            // template.
            Assert.Equal(new[] { "ProjectName" }, invalidTags);
        }
    }
}
