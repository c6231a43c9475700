// A small replacement of the maker's DVDVideoSoft.Utils library: only the types and members that
// FreeVideoToApp calls, doing the real work (presets file, settings in the registry, file names).
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;
using Microsoft.Win32;

namespace DVDVideoSoft.Utils
{
	public delegate void VoidIntDelegate(int value);

	public class EventArgs<T> : EventArgs
	{
		public EventArgs(T value) { Value = value; }
		public T Value { get; private set; }
	}

	public class Preset
	{
		public string Category { get; set; }
		public string Name { get; set; }
		public string Description { get; set; }
		/// <summary>The output extension with its dot, e.g. ".mp4".</summary>
		public string Extension { get; set; }
		/// <summary>The ffmpeg output options, e.g. "-c:v libx264 -c:a aac".</summary>
		public string Arguments { get; set; }
	}

	/// <summary>The categories and presets of the presets XML file.</summary>
	[XmlRoot("Presets")]
	public class PresetCollection
	{
		private string fileName;

		public PresetCollection() { Presets = new List<Preset>(); }

		[XmlAttribute]
		public string DefaultCategory { get; set; }

		[XmlElement("Preset")]
		public List<Preset> Presets { get; set; }

		/// <summary>The categories in the order their first preset comes in the file.</summary>
		[XmlIgnore]
		public IList<string> Categories { get { return Presets.Select(p => p.Category).Distinct().ToList(); } }

		public void Load(string path)
		{
			PresetCollection loaded;
			using (FileStream stream = File.OpenRead(path))
				loaded = (PresetCollection)new XmlSerializer(typeof(PresetCollection)).Deserialize(stream);
			if (loaded.Presets.Count == 0)
				throw new InvalidDataException("No presets in " + path);
			Presets = loaded.Presets;
			DefaultCategory = loaded.DefaultCategory;
			fileName = path;
		}

		public void Save()
		{
			using (FileStream stream = File.Create(fileName))
				new XmlSerializer(typeof(PresetCollection)).Serialize(stream, this);
		}
	}

	public class BasicInfo
	{
		public string TagTitle { get; set; }
		public string TagArtist { get; set; }
		public string TagAlbum { get; set; }
		public string TagYear { get; set; }
		public string TagTrack { get; set; }
		public string TagGenreName { get; set; }
		public string TagComment { get; set; }
		public Image TagArtWork { get; set; }
	}

	public class ConversionInfo : BasicInfo
	{
		public ConversionInfo() { SelectedAudioTrackIds = new List<int> { 0 }; }

		public int SelectedVideoTrackId { get; set; }
		/// <summary>The audio tracks to convert, by their position among the input's audio tracks.</summary>
		public IList<int> SelectedAudioTrackIds { get; private set; }
		public double Duration { get; set; }
		public double OriginalFrameRate { get; set; }
		public string Extension { get; set; }
		public int VideoWidth { get; set; }
		public int VideoHeight { get; set; }
	}

	/// <summary>The audio tracks of a media file, one description each.</summary>
	public class TrackSet
	{
		public TrackSet() { Tracks = new List<string>(); }
		public IList<string> Tracks { get; private set; }
	}

	public class ConversionItem
	{
		public ConversionItem(string fileName, string name, ConversionInfo info, TrackSet trackSet)
		{
			FileName = fileName;
			Name = name;
			Info = info;
			TrackSet = trackSet;
		}

		public string FileName { get; private set; }
		public string Name { get; private set; }
		public object Info { get; private set; }
		public object TrackSet { get; private set; }
		public string OutFileName { get; set; }
	}

	public class BasicErrorInfo
	{
		public BasicErrorInfo(Exception exc) { Exc = exc; }
		public Exception Exc { get; private set; }
	}

	/// <summary>Progress of the current file (IsTotal false) or of the whole run, in percent.</summary>
	public class ProgressState
	{
		public ProgressState(bool isTotal, double value) { IsTotal = isTotal; Value = value; }
		public bool IsTotal { get; private set; }
		public double Value { get; private set; }
	}

	/// <summary>Reads the values of one key under HKEY_CURRENT_USER.</summary>
	public class RegistryPropsReader
	{
		private readonly string key;
		public RegistryPropsReader(string key) { this.key = key; }

		public object Read(string name)
		{
			using (RegistryKey k = Registry.CurrentUser.OpenSubKey(key))
				return k == null ? null : k.GetValue(name);
		}
	}

	/// <summary>Writes values into one key under HKEY_CURRENT_USER.</summary>
	public class RegistryPropsWriter
	{
		private readonly string key;
		public RegistryPropsWriter(string key) { this.key = key; }

