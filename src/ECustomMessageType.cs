namespace CoffeeBean
{
    public enum ECustomMessageType
    {
        /// <summary>args: int gold, bool animate</summary>
        UPDATE_GOLD,
        /// <summary>args: int gems, bool animate</summary>
        UPDATE_DIAMOND,
        /// <summary>no args</summary>
        UPDATA_BUG_CAPACITY,
        /// <summary>args: BugData</summary>
        BUGSYNTHESIS,
    }
}
