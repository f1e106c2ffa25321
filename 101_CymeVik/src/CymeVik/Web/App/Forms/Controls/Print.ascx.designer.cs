namespace CymeVik.Web.App.Forms.Controls {
    
    
    /// <summary>
    /// Print class.
    /// </summary>
    /// <remarks>
    /// Auto-generated class.
    /// </remarks>
    public partial class Print {
        
        /// <summary>
        /// AddPageBeforeEachVariableGroupCheckBox control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::System.Web.UI.WebControls.CheckBox AddPageBeforeEachVariableGroupCheckBox;
        
        /// <summary>
        /// SortVariableGroupsAlphabetically control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::System.Web.UI.WebControls.CheckBox SortVariableGroupsAlphabetically;
        
        /// <summary>
        /// IntervalListView control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::System.Web.UI.WebControls.ListView IntervalListView;
        
        /// <summary>
        /// VariableGroupListView control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::System.Web.UI.WebControls.ListView VariableGroupListView;
    }
}
