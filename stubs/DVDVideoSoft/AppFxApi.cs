// A small replacement of the maker's DVDVideoSoft.AppFxApi library: only the types and members
// that FreeVideoToApp calls.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DVDVideoSoft.AppFx;
using DVDVideoSoft.AppFxWnd;
using DVDVideoSoft.AppFx.Serialization;
using DVDVideoSoft.Utils;

namespace DVDVideoSoft.AppFxApi
{
	public interface ILocalizable
	{
		void BeforeSetCulture();
		void SetCulture(string culture);
		void AfterSetCulture();
		void OnSystemThemeChanged(bool visualStylesEnabled);
	}

	/// <summary>A window that the localization manager can switch to another culture.</summary>
	public class LocalizableForm : Form, ILocalizable
	{
		public virtual void BeforeSetCulture() { SuspendLayout(); }
		public virtual void SetCulture(string culture) { }
		public virtual void AfterSetCulture() { ResumeLayout(); }
		public virtual void OnSystemThemeChanged(bool visualStylesEnabled) { Invalidate(true); }
	}

	public interface IAppExtender
	{
		void Init(Log log, Form form, LocalizationManager locMgr, PropsProvider props, string regKey);
		object DoAction(string action, object sender, object arg1, object arg2);
		object Get(string name);
		void ShowMessageDialog(IWin32Window owner, string caption, string text);
		IList<string> SupportedVideoFormats { get; }
		IList<string> SupportedVideoCodecs { get; }
		IList<string> VideoExtensions { get; }
	}

	/// <summary>Stands in when no add-on is configured: it handles no action and adds nothing.</summary>
	public class DummyExtender : IAppExtender
	{
		public void Init(Log log, Form form, LocalizationManager locMgr, PropsProvider props, string regKey) { }
		public object DoAction(string action, object sender, object arg1, object arg2) { return null; }
		public object Get(string name) { return null; }

		public void ShowMessageDialog(IWin32Window owner, string caption, string text)
		{
			MessageBox.Show(owner, text, caption, MessageBoxButtons.OK, MessageBoxIcon.Information);
		}

		public IList<string> SupportedVideoFormats { get { return new[] { "mp4", "avi", "webm", "mp3", "m4a" }; } }
		public IList<string> SupportedVideoCodecs { get { return new[] { "libx264", "mpeg4", "libvpx", "libvorbis", "aac", "libmp3lame" }; } }
		public IList<string> VideoExtensions { get { return new[] { ".mp4", ".avi", ".webm", ".mp3", ".m4a" }; } }
	}

	public interface IMediaTagsReader
	{
		BasicInfo Read(string fileName);
	}

	public interface IMediaTagsWriter
	{
		void Init(PropMan propman);
		bool Initialized { get; }
		void SetLogger(Log log);
		void Write(string fileName, BasicInfo tags);
	}

	public interface IAVConverter
	{
		event EventHandler<ProgressChangedEventArgs> ProgressChanged;
		event RunWorkerCompletedEventHandler Complete;
		event EventHandler<ItemProcessedEventArgs> ItemProcessed;
		event EventHandler<EventArgs<int>> ProceedToNextItem;

		void Init(IMediaTagsWriter tagsWriter, PropMan propman, bool debug);
		void ClientIsReadyToReceiveNotifications(object sender, EventArgs e);
		void SetTempPath(string path);

		void Open(string fileName);
		double Duration { get; }
		int FirstVideoTrackIndex { get; }
		double OriginalFrameRate { get; }
		object GetAudioTracks();
		void Close();

		/// <summary>Converts the items one after another on a worker thread; keepFiles keeps the
		/// list of written files (KeptFiles) for the playlist.</summary>
		void Convert(IList<ConversionItem> items, Preset preset, bool keepFiles);
		void Cancel();
		IList<BasicErrorInfo> ErrorInfos { get; }
		IList<string> KeptFiles { get; }
	}

	public class ItemProcessedEventArgs : EventArgs
	{
		public ItemProcessedEventArgs(int index, object state) { Index = index; State = state; }
		public int Index { get; private set; }
		/// <summary>A BasicErrorInfo when the item failed, else null.</summary>
		public object State { get; private set; }
	}

	public class MediaConvertionException : Exception
	{
		public MediaConvertionException(int code, string message) : base(message) { Code = code; }
		public int Code { get; private set; }
	}

	public class FileAdditionException : Exception
	{
		public enum ErrorTypeEnum { AlreadyExist, CannotOpen }

		public FileAdditionException(string message, ErrorTypeEnum errorType) : base(message) { ErrorType = errorType; }
		public ErrorTypeEnum ErrorType { get; private set; }
	}

	public enum ProgressColorKind { Current, Error, Success }

	public enum ProgressDisplayMode { ProgressSimple, ProgressDetailed, Completed }

	public class ProcessingString
	{
		public enum StringKind { Text, InProgress, Success }

		public ProcessingString(string text, Color color) { Text = text; Color = color; Kind = StringKind.Text; }
		public ProcessingString(StringKind kind) { Kind = kind; Color = SystemColors.ControlText; }

		public string Text { get; private set; }
		public Color Color { get; private set; }
		public StringKind Kind { get; private set; }
	}

	public interface IProgressDlg
	{
		void SetProgress(int percent);
		void SetTotalProgress(int percent);
		void AddProcessString(ProcessingString line);
		void RemoveLastProcessString();
		Color GetColor(ProgressColorKind kind);
		void HideAndClear();
		ProgressDisplayMode DisplayMode { get; set; }
	}
}
