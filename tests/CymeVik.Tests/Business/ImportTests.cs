/*
 * Tests that importing a portal from XML carries its theme URL and subject-portal settings into
 * the merged portal. It calls the import processor's two private steps through reflection.
 */
using System.Collections.Generic;
using System.Reflection;
using System.Xml;
using CymeVik.Business.ImportExport.Portals;
using CymeVik.Business.Portals;
using CymeVik.Business.Services.Locator;
using CymeVik.Common.Core.Errors;
using Xunit;

namespace CymeVik.Tests.Business
{
    public class ImportTests
    {
        [Fact]
        public void ANewPortalTakesTheThemeAndSubjectPortalSettingsOfTheImportedFile()
        {
            // The service locator is a shared static, so the old one is kept here and the finally
            // block can restore it for other tests.
            var previous = ServiceFactory.Instance;
            ServiceFactory.Instance = new CymeVik.Web.UI.Services.DatabaseServiceLocator(); // as the start does
            try
            {
                var document = new XmlDocument();
                document.LoadXml("<cymeVik><portal code=\"study\" name=\"Study\" bootstrapThemeUrl=\"https://cdn.example.org/theme.css\" enableSubjectPortal=\"yes\" subjectPortalPath=\"participants\"/></cymeVik>");
                var processor = new PortalImportProcessor(new PortalImportOptions(1, 1, new PortalImportValue { ProjectId = 5 }, "study.xml"),
                    new PortalValidator(), new PortalPageValidator(), new List<CymeVikError>());
                // These flags cover both private steps: CreatePortalFromNode is static, so it is
                // invoked on null, while QueryPortalAndMerge runs on the processor.
                const BindingFlags flags = BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic;

                var imported = typeof(PortalImportProcessor).GetMethod("CreatePortalFromNode", flags).Invoke(null, new object[] { document.DocumentElement.FirstChild });
                // Merges the parsed portal with the options' override portal; the attribute value
                // yes must come out as true.
                var portal = (Portal)typeof(PortalImportProcessor).GetMethod("QueryPortalAndMerge", flags).Invoke(processor, new[] { processor.Options.OverridePortal, imported });

                Assert.Equal(new object[] { "https://cdn.example.org/theme.css", true, "participants" },
                    new object[] { portal.BootstrapThemeUrl, portal.EnableSubjectPortal, portal.SubjectPortalPath });
            }
            finally
            {
                ServiceFactory.Instance = previous;
            }
        }
    }
}
