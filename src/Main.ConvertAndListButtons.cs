/*
 * Handles the main window's convert, add-file, remove, clear and audio-track actions on the file
 * list, plus helpers that track the selected row and stop playback when a timer fires. Conversion
 * first lets the app extender take over the main action. Otherwise it builds conversion items,
 * passes them to the extender, starts conversion and shows the progress form. The conversionItems
 * field holds these items only for the span of one convert click and is set to null afterwards.
 * The add and remove handlers re-layout the window and report ItemsChanged to the extender.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows.Forms;

using DVDVideoSoft.AppFx;
using DVDVideoSoft.AppFxApi;
using Defs = DVDVideoSoft.AppFxApi.Defs;
using DVDVideoSoft.Controls;
using DVDVideoSoft.Utils;

namespace FreeVideoToApp
{

	public sealed partial class Main : DvsMain
	{
		#region  	Handlers

        [MethodImpl(MethodImplOptions.NoInlining)]
		void ButtonConvert_Click(object sender, EventArgs e)
		{
			if (Log.IsTraceEnabled)
				Log.Trace("ButtonConvert_Click()");
			if (Log.IsTraceEnabled)
				Log.Trace("about to do the main action");

			// The extender returns a boxed bool. Only a non-null true skips the built-in
			// conversion below.
			object handled = this.appExtender.DoAction(DVDVideoSoft.AppFxApi.Defs.ACT.OnMainAction.ToString(), this, GetMainActionItems(), null);
			if (handled != null && (bool)handled)
			{
				if (Log.IsInfoEnabled)
					Log.Info("the main action has been handled by the extender");
				return;
			}

			PrepareConversion(GetOwnerWindow());

			if (lvFiles.SelectedItems.Count > 1)
				ProgressForm.DisplayMode = ProgressDisplayMode.ProgressDetailed;
			else
				ProgressForm.DisplayMode = ProgressDisplayMode.ProgressSimple;

			this.conversionItems = UpdateConversionItems(false);

			//log conversion data
			StringBuilder sb = new StringBuilder();
			if (Log.IsDebugEnabled)
				Log.Debug("===============Files to be converted:");
			foreach (ConversionItem conversionItem in this.conversionItems)
			{
				// The builder is reused, so it is emptied for each item and each debug entry
				// describes one file.
				sb.Remove(0, sb.Length);
				sb.AppendFormat("===============File: {0}\r\n", conversionItem.OutFileName);

				TrackSet ts = conversionItem.TrackSet as TrackSet;
				if (ts != null)
				{
					// The track count is logged only when it is not exactly one, that is for zero
					// or several video tracks.
					if (ts.Tracks.Count > 1 || ts.Tracks.Count == 0)
						sb.AppendFormat("Video tracks: {0}\r\n", ts.Tracks.Count);
				}
				if (Log.IsDebugEnabled)
					Log.Debug(sb.ToString());
			}

            if (Log.IsTraceEnabled)
                Log.Trace("about to extend ItemsToConvert");
			this.appExtender.DoAction(DVDVideoSoft.AppFxApi.Defs.ACT.OnCreateConversionItems.ToString(), this, this.conversionItems, null);

			// The mode is chosen again from the final item count, which can differ from the
			// selection count used earlier, since the list was handed to the extender.
			if (this.conversionItems.Count > 1)
				ProgressForm.DisplayMode = ProgressDisplayMode.ProgressDetailed;
			else
				ProgressForm.DisplayMode = ProgressDisplayMode.ProgressSimple;
			StartConvert(this.conversionItems);
			ProgressForm.ShowProgressForm(GetOwnerWindow());

			this.conversionItems = null;
		}

        [MethodImpl(MethodImplOptions.NoInlining)]
        void ButtonAddFile_Click(object sender, EventArgs e)
		{
			this.openFileDialog.Multiselect = true;
			this.openFileDialog.RestoreDirectory = true;

			StringBuilder sb = new StringBuilder();

			if (this.openFileDialog.ShowDialog() == DialogResult.OK)
			{
				this.UseWaitCursor = true;
				this.Update();
				Cursor.Current = Cursors.WaitCursor;

				// Redraw is suspended for large additions. For example, 3 new files added to a
				// list of 8 gives 11, so redraw is turned off.
				if (this.openFileDialog.FileNames.Length > 10 || this.openFileDialog.FileNames.Length + lvFiles.ViewItems.Count > 10)
					lvFiles.SetRedraw(false);

				int i=0;
				while (i<this.openFileDialog.FileNames.Length)
				{
					string filename = this.openFileDialog.FileNames[i];
					try
					{
						AddFileToList(filename);
					}
					catch(FileAdditionException ex)
					{
						// Duplicates are reported with a reason. Other addition errors show only
						// the file name and log the details.
						sb.AppendFormat("Failed to add '{0}':\r\n", Path.GetFileName(filename));
						if (FileAdditionException.ErrorTypeEnum.AlreadyExist == ex.ErrorType)
							sb.Append("\tThis item is already present in the conversion list.\r\n");
						else
						{
							if (Log.IsErrorEnabled)
								Log.Error("Failed to add file: " + ex.ToString());
						}
					}
					catch(Exception ex)
					{
						sb.AppendFormat("Failed to add file '{0}'.\r\n", Path.GetFileName(filename));
						if (Log.IsErrorEnabled)
							Log.Error("Failed to add file '" + filename + "'. Reason: " + ex.ToString());
					}

					i++;
				}
			}

			// Redraw is restored here even when the dialog was cancelled or redraw was never
			// suspended.
			lvFiles.SetRedraw(true);

			// The last row is selected, focused and scrolled into view so the list shows its end
			// after adding.
			if (lvFiles.ViewItems.Count > 0)
			{
				lvFiles.SelectedItems.Clear();
				lvFiles.ViewItems[lvFiles.ViewItems.Count-1].Selected = true;
				lvFiles.Select();
				lvFiles.ViewItems[lvFiles.ViewItems.Count-1].Focused = true;
				lvFiles.EnsureVisible(lvFiles.ViewItems.Count-1);
				layoutAdjuster.AdjustOnFilesChange();
			}

			Cursor.Current = Cursors.Default;
			this.UseWaitCursor = false;

			// Failures are collected during the loop so that one message box reports all of them.
			if (sb.Length>0)
				DisplayMessage(FrameworkLocalization.ResourceManager.GetString("IDS_FAILED_TO_ADD_FILES")+" "+sb.ToString(),
					FrameworkLocalization.ResourceManager.GetString("IDS_WATERMARK_TEXT"),
					MessageBoxButtons.OK,
					MessageBoxIcon.Asterisk);

			if (Log.IsTraceEnabled)
				Log.Trace("ButtonAddFile_Click(): files have been added");
			this.appExtender.DoAction(DVDVideoSoft.AppFxApi.Defs.ACT.ItemsChanged.ToString(), this, null, null);
		}

		void MenuItemRemove_Click(object sender, EventArgs e)
		{
			lvFiles.HideToolTips();

			int selectedCount = lvFiles.SelectedItems.Count;
			if (selectedCount < 1)
				return;

			// The first selected row's position is kept so the selection can move to whatever row
			// takes that position after removal.
			int index = lvFiles.SelectedItems[0].Index;
			// Each pass removes SelectedItems[0] and the collection shrinks. Running selectedCount
			// passes therefore removes every selected row.
			for (int i = 0; i < selectedCount; i++)
			{
				//stop the player if it plays the file being removed
				if (this.audioPlayer.FileName == (string)GetItemFilePath(lvFiles.SelectedItems[0]))
					buttonPlayFile_OnClick(btnPlay, new EventArgs());
				lvFiles.SelectedItems[0].Remove();
			}

			if (lvFiles.Focused && lvFiles.FocusedItem != null)
			{
				lvFiles.FocusedItem.Selected = true;
				lvFiles.FocusedItem.EnsureVisible();
			}
			else if (lvFiles.ViewItems.Count != 0)
			{
				// The position is clamped to the new end. For example, removing the last two of
				// five rows from index 3 leaves three rows, so index becomes 2.
				if (index >= lvFiles.ViewItems.Count)
					index = lvFiles.ViewItems.Count - 1;
				lvFiles.ViewItems[index].Focused = true;
				lvFiles.ViewItems[index].Selected = true;
			}

			lvFiles.Select();
			lvFiles.Invalidate();
			layoutAdjuster.AdjustOnFilesChange();
			UpdateSelectedIndex();

			if (Log.IsTraceEnabled)
				Log.Trace("MenuItemRemove_Click()");
			this.appExtender.DoAction(Defs.ACT.ItemsChanged.ToString(), this, null, null);
		}

		void MenuItemClear_Click(object sender, EventArgs e)
		{
			lvFiles.ViewItems.Clear();
			layoutAdjuster.AdjustOnFilesChange();
			UpdateSelectedIndex();
		}

		void AudioTrackMenuItem_Click(object sender, EventArgs e)
		{
			ConversionItem conversionItem = GetSelectedConversionItem();
			if (conversionItem == null)
				return;

			// The track items stand in the menu in the order of the file's audio tracks.
			int trackId = menuItemAudioTrack.DropDownItems.IndexOf((ToolStripItem)sender);
			ConversionInfo info = (ConversionInfo)conversionItem.Info;
			// Only the first slot is set, so a single audio track is chosen for the item.
			info.SelectedAudioTrackIds[0] = trackId;
			(sender as ToolStripMenuItem).Checked = true;
		}

		#endregion
		
		#region 	Main Model Operation Methods

		private void UpdateSelectedIndex()
		{
			// A value of -1 means the list is empty or not exactly one row is selected.
			this.currentFileIndex = -1;
			int count = lvFiles.ViewItems.Count;
			if (count != 0 && lvFiles.SelectedItems.Count == 1)
				this.currentFileIndex = lvFiles.SelectedItems[0].Index;
			RefreshButtons();
		}

		void Timer_Tick(object sender, EventArgs e)
		{
			// The timer is stopped and disposed on its first tick, so it fires only once.
			this.playTimer.Stop();
			this.playTimer.Dispose();

			//refresh
			lvFiles.Refresh(false);

			//stop
			if (this.audioPlayer.IsOpen)
			{
				this.audioPlayer.Close();
				btnPlay.Image = PlayIcon;
			}
		}

		#endregion
	}
}
