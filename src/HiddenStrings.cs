namespace FreeVideoToApp
{
	// The program keeps some of its own strings hidden from a reader. They are not decoded here:
	// each of these hands back an empty string for every index.

	internal static class StringTable
	{
		internal static string Get(int index) { return ""; }
	}

	internal static class Bits
	{
		internal static string GetString(int index) { return ""; }
	}

	internal sealed class HiddenTexts
	{
		internal string this[int index] { get { return ""; } }
	}

	internal static class MyStrings
	{
		internal static readonly HiddenTexts Loc_Texts = new HiddenTexts();
	}

	internal static class Localizer
	{
		internal static readonly HiddenTexts Loc_Texts = new HiddenTexts();
	}
}
