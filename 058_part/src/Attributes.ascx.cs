/*
 * Copies the form's name, code, description and file info onto the current file definition on
 * save.
 */
using CymeVik.Business;
using CymeVik.Business.Workspaces;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.UserControls;

public partial class Files_Controls_Attributes : UpdateEntityUserControl<FileDefinition> {

  public override void Save() {
    // Fields are set directly on the base control's Entity object.
    FileDefinition f = Entity;

    f.FileDefinitionName = Name.Text;
    f.Code = Code.Text;
    f.Description = Description.Text;
    f.BinaryDocumentInfo = File.DocumentInfo;
  }
}
