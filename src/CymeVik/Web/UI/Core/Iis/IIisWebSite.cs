/*
 * Represents an IIS web site by id and name. Callers can add applications and optionally create
 * their pool, check ports, list applications, and check or register MIME types.
 */
using System.Collections.Generic;

namespace CymeVik.Web.UI.Core.Iis
{
    public interface IIisWebSite
    {
        string Id { get; }

        string Name { get; }

        void CreateApplication(string path, string physicalPath, string applicationPoolName, bool createPool);

        bool HasPort(int port);

        List<IIisWebApplication> GetWebApplications();

        bool HasMimeType(string extension);

        void RegisterMimeType(string extension, string mimeType);
    }
}
