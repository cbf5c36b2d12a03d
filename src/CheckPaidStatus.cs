    /// <summary>
    /// Six states: not yet checked or added, checking or adding, or resolved as paid or not paid.
    /// </summary>
    public enum CheckPaidStatus
    {
        NotChecked,
        NotAdded,
        Checking,
        Adding,
        Paid,
        NotPaid
    }
