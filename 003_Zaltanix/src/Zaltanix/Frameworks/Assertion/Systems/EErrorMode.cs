namespace Zaltanix.Frameworks.Assertion.Systems
{
    /// <summary>
    /// When a check fails: OnFalse when the comparison is false; the other modes when it is true.
    /// </summary>
    public enum EErrorMode
    {
        OnFalse,
        None,
        USER
    }
}
