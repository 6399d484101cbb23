namespace DraneLia.Controls
{
    /// <summary>
    /// The outcome of a login attempt, reported through LoginControl.LoggedIn.
    /// </summary>
    public enum eLoginResult
    {
        Closed,
        Granted,
        Failed,
        No_Internet,
        Cancel
    }
}
