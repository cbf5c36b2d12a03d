    /// <summary>
    /// Slots of each network's ad settings array. Slot 0 is unused, so the six names of each
    /// network take 1 to 6: MainMenu reads slot 1, GameOver 2, GamePause 3, ResultScreen 5.
    /// </summary>
    public enum MatchAdNetwork
    {
        ADCOLONY_BILLBOARD_FREE = 1,
        ADCOLONY_BILLBOARD_USER,
        ADCOLONY_NONBILLBOARD_FREE,
        ADCOLONY_NONBILLBOARD_USER,
        ADCOLONY_PAYING_USER,
        ADCOLONY_SPECIAL,

        CHARTBOOST_BILLBOARD_FREE = 1,
        CHARTBOOST_BILLBOARD_USER,
        CHARTBOOST_NONBILLBOARD_FREE,
        CHARTBOOST_NONBILLBOARD_USER,
        CHARTBOOST_PAYING_USER,
        CHARTBOOST_SPECIAL,

        IAD_FREE = 1,
        IAD_BILLBOARD_USER,
        IAD_NONBILLBOARD_FREE,
        IAD_NONBILLBOARD_USER,
        IAD_PAYING_USER,
        IAD_SPECIAL,

        GOOGLEADS_BILLBOARD_FREE = 1,
        GOOGLEADS_BILLBOARD_USER,
        GOOGLEADS_NONBILLBOARD_FREE,
        GOOGLEADS_NONBILLBOARD_USER,
        GOOGLEADS_PAYING_USER,
        GOOGLEADS_SPECIAL,

        APPLOVIN_BILLBOARD_FREE = 1,
        APPLOVIN_BILLBOARD_USER,
        APPLOVIN_NONBILLBOARD_FREE,
        APPLOVIN_NONBILLBOARD_USER,
        APPLOVIN_PAYING_USER,
        APPLOVIN_SPECIAL
    }
