using System;
using System.Web;

namespace CymeVik.Web.UI.Controls.ListViews {
    /// <summary>
    /// Delegate with source get data called by dataitem consumer and called by the dataitem 
    /// hosting control, for deterministing whether the filter should clear all of its data.
    /// </summary>
    public delegate object GetDataSourceDelegate();
}
