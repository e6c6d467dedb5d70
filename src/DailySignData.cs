/// <summary>
/// One row of CSV/qirqiandao_lv (one sign-in day). type: 1 gold, 2 gems, 3 bug; num is the amount;
/// bugbao is the bug id given when type is 3.
/// </summary>
public class DailySignData
{
    public int id;
    public int type;
    public int num;
    public int bugbao;
}
