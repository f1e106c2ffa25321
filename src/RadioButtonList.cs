/*
 * RadioButtonList subclass whose DataBind override only calls the base implementation.
 */
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

public class RadioButtonList : System.Web.UI.WebControls.RadioButtonList
{
  public override void DataBind()
  {
    base.DataBind();
  }
}
