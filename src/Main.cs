/*
 * Builds the converter, tag writer and several dialogs lazily on first access, and relays
 * converter events to the form. The AVConv getter creates the converter once and initializes it
 * with the tag writer and propman. It subscribes this form's progress, completion, item-processed
 * and next-item handlers, and links the converter's readiness to the progress form's Shown event.
 * Each handler re-enters itself on the UI thread through Invoke when needed, then edits
 * progressDlg's process strings or the window caption. The dialog getters share one setup: they
 * set the form icon and register the new form with locMgr.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Resources;
using System.Text;
using System.Windows.Forms;

using DVDVideoSoft.Controls;
using DVDVideoSoft.Utils;
using DVDVideoSoft.AppFx;
using DVDVideoSoft.AppFxApi;
using Defs = DVDVideoSoft.AppFxApi.Defs;
using DVDVideoSoft.DialogForms;

namespace FreeVideoToApp {
	public sealed partial class Main : DVDVideoSoft.AppFx.DvsMain {

		/// <summary>
		/// Converter setup runs only on the first access, but the temp path is set again on every
		/// access.
		/// </summary>
		private IAVConverter AVConv {
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get {
				if(converter == null) {
					converter = new DVDVideoSoft.AVConverter.AVConverter(Log);

					// TagWriter returns null when the tag writer failed to initialize, so the
					// converter may be given a null writer here.
					converter.Init(TagWriter, propman, false);

					converter.ProgressChanged += this.OnConverterProgressChanged;
					converter.Complete += this.OnWorkerCompleted;
					converter.ItemProcessed += this.OnItemProcessed;
					converter.ProceedToNextItem += this.OnProceedToNextItem;

					// Reading ProgressForm here creates the progress form if it does not exist
					// yet. The converter's ClientIsReadyToReceiveNotifications is then called when
					// that form is shown.
					AddShownHandler(ProgressForm, new System.EventHandler(converter.ClientIsReadyToReceiveNotifications));
				}
				converter.SetTempPath(GetTempFolder());
				return converter;
			}
		}

		/// <summary>
		/// The writer object is kept even when Init leaves it uninitialized, so Init is not retried
		/// and every later access returns null.
		/// </summary>
		private IMediaTagsWriter TagWriter {
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get {
				if(tagsWriter == null) {
					tagsWriter = new DVDVideoSoft.AVConverter.MediaTagsWriter();
					tagsWriter.Init(propman);

					if(tagsWriter.Initialized)
						tagsWriter.SetLogger(Log);
				}

				if(tagsWriter.Initialized)
					return tagsWriter;

				return null;
			}
		}

		private FormProgress ProgressForm {
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get {
				if(progressForm == null) {
					// cancelHandler is passed in at construction and cannot change for the life of
					// this cached form.
					progressForm = new FormProgress(this.cancelHandler, this);
					progressForm.ShowProgressInCaption = false;

					SetFormIcon(progressForm, GetFormIcon(this));
					locMgr.Add(progressForm);
				}
				return progressForm;
			}
		}

		private OptionsForm OptionsDialog {
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get {
				if(optionsForm == null) {
					optionsForm = new OptionsForm(this);
					SetFormIcon(optionsForm, GetFormIcon(this));
					optionsForm.CultureChanged += this.ApplyCulture;
					optionsForm.AppThemeChanged += this.ApplyTheme;
					optionsForm.CheckUpdatesClicked += this.CheckForUpdates;
					Log.Trace("creating options form object");

					// appExtender can modify the form before it is registered with locMgr. All of
					// this happens once, because the form is cached.
					appExtender.DoAction(Defs.ACT.ModifyOptionsForm.ToString(), optionsForm, null, null);
					locMgr.Add(optionsForm);
				}
				return optionsForm;
			}
		}

		private NameFormatForm NameFormatDialog {
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get {
				if(nameFormatForm == null) {
					nameFormatForm = new NameFormatForm(Localizer.Loc_Texts[661], appRegKey, false);
					SetFormIcon(nameFormatForm, GetFormIcon(this));
					locMgr.Add(nameFormatForm);
				}
				return nameFormatForm;
			}
		}

		private TagsForm TagsDialog {
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get {
				if(tagsForm == null) {
					tagsForm = new TagsForm(Log);

					SetFormIcon(tagsForm, GetFormIcon(this));
					locMgr.Add(tagsForm);

					// tagsProps is created only together with the tags form, so it stays null
					// until TagsDialog is first read.
					tagsProps = new DVDVideoSoft.Utils.PropsProvider(new RegistryPropsReader(appRegKey));
				}
				return tagsForm;
			}
		}

		private DVDVideoSoft.PresetEditor.IPresetEditor PresetEditorObject {
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get {
				// Nothing is cached here: each access fetches the object from propman again and
				// repeats the subscription, registration and icon setup below.
				presetEditor = propman.GetCodeObject(Main.PresetEditor_PN) as DVDVideoSoft.PresetEditor.IPresetEditor;

				if(presetEditor != null) {
					systemThemeChangedEvent += (presetEditor as ILocalizable).OnSystemThemeChanged;
					locMgr.Add((ILocalizable)presetEditor);

					SetFormIcon(presetEditor, GetFormIcon(this));
				}

				// These two objects are created even when the fetched object is not an
				// IPresetEditor and null is returned.
				presetEditorProps = new DVDVideoSoft.Utils.PropsProvider(new RegistryPropsReader(appRegKey));
				toolTip = new System.Windows.Forms.ToolTip(components);

				return presetEditor;
			}
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public override void OnSystemThemeChanged(bool visualStylesEnabled) {
			base.OnSystemThemeChanged(visualStylesEnabled);

			cmbPreset.AdjustTheme();
			UpdateLinkLabelsVisibility(true);

			// Reads the visualStylesEnabled field, not the parameter.
			visualStylesDisabled = !this.visualStylesEnabled;

			SetTheme(false);
		}

		/// <summary>
		/// True when no listed item's output name is a taggable format, and also true for an empty
		/// list. The loop checks every item and does not stop early.
		/// </summary>
		private bool NoTaggableItems
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get {
				bool b = false;
				IEnumerator e = (lvFiles.Items.GetEnumerator());
				try {
					while(e.MoveNext()) {
						ListViewItem i = (ListViewItem)(e.Current);
						// Each item's Tag must be a ConversionItem; any other Tag makes this line
						// throw.
						b |= DVDVideoSoft.Utils.VideoDefs.IsTaggableFormat((i.Tag as DVDVideoSoft.Utils.ConversionItem).OutFileName);
					}
				}
				finally {
					IDisposable disposable = e as IDisposable;
					if(disposable != null)
						disposable.Dispose();
				}
				return !b;
			}
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void OnItemProcessed(Object sender, ItemProcessedEventArgs e) {
			if(this.InvokeRequired) {
				this.Invoke(new System.EventHandler<ItemProcessedEventArgs>(this.OnItemProcessed), sender, e);

				return;
			}

			if(Log.IsTraceEnabled)
				Log.Trace(MyStrings.Loc_Texts[796]);

			// The last argument is true exactly when State carries a BasicErrorInfo, meaning the
			// item failed.
			appExtender.DoAction(Defs.ACT.OnItemComplete.ToString(), null, conversionItems[e.Index], (e.State as DVDVideoSoft.Utils.BasicErrorInfo) != null);

			DVDVideoSoft.Utils.BasicErrorInfo errorInfo = e.State as DVDVideoSoft.Utils.BasicErrorInfo;
			if(errorInfo != null) {
				// OnProceedToNextItem leaves the file-name line and an in-progress marker last.
				// Both are removed here, then replaced by the error line and a new marker, which
				// the next OnProceedToNextItem removes again.
				progressDlg.RemoveLastProcessString();
				progressDlg.RemoveLastProcessString();

				StringBuilder err_msg = new StringBuilder(conversionItems[e.Index].FileName);
				DVDVideoSoft.AppFxApi.MediaConvertionException conversionException = errorInfo.Exc as DVDVideoSoft.AppFxApi.MediaConvertionException;

				if(conversionException != null) {
					VideoDefs.DVSConverterError code = (VideoDefs.DVSConverterError)(conversionException.Code);

					// Only INVALID_PRESET gets extra text appended; every other failure shows just
					// the file name.
					if(code == VideoDefs.DVSConverterError.INVALID_PRESET)
						err_msg.AppendFormat(MyStrings.Loc_Texts[878], MyStrings.Loc_Texts[894]);
				}

				progressDlg.AddProcessString(new DVDVideoSoft.AppFxApi.ProcessingString(err_msg.ToString(), progressDlg.GetColor(DVDVideoSoft.AppFxApi.ProgressColorKind.Error)));
				progressDlg.AddProcessString(new DVDVideoSoft.AppFxApi.ProcessingString(DVDVideoSoft.AppFxApi.ProcessingString.StringKind.InProgress));
			}

			if(Log.IsTraceEnabled)
				Log.Trace(MyStrings.Loc_Texts[944]);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void OnConverterProgressChanged(Object sender, System.ComponentModel.ProgressChangedEventArgs e) {
			// UserState is assumed to be a ProgressState; both branches below dereference it.
			DVDVideoSoft.Utils.ProgressState state = e.UserState as DVDVideoSoft.Utils.ProgressState;

			// Progress bars are updated on the calling worker thread before marshalling. Only the
			// caption update below runs on the UI thread.
			if(this.InvokeRequired) {
				if(state.IsTotal)
					progressDlg.SetTotalProgress((int)(state.Value));
				else
					progressDlg.SetProgress((int)(state.Value));

				// At 100 percent the worker thread pauses for completedItemPause milliseconds
				// before invoking.
				if(e.ProgressPercentage == 100)
					SleepMilliseconds(completedItemPause);

				this.Invoke(new System.EventHandler<System.ComponentModel.ProgressChangedEventArgs>(this.OnConverterProgressChanged), sender, e);

				return;
			}

			// Only total progress reaches the caption; per-item progress updates the progress
			// dialog only.
			if(state.IsTotal) {
				SetFormText(this, string.Format(MyStrings.Loc_Texts[766], state.Value, GetAppTitleWithVersion()));
			}
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void OnProceedToNextItem(object sender, DVDVideoSoft.Utils.EventArgs<int> e) {
			if(this.InvokeRequired) {
				this.Invoke(new System.EventHandler<DVDVideoSoft.Utils.EventArgs<int>>(this.OnProceedToNextItem), sender, e);

				return;
			}

			// Replaces the trailing in-progress marker with the next file's name and a fresh
			// marker. The item bar is reset to 1 for that file.
			progressDlg.RemoveLastProcessString();
			progressDlg.SetProgress(1);
			progressDlg.AddProcessString(new DVDVideoSoft.AppFxApi.ProcessingString(conversionItems[e.Value].FileName, progressDlg.GetColor(DVDVideoSoft.AppFxApi.ProgressColorKind.Current)));
			progressDlg.AddProcessString(new DVDVideoSoft.AppFxApi.ProcessingString(DVDVideoSoft.AppFxApi.ProcessingString.StringKind.InProgress));
		}

	}

}
