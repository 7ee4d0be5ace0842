using System;

public partial class MainMenu
{
    // The digits grouped by threes with the locale's mile_separator; a minus sign stays in front.
    public static string formatNumber(string number)
    {
        string grouped = string.Empty;
        int first = number.StartsWith("-") ? 1 : 0;
        for (int i = 0; i < number.Length; i++)
        {
            if (i > first && (number.Length - i) % 3 == 0) grouped += mile_separator;
            grouped += number[i];
        }
        return grouped;
    }
}
