using System;
using System.Collections.Generic;
using System.Globalization;
using System.Web.UI;
using System.Web.UI.WebControls;
using CymeVik.Web.UI.Controls.Input.Generic;

namespace CymeVik.Web.UI.Variables
{
    /// <summary>
    /// This class assists us in creating the VariablePanelRadioButtonList.  We changed the render
    /// of this control to be (in my opinion) easier to read.  There is a class element for the
    /// entire grouping, an element for each label and radio, and an element around the whole
    /// thing.  
    /// </summary>
    public class VariablePanelRadioButtonList : CymeVik.Web.UI.Controls.Input.Generic.RadioButtonList
    {
        protected void RenderItem(int repeatIndex, HtmlTextWriter writer)
        {
            // This temporary child exists only so ClientID yields a unique id per item, derived
            // from this list's naming scope and the item index.
            RadioButton rb = new RadioButton();
            Controls.Add(rb);
            
            // Setup a hidden (on the server side) rb for getting the unique client id
            rb.ID = repeatIndex.ToString(NumberFormatInfo.InvariantInfo);
            
            // Get the list item (our option) and find the label and value
            ListItem item = Items[repeatIndex];
            
            // We don't want users to have to select a value.  Pass in a "null", "" value and
            // we assume it should be hidden.
            if (item.Text == "null" && item.Value == "")
            {
                // This style is queued on the writer, so it attaches to the wrapper div that is
                // opened next, and the whole option is hidden.
                writer.AddAttribute(HtmlTextWriterAttribute.Style, "display: none;");
            }

            // Add the Div around this individual radio button
            writer.AddAttribute(HtmlTextWriterAttribute.Class, "RadioButton");
            writer.RenderBeginTag(HtmlTextWriterTag.Div);

            writer.AddAttribute(HtmlTextWriterAttribute.Id, rb.ClientID);
            // Every input shares this list's UniqueID as its name, so the browser groups them and
            // posts back only the checked value.
            writer.AddAttribute(HtmlTextWriterAttribute.Name, UniqueID);
            writer.AddAttribute(HtmlTextWriterAttribute.Type, "radio");
            writer.AddAttribute(HtmlTextWriterAttribute.Value, item.Value);
            if (item.Selected)
            {
                writer.AddAttribute(HtmlTextWriterAttribute.Checked, "true");
            }
            writer.RenderBeginTag(HtmlTextWriterTag.Input);
            writer.RenderEndTag();
            
            // Add a div around the labels just to make sure everything wraps better
            writer.AddAttribute(HtmlTextWriterAttribute.Class, "RadioButtonLabel");
            writer.RenderBeginTag(HtmlTextWriterTag.Div);
            // The label's for attribute points at the same generated id as the input, so clicking
            // the text selects the radio.
            writer.AddAttribute(HtmlTextWriterAttribute.For, rb.ClientID);
            writer.RenderBeginTag(HtmlTextWriterTag.Label);
            writer.WriteEncodedText(item.Text);
            writer.RenderEndTag();
            writer.RenderEndTag();
            
            writer.RenderEndTag();

            // Remove the radio button so we don't cause an exception for too many 
            // children being added
            Controls.Remove(rb);
        }

        protected override void Render(HtmlTextWriter writer)
        {
            // Don't do anything if there are no items
            if (Items.Count == 0) return;

            // Create a class for outer span
            string className = "RadioButtonList";
            if (RepeatDirection == RepeatDirection.Horizontal)
            {
                className += " HorizontalRadioButtonList";
            }

            // Write out the user attributes
            // most commonly used to assist the dirty state javascript
            foreach (string key in Attributes.Keys)
            {
                // Custom attributes are queued before RenderBeginTag, so they land on the outer
                // div.
                writer.AddAttribute(key, Attributes[key]);
            }

            // Setup the outer span with the styles and any attributes
            writer.AddAttribute(HtmlTextWriterAttribute.Id, ClientID);
            writer.AddAttribute(HtmlTextWriterAttribute.Class, className);

            // Width is written only when set, so an unset width leaves sizing to the stylesheet
            // classes.
            if (!Width.IsEmpty)
            {
                writer.AddStyleAttribute(HtmlTextWriterStyle.Width, Width.ToString());
            }
            writer.RenderBeginTag(HtmlTextWriterTag.Div);
            
            // Spit out the individual radio buttons
            for (int i = 0; i < Items.Count; i++)
            {
                RenderItem(i, writer);
            }
            
            // Add a div with class to clear floats
            writer.AddAttribute(HtmlTextWriterAttribute.Class, "ClearFloats");
            writer.RenderBeginTag(HtmlTextWriterTag.Div);
            writer.RenderEndTag();

            // End the span
            writer.RenderEndTag();

            // Validators are rendered after the outer div closes, so their messages appear below
            // the list.
            RenderValidators(writer);

            // necessary for callbacks
            if (Page != null)
                Page.ClientScript.
                    RegisterForEventValidation(UniqueID);
        }
        
    }
}
