// A small replacement of the maker's DVDVideoSoft.AVConverter library: it hands the media work to
// ffprobe and ffmpeg.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using DVDVideoSoft.AppFx;
using DVDVideoSoft.AppFx.Serialization;
using DVDVideoSoft.AppFxApi;
using DVDVideoSoft.Utils;

namespace DVDVideoSoft.AVConverter
{
	/// <summary>Probes media files with ffprobe and converts them with ffmpeg, one item after another on a worker thread.</summary>
	public class AVConverter : IAVConverter
	{
		/// <summary>What ffprobe tells about a media file.</summary>
		private class MediaProbe
		{
			public double Duration = -1;
			public int FirstVideoTrackIndex = -1;
			public double FrameRate;
			public int Width, Height;
			public TrackSet AudioTracks = new TrackSet();
		}

		private readonly Log log;
		private readonly object sync = new object();
		private readonly ManualResetEvent clientReady = new ManualResetEvent(false);
		private IMediaTagsWriter tagsWriter;
		private string tempPath;
		private MediaProbe opened;
		private Thread worker;
		private Process running;
		private volatile bool cancelled;
		private List<BasicErrorInfo> errorInfos = new List<BasicErrorInfo>();
		private List<string> keptFiles = new List<string>();
		private int lastFilePercent;
		private int lastTotalPercent;

		public AVConverter(Log log) { this.log = log; }

		public event EventHandler<ProgressChangedEventArgs> ProgressChanged;
		public event RunWorkerCompletedEventHandler Complete;
		public event EventHandler<ItemProcessedEventArgs> ItemProcessed;
		public event EventHandler<EventArgs<int>> ProceedToNextItem;

		public void Init(IMediaTagsWriter tagsWriter, PropMan propman, bool debug) { this.tagsWriter = tagsWriter; }

		/// <summary>Lets the worker raise its events; until the first call it waits.</summary>
		public void ClientIsReadyToReceiveNotifications(object sender, EventArgs e) { clientReady.Set(); }

		public void SetTempPath(string path) { tempPath = path; }

		/// <summary>Probes the file; throws a FileAdditionException when it has no audio or video.</summary>
		public void Open(string fileName) { opened = Probe(fileName); }

		public double Duration { get { return opened == null ? -1 : opened.Duration; } }
		public int FirstVideoTrackIndex { get { return opened == null ? -1 : opened.FirstVideoTrackIndex; } }
		public double OriginalFrameRate { get { return opened == null ? 0 : opened.FrameRate; } }
		public object GetAudioTracks() { return opened == null ? new TrackSet() : opened.AudioTracks; }
		public void Close() { opened = null; }

		public void Convert(IList<ConversionItem> items, Preset preset, bool keepFiles)
		{
			if (worker != null && worker.IsAlive)
				throw new InvalidOperationException("A conversion is already running.");
			List<ConversionItem> list = new List<ConversionItem>(items);
			string tempDir = string.IsNullOrEmpty(tempPath) ? Path.GetTempPath() : tempPath;
			errorInfos = new List<BasicErrorInfo>();
			keptFiles = new List<string>();
			cancelled = false;
			worker = new Thread(() => Run(list, preset, keepFiles, tempDir)) { IsBackground = true, Name = "AVConverter" };
			worker.Start();
		}

		/// <summary>Kills the running ffmpeg; no further item is converted.</summary>
		public void Cancel()
		{
			lock (sync)
			{
				cancelled = true;
				if (running != null)
				{
					try { running.Kill(); }
					catch (SystemException) { } // it has just exited
				}
			}
		}

		public IList<BasicErrorInfo> ErrorInfos { get { return errorInfos; } }
		public IList<string> KeptFiles { get { return keptFiles; } }