		public void Write(string name, object value)
		{
			if (value == null)
				return;
			using (RegistryKey k = Registry.CurrentUser.CreateSubKey(key))
				k.SetValue(name, value is bool ? ((bool)value ? 1 : 0) : value);
		}
	}

	public interface IPropsSaveToHelper
	{
		/// <summary>Takes the stored value of name, or def when none is stored, and saves it with SaveTo.</summary>
		void AddStorableValue(string name, object def);
		void SaveTo(RegistryPropsWriter writer);
	}

	/// <summary>Named values shared by the program's parts; the storable ones come from and go to the registry.</summary>
	public class PropsProvider : IPropsSaveToHelper
	{
		private readonly RegistryPropsReader reader;
		private readonly Dictionary<string, object> values = new Dictionary<string, object>();
		private readonly List<string> storable = new List<string>();

		public PropsProvider(RegistryPropsReader reader) { this.reader = reader; }

		void IPropsSaveToHelper.AddStorableValue(string name, object def)
		{
			if (!storable.Contains(name))
				storable.Add(name);
			values[name] = reader.Read(name) ?? def;
		}

		void IPropsSaveToHelper.SaveTo(RegistryPropsWriter writer)
		{
			foreach (string name in storable)
				writer.Write(name, values[name]);
		}

		public T Get<T>(string name, T def)
		{
			object value;
			if (!values.TryGetValue(name, out value) || value == null)
				return def;
			return value is T ? (T)value : (T)Convert.ChangeType(value, typeof(T));
		}

		public int GetInt(string name) { return Get(name, 0); }
		public string GetString(string name) { return Get<string>(name, null); }
		public void Set(string name, object value) { values[name] = value; }
		public bool ContainsKey(string name) { return values.ContainsKey(name); }
	}

	/// <summary>The program's own key under HKEY_CURRENT_USER.</summary>
	public class RegistryHelper
	{
		private readonly string key;
		public RegistryHelper(string key) { this.key = key; }

		public string GetValue(string name, string def)
		{
			object value = new RegistryPropsReader(key).Read(name);
			return value == null ? def : value.ToString();
		}

		public bool IsValueExists(string name) { return new RegistryPropsReader(key).Read(name) != null; }

		/// <summary>Writes the value; a registry failure is ignored.</summary>
		public void SetValueSafe(string name, object value)
		{
			try { new RegistryPropsWriter(key).Write(name, value); }
			catch (Exception) { }
		}
	}

	public static class FileUtils
	{
		public static string MakeSafeName(string name)
		{
			foreach (char c in Path.GetInvalidFileNameChars().Concat(new[] { '\\', ':', '*', '?', '"', '<', '>', '|' }))
				name = name.Replace(c, '_');
			return name;
		}

		/// <summary>Returns "name (n).ext" with the first n for which nothing stands there.</summary>
		public static string AppendIndexToFileName(string path)
		{
			string result;
			int i = 0;
			do
				result = Path.Combine(Path.GetDirectoryName(path), Path.GetFileNameWithoutExtension(path) + " (" + ++i + ")" + Path.GetExtension(path));
			while (File.Exists(result) || Directory.Exists(result));
			return result;
		}

		/// <summary>Opens the folder in the desktop's file manager.</summary>
		public static void OpenDirectory(string path) { Desktop.Open(path); }

		/// <summary>Creates the folder; false when it cannot be created, and then the alternate is created instead.</summary>
		public static bool CreateDirectoryWithAlternate(string path, string alternate)
		{
			try
			{
				Directory.CreateDirectory(path);
				return true;
			}
			catch (Exception)
			{
				Directory.CreateDirectory(alternate);
				return false;
			}
		}
	}

	/// <summary>
	/// Plain stand-in of the web browser and the file manager: the address or the folder is handed
	/// to xdg-open (Mono cannot open them through Process.Start, which looks for Windows' shell).
	/// </summary>
	public static class Desktop
	{
		public static void Open(string target)
		{
			Process.Start(new ProcessStartInfo("xdg-open", "\"" + target + "\"") { UseShellExecute = false });
		}
	}

	public static class VideoDefs
	{
		public enum DVSConverterError { OK = 0, CANNOT_OPEN_INPUT, INVALID_PRESET, CONVERSION_FAILED, CANCELLED }

		private static readonly string[] videoExtensions = { ".avi", ".mp4", ".m4v", ".mkv", ".mov", ".wmv", ".flv", ".webm", ".mpg", ".mpeg", ".3gp", ".ts", ".vob" };
		private static readonly string[] taggableExtensions = { ".mp3", ".mp4", ".m4a", ".m4v", ".mov" };

		public static string AllVideoFormatsFileDialogFilter
		{
			get { return "Video files|" + string.Join(";", videoExtensions.Select(e => "*" + e)) + "|All files|*.*"; }
		}

