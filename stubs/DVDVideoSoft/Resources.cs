// A small replacement of the maker's DVDVideoSoft.Resources library: the common texts.
namespace DVDVideoSoft.Resources
{
	public static class CommonData
	{
		public const string FilesNotOpened = "Some files could not be opened:";
		public const string Play = "Play";
		public const string Stop = "Stop";
		public const string Warning = "Warning";
	}
}
