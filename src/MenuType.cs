    /// <summary>
    /// Four menu kinds, with Total last so its value equals their count, four.
    /// </summary>
    public enum MenuType
    {
        MainMenu,
        ResultScreen,
        GameOver,
        GamePause,
        Total
    }
