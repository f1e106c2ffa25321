/*
 * User control that edits a test entity. Initialize copies the entity's id and name into text
 * boxes. Save writes the name text back, and the save click also calls Save. DataBind does nothing
 * until an entity is assigned.
 */
using System;

using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using App_Code;

public partial class Tests_TestUpdateSubItemControl : System.Web.UI.UserControl
{
    public App_Code.TestData.TestObject Entity { get; set; }

    public override void DataBind()
    {
        if (Entity != null)
            base.DataBind();
    }

    public void Initialize()
    {
        // Entity must already be set; unlike DataBind, this method does not check for null.
        IdText.Text = Entity.Id.ToString();
        NameText.Text = Entity.Name;
    }

    #region Page Events

    protected void Page_Load(object sender, EventArgs e)
    {
    }

    #endregion

    #region Save button event handlers

    public void Save()
    {
        // Only the name is copied back; the id text box is never read.
        Entity.Name = NameText.Text;
    }

    protected void Save_Click(object sender, EventArgs e)
    {
        this.Save();
    }
    #endregion
}
