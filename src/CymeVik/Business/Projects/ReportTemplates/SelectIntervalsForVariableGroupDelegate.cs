namespace CymeVik.Business.Projects.ReportTemplates
{
    #region Usings

    using Common.Core.Enums;

    using Data;


    using Subjects;

    using System;



    using Intervals;
    using System.Collections;

    using Sites;

    #endregion

    #region Method Delegates

    /// <summary>
    /// Defines a delegate representing the method signature needed to retrieve
    /// a collection of intervals for a given variable group using a method with 
    /// the specified signature: 
    /// IList({variableGroupId}variableGroupId).
    /// </summary>
    public delegate IList SelectIntervalsForVariableGroupDelegate(Int32 variableGroupId);

    #endregion
}
