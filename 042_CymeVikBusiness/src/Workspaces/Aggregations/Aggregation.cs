/*
 * Holds one aggregation result: the data view item it was computed for, the row grouping it
 * belongs to, and a list of nullable numbers that callers fill through Values after construction.
 * ToString prints the grouping text followed by the values in braces.
 */
using System;
using System.Collections.Generic;
using System.Text;
using CymeVik.Business.Workspaces.Aggregations.GroupBys;

namespace CymeVik.Business.Workspaces.Aggregations
{
  public sealed class Aggregation
  {
    readonly DataViewItemDefinition _dataViewItemDefinition;
    readonly GroupByGrouping _rowGrouping;
    
    public Aggregation( DataViewItemDefinition dataViewItemDefinition, GroupByGrouping rowGrouping )
    {
      _dataViewItemDefinition = dataViewItemDefinition;
      _rowGrouping = rowGrouping;
    }

    public DataViewItemDefinition DataViewItemDefinition
    {
      get { return _dataViewItemDefinition; }
    }

    public GroupByGrouping RowGrouping
    {
      get { return _rowGrouping; }
    }

    public List<Double?> Values
    {
      get { return _values; }
    }

    readonly List<Double?> _values = new List<Double?>();

    public override string ToString()
    {
      var sb = new StringBuilder();
      sb.Append( _rowGrouping.ToString() );
      sb.Append( " {" );
      foreach ( var val in _values )
      {
        sb.Append( val );
        sb.Append( ", " );
      }
      // Drops the ", " left after the last value, so grouping text G with values 1.5 and 2 prints
      // as "G {1.5, 2 }".
      sb.Remove( sb.Length - 2, 2 );
      sb.Append( " }" );
      return sb.ToString();
    }
  }
}
