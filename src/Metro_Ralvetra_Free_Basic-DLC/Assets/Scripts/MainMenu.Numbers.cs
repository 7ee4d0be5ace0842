using System;

public partial class MainMenu
{
    // The digits grouped by threes with the locale's mile_separator.
    public static string formatNumber(string number)
    {
        string grouped = string.Empty;
        for (int i = 0; i < number.Length; i++)
        {
            if (i > 0 && (number.Length - i) % 3 == 0) grouped += mile_separator;
            grouped += number[i];
        }
        return grouped;
    }
}
