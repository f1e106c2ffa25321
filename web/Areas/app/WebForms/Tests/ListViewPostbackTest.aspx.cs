/*
 * Test page that builds 100 TestObject items with ids 0 to 99 on the first request, stores them in
 * session and binds them to ListView. Later requests reattach the session list as the data source
 * but do not rebind.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using App_Code.TestData;

public partial class Tests_ListViewPostbackTest : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            IList<TestObject> objects = new List<TestObject>();
            for( Int32 i = 0; i < 100; i++ )
                objects.Add( new TestObject( i, "Item " + i ) );

            Session["Objects"] = objects;
            ListView.DataSource = Session["Objects"];
            ListView.DataBind();
        }

        ListView.DataSource = Session["Objects"];
    }

    protected void Submit_Click(object sender, EventArgs e)
    {
        foreach (var item in ListView.Items)
        {
            // Takes each item's Id data key, using the item's display index as the position in
            // DataKeys.
            var id = ListView.DataKeys[ item.DisplayIndex ][ "Id" ];
        }
    }
}
