/// <summary>
/// One bag slot: a bug (id and grade) and how many of it the bag holds. Saved with LitJson.
/// </summary>
public class BagItemData
{
    public BugData bugData;
    public int num;
}
