/*
 * Manages the main form's file list and starts conversions from it. AddFileToList probes each
 * added file through AVConv, reads its tags, and stores a ConversionItem in the new list row's
 * Tag. Before a run, UpdateConversionItems(bool) gives each selected or listed item a unique
 * output path in the last output folder, using the preset's extension. StartConvert then passes
 * those items, the preset and an iTunes playlist flag to AVConv.Convert. The preset picked in
 * cmbPreset, read through ConversionOptions, supplies the extension for both naming and
 * conversion.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

using DVDVideoSoft.AppFx;
using DVDVideoSoft.AppFxApi;
using DVDVideoSoft.AppFxApi.Defs;
using DVDVideoSoft.Controls;
using DVDVideoSoft.VideoUtils;
using DVDVideoSoft.Utils;
using DVDVideoSoft.PresetEditor;
using DVDVideoSoft.DialogForms;
using DVDVideoSoft.Resources;


namespace FreeVideoToApp
{
    public sealed partial class Main : DvsMain
    {
        private void StartConvert(IList<ConversionItem> items)
        {
            if (Log.IsDebugEnabled) Log.Debug(@"StartConvert");

            bool bMP3Target = (ConversionOptions.Extension.ToLower() == AudioFormat.GetFormatExt(AudioFormat.ID.MP3));
			bool bMP4Target = (ConversionOptions.Extension.ToLower() == AudioFormat.GetFormatExt(AudioFormat.ID.MP4));

			// Any failure while reading the iTunes option is swallowed and leaves the flag false.
			bool bDontDelete = false;
			try
			{
				bDontDelete = (UseItunesPlaylist() && optionsProps.GetInt(OptionsForm.SaveiTunesPlaylist_PN) == 1);
			}
			catch (Exception) { }

			bool bPlaylistEnabled = false;
			try { bPlaylistEnabled = FormattingFunctions.IsTrueValue(propman[iTunesPlaylistEnabled_PN]); } catch { }

            // The flag stays true only for MP3 or MP4 output with the playlist option enabled, so
            // other formats are always converted with it off.
            bDontDelete &= ((bMP3Target || bMP4Target) && bPlaylistEnabled);
            // The progress window hides itself after a run whose files go to the playlist.
            hideProgressWhenDone = bDontDelete;

            progressDlg = ProgressForm;
            progressDlg.SetProgress(1);
            progressDlg.SetTotalProgress(1);

            Preset preset = ConversionOptions;
            if (Log.IsInfoEnabled)
                Log.Info(string.Format(@"Preset name = ""{0}"" Description = ""{1}""", preset.Name, preset.Description));

            AVConv.Convert(items, preset, bDontDelete);

            if (Log.IsDebugEnabled) Log.Debug(@"StartConvert ended");
		}

		private Preset ConversionOptions
		{
			get
			{
				// The selected combo entry wraps its preset in a CustomListItem, so the preset is
				// taken from its Object. The result is null when nothing sits at the selected
				// index or the object is not a Preset.
				if (cmbPreset.GetObjectAt(cmbPreset.SelectedIndex) == null)
					return null;
				else
					return (cmbPreset.GetObjectAt(cmbPreset.SelectedIndex) as CustomListItem<CustomListItemRow>).Object as Preset;
			}
		}

        /// <summary>
        /// Mutates the item it receives and returns that same instance. The output name has no
        /// extension yet. For example, "C:\in\clip.avi" becomes "&lt;last out folder&gt;\clip"
        /// after MakeName and MakeSafeName; GetConversionItem adds the extension.
        /// </summary>
        private ConversionItem ModifyConversionItem(ConversionItem conversionItem)
        {
            conversionItem.OutFileName = Path.Combine(GetLastOutFolder(),
                                                  FileUtils.MakeSafeName(StringProcessor.MakeName(Path.GetFileNameWithoutExtension(conversionItem.FileName), true)));
            return conversionItem;
        }

        private ConversionItem GetConversionItem(int i, string ext, bool selected, List<string> addedNames)
        {
            ConversionItem item;
            // Rows are indexed either among the selected rows or among all rows, so i must follow
            // the same collection the caller loops over.
            if (selected)
                item = (ConversionItem)lvFiles.SelectedItems[i].Tag;
            else
                item = (ConversionItem)lvFiles.Items[i].Tag;

            ModifyConversionItem(item);
            // Only the disk is checked here, under the preset's extension that the name gets below,
            // so an index is appended only when an existing file would be overwritten. Names
            // claimed earlier in the same pass are checked next.
            if (File.Exists(Path.ChangeExtension(item.OutFileName, ext)))
                item.OutFileName = FileUtils.AppendIndexToFileName(Path.ChangeExtension(item.OutFileName, ext));

            string tName = Path.GetFileNameWithoutExtension(item.OutFileName);
            // Names are compared without extension, so two sources such as "clip.avi" and
            // "clip.mkv" in one pass get distinct names. The second one gets an index appended.
            if (addedNames.Contains(tName))
                item.OutFileName = Path.GetDirectoryName(item.OutFileName) + @"\" +
                                     FileUtils.AppendIndexToFileName(tName) +
                                     Path.GetExtension(item.OutFileName);
            // The case-insensitive check makes every returned name end in the preset's extension,
            // including names rebuilt by the two steps above.
            if (Path.GetExtension(item.OutFileName).ToLower() != ext.ToLower())
                item.OutFileName = Path.ChangeExtension(item.OutFileName, ext);

            return item;
        }

        /// <summary>
        /// Writes items back onto the selected rows by position. The list must be in the same order
        /// as SelectedItems and at least as long.
        /// </summary>
        private void UpdateConversionItems(IList<ConversionItem> items)
        {
            for (int i = 0; i < lvFiles.SelectedItems.Count; ++i)
            {
                lvFiles.SelectedItems[i].Tag = items[i];
            }
        }

        private IList<ConversionItem> UpdateConversionItems(bool selected)
        {
            List<ConversionItem> items = new List<ConversionItem>();

            Preset preset = ConversionOptions;
            // Collects each output base name once it is assigned, so later items in the same pass
            // can avoid it.
            List<string> addedNames = new List<string>();

            if (selected)
            {
                for (int i = 0; i < lvFiles.SelectedItems.Count; ++i)
                {
                    items.Add(GetConversionItem(i, preset.Extension, selected, addedNames));
                    // The list starts empty and grows by one each turn, so items[i] is the item
                    // just added.
                    addedNames.Add(Path.GetFileNameWithoutExtension(items[i].OutFileName));
                }
            }
            else
            {
                for (int i = 0; i < lvFiles.Items.Count; ++i)
                {
                    items.Add(GetConversionItem(i, preset.Extension, selected, addedNames));
                    addedNames.Add(Path.GetFileNameWithoutExtension(items[i].OutFileName));
                }
            }

            return items;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void AddFileToList(string fileName)
        {
            // Rows hold the full path as their text, and the comparison ignores case, so the same
            // file cannot be added twice.
            foreach (ListViewItem e in lvFiles.Items)
            {
                if (String.Compare(e.Text, fileName, true) == 0)
                    throw new FileAdditionException("", FileAdditionException.ErrorTypeEnum.AlreadyExist);
            }

            AVConv.Open(fileName);
            double time = converter.Duration;

            ConversionInfo cinfo = new ConversionInfo();
            // The video-track query and the duration/frame-rate queries each have their own
            // handler, so one failing query still lets the others fill cinfo.
            try
            {
                cinfo.SelectedVideoTrackId = AVConv.FirstVideoTrackIndex;
            }
            catch (Exception ex)
            {
                if (Log.IsErrorEnabled) Log.Error(string.Format(@"Error querying video tracks: {0}", ex.Message));
            }

            try
            {
                cinfo.Duration = AVConv.Duration;
                cinfo.OriginalFrameRate = AVConv.OriginalFrameRate;
            }
            catch (Exception ex)
            {
                if (Log.IsErrorEnabled) Log.Error(string.Format(@"Error querying video info: {0}", ex.Message));
            }

            // A duration of -1 shows a placeholder. Otherwise, seconds become ticks and the first
            // eight characters of the TimeSpan text are kept; 75.5 s gives "00:01:15.5000000",
            // shown as "00:01:15".
            string durs = (time == -1) ? @"--:--:--" : new TimeSpan((long)(time * TimeSpan.TicksPerSecond)).ToString().Substring(0, 8);

            ListViewItem litm = lvFiles.Items.Add(fileName);
            litm.SubItems.Add(durs);

            cinfo.Extension = GetOutFileExtension();

            // The audio tracks are read before Close, while the file is still open.
            TrackSet track = AVConv.GetAudioTracks() as TrackSet;
            AVConv.Close();

            // With audio present, the first selected audio track id is set to 0. With no audio,
            // the selection is emptied.
            if (track.Tracks.Count > 0)
                cinfo.SelectedAudioTrackIds[0] = 0;
            else
                cinfo.SelectedAudioTrackIds.Clear();

            try
            {
                // Tags are copied only when a tag writer exists and the format is taggable. Read
                // errors are logged and the item is added without tags.
                if (TagWriter != null && VideoDefs.IsTaggableFormat(fileName))
                {
                    BasicInfo tags = (TagWriter as IMediaTagsReader).Read(fileName);
                    if (tags != null)
                    {
                        cinfo.TagAlbum = tags.TagAlbum;
                        cinfo.TagArtist = tags.TagArtist;
                        cinfo.TagArtWork = tags.TagArtWork;
                        cinfo.TagComment = tags.TagComment;
                        cinfo.TagGenreName = tags.TagGenreName;
                        cinfo.TagTitle = tags.TagTitle;
                        cinfo.TagTrack = tags.TagTrack;
                        cinfo.TagYear = tags.TagYear;
                    }
                }
            }
            catch (Exception ex)
            {
                if (Log.IsErrorEnabled) Log.Error(string.Format(@"Error reading media tags: {0}", ex.Message));
            }

            litm.Tag = new ConversionItem(fileName, Path.GetFileNameWithoutExtension(fileName), cinfo, track);
            // The new row becomes the current file, and the extender is then told that an item was
            // added.
            currentFileIndex = litm.Index;

            if (Log.IsTraceEnabled)
                Log.Trace(@"Can't attach the player");

            appExtender.DoAction(ACT.AddItem.ToString(), this, null, null);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool UseItunesPlaylist()
        {
            // The result is worked out once and kept in iTunesInstalled. If IsITunesInstalled
            // throws, false is stored, so the call is not retried.
            if (iTunesInstalled == null)
            {
                // Storing false before the call means the cast below always has a value.
                iTunesInstalled = false;
                try
                {
                    iTunesInstalled = IsITunesInstalled();
                }
                catch
                {
                }
            }
            return (bool)iTunesInstalled;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private string GetOutFileExtension()
        {
            // Returns an empty string when no preset is selected.
            Preset conversionOptions = ConversionOptions;
            if (conversionOptions != null)
                return conversionOptions.Extension;
            return "";
        }

        ConversionItem GetSelectedConversionItem()
        {
            // Returns null for zero or several selected rows, so callers get an item only for a
            // single selection.
            if (lvFiles.SelectedItems.Count != 1)
                return null;

            return (ConversionItem)lvFiles.SelectedItems[0].Tag;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        void UpdateCategories(Preset preset)
        {
            // If the preset is not in the current category's list, its category is loaded first.
            // Presets missing from presetCollection leave the selection unchanged.
            int index = cmbPreset.IndexOf(preset);
            if (index == -1)
            {
                int pidx = presetCollection.Presets.IndexOf(preset);
                if (pidx == -1)
                    return;

                cmbCategory.SelectedIndex = LoadCategory(preset.Category);
                // The search is repeated because LoadCategory refills cmbPreset.
                index = cmbPreset.IndexOf(preset);
            }

            cmbPreset.SelectedIndex = index;
            cmbPreset.Refresh();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void btnBrowse_Click(object sender, EventArgs e)
        {
            // Cancelling the dialog leaves the current output folder text unchanged.
            if (folderBrowserDialog.ShowDialog() != DialogResult.OK)
                return;

            txtOutputFolder.Text = folderBrowserDialog.SelectedPath;
            txtOutputFolder.Visible = true;
            txtOutputFolder.Focus();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void btnOutPath_Click(object sender, EventArgs e)
        {
            string location = GetLastOutFolder();
            // The folder is created first, which does nothing if it already exists, so it can be
            // opened even before any output has been written.
            Directory.CreateDirectory(location);
            FileUtils.OpenDirectory(location);
        }
	}
}
