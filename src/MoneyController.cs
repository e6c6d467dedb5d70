/*
 * Stores gold and diamonds in PlayerPrefs. Reading a missing key writes 0 first, and setting a
 * negative amount stores 0, so −5 becomes 0.
 */
using UnityEngine;

public class MoneyController : MonoBehaviour
{
	public static int AllGold
	{
		get
		{
			if (!PlayerPrefs.HasKey("新金币"))
			{
				PlayerPrefs.SetInt("新金币", 0);
				return 0;
			}
			return PlayerPrefs.GetInt("新金币");
		}
		set
		{
			if (value < 0)
			{
				PlayerPrefs.SetInt("新金币", 0);
			}
			else
			{
				PlayerPrefs.SetInt("新金币", value);
			}
		}
	}
	public static int AllDiamonds
	{
		get
		{
			if (!PlayerPrefs.HasKey("新钻石"))
			{
				PlayerPrefs.SetInt("新钻石", 0);
				return 0;
			}
			return PlayerPrefs.GetInt("新钻石");
		}
		set
		{
			if (value < 0)
			{
				PlayerPrefs.SetInt("新钻石", 0);
			}
			else
			{
				PlayerPrefs.SetInt("新钻石", value);
			}
		}
	}
}
