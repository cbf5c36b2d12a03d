    /// <summary>
    /// The only member is PostDone, so its underlying value is 0.
    /// </summary>
    public enum FbScorePostStatus
    {
        PostDone
    }
