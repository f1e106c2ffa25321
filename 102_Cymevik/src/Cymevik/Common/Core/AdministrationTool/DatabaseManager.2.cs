namespace CymeVik.Common.Core.AdministrationTool
{
    #region Usings

    using System;
    using System.Drawing.Imaging;
    using System.Windows.Forms;

    #endregion

    #region Method Delegates

    /// <summary>
    /// Represents the method that will handle a database error.
    /// </summary>
    public delegate Boolean DatabaseError(DatabaseManagerError error, String message);

    /// <summary>
    /// Represents the method that will handle a database message.
    /// </summary>
    public delegate void DatabaseMessage(String message);

    /// <summary>
    /// Represents the method that will handle the completion of a database operation.
    /// </summary>
    public delegate void DatabaseEventComplete();

    #endregion
}
