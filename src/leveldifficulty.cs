/// <summary>
/// Plain data record pairing an id with a long difficulty value and a type string.
/// </summary>
public class leveldifficulty
{
    public int id;
    public long difficulty;
    public string type;
}
