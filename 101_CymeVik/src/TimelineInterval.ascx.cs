/*
 * A user control that exposes a data collection summary and one interval encounter as settable
 * properties. Its Page_Load is empty, so it loads nothing itself.
 */
using System;
using System.Web.UI.WebControls;
using CymeVik.Business.Configuration;
using CymeVik.Business.IntervalsNS;
using CymeVik.Business.Variables;
using CymeVik.Common.Core.DataTypes;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Utils;
using CymeVik.Web.UI.Controls.Standard;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.Caching;
using CymeVik.Web.UI.Core.Pages;
using CymeVik.Web.UI.Misc;
using CymeVik.Web.UI.Navigation;
using CymeVik.Web.UI.Navigation.Pages;
using CymeVik.Web.UI.Utils;

public partial class Subjects_Controls_TimelineInterval : System.Web.UI.UserControl
{
    /// <summary>
    /// Both properties are plain auto-properties, so they are not kept across postbacks.
    /// </summary>
    public DataCollectionSummary DataCollectionSummary { get; set; }

    public IntervalEncounter IntervalEncounter { get; set; }

    protected void Page_Load(object sender, EventArgs e)
    {
   
    }

}