		/// <summary>Runs ffprobe on the file; throws a FileAdditionException when it fails or finds no audio or video.</summary>
		private static MediaProbe Probe(string fileName)
		{
			Dictionary<string, string> values;
			try { values = FFmpegTools.Probe(fileName); }
			catch (Exception ex) { throw new FileAdditionException("Cannot open " + fileName + ": " + ex.Message, FileAdditionException.ErrorTypeEnum.CannotOpen); }
			MediaProbe probe = new MediaProbe { Duration = FFmpegTools.ParseDouble(FFmpegTools.Get(values, "format.duration"), -1) };
			int streams = 0;
			for (int n = 0; values.ContainsKey("streams.stream." + n + ".index"); n++)
			{
				string prefix = "streams.stream." + n + ".";
				Func<string, string> get = key => FFmpegTools.Get(values, prefix + key);
				string type = get("codec_type");
				if (type == "audio")
				{
					string language = get("tags.language");
					probe.AudioTracks.Tracks.Add((probe.AudioTracks.Tracks.Count + 1) + ": " + get("codec_name") + ", " + get("channels") + " ch"
						+ (string.IsNullOrEmpty(language) ? "" : ", " + language));
				}
				else if (type == "video" && probe.FirstVideoTrackIndex < 0 && get("disposition.attached_pic") != "1")
				{
					probe.FirstVideoTrackIndex = (int)FFmpegTools.ParseDouble(get("index"), n);
					probe.Width = (int)FFmpegTools.ParseDouble(get("width"), 0);
					probe.Height = (int)FFmpegTools.ParseDouble(get("height"), 0);
					string[] rate = (get("r_frame_rate") ?? "").Split('/');
					double den = rate.Length == 2 ? FFmpegTools.ParseDouble(rate[1], 0) : 0;
					probe.FrameRate = den > 0 ? FFmpegTools.ParseDouble(rate[0], 0) / den : 0;
				}
				if (type == "audio" || type == "video")
					streams++;
			}
			if (streams == 0)
				throw new FileAdditionException("No audio or video stream in " + fileName, FileAdditionException.ErrorTypeEnum.CannotOpen);
			return probe;
		}

		/// <summary>The worker: waits for the client, converts the items and raises Complete.</summary>
		private void Run(List<ConversionItem> items, Preset preset, bool keepFiles, string tempDir)
		{
			Exception error = null;
			try
			{
				clientReady.WaitOne();
				lastTotalPercent = 0;
				for (int i = 0; i < items.Count && !cancelled; i++)
				{
					ProceedToNextItem?.Invoke(this, new EventArgs<int>(i));
					BasicErrorInfo errorInfo = null;
					try
					{
						ConvertItem(items[i], i, items.Count, preset, keepFiles, tempDir);
					}
					catch (Exception ex)
					{
						if (cancelled)
							break;
						log?.Error("Cannot convert " + items[i].FileName + ": " + ex.Message);
						errorInfo = new BasicErrorInfo(ex);
					}
					errorInfos.Add(errorInfo);
					ItemProcessed?.Invoke(this, new ItemProcessedEventArgs(i, errorInfo));
				}
			}
			catch (Exception ex)
			{
				error = ex;
				log?.Error("Conversion stopped: " + ex);
			}
			try { Complete?.Invoke(this, new RunWorkerCompletedEventArgs(null, error, cancelled)); }
			catch (Exception ex) { log?.Error("Completion handler failed: " + ex); }
		}

		/// <summary>Converts one item into a temp file and moves it to the item's output path.</summary>
		private void ConvertItem(ConversionItem item, int index, int count, Preset preset, bool keepFiles, string tempDir)
		{
			if (preset == null || string.IsNullOrEmpty(preset.Extension) || preset.Arguments == null)
				throw new MediaConvertionException((int)VideoDefs.DVSConverterError.INVALID_PRESET, "The preset has no extension or no arguments.");
			ConversionInfo info = item.Info as ConversionInfo ?? new ConversionInfo();
			string output = (item.OutFileName ?? Path.ChangeExtension(item.FileName, preset.Extension)).Replace('\\', '/');
			item.OutFileName = output;
			MediaProbe probe;
			try { probe = Probe(item.FileName); }
			catch (FileAdditionException ex) { throw new MediaConvertionException((int)VideoDefs.DVSConverterError.CANNOT_OPEN_INPUT, ex.Message); }
			info.VideoWidth = probe.Width;
			info.VideoHeight = probe.Height;
			string maps = "-map 0:v:0?" + (info.SelectedAudioTrackIds.Count > 0 ? " -map 0:a:" + info.SelectedAudioTrackIds[0] + "?" : "");
			Directory.CreateDirectory(tempDir);
			string temp = Path.Combine(tempDir, "dvsconvert-" + Guid.NewGuid().ToString("N") + Path.GetExtension(output));
			lastFilePercent = 0;
			try
			{
				RunFfmpeg("-y -nostdin -hide_banner -i " + FFmpegTools.Quote(item.FileName) + " " + maps + " " + preset.Arguments
					+ " -progress pipe:1 -nostats " + FFmpegTools.Quote(temp), probe.Duration, index, count);
				if (File.Exists(output))
					output = FileUtils.AppendIndexToFileName(output);
				File.Move(temp, output);
				item.OutFileName = output;
			}
			finally
			{
				if (File.Exists(temp))
					File.Delete(temp);
			}
			ReportProgress(index, count, 100);
			if (keepFiles)
				keptFiles.Add(output);
			if (tagsWriter != null && VideoDefs.IsTaggableFormat(output) && FFmpegTools.MetadataArguments(info).Length > 0)
			{
				try { tagsWriter.Write(output, info); }
				catch (Exception ex) { log?.Error("Cannot write the tags of " + output + ": " + ex.Message); }
			}
		}

