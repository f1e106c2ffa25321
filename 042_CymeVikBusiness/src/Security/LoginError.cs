namespace CymeVik.Business.Security
{
    /// <summary>
    /// Login failure reasons. None is 0, and later members take 1 to 3.
    /// </summary>
    public enum LoginError
    {
        None = 0,
        SubjectLoginNotEnabled,
        UsernameNotFound,
        InvalidPassword
    }
}
