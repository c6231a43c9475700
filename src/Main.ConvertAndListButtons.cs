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

			// The extension is asked first; a non-null true result means it took over the whole
			// conversion and nothing below runs. Null or false falls through to the built-in path.
			object handled = this.VSrBMtYWOf.DoAction(DVDVideoSoft.AppFxApi.Defs.ACT.OnMainAction.ToString(), this, GetMainActionItems(), null);
			if (handled != null && (bool)handled)
			{
				if (Log.IsInfoEnabled)
					Log.Info("the main action has been handled by the extender");
				return;
			}

			PrepareConversion(GetOwnerWindow());

			if (JZoBREdmKA.SelectedItems.Count > 1)
				ProgressForm.DisplayMode = ProgressDisplayMode.ProgressDetailed;
			else
				ProgressForm.DisplayMode = ProgressDisplayMode.ProgressSimple;

			this.JmeBLLMD0p = UpdateConversionItems(false);

			//log conversion data
			StringBuilder sb = new StringBuilder();
			if (Log.IsDebugEnabled)
				Log.Debug("===============Files to be converted:");
			foreach (ConversionItem conversionItem in this.JmeBLLMD0p)
			{
				sb.Remove(0, sb.Length);
				sb.AppendFormat("===============File: {0}\r\n", conversionItem.OutFileName);

				TrackSet ts = conversionItem.TrackSet as TrackSet;
				if (ts != null)
				{
					// Only unusual counts are logged: zero tracks or more than one. A single track
					// adds nothing to the entry.
					if (ts.Tracks.Count > 1 || ts.Tracks.Count == 0)
						sb.AppendFormat("Video tracks: {0}\r\n", ts.Tracks.Count);
				}
				if (Log.IsDebugEnabled)
					Log.Debug(sb.ToString());
			}

            if (Log.IsTraceEnabled)
                Log.Trace("about to extend ItemsToConvert");
			// Extensions may add, drop or change items here, so the display mode is chosen again
			// below from the final list rather than from the selection.
			this.VSrBMtYWOf.DoAction(DVDVideoSoft.AppFxApi.Defs.ACT.OnCreateConversionItems.ToString(), this, this.JmeBLLMD0p, null);

			if (this.JmeBLLMD0p.Count > 1)
				ProgressForm.DisplayMode = ProgressDisplayMode.ProgressDetailed;
			else
				ProgressForm.DisplayMode = ProgressDisplayMode.ProgressSimple;
			StartConvert(this.JmeBLLMD0p);
			ProgressForm.ShowProgressForm(GetOwnerWindow());

			// The field only holds the list while conversion is being set up; it is cleared once
			// the progress window has been shown.
			this.JmeBLLMD0p = null;
		}

        [MethodImpl(MethodImplOptions.NoInlining)]
        void ButtonAddFile_Click(object sender, EventArgs e)
		{
			this.x.Multiselect = true;
			this.x.RestoreDirectory = true;

			StringBuilder sb = new StringBuilder();

			if (this.x.ShowDialog() == DialogResult.OK)
			{
				this.UseWaitCursor = true;
				this.Update();
				Cursor.Current = Cursors.WaitCursor;

				// Redraw is suspended only for large batches: more than 10 picked files, or a list
				// that would exceed 10 items. It is re-enabled below whether or not the dialog was
				// confirmed.
				if (this.x.FileNames.Length > 10 || this.x.FileNames.Length + JZoBREdmKA.ViewItems.Count > 10)
					JZoBREdmKA.SetRedraw(false);

				int i=0;
				while (i<this.x.FileNames.Length)
				{
					string filename = this.x.FileNames[i];
					// A failure on one file is recorded and the loop moves on, so the rest of the
					// selection is still added and all failures are reported in one message.
					try
					{
						AddFileToList(filename);
					}
					catch(FileAdditionException ex)
					{
						sb.AppendFormat("Failed to add '{0}':\r\n", Path.GetFileName(filename));
						// Duplicates are reported to the user without a log entry; other addition
						// errors are logged but get only the generic line above.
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

			JZoBREdmKA.SetRedraw(true);

			if (JZoBREdmKA.ViewItems.Count > 0)
			{
				JZoBREdmKA.SelectedItems.Clear();
				JZoBREdmKA.ViewItems[JZoBREdmKA.ViewItems.Count-1].Selected = true;
				JZoBREdmKA.Select();
				JZoBREdmKA.ViewItems[JZoBREdmKA.ViewItems.Count-1].Focused = true;
				JZoBREdmKA.EnsureVisible(JZoBREdmKA.ViewItems.Count-1);
				hQTB6Z37qQ.AdjustOnFilesChange();
			}

			Cursor.Current = Cursors.Default;
			this.UseWaitCursor = false;

			if (sb.Length>0)
				DisplayMessage(FrameworkLocalization.ResourceManager.GetString("IDS_FAILED_TO_ADD_FILES")+" "+sb.ToString(),
					FrameworkLocalization.ResourceManager.GetString("IDS_WATERMARK_TEXT"),
					MessageBoxButtons.OK,
					MessageBoxIcon.Asterisk);

			if (Log.IsTraceEnabled)
				Log.Trace("ButtonAddFile_Click(): files have been added");
			this.VSrBMtYWOf.DoAction(DVDVideoSoft.AppFxApi.Defs.ACT.ItemsChanged.ToString(), this, null, null);
		}

		void MenuItemRemove_Click(object sender, EventArgs e)
		{
			JZoBREdmKA.HideToolTips();

			int selectedCount = JZoBREdmKA.SelectedItems.Count;
			if (selectedCount < 1)
				return;

			// Removing item 0 of the selection each pass shrinks SelectedItems, so index 0 always
			// points at the next item to remove. The first index is kept to reselect a nearby item
			// afterwards.
			int index = JZoBREdmKA.SelectedItems[0].Index;
			for (int i = 0; i < selectedCount; i++)
			{
				//stop the player if it plays the file being removed
				if (this.tEJBJ3RVOl.FileName == (string)GetItemFilePath(JZoBREdmKA.SelectedItems[0]))
					buttonPlayFile_OnClick(HJqWaV9vI2, new EventArgs());
				JZoBREdmKA.SelectedItems[0].Remove();
			}

			if (JZoBREdmKA.Focused && JZoBREdmKA.FocusedItem != null)
			{
				JZoBREdmKA.FocusedItem.Selected = true;
				JZoBREdmKA.FocusedItem.EnsureVisible();
			}
			else if (JZoBREdmKA.ViewItems.Count != 0)
			{
				// If the removed items were at the end, the saved index is clamped to the new last
				// item. For example, 5 items with index 4 removed leaves 4 items, so index becomes
				// 3.
				if (index >= JZoBREdmKA.ViewItems.Count)
					index = JZoBREdmKA.ViewItems.Count - 1;
				JZoBREdmKA.ViewItems[index].Focused = true;
				JZoBREdmKA.ViewItems[index].Selected = true;
			}

			JZoBREdmKA.Select();
			JZoBREdmKA.Invalidate();
			hQTB6Z37qQ.AdjustOnFilesChange();
			UpdateSelectedIndex();

			if (Log.IsTraceEnabled)
				Log.Trace("MenuItemRemove_Click()");
			this.VSrBMtYWOf.DoAction(Defs.ACT.ItemsChanged.ToString(), this, null, null);
		}

		void MenuItemClear_Click(object sender, EventArgs e)
		{
			JZoBREdmKA.ViewItems.Clear();
			hQTB6Z37qQ.AdjustOnFilesChange();
			UpdateSelectedIndex();
		}

		void AudioTrackMenuItem_Click(object sender, EventArgs e)
		{
			ConversionItem conversionItem = GetSelectedConversionItem();
			if (conversionItem == null)
				return;

			// The track items stand in the menu in the order of the file's audio tracks.
			int trackId = menuItem2.DropDownItems.IndexOf((ToolStripItem)sender);
			ConversionInfo info = (ConversionInfo)conversionItem.Info;
			info.SelectedAudioTrackIds[0] = trackId;
			(sender as ToolStripMenuItem).Checked = true;
		}

		#endregion
		
		#region 	Main Model Operation Methods

		private void UpdateSelectedIndex()
		{
			// -1 means no single selection; an index is stored only when exactly one item is
			// selected.
			this.YtIB1jYrmm = -1;
			int count = JZoBREdmKA.ViewItems.Count;
			if (count != 0 && JZoBREdmKA.SelectedItems.Count == 1)
				this.YtIB1jYrmm = JZoBREdmKA.SelectedItems[0].Index;
			RefreshButtons();
		}

		void Timer_Tick(object sender, EventArgs e)
		{
			// The timer is stopped and disposed on its first tick, so this handler runs once per
			// timer.
			this.ad.Stop();
			this.ad.Dispose();

			//refresh
			JZoBREdmKA.Refresh(false);

			//stop
			if (this.tEJBJ3RVOl.IsOpen)
			{
				this.tEJBJ3RVOl.Close();
				HJqWaV9vI2.Image = PlayIcon;
			}
		}

		#endregion
	}
}