		/// <summary>Runs ffmpeg and reports its progress; throws when it fails or is cancelled.</summary>
		private void RunFfmpeg(string arguments, double duration, int index, int count)
		{
			Queue<string> tail = new Queue<string>();
			log?.Debug("ffmpeg " + arguments);
			using (Process process = FFmpegTools.CreateProcess("ffmpeg", arguments))
			{
				process.ErrorDataReceived += (sender, e) =>
				{
					lock (tail)
					{
						if (e.Data != null)
							tail.Enqueue(e.Data);
						if (tail.Count > 8)
							tail.Dequeue();
					}
				};
				lock (sync)
				{
					if (cancelled)
						throw new OperationCanceledException();
					process.Start();
					running = process;
				}
				try
				{
					process.BeginErrorReadLine();
					string line;
					while ((line = process.StandardOutput.ReadLine()) != null)
					{
						long time;
						if ((line.StartsWith("out_time_us=") || line.StartsWith("out_time_ms=")) && duration > 0
							&& long.TryParse(line.Substring(12), NumberStyles.Integer, CultureInfo.InvariantCulture, out time))
							ReportProgress(index, count, time / 10000.0 / duration);
					}
					process.WaitForExit();
				}
				finally
				{
					lock (sync)
						running = null;
					if (!process.HasExited)
					{
						process.Kill();
						process.WaitForExit();
					}
				}
				if (cancelled)
					throw new OperationCanceledException();
				if (process.ExitCode != 0)
				{
					string message;
					lock (tail)
						message = string.Join(Environment.NewLine, tail);
					throw new MediaConvertionException((int)VideoDefs.DVSConverterError.CONVERSION_FAILED, "ffmpeg failed with exit code " + process.ExitCode + ": " + message);
				}
			}
		}

		/// <summary>Raises the file and total progress, each when it has changed by a whole percent.</summary>
		private void ReportProgress(int index, int count, double filePercent)
		{
			filePercent = Math.Max(0, Math.Min(100, filePercent));
			double totalPercent = (index + filePercent / 100) / count * 100;
			if ((int)filePercent != lastFilePercent)
			{
				lastFilePercent = (int)filePercent;
				ProgressChanged?.Invoke(this, new ProgressChangedEventArgs(lastFilePercent, new ProgressState(false, filePercent)));
			}
			if ((int)totalPercent != lastTotalPercent)
			{
				lastTotalPercent = (int)totalPercent;
				ProgressChanged?.Invoke(this, new ProgressChangedEventArgs(lastTotalPercent, new ProgressState(true, totalPercent)));
			}
		}

	}

	/// <summary>Reads and writes the title, artist, album, year, track, genre and comment tags with ffprobe and ffmpeg.</summary>
	public class MediaTagsWriter : IMediaTagsWriter, IMediaTagsReader
	{
		private bool initialized;
		private Log log;

		/// <summary>Initialized becomes true when ffmpeg and ffprobe can be started.</summary>
		public void Init(PropMan propman) { initialized = new AppFxCore().CheckPrerequisites(); }

		public bool Initialized { get { return initialized; } }

		public void SetLogger(Log log) { this.log = log; }

		/// <summary>Writes the non-empty tags into the file (a copy of its streams replaces it); throws on failure.</summary>
		public void Write(string fileName, BasicInfo tags)
		{
			string metadata = FFmpegTools.MetadataArguments(tags);
			if (metadata.Length == 0)
				return;
			string temp = Path.Combine(Path.GetDirectoryName(Path.GetFullPath(fileName)), ".tags-" + Guid.NewGuid().ToString("N") + Path.GetExtension(fileName));
			try
			{
				string error;
				if (FFmpegTools.Run("ffmpeg", "-y -nostdin -i " + FFmpegTools.Quote(fileName) + " -map 0 -c copy" + metadata + " " + FFmpegTools.Quote(temp), out _, out error) != 0)
					throw new IOException("ffmpeg cannot write the tags of " + fileName + ": " + FFmpegTools.Tail(error));
				File.Replace(temp, fileName, null);
			}
			finally
			{
				if (File.Exists(temp))
					File.Delete(temp);
			}
		}

