/*
 * Builds the data entry markup for one variable group as a data-bound composite control and
 * reports whether its answers validate. Child controls are built only while data binding. They
 * consist of a wrapper div with an anchor and heading, then the explicit layout panel, then every
 * remaining variable of the group, shown either as a matrix or as individual variable panels
 * between the group's template header and footer. Variables already placed by the explicit layout
 * are removed by VariableId, so none renders twice. IsValid may switch validators off for an empty
 * group, and Render turns them all back on before output.
 */
using System;
using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Linq;
using CymeVik.Business.Variables;
using CymeVik.Web.UI.Controls.Validation;
using CymeVik.Web.UI.Variables;
using CymeVik.Web.UI.Utils;
using ValidationSummary = CymeVik.Web.UI.Controls.Validation.ValidationSummary;

namespace App_Code.Controls.DataEntryPanelCore
{
  public class VariableGroupPanel : CompositeDataBoundControl
  {
    public VariableGroupPanel( DataEntryPanelDisplayContext displayContext, IVariableGroupExt variableGroup, bool readOnly )
    {
      DisplayContext = displayContext;
      VariableGroup = variableGroup;
      ReadOnly = readOnly;
    }

    public DataEntryPanelDisplayContext DisplayContext { get; private set; }

    public bool IsValid
    {
      get
      {
        // A group marked not collected counts as valid without inspecting its controls.
        if( DisplayContext.ItemProvider.IsVariableGroupNotCollected( VariableGroup.VariableGroupId ) )
          return true;

        var answerControls = ControlUtils.FindAllControls<AnswerControl>( this );
        bool hasValues = false;
        foreach( AnswerControl c in answerControls )
          if( !string.IsNullOrEmpty( c.Value.Value ) )
            hasValues = true;

        bool isValid = true;
        // With no answered control, the group passes and its validators are switched off. With at
        // least one answer, every control's IsValid is evaluated.
        if( hasValues == false )
        {
          // disable validators if there are no values in case row required functionality is on
          IList<BaseValidator> validators = ControlUtils.FindAllChildren<BaseValidator>( this );
          foreach( BaseValidator v in validators )
            v.Enabled = false;
        }
        else
        {
          foreach( var c in answerControls )
            if( c.IsValid == false )
            {
              isValid = false;
              // DO NOT break so that we collect answer control values when required
            }
        }

        return isValid;
      }
    }

    public IVariableGroupExt VariableGroup { get; private set; }

    protected bool ReadOnly { get; private set; }

