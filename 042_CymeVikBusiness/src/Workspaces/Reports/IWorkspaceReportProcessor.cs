/*
 * Declares a single operation that turns an executable template string into a processed string.
 */
using System;
using CymeVik.Business.Utilities;

namespace CymeVik.Business.Workspaces.Reports
{
    public interface IWorkspaceReportProcessor
    {
        String ProcessTemplate(String executableTemplate);
    }
}