		public static bool IsVideoFormat(string path) { return videoExtensions.Contains(Path.GetExtension(path).ToLowerInvariant()); }
		public static bool IsTaggableFormat(string path) { return taggableExtensions.Contains(Path.GetExtension(path).ToLowerInvariant()); }
	}

	public static class FormattingFunctions
	{
		public static bool IsTrueValue(string value) { return new[] { "1", "true", "yes", "on" }.Contains((value ?? "").Trim().ToLowerInvariant()); }
		public static bool IsFalseValue(string value) { return new[] { "0", "false", "no", "off" }.Contains((value ?? "").Trim().ToLowerInvariant()); }
	}

	public static class NativeMethods
	{
		/// <summary>1 when windows are drawn with visual styles, else 0.</summary>
		public static int IsThemeActive() { return Application.RenderWithVisualStyles ? 1 : 0; }
	}

	public static class GraphicsUtils
	{
		/// <summary>The part of the image under the given rectangle; null when there is no image.</summary>
		public static Bitmap GetBitmapClip(Bitmap image, int x, int y, int width, int height)
		{
			if (image == null || width <= 0 || height <= 0)
				return null;
			Rectangle area = Rectangle.Intersect(new Rectangle(x, y, width, height), new Rectangle(Point.Empty, image.Size));
			return area.IsEmpty ? null : image.Clone(area, image.PixelFormat);
		}
	}

	/// <summary>Output names from the name format that the name format dialog keeps under the program's key.</summary>
	public static class StringProcessor
	{
		public const string NameFormat_RN = "NameFormat";
		public const string DefaultNameFormat = "<name>";

		/// <summary>The program's key under HKEY_CURRENT_USER; set when the program starts.</summary>
		public static string RegKey { get; set; }

		/// <summary>Puts the name into the format: &lt;name&gt; is the name, &lt;date&gt; today as yyyy-MM-dd.</summary>
		public static string MakeName(string name, bool applyFormat)
		{
			if (!applyFormat || RegKey == null)
				return name;
			return ApplyFormat(new RegistryHelper(RegKey).GetValue(NameFormat_RN, DefaultNameFormat), name);
		}

		/// <summary>The name put into the format; an empty format is the default one.</summary>
		public static string ApplyFormat(string format, string name)
		{
			if (format.Trim().Length == 0)
				format = DefaultNameFormat;
			return format.Replace("<name>", name).Replace("<date>", DateTime.Now.ToString("yyyy-MM-dd"));
		}
	}

	public static class LocaleUtils
	{
		/// <summary>The site's locale id of the culture: its language, none for English.</summary>
		public static string GetDvsLocaleId(string cultureName, bool includeEnglish)
		{
			string language = string.IsNullOrEmpty(cultureName) ? "en" : cultureName.Split('-')[0].ToLowerInvariant();
			return language == "en" && !includeEnglish ? null : language;
		}
	}

	public static class Programs
	{
		public enum ID { FreeDVDVideoConverter }

		/// <summary>The root of the web pages; the program's settings point it at this machine.</summary>
		public static string CompanyRootUrl = "http://localhost/";

		public static string GetProgramPageUrlSubstring(ID id) { return id.ToString().ToLowerInvariant() + ".htm"; }
	}

	/// <summary>
	/// Plain stand-in of the audio player: there is no sound device here, so it opens a readable
	/// media file and keeps it "playing" until Close, without making a sound.
	/// </summary>
	public class AudioFilePlayer
	{
		public string FileName { get; private set; }
		public bool IsOpen { get; private set; }
		public bool IsPlaying { get; private set; }

		public void Open(string fileName)
		{
			Close();
			if (!File.Exists(fileName))
				return;
			FileName = fileName;
			IsOpen = true;
		}

		public void Play(bool loop) { IsPlaying = IsOpen; }

		public void Close()
		{
			FileName = null;
			IsOpen = IsPlaying = false;
		}
	}

	/// <summary>
	/// Plain stand-in of iTunes, which is not on this machine: it counts as installed when its
	/// registry key exists, and its playlist is a text file, one path a line, that the key's value
	/// Playlist names (else "iTunes Playlist.m3u" in the documents folder).
	/// </summary>
	public static class ITunes
	{
		public const string RegKey = @"Software\Apple Computer, Inc.\iTunes";

		public static bool IsInstalled
		{
			get { using (RegistryKey key = Registry.CurrentUser.OpenSubKey(RegKey)) return key != null; }
		}

		public static string PlaylistFile
		{
			get { return new RegistryHelper(RegKey).GetValue("Playlist", Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), "iTunes Playlist.m3u")); }
		}

		public static void AddToPlaylist(string file) { File.AppendAllText(PlaylistFile, file + Environment.NewLine); }
	}
}
