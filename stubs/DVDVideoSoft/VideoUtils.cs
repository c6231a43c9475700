// A small replacement of the maker's DVDVideoSoft.VideoUtils library.
namespace DVDVideoSoft.VideoUtils
{
	public static class AudioFormat
	{
		public enum ID { MP3, MP4 }

		/// <summary>The file extension of the format, with its dot.</summary>
		public static string GetFormatExt(ID id) { return "." + id.ToString().ToLowerInvariant(); }
	}
}
