/*
 * Test page that edits a session-held list of 100 TestObject items through text boxes in ListView.
 * The first request creates the list. Each postback copies every row's Name box into the item
 * whose index equals that row's ID box. After that, BlahText is echoed into PreDataBindValueText
 * and ListView is rebound from session.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using App_Code.TestData;

public partial class Tests_UpdatablePagingListView : System.Web.UI.Page
{
    protected string MyText
    {
        get
        {
            return "blah";
        }
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            IList<TestObject> objects = new List<TestObject>();
            for (Int32 i = 0; i < 100; i++)
                objects.Add(new TestObject(i, "Item " + i));

            Session["Objects"] = objects;

            HelloPlaceHolder.DataBind();
        }
        else
        {
            var objects = (IList<TestObject>) Session["Objects"];

            foreach (var item in ListView.Items)
            {
                System.Web.UI.WebControls.TextBox textId = (System.Web.UI.WebControls.TextBox) item.FindControl("ID");
                System.Web.UI.WebControls.TextBox textName = (System.Web.UI.WebControls.TextBox) item.FindControl("Name");

                // The ID text must parse as an integer from 0 to 99 because it indexes the list
                // directly; for example, ID "7" updates objects[7].
                Int32 id = Int32.Parse(textId.Text);
                objects[id].Name = textName.Text;

            }
        }

        PreDataBindValueText.Text = BlahText.Text;
        ListView.DataSource = Session["Objects"];
        ListView.DataBind();
    }
}
