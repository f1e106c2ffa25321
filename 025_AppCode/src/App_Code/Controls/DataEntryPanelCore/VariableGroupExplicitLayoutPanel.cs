/*
 * Renders a variable group's explicit layout by splitting the layout string at each match of the
 * group layout variable regex. The text between matches becomes literal controls. Each match's
 * first group names a variable, looked up by data export name and replaced by a bound
 * VariablePanel. RenderedVariables is rebuilt on every DataBind and lists the variables that
 * produced a panel; placeholders that name no variable are dropped.
 */
using System;
using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Text.RegularExpressions;
using System.Collections;
using CymeVik.Business.Variables;
using CymeVik.Web.UI.Variables;

namespace App_Code.Controls.DataEntryPanelCore
{
  public class VariableGroupExplicitLayoutPanel : WebControl
  {
    /// <summary>
    /// Running display number shared by all the panels this instance creates. DataBind does not
    /// reset it, so binding again continues the count.
    /// </summary>
    private int _sequenceNumber;

    private IDictionary<string, IVariableExt> _variableDictionary;

    public VariableGroupExplicitLayoutPanel( DataEntryPanelDisplayContext displayContext, IVariableGroupExt variableGroup, bool readOnly )
    {
      DisplayContext = displayContext;
      VariableGroup = variableGroup;
      ReadOnly = readOnly;
    }

    public DataEntryPanelDisplayContext DisplayContext { get; private set; }

    public bool ReadOnly { get; private set; }

    public IList<IVariableExt> RenderedVariables { get; set; }

    private IDictionary<string, IVariableExt> VariableDictionary
    {
      get
      {
        // Built once on first use with current-culture case-insensitive keys, so 'Weight' and
        // 'WEIGHT' find the same variable. Dictionary.Add throws if two variables share an export
        // name under that comparison.
        if( this._variableDictionary == null )
        {
          this._variableDictionary = new Dictionary<string, IVariableExt>( StringComparer.CurrentCultureIgnoreCase );
          foreach( var variable in VariableGroup.Variables )
            this._variableDictionary.Add( variable.DataExportName, variable );
        }

        return this._variableDictionary;
      }
    }

    public IVariableGroupExt VariableGroup { get; private set; }

    public override void DataBind()
    {
      base.DataBind();

      RenderedVariables = new List<IVariableExt>();

      var layout = VariableGroup.Layout;
      if( ! string.IsNullOrEmpty( layout ) )
      {
        var matches = CymeVik.Business.Variables.VariableGroup.VariableGroupLayoutVariableRegex.Matches( layout );
        if( matches.Count == 0 )
        {
          Controls.Add( new LiteralControl( layout ) );
          return;
        }

        // index marks the end of the previous match. Example: a match at index 10 with length 6
        // emits characters 0–9 as a literal, then the panel, and index becomes 16 for the rest.
        int index = 0;

        foreach( Match match in matches )
        {
          int next = match.Index;
          string before = layout.Substring( index, next - index );
          Controls.Add( new LiteralControl( before ) );

          string code = match.Groups[ 1 ].Value;
          var control = GetVariableControl( code );
          if( control != null )
            Controls.Add( control );

          index = match.Index + match.Value.Length;
        }

        if( index < layout.Length )
          Controls.Add( new LiteralControl( layout.Substring( index ) ) );
      }
    }

    private IVariableExt GetVariable( string dataExportName )
    {
      IVariableExt variable;
      this.VariableDictionary.TryGetValue( dataExportName, out variable );
      return variable;
    }

    private Control GetVariableControl( string code )
    {
      var variable = GetVariable( code );

      if( variable != null )
      {
        // A variable marked NotNumbered reuses the current number instead of taking a new one,
        // which is 0 if no variable has been numbered yet.
        if( variable.NotNumbered == false )
          _sequenceNumber++;
        RenderedVariables.Add( variable );
        var vpo = new VariablePanelVariable( _sequenceNumber, variable, VariableGroup );
        var panel = new VariablePanel( DisplayContext, vpo, ReadOnly );
        panel.DataBind();
        return panel;
      }

      return null;
    }
  }
}
