/*
 * Radio list for the variable panel that writes its own markup. Render emits an outer div with the
 * client ID, a class carrying the direction and any custom attributes, then one RenderItem call
 * per item, a clear-floats div, the validators, and an event-validation registration for the
 * list's unique ID. Each item is a div holding a radio input named after the list plus its label,
 * so all inputs of one list form a single group.
 */
using System.Globalization;
using System.Web.UI.WebControls;
using CymeVik.Web.UI.Controls.Input.Generic;
using System.Web.UI;
using RadioButtonList = CymeVik.Web.UI.Controls.Input.Generic.RadioButtonList;
using RadioButton = System.Web.UI.WebControls.RadioButton;

namespace CymeVik.Web.UI.Variables
{
	public class VariablePanelRadioButtonList : RadioButtonList
	{
		/// <summary>
		/// A temporary RadioButton is added to the child controls only to get a ClientID for the
		/// input and the label's for attribute, and is removed once the item is written.
		/// </summary>
		protected void RenderItem(int repeatIndex, HtmlTextWriter writer)
		{
			//control
			var radioButton = new RadioButton();
			Controls.Add(radioButton);

			//item
			var listItem = Items[repeatIndex];

			//id & name
			radioButton.ID = repeatIndex.ToString(CultureInfo.InvariantCulture);

			//hide option with null/'' text and value
			if (listItem.Text == "null" && listItem.Value == "") {
				// Hides the item the factory adds with text null and empty value; the style lands
				// on the item's outer div because that is the next tag rendered.
				writer.AddAttribute(HtmlTextWriterAttribute.Style, "display: none;");
			}

			//begin first level div
			writer.AddAttribute(HtmlTextWriterAttribute.Class, "RadioButton");
			writer.RenderBeginTag(HtmlTextWriterTag.Div);

			//radiobutton
			writer.AddAttribute(HtmlTextWriterAttribute.Id, radioButton.ClientID);
			// Every input shares the list's UniqueID as name, so the chosen value posts under the
			// list's own key.
			writer.AddAttribute(HtmlTextWriterAttribute.Name, UniqueID);
			writer.AddAttribute(HtmlTextWriterAttribute.Type, "radio");
			writer.AddAttribute(HtmlTextWriterAttribute.Value, listItem.Value);

			//check
			if (listItem.Selected)
			{
				writer.AddAttribute(HtmlTextWriterAttribute.Checked, "true");
			}

			//input
			writer.RenderBeginTag(HtmlTextWriterTag.Input);
			writer.RenderEndTag();

			//begin second div
			writer.AddAttribute(HtmlTextWriterAttribute.Class, "RadioButtonLabel");
			writer.RenderBeginTag(HtmlTextWriterTag.Div);

			//label
			writer.AddAttribute(HtmlTextWriterAttribute.For, radioButton.ClientID);
			writer.RenderBeginTag(HtmlTextWriterTag.Label);
			writer.Write(listItem.Text);
			writer.RenderEndTag();
			
			//end second div
			writer.RenderEndTag();
			
			//end first div
			writer.RenderEndTag();

			//remove radiobutton
			Controls.Remove(radioButton);
		}

		protected override void Render(HtmlTextWriter writer)
		{
			//exit if no items
			if (Items.Count == 0)
			{
				// An empty list renders nothing, not even its validators.
				return;
			}

			//class
			string cssClass = "RadioButtonList";
			// The horizontal class is built from RepeatDirection here.
			if (RepeatDirection == RepeatDirection.Horizontal)
			{
				cssClass += " HorizontalRadioButtonList";
			}

			//adds attributes, like custom attributes aded in aspx page.
			foreach (string attributeName in Attributes.Keys)
			{
				writer.AddAttribute(attributeName, Attributes[attributeName]);
			}

			writer.AddAttribute(HtmlTextWriterAttribute.Id, ClientID);
			writer.AddAttribute(HtmlTextWriterAttribute.Class, cssClass);

			//add width
			if (!Width.IsEmpty)
			{
				writer.AddStyleAttribute(HtmlTextWriterStyle.Width, Width.ToString());
			}

			//begin div
			writer.RenderBeginTag(HtmlTextWriterTag.Div);

			//begin list
			for (int l = 0; l < Items.Count; l ++)
			{
				RenderItem(l, writer);
			}

			//clear-floats div
			writer.AddAttribute(HtmlTextWriterAttribute.Class, "ClearFloats");
			writer.RenderBeginTag(HtmlTextWriterTag.Div);
			writer.RenderEndTag();

			//end div
			writer.RenderEndTag();

			//render validators
			RenderValidators(writer);

			//client script
			if (Page != null)
			{
				// Registers the list's UniqueID for event validation, matching the shared input
				// name.
				Page.ClientScript.RegisterForEventValidation(UniqueID);
			}
		}
	}
}
