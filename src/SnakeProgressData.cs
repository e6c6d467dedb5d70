/// <summary>
/// Plain data records: lucky-draw entries with a gold value and a draw weight, bug unlock entries
/// with animation, icon and ronghe image names, capacity tiers with a number and diamonds, and
/// level reward entries.
/// </summary>
public class LuckyDrawData
{
	public int id;
	public string name;
	public int gold;
	public int probability;

	public override string ToString()
	{
		return string.Format("id={0} name={1} gold={2} probability={3}",id,name,gold,probability);
	}
}

public class RoleUnlockData
{
	public int id;
	public string name;
	public string miaoshu;
	public int colour;
	public int unlock;
	public string anim_name;
	public string icon;
	public string ronghe;
}

public class BugCapacityData
{
	public int number;
	public int diamonds;
}

public class RewardLvData
{
	public int id;
	public string miaoshu;
	public string name;
	/// <summary>
	/// Reward type: 1 shows a bug, 2 a gold icon and 3 a gem icon, as RewardMoreItem displays them.
	/// </summary>
	public int type;
	public int goods;
	public int reward;
	public int probability;
}
