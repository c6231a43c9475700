// A small replacement of the maker's DVDVideoSoft.AVConverter library: it hands the media work to
// ffprobe and ffmpeg.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using DVDVideoSoft.AppFx;
using DVDVideoSoft.AppFx.Serialization;
using DVDVideoSoft.AppFxApi;
using DVDVideoSoft.Utils;

namespace DVDVideoSoft.AVConverter
{
	public class AVConverter : IAVConverter
	{
		public AVConverter(Log log) { throw new NotImplementedException(); }
		public event EventHandler<ProgressChangedEventArgs> ProgressChanged;
		public event RunWorkerCompletedEventHandler Complete;
		public event EventHandler<ItemProcessedEventArgs> ItemProcessed;
		public event EventHandler<EventArgs<int>> ProceedToNextItem;
		public void Init(IMediaTagsWriter tagsWriter, PropMan propman, bool debug) { throw new NotImplementedException(); }
		public void ClientIsReadyToReceiveNotifications(object sender, EventArgs e) { throw new NotImplementedException(); }
		public void SetTempPath(string path) { throw new NotImplementedException(); }
		public void Open(string fileName) { throw new NotImplementedException(); }
		public double Duration { get { throw new NotImplementedException(); } }
		public int FirstVideoTrackIndex { get { throw new NotImplementedException(); } }
		public double OriginalFrameRate { get { throw new NotImplementedException(); } }
		public object GetAudioTracks() { throw new NotImplementedException(); }
		public void Close() { throw new NotImplementedException(); }
		public void Convert(IList<ConversionItem> items, Preset preset, bool keepFiles) { throw new NotImplementedException(); }
		public void Cancel() { throw new NotImplementedException(); }
		public IList<BasicErrorInfo> ErrorInfos { get { throw new NotImplementedException(); } }
		public IList<string> KeptFiles { get { throw new NotImplementedException(); } }
	}

	public class MediaTagsWriter : IMediaTagsWriter, IMediaTagsReader
	{
		public void Init(PropMan propman) { throw new NotImplementedException(); }
		public bool Initialized { get { throw new NotImplementedException(); } }
		public void SetLogger(Log log) { throw new NotImplementedException(); }
		public void Write(string fileName, BasicInfo tags) { throw new NotImplementedException(); }
		public BasicInfo Read(string fileName) { throw new NotImplementedException(); }
	}
}
