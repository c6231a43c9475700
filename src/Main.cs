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

		private IAVConverter AVConv {
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get {
				if(C9VBKBKKE6 == null) {
					C9VBKBKKE6 = new DVDVideoSoft.AVConverter.AVConverter(Log);

					// TagWriter returns null when the tag writer failed to initialize, so the
					// converter is initialized with a possibly null tag writer.
					C9VBKBKKE6.Init(TagWriter, propman, false);

					C9VBKBKKE6.ProgressChanged += this.OnConverterProgressChanged;
					C9VBKBKKE6.Complete += this.OnWorkerCompleted;
					C9VBKBKKE6.ItemProcessed += this.OnItemProcessed;
					C9VBKBKKE6.ProceedToNextItem += this.OnProceedToNextItem;

					// The progress form is created here if it does not exist yet, and the
					// converter's readiness handler is attached to it.
					uwCOKTWONErPmad5bv(ProgressForm, new System.EventHandler(C9VBKBKKE6.ClientIsReadyToReceiveNotifications));
				}
				// The temp path is reapplied on every access, not only on creation, so a change
				// made after the converter exists still takes effect on its next use.
				C9VBKBKKE6.SetTempPath(jPharXhGX());
				return C9VBKBKKE6;
			}
		}

		private IMediaTagsWriter TagWriter {
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get {
				if(r == null) {
					r = new DVDVideoSoft.AVConverter.MediaTagsWriter();
					r.Init(propman);

					if(r.Initialized)
						r.SetLogger(Log);
				}

				// A writer that failed Init is kept in the field and never retried; every later
				// access returns null.
				if(r.Initialized)
					return r;

				return null;
			}
		}

		private FormProgress ProgressForm {
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get {
				if(VafBaocLdd == null) {
					VafBaocLdd = new FormProgress(this.ai, this);
					VafBaocLdd.ShowProgressInCaption = false;

					enXx9VBgSHFP8DF8u6(VafBaocLdd, jt4kSpSh6EQu3Nw9bP(this));
					locMgr.Add(VafBaocLdd);
				}
				return VafBaocLdd;
			}
		}

		private OptionsForm OptionsDialog {
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get {
				if(qToBi3wqds == null) {
					qToBi3wqds = new OptionsForm(this);
					enXx9VBgSHFP8DF8u6(qToBi3wqds, jt4kSpSh6EQu3Nw9bP(this));
					qToBi3wqds.CultureChanged += this.ApplyCulture;
					qToBi3wqds.AppThemeChanged += this.ApplyTheme;
					qToBi3wqds.CheckUpdatesClicked += this.CheckForUpdates;
					Log.Trace("creating options form object");

					VSrBMtYWOf.DoAction(Defs.ACT.ModifyOptionsForm.ToString(), qToBi3wqds, null, null);
					locMgr.Add(qToBi3wqds);
				}
				return qToBi3wqds;
			}
		}

		private NameFormatForm NameFormatDialog {
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get {
				if(JrUBVGwvna == null) {
					JrUBVGwvna = new NameFormatForm(Localizer.Loc_Texts[661], appRegKey, false);
					enXx9VBgSHFP8DF8u6(JrUBVGwvna, jt4kSpSh6EQu3Nw9bP(this));
					locMgr.Add(JrUBVGwvna);
				}
				return JrUBVGwvna;
			}
		}

		private TagsForm TagsDialog {
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get {
				if(owXBQgnofA == null) {
					owXBQgnofA = new TagsForm(Log);

					enXx9VBgSHFP8DF8u6(owXBQgnofA, jt4kSpSh6EQu3Nw9bP(this));
					locMgr.Add(owXBQgnofA);

					// The props provider is created only together with the first TagsDialog.
					p7SB0FAH5D = new DVDVideoSoft.Utils.PropsProvider(new RegistryPropsReader(appRegKey));
				}
				return owXBQgnofA;
			}
		}

		private DVDVideoSoft.PresetEditor.IPresetEditor PresetEditorObject {
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get {
				// Unlike the other dialogs, this is not cached. Each access fetches the object
				// again, subscribes its theme handler again and adds it to locMgr again, so
				// repeated calls add duplicate subscriptions and registrations.
				NLVBYdLmMf = propman.GetCodeObject(Main.PresetEditor_PN) as DVDVideoSoft.PresetEditor.IPresetEditor;

				if(NLVBYdLmMf != null) {
					systemThemeChangedEvent += (NLVBYdLmMf as ILocalizable).OnSystemThemeChanged;
					locMgr.Add((ILocalizable)NLVBYdLmMf);

					enXx9VBgSHFP8DF8u6(NLVBYdLmMf, jt4kSpSh6EQu3Nw9bP(this));
				}

				xCDB3XagkG = new DVDVideoSoft.Utils.PropsProvider(new RegistryPropsReader(appRegKey));
				WYvBnWD683 = new System.Windows.Forms.ToolTip(y86B5sLsoj);

				return NLVBYdLmMf;
			}
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public override void OnSystemThemeChanged(bool visualStylesEnabled) {
			base.OnSystemThemeChanged(visualStylesEnabled);

			ab.AdjustTheme();
			UpdateLinkLabelsVisibility(true);

			// This flag holds the inverse of the base class's visualStylesEnabled, which is read
			// after base.OnSystemThemeChanged has run.
			tw5BxG3Z1c = !this.visualStylesEnabled;

			SetTheme(false);
		}

		private bool NoTaggableItems
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get {
				bool b = false;
				IEnumerator e = (JZoBREdmKA.Items.GetEnumerator());
				try {
					while(e.MoveNext()) {
						ListViewItem i = (ListViewItem)(e.Current);
						// All items are scanned with no early exit. Each item's Tag must be a
						// ConversionItem, or the cast yields null and the call throws. With an
						// empty list the result is true.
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
		private void OnItemProcessed(Object e, ItemProcessedEventArgs o) {
			if(this.InvokeRequired) {
				var handler = new System.EventHandler<ItemProcessedEventArgs>(this.OnItemProcessed);
				object[] args = new object[] { e, o};

				// Invoke is synchronous, so the converter's thread waits until the UI has updated
				// the list for this item.
				this.Invoke(handler, args);

				return;
			}

			if(Log.IsTraceEnabled)
				Log.Trace(MyStrings.Loc_Texts[796]);

			// The last argument is true when the item ended with an error.
			VSrBMtYWOf.DoAction(Defs.ACT.OnItemComplete.ToString(), null, JmeBLLMD0p[o.Index], (o.State as DVDVideoSoft.Utils.BasicErrorInfo) != null);

			DVDVideoSoft.Utils.BasicErrorInfo errorInfo = o.State as DVDVideoSoft.Utils.BasicErrorInfo;
			if(errorInfo != null) {
				dfJBOht5Ys.RemoveLastProcessString();
				// Two strings are dropped: the in-progress marker and the line naming the current
				// file, which OnProceedToNextItem added. Both are replaced by an error-colored
				// line and a fresh in-progress marker, so the list keeps its two-line tail.
				dfJBOht5Ys.RemoveLastProcessString();

				StringBuilder err_msg = new StringBuilder(JmeBLLMD0p[o.Index].FileName);
				DVDVideoSoft.AppFxApi.MediaConvertionException MediaConvertionException = errorInfo.Exc as DVDVideoSoft.AppFxApi.MediaConvertionException;

				if(MediaConvertionException != null) {
					VideoDefs.DVSConverterError code = (VideoDefs.DVSConverterError)(MediaConvertionException.Code);

					// Only INVALID_PRESET adds detail; other errors show just the file name.
					if(code == VideoDefs.DVSConverterError.INVALID_PRESET)
						err_msg.AppendFormat(MyStrings.Loc_Texts[878], MyStrings.Loc_Texts[894]);
				}

				dfJBOht5Ys.AddProcessString(new DVDVideoSoft.AppFxApi.ProcessingString(err_msg.ToString(), dfJBOht5Ys.GetColor(DVDVideoSoft.AppFxApi.ProgressColorKind.Error)));
				dfJBOht5Ys.AddProcessString(new DVDVideoSoft.AppFxApi.ProcessingString(DVDVideoSoft.AppFxApi.ProcessingString.StringKind.InProgress));
			}

			if(Log.IsTraceEnabled)
				Log.Trace(MyStrings.Loc_Texts[944]);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void OnConverterProgressChanged(Object e, System.ComponentModel.ProgressChangedEventArgs o) {
			// state is dereferenced without a null check, so every ProgressChanged raised by the
			// converter must carry a ProgressState as UserState.
			DVDVideoSoft.Utils.ProgressState state = o.UserState as DVDVideoSoft.Utils.ProgressState;

			// On a worker thread the progress bars are set directly, before marshalling. The call
			// is then repeated on the UI thread, where only the total-progress caption text is
			// handled.
			if(this.InvokeRequired) {
				if(state.IsTotal)
					dfJBOht5Ys.SetTotalProgress((int)(state.Value));
				else
					dfJBOht5Ys.SetProgress((int)(state.Value));

				if(o.ProgressPercentage == 100)
					BLADyeVGdeXq7LmVOV(rbvBU3maSu);

				var handler = new System.EventHandler<System.ComponentModel.ProgressChangedEventArgs>(this.OnConverterProgressChanged);
				object[] args = new object[] { e, o};

				this.Invoke(handler, args);

				return;
			}

			if(state.IsTotal) {
				StringBuilder err_msg = new StringBuilder();
				err_msg.AppendFormat(MyStrings.Loc_Texts[766], state.Value, GetAppTitleWithVersion());

				ap(this, err_msg.ToString());
			}
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void OnProceedToNextItem(object o, DVDVideoSoft.Utils.EventArgs<int> e) {
			if(this.InvokeRequired) {
				var handler = new System.EventHandler<DVDVideoSoft.Utils.EventArgs<int>>(this.OnProceedToNextItem);
				object[] args = new object[] { o, e};

				this.Invoke(handler, args);

				return;
			}

			// Only the trailing in-progress marker is removed here, so the previous file's line
			// stays in the list. The new file's name and a new marker are then appended, and
			// progress is reset to 1 for the next item.
			dfJBOht5Ys.RemoveLastProcessString();
			dfJBOht5Ys.SetProgress(1);
			dfJBOht5Ys.AddProcessString(new DVDVideoSoft.AppFxApi.ProcessingString(JmeBLLMD0p[e.Value].FileName, dfJBOht5Ys.GetColor(DVDVideoSoft.AppFxApi.ProgressColorKind.Current)));
			dfJBOht5Ys.AddProcessString(new DVDVideoSoft.AppFxApi.ProcessingString(DVDVideoSoft.AppFxApi.ProcessingString.StringKind.InProgress));
		}

	}

}
