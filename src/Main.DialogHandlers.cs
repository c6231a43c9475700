/*
 * Event handlers for the main form's dialogs: the preset editor, options, save-as and conversion
 * queue, plus the purchase link, the file list, audio preview and disposal. They share form state:
 * the preset editor and options property sets, presetCollection and the category and preset
 * combos, conversionItems, audioPlayer and playTimer. Edit rebuilds the category list from the
 * saved collection and then restores the earlier selection. Convert fills conversionItems only
 * while a run is going.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Windows.Forms;
using DVDVideoSoft.Utils;
using DVDVideoSoft.Controls;
using DVDVideoSoft.DialogForms;
using DVDVideoSoft.AppFx;
using DVDVideoSoft.AVConverter;
using DVDVideoSoft.VideoUtils;
using DVDVideoSoft.AppFxApi;
using DVDVideoSoft.PresetEditor;
using DVDVideoSoft.AppFxApi.Defs;

namespace FreeVideoToApp {
	#region Main
	public sealed partial class Main : DvsMain {
		#region Event handlers
		/// <summary>
		/// Fills the editor's property set from appExtender and then shows the editor modally. On
		/// OK it stores and saves the returned collection, rebuilds the categories and restores the
		/// old selection where it still fits.
		/// </summary>
		void buttonEdit_Click(object sender, EventArgs e) {
			IPresetEditor presetEditor = PresetEditorObject;
			Preset preset;

			if (null == presetEditor) {
				return;
			}

			int currentCategoryIndex = cmbCategory.SelectedIndex;
			int currentPresetIndex = cmbPreset.SelectedIndex;

			presetEditorProps.Set((string)presetEditor.VideoFormatsPN, appExtender.SupportedVideoFormats);
			presetEditorProps.Set((string)presetEditor.VideoCodecsPN, appExtender.SupportedVideoCodecs);

			// The extender is stored only if it is not a DummyExtender and no extender is stored
			// yet, so the first real one stays.
			if (false == (appExtender is DummyExtender) && false == presetEditorProps.ContainsKey((string)presetEditor.AppExtenderPN)) {
				presetEditorProps.Set((string)presetEditor.AppExtenderPN, appExtender);
			}

			presetEditorProps.Set((string)presetEditor.VideoExtensionsPN, appExtender.VideoExtensions);

			presetEditor.Presets = presetCollection;

			Preset selectedPreset;

			if (null != cmbPreset.SelectedItem) {
				CustomListItem<CustomListItemRow> listItem = cmbPreset.SelectedItem as CustomListItem<CustomListItemRow>;
				selectedPreset = listItem.Object as Preset;
			} else {
				// With no preset selected, the editor gets a new empty Preset.
				selectedPreset = new Preset();
			}

			if (presetEditor.ShowModal(this, this.presetEditorProps, selectedPreset, out preset)) {
				this.presetCollection = (PresetCollection)presetEditor.Presets;
				presetCollection.Save();

				// This runs before Items.Clear, while SelectedIndex still points into the old
				// list.
				RememberCategoryIndex(cmbCategory.SelectedIndex);

				cmbCategory.Items.Clear();

				foreach (string category in presetCollection.Categories) {
					cmbCategory.Items.Add(category);
				}

				// Example: index 4 was selected, but the saved collection has only 3 categories,
				// so the selection falls back to 0.
				if (currentCategoryIndex >= cmbCategory.Items.Count) {
					currentCategoryIndex = 0;
				}

				PrepareCategorySelection();
				cmbCategory.SelectedIndex = currentCategoryIndex;

				// Index 0 goes to the else branch, which also picks 0. An old index of 3 with only
				// 2 presets gives 0, and an empty list gives -1.
				if (currentPresetIndex < cmbPreset.Items.Count && currentPresetIndex > 0) {
					cmbPreset.SelectedIndex = currentPresetIndex;
				} else {
					cmbPreset.SelectedIndex = cmbPreset.Items.Count > 0 ? 0 : -1;
				}

				cmbPreset.Refresh();
				cmbCategory.Refresh();
			}

			// This is checked whether or not the dialog returned OK, because preset is an out
			// value the editor always sets.
			if (null != preset) {
				UpdateCategories(preset);
			}
		}

		void timerITunesPlaylistProcesser_Tick(object sender, EventArgs e) {
			// Example: with Interval 500 and playlistTimerDelay 2000, the fifth tick (2500) is the
			// first to process the playlist.
			playlistTimerElapsed += (sender as Timer).Interval;
	
			if (playlistTimerElapsed > playlistTimerDelay) {
				ProcessITunesPlaylist();
			}
		}

		void buttonOptions_Click(object sender, EventArgs e) {
			if(Log.IsDebugEnabled) {
				Log.Debug(Bits.GetString(4152));
			}

			string iTunesPlaylistEnabled = propman[iTunesPlaylistEnabled_PN];

			// An empty flag, or one equal to either of two fixed strings, reports the playlist
			// source as not installed without probing for it.
			if (string.IsNullOrEmpty(iTunesPlaylistEnabled) || iTunesPlaylistEnabled == Bits.GetString(4200) || iTunesPlaylistEnabled == Bits.GetString(4214)) {
				optionsProps.Set(OptionsForm.ITunesInstalled_PN, false);
			} else {
				optionsProps.Set(OptionsForm.ITunesInstalled_PN, IsITunesInstalled());
			}

			optionsProps.Set(PN.AvailableThemes.ToString(), this.availableThemes);
			optionsProps.Set(PN.CurrentTheme.ToString(), null != this.themeLoader ? this.themeLoader.Name : "");
			optionsProps.Set(PN.CurrentCulture.ToString(), this.locMgr.CurrentCulture);
			optionsProps.Set(PN.VersionStr.ToString(), this.versionStr);

			// The discard only makes the OptionsDialog getter run before the extender is notified.
			_ = OptionsDialog;

			if(Log.IsTraceEnabled) {
				Log.Trace(Bits.GetString(4220));
			}

			// The before and after actions bracket the dialog, and ConfigurationChanged is sent
			// even when the dialog is cancelled.
			appExtender.DoAction(ACT.BeforeConfigurationChanged.ToString(), this, appProps, null);

			// Options are written to the registry under appRegKey only on OK.
			if (DialogResult.OK == OptionsDialog.ShowModal(optionsProps)) {
				((IPropsSaveToHelper)optionsProps).SaveTo(new RegistryPropsWriter(appRegKey));
			}

			if(Log.IsTraceEnabled) {
				Log.Trace(Bits.GetString(4326));
			}

			appExtender.DoAction(ACT.ConfigurationChanged.ToString(), this, appProps, null);

			if(Log.IsDebugEnabled) {
				Log.Debug(Bits.GetString(4420));
			}
		}

	void buttonSaveAs_Click(object sender, EventArgs e) {
		GetSaveFileDialog().Extension = GetOutFileExtension();
	
		GetSaveFileDialog().ShowDialog(this);
	}

	void buttonConvertSelected_Click(object sender, EventArgs e) {
		// conversionItems holds the list only while StartConvert and the progress form run, and is
		// cleared afterwards.
		IList<ConversionItem> convItems = UpdateConversionItems(true);

		if (GetQueueForm().ShowModal(this, convItems)) {
			conversionItems = convItems;
			StartConvert(convItems);
			ProgressForm.ShowProgressForm(GetOwnerWindow());
			conversionItems = null;
		}
	}

		#region OnClosing
		void Main_OnClosing(object sender, System.ComponentModel.CancelEventArgs e) {
		}
		#endregion

		#region PayPalBuyNow
		/// <summary>
		/// If the application at GetAppPath exists, it is started with the UI culture name as its
		/// argument. Otherwise a web address is built from the root, an optional locale part and
		/// the program page, and opened in the browser.
		/// </summary>
		private void PayPalBuyNow_Click(object sender, EventArgs e) {
			Process p = new Process();
			p.StartInfo.FileName = Functions.GetAppPath(this.appAsmName);

			if (File.Exists(p.StartInfo.FileName)) {
				p.StartInfo.Arguments = System.Threading.Thread.CurrentThread.CurrentUICulture.Name;
				p.Start();
				return;
			}

			StringBuilder payPalUrl = new StringBuilder(Programs.CompanyRootUrl);
			string dvsLocaleId = LocaleUtils.GetDvsLocaleId(System.Threading.Thread.CurrentThread.CurrentUICulture.Name, false);

			if (false == string.IsNullOrEmpty(dvsLocaleId)) {
				payPalUrl.AppendFormat(Bits.GetString(4468), dvsLocaleId);
			}

			payPalUrl.Append(Programs.GetProgramPageUrlSubstring(Programs.ID.FreeDVDVideoConverter));

			Desktop.Open(payPalUrl.ToString());
		}
		#endregion

		#region listViewPayload_OnItemSelectionChanged
		private void listViewPayload_OnItemSelectionChanged(object sender, EventArgs e) {
			// Any change of selection checks every item in the list.
			foreach (ListViewItem item in lvFiles.Items) {
				item.Checked = true;
			}
		}
		#endregion

		#region listViewPayload_OnKeyDown
		private void listViewPayload_OnKeyDown(object sender, EventArgs e) {
			playTimer.Stop();
			UpdateSelectedIndex();
		}
		#endregion

		#region listViewPayload_OnMouseDown
		private void listViewPayload_OnMouseDown(object sender, MouseEventArgs e) {
			// A click that leaves nothing selected selects the last item.
			if(0 == lvFiles.SelectedIndices.Count) {
				if(lvFiles.Items.Count > 0) {
					AddSelectedIndex(lvFiles.SelectedIndices, lvFiles.Items.Count - 1);
				}
			}
		}
		#endregion

		#region buttonPlayFile_OnClick
		private void buttonPlayFile_OnClick(object sender, EventArgs e) {
			string sourceFilePath;
			bool playable;

			ListViewItem listViewItem;

			// This needs at least one selected item, because SelectedIndices[0] throws on an empty
			// selection.
			listViewItem = lvFiles.Items[lvFiles.SelectedIndices[0]];
			sourceFilePath = (string)GetItemFilePath(listViewItem);

			// Only non-video files count as playable, and for them a click while the player is
			// open acts as Stop.
			playable = !VideoDefs.IsVideoFormat(sourceFilePath);

			if(playable) {
				if(audioPlayer.IsOpen) {
					audioPlayer.Close();
					btnPlay.Text = DVDVideoSoft.AppFx.Strings.ButtonTextPlay;
					return;
				}
			} else {
				if(audioPlayer.IsOpen) {
					audioPlayer.Close();
				}
			}

			audioPlayer.Open(sourceFilePath);

			// If the file fails to open, the button goes back to Play and no timer starts.
			if(false == audioPlayer.IsOpen) {
				btnPlay.Text = DVDVideoSoft.AppFx.Strings.ButtonTextPlay;
				return;
			}

			audioPlayer.Play(false);
			// The player is closed (Timer_Tick) once the file's length has played.
			playTimer.Interval = Math.Max(1, (int)(((ConversionInfo)((ConversionItem)listViewItem.Tag).Info).Duration * 1000));
			StartTimer(playTimer);

			// Only audio files switch the button to Stop.
			if(playable) {
				btnPlay.Text = DVDVideoSoft.AppFx.Strings.ButtonTextStop;
			}
		}
		#endregion

		#region RestartApp
		void Main_OnRestartApp(object sender, EventArgs e) {
			Restart(true);
		}
		#endregion

		#region RefreshApp
		void Main_OnRefreshApp(object sender, EventArgs e) {
		}
		#endregion
		#endregion

		protected override void Dispose(bool disposing)
		{
			// The components container is released only on an explicit dispose, and base.Dispose
			// runs in both cases.
			if (disposing)
				if (components != null)
					components.Dispose();

			base.Dispose(disposing);
		}

	}
	#endregion
}