    protected override int CreateChildControls( System.Collections.IEnumerable dataSource, bool dataBinding )
    {
      // Returns 0 and builds nothing when not data binding, so child controls exist only after
      // DataBind.
      if( dataBinding == false )
        return 0;

      // Reset before any panel of this group is created, including those built inside the explicit
      // layout panel.
      VariablePanel.NextPanelNumber = 0;

      // A signed group is forced read-only unless previewing. This must happen before any child
      // panel is created, because each panel receives ReadOnly in its constructor.
      bool isSigned = DisplayContext.ItemProvider.IsVariableGroupSigned( VariableGroup.VariableGroupId );
      if( isSigned && !DisplayContext.Preview )
        ReadOnly = true;

      var variables = DisplayContext.ItemProvider.GetVariableGroupVariables( VariableGroup.VariableGroupId );

      Panel panel = CreateVariableGroupPanelDiv();
      Controls.Add( panel );

      panel.Controls.Add( CreateVariableGroupHeading( VariableGroup ) );

      panel.Controls.Add( new LiteralControl( "<div class='Variables'>" ) );

      var explicitLayoutPanel = CreateExplicitLayoutPanel();
      panel.Controls.Add( explicitLayoutPanel );

      panel.Controls.Add( new LiteralControl( VariableGroup.LayoutTemplateHeader ) );

      // RemoveAll edits in place the list obtained from the provider, so the count returned at the
      // end covers only the variables the explicit layout did not place.
      variables.RemoveAll( v => explicitLayoutPanel.RenderedVariables.Select( rv => rv.VariableId ).Contains( v.Variable.VariableId ) );
      if( VariableGroup.LayoutTemplateType == LayoutTemplateType.MatrixWithSections )
      {
        var m = new MatrixTable( DisplayContext, this, ReadOnly );
        m.Variables = variables;
        m.DataBind();
        panel.Controls.Add( m );
      }
      else
      {
        foreach( var v in variables )
        {
          // The override header and footer wrap only variables whose own layout type is not
          // Default, and each is skipped when empty.
          var addOverride = v.Variable.LayoutTemplateType != LayoutTemplateType.Default;
          if( addOverride && !string.IsNullOrEmpty( VariableGroup.LayoutTemplateOverrideHeader ) )
            panel.Controls.Add( new LiteralControl( VariableGroup.LayoutTemplateOverrideHeader ) );

          panel.Controls.Add( CreateVariablePanel( v ) );

          if( addOverride && !string.IsNullOrEmpty( VariableGroup.LayoutTemplateOverrideFooter ) )
            panel.Controls.Add( new LiteralControl( VariableGroup.LayoutTemplateOverrideFooter ) );
        }
      }

      panel.Controls.Add( new LiteralControl( "<div class='ClearLeft'></div>" ) );
      panel.Controls.Add( new LiteralControl( "<div class='ClearRight'></div>" ) );

      panel.Controls.Add( new LiteralControl( VariableGroup.LayoutTemplateFooter ) );

      // Closes the <div class='Variables'> opened above.
      panel.Controls.Add( new LiteralControl( "</div>" ) );

      return variables.Count;
    }

    private static Panel CreateVariableGroupHeading( IVariableGroupExt variableGroup )
    {
      // Visible false keeps the heading from rendering when the group name is not to be displayed.
      var panel = new Panel
                    {
                      Visible = variableGroup.IsNameDisplayed,
                      CssClass = "VariableGroupHeading",
                      Controls =
                      {
                        new LiteralControl( "<div class='VariableGroupName'>" + variableGroup.VariableGroupName + "</div>" )
                      }
                    };
      return panel;
    }

    protected override void Render( HtmlTextWriter writer )
    {
      // Re-enables every validator before output, undoing any disabling done in IsValid for the
      // rendered page.
      var validators = ControlUtils.FindAllChildren<BaseValidator>( this );
      foreach( BaseValidator v in validators )
        v.Enabled = true;

      base.Render( writer );
    }

    public VariablePanel CreateVariablePanel( VariablePanelVariable variable )
    {
      var variablePanel = new VariablePanel( DisplayContext, variable, ReadOnly );
      variablePanel.DataBind();

      return variablePanel;
    }

    private VariableGroupExplicitLayoutPanel CreateExplicitLayoutPanel()
    {
      var variableGroupExplicitLayoutPanel = new VariableGroupExplicitLayoutPanel( DisplayContext, VariableGroup, ReadOnly );
      variableGroupExplicitLayoutPanel.DataBind();

      return variableGroupExplicitLayoutPanel;
    }

    private Panel CreateVariableGroupPanelDiv()
    {
      var panel = new Panel();
      panel.CssClass = "VariableGroupPanel " + VariableGroup.CssClass;
      panel.Attributes[ "VariableGroupId" ] = VariableGroup.VariableGroupId.ToString( System.Globalization.CultureInfo.InvariantCulture );

      // Example: id 42 gives the attribute VariableGroupId='42' and the anchor <a
      // name='vgid42'></a>, both formatted with the invariant culture.
      var lit = string.Format( "<a name='vgid{0}'></a>", VariableGroup.VariableGroupId.ToString( System.Globalization.CultureInfo.InvariantCulture ) );
      panel.Controls.Add( new LiteralControl( lit ) );
      return panel;
    }
  }
}
