using System;
using System.Web;

namespace CymeVik.Web.UI.Core
{
    /// <summary>
    /// Delegate called by data conssumer with a get data method, to retrieve the input values for the data filter
    /// </summary>
    public delegate T GetDataDelegate<T>();
}
