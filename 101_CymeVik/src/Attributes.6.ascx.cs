/*
 * Copies the name, code, description and uploaded file info from the form controls onto the file
 * definition when Save is called. The update page calls Save before persisting the entity and
 * closes the upload stream afterwards.
 */
using System.IO;
using System.Web.UI.WebControls;
using CymeVik.Business.Managers;
using CymeVik.Business.Workspaces;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Applications;
using CymeVik.Data;
using CymeVik.Web.UI.App_Code.Utils;
using CymeVik.Web.UI.Controls;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.UserControls;

public partial class Files_Controls_Attributes : UpdateEntityUserControl<FileDefinition>
{
    public override void Save()
    {
        var entity = Entity;
        entity.FileDefinitionName = Name.Text;
        entity.Code = Code.Text;
        entity.Description = Description.Text;
        entity.BinaryDocumentInfo = File.DocumentInfo;
    }
}
