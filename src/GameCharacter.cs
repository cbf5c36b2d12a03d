    /// <summary>
    /// Six character values, with Total last so its value equals their count, six.
    /// </summary>
    public enum GameCharacter
    {
        farmer,
        nurse,
        old_man,
        school_boy,
        school_girl,
        school_teacher,
        Total
    }
