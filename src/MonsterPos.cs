/// <summary>
/// One monster spawn of a level wave (ZalviniaLevelData.Mons), saved with LitJson.
/// </summary>
public class MonsterPos
{
    /// <summary>
    /// 1-based index into NormalGameLevel.MonS.
    /// </summary>
    public int MonID;
    public int MonAI;
    public float BirthTime;
    public int repeatCount;
    public float repeatCountTime;
    /// <summary>
    /// 1-based wave number.
    /// </summary>
    public int bo_ID;
    public float x;
    public float y;
}