		/// <summary>The file's tags; null when ffprobe cannot read the file.</summary>
		public BasicInfo Read(string fileName)
		{
			Dictionary<string, string> values;
			try { values = FFmpegTools.Probe(fileName); }
			catch (Exception ex)
			{
				log?.Error("Cannot read the tags of " + fileName + ": " + ex.Message);
				return null;
			}
			Func<string, string> tag = key => FFmpegTools.Get(values, "format.tags." + key);
			return new BasicInfo
			{
				TagTitle = tag("title"),
				TagArtist = tag("artist"),
				TagAlbum = tag("album"),
				TagYear = tag("date") ?? tag("year"),
				TagTrack = tag("track"),
				TagGenreName = tag("genre"),
				TagComment = tag("comment")
			};
		}
	}

	/// <summary>Starts ffmpeg and ffprobe, quotes their arguments and reads what ffprobe prints.</summary>
	internal static class FFmpegTools
	{
		public static Process CreateProcess(string tool, string arguments)
		{
			return new Process
			{
				StartInfo = new ProcessStartInfo(tool, arguments)
				{
					UseShellExecute = false,
					CreateNoWindow = true,
					RedirectStandardOutput = true,
					RedirectStandardError = true,
					StandardOutputEncoding = Encoding.UTF8,
					StandardErrorEncoding = Encoding.UTF8
				}
			};
		}

		/// <summary>Runs the tool to its end and returns its exit code with its output and error text.</summary>
		public static int Run(string tool, string arguments, out string output, out string error)
		{
			using (Process process = CreateProcess(tool, arguments))
			{
				process.Start();
				var errorText = process.StandardError.ReadToEndAsync();
				output = process.StandardOutput.ReadToEnd();
				process.WaitForExit();
				error = errorText.Result;
				return process.ExitCode;
			}
		}

		/// <summary>ffprobe's format and streams of the file as flat keys (case-insensitive), e.g. "format.duration"; throws when ffprobe fails.</summary>
		public static Dictionary<string, string> Probe(string fileName)
		{
			string output, error;
			if (Run("ffprobe", "-v error -show_format -show_streams -of flat -i " + Quote(fileName), out output, out error) != 0)
				throw new IOException(Tail(error));
			Dictionary<string, string> values = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
			foreach (string line in output.Split('\n'))
			{
				int eq = line.IndexOf('=');
				if (eq < 0)
					continue;
				string value = line.Substring(eq + 1);
				if (value.Length >= 2 && value[0] == '"' && value[value.Length - 1] == '"')
				{
					// A quoted value escapes \n, \r, \\, \", \` and \$ with a backslash.
					StringBuilder text = new StringBuilder();
					for (int i = 1; i < value.Length - 1; i++)
					{
						char c = value[i];
						if (c == '\\' && i + 2 < value.Length)
						{
							c = value[++i];
							c = c == 'n' ? '\n' : c == 'r' ? '\r' : c;
						}
						text.Append(c);
					}
					value = text.ToString();
				}
				values[line.Substring(0, eq)] = value;
			}
			return values;
		}

		/// <summary>The " -metadata key=value" arguments of the non-empty tags (the year as date).</summary>
		public static string MetadataArguments(BasicInfo tags)
		{
			if (tags == null)
				return "";
			StringBuilder arguments = new StringBuilder();
			string[] keys = { "title", "artist", "album", "date", "track", "genre", "comment" };
			string[] values = { tags.TagTitle, tags.TagArtist, tags.TagAlbum, tags.TagYear, tags.TagTrack, tags.TagGenreName, tags.TagComment };
			for (int i = 0; i < keys.Length; i++)
			{
				if (!string.IsNullOrEmpty(values[i]))
					arguments.Append(" -metadata ").Append(Quote(keys[i] + "=" + values[i]));
			}
			return arguments.ToString();
		}

		/// <summary>Double-quotes an argument, escaping backslashes and double quotes.</summary>
		public static string Quote(string argument)
		{
			return "\"" + argument.Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"";
		}

		public static string Get(Dictionary<string, string> values, string key)
		{
			string value;
			return values.TryGetValue(key, out value) ? value : null;
		}

		public static double ParseDouble(string text, double fallback)
		{
			double value;
			return double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : fallback;
		}

		/// <summary>The last lines of a tool's error text.</summary>
		public static string Tail(string error)
		{
			string[] lines = error.Split(new[] { '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries);
			return string.Join(Environment.NewLine, lines.Skip(Math.Max(0, lines.Length - 8)));
		}
	}
}
