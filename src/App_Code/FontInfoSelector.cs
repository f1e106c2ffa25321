/*
 * A composite control that edits font settings and keeps them as a serialized FontInfo string in
 * view state. CreateChildControls builds a one-row table of name and size drop-downs, back and
 * fore color pickers, a style selector and a sample label, and DataBind fills those inputs from
 * the stored FontInfo. Because OnLoad registers the control for postback and LoadPostData returns
 * true, the page calls RaisePostDataChangedEvent on each postback. That call compares the inputs
 * with the stored FontInfo, writes any difference back and raises Changed, and Render then styles
 * the sample label from the result.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using CymeVik.Business.Core.Utils;
using CymeVik.Business.Workspaces;
using Telerik.Web.UI;
using System.Drawing.Text;
using CymeVik.Common.Core;
using System.Collections.Specialized;
using FontInfo = CymeVik.Business.Workspaces.FontInfo;

namespace App_Code
{
  public class FontInfoSelector : CompositeControl, IPostBackDataHandler
  {
    /// <summary>
    /// Backing delegate for Changed; it is invoked only from RaisePostDataChangedEvent.
    /// </summary>
    private EventHandler<EventArgs> _changed;

    private DropDownList _fontNameDrop;
    private DropDownList _fontSizeDrop;
    private FontStyleSelector _fontStyleSelector;
    private RadColorPicker _backColorPicker;
    private RadColorPicker _foreColorPicker;
    private Label _example;

    public event EventHandler<EventArgs> Changed
    {
      add
      {
        this._changed += value;
      }
      remove
      {
        this._changed -= value;
      }
    }

    /// <summary>
    /// When view state holds nothing, a default FontInfo is stored and returned. Otherwise each
    /// read deserializes the stored string, so edits to the returned object last only once it is
    /// assigned back through the setter.
    /// </summary>
    public FontInfo FontInfo
    {
      get
      {
        string serializedObject = (string)this.ViewState["FontInfoSerialized"];
        if (serializedObject == null)
        {
          FontInfo fontInfo = new FontInfo();
          ViewState["FontInfoSerialized"] = LinqEntityUtils.Serialize(fontInfo);
          return fontInfo;
        }
        return LinqEntityUtils.Deserialize<FontInfo>(serializedObject);
      }
      set
      {
        ViewState["FontInfoSerialized"] = LinqEntityUtils.Serialize(value);
      }
    }

    /// <summary>
    /// Child controls are only created here and are filled in DataBind; OnInit and OnLoad call
    /// EnsureChildControls so they exist before posted values are read.
    /// </summary>
    protected override void CreateChildControls()
    {
      base.CreateChildControls();

      _backColorPicker = new RadColorPicker();
      _backColorPicker.ShowIcon = true;

      _foreColorPicker = new RadColorPicker();
      _foreColorPicker.ShowIcon = true;

      _fontSizeDrop = new DropDownList();

      _fontNameDrop = new DropDownList();

      _fontStyleSelector = new FontStyleSelector();

      _example = new Label();

      CssClass = "FontInfoSelector";
      _fontSizeDrop.CssClass = "FontSizeDrop";

      // The order of AddCell calls in CreateTable is the left-to-right order of the inputs on
      // screen.
      Table table = CreateTable();
      Controls.Add(table);
    }

    private Table CreateTable()
    {
      Table t = new Table();

      TableRow row = new TableRow();

      AddCell(row, _fontNameDrop);
      AddCell(row, _fontSizeDrop);
      AddCell(row, _backColorPicker);
      AddCell(row, new LiteralControl("<b>A</b>"));
      AddCell(row, _foreColorPicker);
      AddCell(row, _fontStyleSelector);
      AddCell(row, _example);

      t.Rows.Add(row);

      return t;
    }

    /// <summary>
    /// Called from Render, so the sample shows FontInfo after any change made during postback
    /// handling, not the value it had at bind time.
    /// </summary>
    private void InitializeExample()
    {
      _example.Text = "Example";
      _example.Style["padding"] = "4px";
      _example.BackColor = FontInfo.BackColor;
      _example.ForeColor = FontInfo.ForeColor;
      _example.Font.Size = FontInfo.Size;
      _example.Font.Name = FontInfo.FontName;
      _example.Font.Bold = FontInfo.Bold;
      _example.Font.Italic = FontInfo.Italic;
      _example.Font.Underline = FontInfo.Underline;
    }

    public override void DataBind()
    {
      EnsureChildControls();
      base.DataBind();
      _backColorPicker.SelectedColor = FontInfo.BackColor;
      _foreColorPicker.SelectedColor = FontInfo.ForeColor;
      InitializeFontNameDrop();
      InitializeFontSizeDrop();
    }

    protected override void OnInit(EventArgs e)
    {
      base.OnInit(e);
      EnsureChildControls();
    }

    protected override void Render(HtmlTextWriter writer)
    {
      InitializeExample();
      base.Render(writer);
    }

    protected override void OnLoad(EventArgs e)
    {
      base.OnLoad(e);
      // Makes the page call LoadPostData and RaisePostDataChangedEvent for this control even
      // though no posted field is named after its UniqueID.
      Page.RegisterRequiresPostBack(this);
      EnsureChildControls();
    }

    /// <summary>
    /// A hidden control reports no change and leaves FontInfo untouched. Otherwise seven fields are
    /// compared; for example a stored size of 10 with "12" selected counts as a change.
    /// </summary>
    private bool HandleChangedEvent()
    {
      if (!Visible)
      {
        return false;
      }

      // If there's a change, I construct a new FontInfo, assign it to 
      // FontInfo, and return true.
      int fontSize = TypeConvert.ChangeType<int>(_fontSizeDrop.SelectedValue);
      bool isChanged =
        FontInfo.FontName != _fontNameDrop.SelectedValue ||
        FontInfo.Size != fontSize ||
        FontInfo.BackColor != _backColorPicker.SelectedColor ||
        FontInfo.ForeColor != _foreColorPicker.SelectedColor ||
        FontInfo.Bold != _fontStyleSelector.Bold ||
        FontInfo.Italic != _fontStyleSelector.Italic ||
        FontInfo.Underline != _fontStyleSelector.Underline;

      if(isChanged)
      {
        // The edited object is a deserialized copy, so the final assignment to FontInfo is what
        // reserializes it into view state; without it the edits would be lost.
        FontInfo newFontInfo = FontInfo;
        newFontInfo.FontName = _fontNameDrop.SelectedValue;
        newFontInfo.Size = fontSize;
        newFontInfo.BackColor = _backColorPicker.SelectedColor;
        newFontInfo.ForeColor = _foreColorPicker.SelectedColor;
        newFontInfo.Bold = _fontStyleSelector.Bold;
        newFontInfo.Italic = _fontStyleSelector.Italic;
        newFontInfo.Underline = _fontStyleSelector.Underline;
        FontInfo = newFontInfo;
      }
      return isChanged;
    }

    void AddCell(TableRow row, Control control)
    {
      TableCell cell = new TableCell();
      cell.Controls.Add(control);
      row.Cells.Add(cell);
    }

    /// <summary>
    /// Lists the font families installed on the web server, using the family name as both value and
    /// text, then selects the stored font name.
    /// </summary>
    private void InitializeFontNameDrop()
    {
      InstalledFontCollection collection = new InstalledFontCollection();
      _fontNameDrop.DataSource = collection.Families;
      _fontNameDrop.DataValueField = "Name";
      _fontNameDrop.DataTextField = "Name";
      _fontNameDrop.DataBind();
      _fontNameDrop.SelectedValue = FontInfo.FontName;
    }

    /// <summary>
    /// Items are cleared first so repeated DataBind calls do not add duplicates; value and text are
    /// the same number, and a stored size of 12 selects "12".
    /// </summary>
    private void InitializeFontSizeDrop()
    {
      _fontSizeDrop.Items.Clear();
      AddPoint(_fontSizeDrop, 6);
      AddPoint(_fontSizeDrop, 8);
      AddPoint(_fontSizeDrop, 10);
      AddPoint(_fontSizeDrop, 12);
      AddPoint(_fontSizeDrop, 14);
      AddPoint(_fontSizeDrop, 16);
      AddPoint(_fontSizeDrop, 18);
      AddPoint(_fontSizeDrop, 20);
      AddPoint(_fontSizeDrop, 22);
      AddPoint(_fontSizeDrop, 24);
      AddPoint(_fontSizeDrop, 26);
      AddPoint(_fontSizeDrop, 28);
      AddPoint(_fontSizeDrop, 23);

      _fontSizeDrop.SelectedValue = FontInfo.Size.ToString();
    }

    private static void AddPoint(ListControl fontSizeDrop, int pointSize)
    {
      fontSizeDrop.Items.Add(new ListItem(pointSize.ToString(), pointSize.ToString()));
    }

    #region IPostBackDataHandler Members

    /// <summary>
    /// Returns true without reading postCollection, so RaisePostDataChangedEvent runs on every
    /// postback and HandleChangedEvent decides whether anything changed.
    /// </summary>
    public bool LoadPostData(string postDataKey, NameValueCollection postCollection)
    {
      return true;
    }

    /// <summary>
    /// Changed is raised only when HandleChangedEvent found a difference and at least one handler
    /// is attached.
    /// </summary>
    public void RaisePostDataChangedEvent()   // required for IPostBackDataHandler, but all we need it trigger our custom event
    {
      bool changed = HandleChangedEvent();
      if (changed && this._changed != null)
      {
        this._changed(this, EventArgs.Empty);
      }
    }

    #endregion
  }
}
