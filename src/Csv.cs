/// <summary>
/// CSV field helper for ExcelData.ReadCSV.
/// </summary>
public static class Csv
{
    /// <summary>
    /// A quoted field loses its surrounding quotes and has each doubled quote ("") turned into
    /// one ("); an unquoted field is returned as it is.
    /// </summary>
    public static string Unescape(string field)
    {
        if (field != null && field.Length >= 2 && field[0] == '"' && field[field.Length - 1] == '"')
        {
            return field.Substring(1, field.Length - 2).Replace("\"\"", "\"");
        }
        return field;
    }
}
