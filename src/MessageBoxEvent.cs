    /// <summary>
    /// The sound a MessageBox plays when it opens. None plays nothing.
    /// </summary>
    public enum MessageBoxEvent
    {
        None,
        Success,
        Failed,
        GameOver
    }
