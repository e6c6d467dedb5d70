/*
 * Serializable value type pairing a bug id with its grade; copies do not share changes.
 */
using CoffeeBean;

[System.Serializable]
public struct BugData
{
	public int id;
	public int grade;

	public BugData(int id, int grade)
	{
		this.id = id;
		this.grade = grade;
	}
	
	public void SetGrade(int grade)
	{
		this.grade = grade;
	}	
}
