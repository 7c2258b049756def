namespace zaltanix.coreserver.calls
{
    /// <summary>
    /// A call's result code read as an enum; OK and ERROR carry the server's codes (ErrorCodes).
    /// </summary>
    public enum CallResult
    {
        CALL_OK = ErrorCodes.ResultOK,
        CALL_ERROR = ErrorCodes.ResultCallError,
        CALL_FAIL_MAX_NUM_REUQUESTS,
        CALL_FAIL_MAX_TIME,
        CALL_NOT_ASKED
    }
}
