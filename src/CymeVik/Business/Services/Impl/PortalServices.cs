/*
 * Mostly forwards portal lookups to PortalDAO and adds validation on save, plus import and export.
 * Update notes whether the portal is new, validates it unless told not to, saves it inside a
 * context built from the caller's, and after a first insert clears the cached project values for
 * its project. Export writes a portal into a temporary file stream, and Import runs PortalImporter
 * and returns its errors as validation messages instead of throwing.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;

using NLog;

using CymeVik.Business.Config;
using CymeVik.Business.Data.Dao.Portals;
using CymeVik.Business.ImportExport.Portals;
using CymeVik.Business.Portals;
using CymeVik.Common.Core.Errors;
using CymeVik.Common.Core.Utils;
using CymeVik.Common.Core.Validation;
using CymeVik.Core.Caches;
using CymeVik.Data.Core;

namespace CymeVik.Business.Services.Impl
{
    public class PortalServices : IPortalServices
    {
        #region Public Methods

        public void Update(Portal portal, bool validate = true, SqlContext context = null)
        {
            // Read before Save so the new-portal check reflects the portal's state before it is
            // stored.
            var isNewPortal = portal.IsInsert();

            using (var localizedContext = new SqlContext(context))
            {
                ValidatePortal(portal, validate, localizedContext);
                PortalDAO.Save(portal, localizedContext);
            }

            // Only a newly inserted portal clears ProjectValueCache for its project, and this
            // happens after the localized context has been disposed.
            if (isNewPortal)
            {
                ProjectValueCache.ClearValue(portal.ProjectId);
            }
        }

        public void Delete(int portalId)
        {
            PortalDAO.Delete(portalId, null);
        }

        public int? GetPortalIdForSiteOrDefault(int projectId, int siteId, SqlContext context = null)
        {
            return PortalDAO.GetPortalIdForSiteOrDefault(projectId, siteId, context);
        }

        public Portal GetPortalForSiteOrDefault(int projectId, int siteId, SqlContext context = null)
        {
            var portalId = PortalDAO.GetPortalIdForSiteOrDefault(projectId, siteId, context);
            // When no portal is found for the site or as the default, null is returned instead of
            // an exception.
            if (portalId == null)
            {
                return null;
            }

            // The portal is loaded again by ID within the caller's context.
            return Get(portalId.Value, false, context);
        }

        public Stream Export(int portalId)
        {
            var portalExporter = new PortalExporter(portalId);
            var fileStream = FileUtils.GetTemporaryFileStream(ApplicationContext.CymeVikDbSettings.PhysicalTempDirectory);
            // PortalExporter.Export rewinds the stream, so it is returned at its beginning.
            portalExporter.Export(fileStream);
            // The stream is returned open, so disposing it is left to the caller.
            return fileStream;
        }

        public IList<ValidationMessage> Import(int customerId, int userId, int projectId, int siteId, string code, string newName, Stream stream, string fileName)
        {
            // The supplied code, new name and site are packed into a PortalImportValue for the
            // importer.
            var importer = new PortalImporter(customerId, userId, projectId, null, new PortalImportValue { Code = code, Name = newName, SiteId = siteId });
            // Import problems come back as a list rather than an exception; an empty list means
            // the importer reported no errors.
            return importer.Run(fileName, stream, false).Errors.Select(v => v.ToValidationMessage()).ToList();
        }

        /// <summary>
        /// Gets a list of portals for a project.
        /// </summary>
        public List<Portal> GetList(int projectId)
        {
            return PortalDAO.GetListByProjectId(projectId);
        }

        public Portal Get(int portalId, bool includeBrokenReferences = false, SqlContext context = null)
        {
            return PortalDAO.GetById(portalId, includeBrokenReferences, context);
        }

        public Portal Get(int projectId, string portalName, SqlContext context = null)
        {
            return PortalDAO.GetByName(projectId, portalName, context);
        }

        public Portal GetByFqdn(string fqdn, SqlContext context = null)
        {
            return PortalDAO.GetByFqdn(fqdn, context);
        }

        public Portal GetByCode(string code, SqlContext context = null)
        {
            return PortalDAO.GetByCode(code, context);
        }

        public int? GetDefaultPortalId(int projectId, SqlContext context)
        {
            return PortalDAO.GetDefaultPortalId(projectId, context);
        }
        #endregion

        #region Private Methods

        private static void ValidatePortal(Portal portal, bool validate, SqlContext context)
        {
            // With validation turned off, the portal is saved exactly as given.
            if (!validate)
            {
                return;
            }

            var validator = new PortalValidator();
            var errors = validator.Validate(portal, context);
            // Any validation error aborts Update with a WebApiException before PortalDAO.Save
            // runs.
            if (errors.Count > 0)
            {
                throw new WebApiException(errors);
            }
        }
        #endregion
    }
}
