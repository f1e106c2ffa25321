/*
 * Builds a session-held list of three test objects on first load and binds it to a list view. An
 * item command looks up the clicked item's id in that list and stores the match in session. The
 * match is then handed to MyControl for initialization and binding. Saving calls MyControl.Save
 * and rebinds the list from session, so all requests share Session["Objects"] and
 * Session["TestObject"].
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using CymeVik.Web.UI.Utils;

public partial class Tests_TestUpdateSubItemPage : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // Seeding runs only on the first request, so postbacks keep working on the same session
        // list.
        if(!IsPostBack)
        {
            IList<App_Code.TestData.TestObject> objects = new List<App_Code.TestData.TestObject>();
            objects.Add(new App_Code.TestData.TestObject(1, "One"));
            objects.Add(new App_Code.TestData.TestObject(2, "Two"));
            objects.Add(new App_Code.TestData.TestObject(3, "Three"));

            Session["Objects"] = objects;

            ListView.DataSource = Session["Objects"];
            ListView.DataBind();                            
        }

        // Event subscriptions do not survive across requests, so the handler is attached again on
        // every load, postbacks included.
        ListView.ItemCommand += new EventHandler<ListViewCommandEventArgs>(ListView_ItemCommand);        
        ScriptManager.RegisterAsyncPostBackControl(ListView);

        // Restores the selected entity on each request; it is null until an item command has
        // stored one.
        MyControl.Entity = (App_Code.TestData.TestObject)Session["TestObject"];        
    }

    private void ListView_ItemCommand(object sender, ListViewCommandEventArgs e)
    {
        int id = ControlUtils.GetDataKey<int>(ListView, e.Item, 0);
        IList<App_Code.TestData.TestObject> objects = (IList<App_Code.TestData.TestObject>)Session["Objects"];

        // SingleOrDefault yields null when no object has the id and throws if two objects share
        // it.
        var toScale = objects.Where(to => to.Id == id).SingleOrDefault();

        Session["TestObject"] = toScale;

        MyControl.Entity = (App_Code.TestData.TestObject)Session["TestObject"];
        MyControl.Initialize();

        MyControl.DataBind();
    }

    protected void SaveUserButton_Click(object sender, EventArgs e)
    {               
        MyControl.Save();
        // Rebinds from the session list so the list view shows its state after Save.
        ListView.DataSource = Session["Objects"];
        ListView.DataBind();        
    }
}
