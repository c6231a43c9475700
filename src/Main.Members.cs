/*
 * Adds the main window's constructor and its handlers for the file list, the list's context menu
 * and the output folder box. It also adds small hooks that hand back the list's items, the
 * converter's error list, the first conversion item's info or the temp folder. The output folder
 * and the last category index are stored through appProps. The static helpers at the end take
 * plain objects and cast them to Windows Forms types, so an argument of another type throws an
 * InvalidCastException.
 */
using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using DVDVideoSoft.AppFx;
using DVDVideoSoft.PresetEditor;
using DVDVideoSoft.Utils;

namespace FreeVideoToApp
{
	public sealed partial class Main : DvsMain
	{
		private bool visualStylesDisabled;
		private bool presetsRecoveryTried;
		private bool hideProgressWhenDone;
		private bool? iTunesInstalled;
		private int playlistTimerElapsed;
		private int playlistTimerDelay;
		// Milliseconds the converter's thread waits when a file reaches 100 %, so that it can be seen.
		private int completedItemPause = 200;
		private EventHandler cancelHandler;
		private PropsProvider presetEditorProps;

		/// <summary>
		/// InitializeComponent has to run first so the controls exist. cancelHandler wraps Cancel
		/// in an EventHandler that ignores its sender and arguments.
		/// </summary>
		public Main()
		{
			InitializeComponent();
			isFirstShow = true;
			layoutAdjuster = new LayoutAdjuster();
			audioPlayer = new AudioFilePlayer();
			localResourceManager = FrameworkLocalization.ResourceManager;
			cancelHandler = delegate { Cancel(); };
		}

		/// <summary>
		/// Setting Text from code clears TextBox.Modified and typing sets it, which is how the two
		/// cases are told apart; without a tag on the box nothing is stored.
		/// </summary>
		private void txtOutputFolder_TextChanged(object sender, EventArgs e)
		{
			// Text that the program puts in the box (start, Browse) is the folder that conversion
			// uses; typed text is checked when the box is left.
			if (GetControlTag(sender) != null && !txtOutputFolder.Modified)
				appProps.Set(LastOutputFolder_PN, txtOutputFolder.Text);
		}

		private void lvFilesList_SelectedIndexChanged(object sender, EventArgs e)
		{
			UpdateSelectedIndex();
		}

		/// <summary>
		/// Does nothing when no item is selected; the selected item's Info must be a
		/// ConversionInfo, or the cast throws.
		/// </summary>
		private void buttonTags_Click(object sender, EventArgs e)
		{
			ConversionItem item = GetSelectedConversionItem();
			if (item != null)
				TagsDialog.ShowModal(this, (ConversionInfo)item.Info);
		}

		private void contextMenu_Opening(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// One item a track of the selected file; the checked one is the track that is converted.
			menuItemAudioTrack.DropDownItems.Clear();
			ConversionItem item = GetSelectedConversionItem();
			// The "as" cast gives null for a track set of any other type, which disables the menu
			// item like having no selection does.
			TrackSet tracks = item == null ? null : item.TrackSet as TrackSet;
			menuItemAudioTrack.Enabled = tracks != null && tracks.Tracks.Count > 0;
			if (!menuItemAudioTrack.Enabled)
				return;
			ConversionInfo info = (ConversionInfo)item.Info;
			foreach (string track in tracks.Tracks)
			{
				ToolStripMenuItem trackItem = new ToolStripMenuItem(track, null, AudioTrackMenuItem_Click);
				// A track is checked when its position, counted from zero by the items already
				// added, equals the first selected id. For example, ids [1] check the second
				// track. An empty id list checks none.
				trackItem.Checked = info.SelectedAudioTrackIds.Count > 0 && info.SelectedAudioTrackIds[0] == menuItemAudioTrack.DropDownItems.Count;
				menuItemAudioTrack.DropDownItems.Add(trackItem);
			}
		}

		private void menuItemNameFormat_Click(object sender, EventArgs e)
		{
			NameFormatDialog.ShowDialog(this);
		}

		/// <summary>
		/// Directory.CreateDirectory also creates missing parent folders and does nothing when the
		/// folder already exists.
		/// </summary>
		private void PrepareConversion(IWin32Window owner)
		{
			Directory.CreateDirectory(GetLastOutFolder());
		}

		private object GetMainActionItems()
		{
			return lvFiles.Items;
		}

		private object GetOnConvertStatus()
		{
			return AVConv.ErrorInfos;
		}

		private ConversionInfo GetSrcFileInfo()
		{
			// A null or empty list gives a new ConversionInfo; otherwise the first item's Info is
			// cast, which throws if it is another type.
			return conversionItems != null && conversionItems.Count > 0 ? (ConversionInfo)conversionItems[0].Info : new ConversionInfo();
		}

		private void RememberCategoryIndex(int categoryIndex)
		{
			appProps.Set(LastCategoryIndex_PN, categoryIndex);
		}

		private void PrepareCategorySelection()
		{
			// With no category selected, selecting one always refills the presets from the new list.
			cmbCategory.SelectedIndex = -1;
		}

		private bool IsITunesInstalled()
		{
			return ITunes.IsInstalled;
		}

		private void ProcessITunesPlaylist()
		{
			// The timer is switched off first, so later ticks do not add the same files again
			// until it is re-enabled.
			timerITunesPlaylistProcesser.Enabled = false;
			foreach (string file in AVConv.KeptFiles)
			{
				if (Log.IsInfoEnabled)
					Log.Info("Adding to the playlist: " + file);
				ITunes.AddToPlaylist(file);
			}
		}

		private string GetTempFolder()
		{
			return Path.GetTempPath();
		}

		internal static object GetItemFilePath(object item)
		{
			// The list item's Tag must hold its ConversionItem.
			return ((ConversionItem)((ListViewItem)item).Tag).FileName;
		}

		internal static void AddShownHandler(object form, object handler)
		{
			((Form)form).Shown += (EventHandler)handler;
		}

		internal static void SetFormIcon(object form, object icon)
		{
			((Form)form).Icon = (System.Drawing.Icon)icon;
		}

		internal static object GetFormIcon(object form)
		{
			return ((Form)form).Icon;
		}

		/// <summary>
		/// Blocks the calling thread; the argument must be a boxed int.
		/// </summary>
		internal static void SleepMilliseconds(object milliseconds)
		{
			Thread.Sleep((int)milliseconds);
		}

		internal static void SetFormText(object form, object text)
		{
			((Form)form).Text = (string)text;
		}
	}
}
