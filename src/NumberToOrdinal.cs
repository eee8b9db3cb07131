/// <summary>A number as an ordinal in a language: English 1st, 2nd, 3rd, 4th, 11th, 21st; other languages "1.".</summary>
public static class NumberToOrdinal
{
	public static string ToOrdinal(int number, string languageCode)
	{
		if (languageCode != "en")
		{
			return number + ".";
		}
		if (number % 100 >= 11 && number % 100 <= 13)
		{
			return number + "th";
		}
		switch (number % 10)
		{
			case 1:
				return number + "st";
			case 2:
				return number + "nd";
			case 3:
				return number + "rd";
			default:
				return number + "th";
		}
	}
}
