/*
 * A user control exposing a data collection summary and an interval encounter as settable
 * properties; since Page_Load does nothing, any values reach it only through these setters.
 */
using CymeVik.Business;
using CymeVik.Business.IntervalsNS;
using CymeVik.Business.Variables;
using CymeVik.Web.UI.Entities;
using CymeVik.Web.UI.Navigation;
using CymeVik.Web.UI.Utilities;
using System;
using System.Web.UI;

public partial class Subjects_Controls_TimelineInterval : UserControl
{
    #region Properties

    public DataCollectionSummary DataCollectionSummary { get; set; }
    public IntervalEncounter IntervalEncounter { get; set; }

    #endregion

    #region Methods

    protected void Page_Load(object sender, EventArgs e)
    {
      
    }

    #endregion
}
