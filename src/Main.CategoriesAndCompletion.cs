/*
 * Finishes a background conversion run and fills the category and preset combo boxes.
 * OnWorkerCompleted counts the recorded errors, plays a finish sound and fires extender actions.
 * It then either shuts the computer down or posts a result line to the progress form, which may be
 * hidden; both paths use StartPlaylistTimer, which moves onto the UI thread before arming the
 * timer. InitFormats fills the category list, hooks its selection handler and calls
 * LoadCategoriesAndPresets, which restores a category selection. LoadCategory(int) filters presets
 * by category and restores a preset selection, while LoadCategory(string) maps a raw category name
 * to its index in the list.
 */
namespace FreeVideoToApp
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;
	using System.Resources;
	using System.ComponentModel;
	using System.Reflection;
	using System.Collections.Generic;
	using System.Runtime.CompilerServices;
	using System.Text;
	
	using DVDVideoSoft.Utils;
	using DVDVideoSoft.AppFxApi;
	using Defs = DVDVideoSoft.AppFxApi.Defs;
	using DVDVideoSoft.AppFx;
	using DVDVideoSoft.DialogForms;
	using DVDVideoSoft.Controls;
		
	public sealed partial class Main : DvsMain
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		void OnWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			if(Log.IsTraceEnabled)Log.Trace("Start");

			progressDlg.RemoveLastProcessString();
			this.Text = GetAppTitleWithVersion();

			// A cancelled run hides the progress form and turns the offer screen off, then returns
			// before any sound, log summary or extender action.
			if(e.Cancelled)
			{
				ProgressForm.HideAndClear();
				showOfferScreen = false;
				return;
			}

			showOfferScreen = true;

			// Only non-null entries count as errors, so the list [null, error, null] gives
			// errorCnt = 1.
			int errorCnt = 0;
			foreach(BasicErrorInfo errorInfo in AVConv.ErrorInfos)
			{
				if(errorInfo != null)errorCnt++;
			}

			StringBuilder sb = new StringBuilder();
			Functions.FinishSound finishSound;

			if(errorCnt <= 0)
			{
				finishSound = Functions.FinishSound.Success;
				sb.Append(Environment.NewLine);
				if(Log.IsInfoEnabled) Log.Info(sb.ToString());
			}
			else
			{
				finishSound = Functions.FinishSound.Stopped;
				sb.AppendFormat("Conversion complete with {0} errors" + Environment.NewLine + "Log: {1}", errorCnt.ToString(), DVDVideoSoft.AppFx.Log.LogFile);
				if(Log.IsErrorEnabled) Log.Error(sb.ToString());
			}

			Functions.PlayFinishSound(finishSound);

			if(Log.IsTraceEnabled)Log.Trace("Conversion complete");

			// The source video's width and height travel as the X and Y of a Point.
			appExtender.DoAction(Defs.ACT.OnAllItemsComplete.ToString(), null, new Point(GetSrcFileInfo().VideoWidth, GetSrcFileInfo().VideoHeight), null);

			if(Log.IsTraceEnabled) Log.Trace("Closing app");

			appExtender.DoAction(Defs.ACT.PostConvert.ToString(), this, GetOnConvertStatus(), errorCnt);

			// check if the computer must be shut down
			if(optionsProps.Get(OptionsForm.ConvertShutdown_PN, 0) == 1)
			{
				ProgressForm.HideAndClear();

				if(Log.IsTraceEnabled) Log.Trace("Remove temp files");

				Functions.Shutdown(false, true);

				StartPlaylistTimer(50);
				return;
			}

			// With 2 errors among 5 listed files the line gets the info icon and the current
			// color; with 5 of 5 (or more) it gets the error icon and the error color.
			if(errorCnt == 0)
			{
				ProgressForm.AddProcessString(new ProcessingString(ProcessingString.StringKind.Success));
			}
			else if(errorCnt < lvFiles.Items.Count)
			{
				ProgressForm.AddProcessString(
					PRGSTR_CompleteWithErrors,
					FormProgress.CommonIcons.Info, 
					ProgressForm.GetColor(DVDVideoSoft.AppFxApi.ProgressColorKind.Current)
				);
			}
			else
			{
				ProgressForm.AddProcessString(
					PRGSTR_CompleteWithErrors,
					FormProgress.CommonIcons.Error, 
					ProgressForm.GetColor(DVDVideoSoft.AppFxApi.ProgressColorKind.Error)
				);
			}

			ProgressForm.DisplayMode = ProgressDisplayMode.Completed;

			// Hiding also starts the playlist timer at once with a zero delay.
			if(hideProgressWhenDone)
			{
				ProgressForm.HideAndClear();

				if(Log.IsTraceEnabled)Log.Trace("Progress hidden");

				StartPlaylistTimer(0);
			}

			if(Log.IsTraceEnabled) Log.Trace("End");
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		void StartPlaylistTimer(int delay)
		{
			// Invoke blocks until the same method runs on the UI thread, so the timer fields and
			// Enabled are only set there.
			if(InvokeRequired)
			{
				Invoke(new VoidIntDelegate(StartPlaylistTimer), new object[] {delay});
			}
			else
			{
				playlistTimerElapsed = 0;
				playlistTimerDelay = delay;

				timerITunesPlaylistProcesser.Enabled = true;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		void LoadCategoriesAndPresets()
		{
			// Read before Clear, which resets SelectedIndex to -1.
			int categoryIndex = cmbCategory.SelectedIndex;

			cmbCategory.Items.Clear();

			foreach (string category in presetCollection.Categories)
			{
				string localizedName = localResourceManager.GetString(category);
				cmbCategory.Items.Add(string.IsNullOrEmpty(localizedName) ? category : localizedName);
			}

			if(categoryIndex == -1)
			{
				// The fallback is the combo's SelectedIndex, which is -1 after the clear.
				categoryIndex = appProps.Get<int>(LastCategoryIndex_PN, cmbCategory.SelectedIndex);
			}

			// An out-of-range or -1 index falls back to the default category, whose lookup can
			// itself yield -1 if the name is absent.
			if(categoryIndex >= cmbCategory.Items.Count || categoryIndex == -1)
			{
				cmbCategory.SelectedIndex = LoadCategory(presetCollection.DefaultCategory);
			}
			else
			{
				cmbCategory.SelectedIndex = categoryIndex;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		void LoadCategory(int categoryIndex)
		{
			// An index past the end wraps to 0; -1 returns without touching the preset list.
			if(categoryIndex >= presetCollection.Categories.Count)
			{
				categoryIndex = 0;
			}

			if(categoryIndex == -1)
			{
				return;
			}

			// Saved before SetItems replaces the items.
			int presetIndex = cmbPreset.SelectedIndex;

			IList<Preset> presets = presetCollection.Presets;
			List<Preset> uiPresets = new List<Preset>();
			string category = presetCollection.Categories[categoryIndex];
			foreach (Preset preset in presets)
			{
				// Compares raw category names, not the localized ones shown in cmbCategory.
				if( category == preset.Category)
				{
					uiPresets.Add(preset);
				}
			}
		
			cmbPreset.SetItems(GuiLib.CreateCustomItemsList(uiPresets));

			// The previous index is kept if still in range, then the stored LastPresetIndex_PN,
			// then 0. Example: previous 3 with a new 2-item list skips to the stored index. An
			// empty list leaves the selection alone.
			if(presetIndex < cmbPreset.Items.Count && presetIndex != -1)
			{
				cmbPreset.SelectedIndex = presetIndex;
			}
			else if(cmbPreset.Items.Count > 0)
			{
				int lastPresetIndex = appProps.Get<int>(LastPresetIndex_PN, 0);

				if(lastPresetIndex != -1 && lastPresetIndex < cmbPreset.Items.Count)
				{
					cmbPreset.SelectedIndex = lastPresetIndex;
				}
				else
				{
					cmbPreset.SelectedIndex = 0;
				}
			}

			cmbPreset.Refresh();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		int LoadCategory(string category)
		{
			// The combo holds localized names, so the name is translated first; an untranslated
			// name is searched as is.
			string s = localResourceManager.GetString(category);

			if(!string.IsNullOrEmpty(s))
			{
				category = s;
			}

			return cmbCategory.Items.IndexOf(category);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		void InitControls()
		{
			try
			{
				Assembly assembly = typeof(Main).Assembly;

				// Any failure while loading these embedded images is swallowed, leaving the
				// buttons' existing images.
				btnMoveUp.Image = new Bitmap(assembly.GetManifestResourceStream("FreeVideoToApp.Images.Button1.png"));
				btnMoveDown.Image = new Bitmap(assembly.GetManifestResourceStream("FreeVideoToApp.Images.Button2.png"));
				btnEditPresets.Image = new Bitmap(assembly.GetManifestResourceStream("FreeVideoToApp.Images.Button3.png"));
				btnOptions.Image = new Bitmap(assembly.GetManifestResourceStream("FreeVideoToApp.Images.Button4.png"));
			}
			catch
			{
			}

			if(!FormattingFunctions.IsTrueValue(propman[DvsMain.App_TagsEditingEnabled_EN]))
			{
				btnTags.Visible = false;
			}

			// An empty filter from GetInputFileFilter falls back to all video formats.
			openFileDialog.Filter = GetInputFileFilter();

			if(string.IsNullOrEmpty(openFileDialog.Filter))
			{
				openFileDialog.Filter = VideoDefs.AllVideoFormatsFileDialogFilter;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		void InitFormats()
		{
			// IsThemeActive returning 0 marks visual styles as disabled.
			visualStylesDisabled = NativeMethods.IsThemeActive() == 0;

			cmbCategory.Items.Clear();

			foreach (string category in presetCollection.Categories)
			{
				string localizedName = localResourceManager.GetString(category);
				cmbCategory.Items.Add(string.IsNullOrEmpty(localizedName) ? category : localizedName);
			}

			// The handler is attached after the first fill. LoadCategoriesAndPresets then finds no
			// selection and refills the list, restoring the stored or default category.
			cmbCategory.SelectedIndexChanged += new EventHandler(onCategorySelectedIndexChanged);

			LoadCategoriesAndPresets();
		}
	}

}
