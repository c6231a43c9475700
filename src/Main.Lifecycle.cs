/*
 * Runs the main form's lifecycle. Init checks the preset collection, loads settings, then sets up
 * controls and formats. Main_Load applies culture, extender form changes, list column widths,
 * layout and theme. Main_Shown runs once to add command-line files and may start conversion at
 * once. OnFormClosing writes the chosen category, preset and output folder back to the registry.
 * LoadSettings sets appExtender and registers storable values on appProps, so it must run before
 * Main_Load, OnFormClosing and GetRelocatedControls, which use them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using DVDVideoSoft.AppFx;
using DVDVideoSoft.AppFxApi;
using DVDVideoSoft.Utils;
namespace FreeVideoToApp
{

	public sealed partial class Main : DvsMain
	{
		#region Fields
		#region Private Fields
		/// <summary>
		/// Set in Main_Shown from whether any command-line arguments were passed.
		/// </summary>
		private bool startConversion;
		private DVDVideoSoft.Utils.PresetCollection presetCollection;
		private DVDVideoSoft.AppFxApi.IAVConverter converter;
		private DVDVideoSoft.AppFxApi.IMediaTagsWriter tagsWriter;
		private DVDVideoSoft.AppFxApi.IAppExtender appExtender;
		/// <summary>
		/// Main_Shown does its work only while this is true and clears it at once, so command-line
		/// files are handled at most once.
		/// </summary>
		private bool isFirstShow; 
		private System.Object syncObject;
		private string currentFileName;
		private System.Resources.ResourceManager resourceManager;
		private System.Resources.ResourceManager localResourceManager;
		private DVDVideoSoft.DialogForms.FormProgress progressForm;
		private OptionsForm optionsForm;
		private DVDVideoSoft.DialogForms.NameFormatForm nameFormatForm;
		private DVDVideoSoft.DialogForms.TagsForm tagsForm;
		private DVDVideoSoft.PresetEditor.IPresetEditor presetEditor;
		private DVDVideoSoft.Utils.AudioFilePlayer audioPlayer;
		private DVDVideoSoft.AppFxApi.IProgressDlg progressDlg;
		private DVDVideoSoft.Utils.PropsProvider appProps;
		private DVDVideoSoft.Utils.PropsProvider optionsProps;
		private DVDVideoSoft.Utils.PropsProvider nameFormatProps;
		private DVDVideoSoft.Utils.PropsProvider tagsProps;
		private System.Collections.Generic.IList<DVDVideoSoft.Utils.ConversionItem> conversionItems;
		private FreeVideoToApp.Main.LayoutAdjuster layoutAdjuster;
		private System.Windows.Forms.ToolTip toolTip;
		private int totalFiles; 
		private int currentFileIndex; 
		private int convertedFiles; 
		private bool isConverting; 
		private bool isCancelled; 
		private int failedFiles; 
		/// <summary>
		/// Built on the first call to GetRelocatedControls and reused on every later call.
		/// </summary>
		private System.Collections.Generic.IList<System.Windows.Forms.Control> relocatedControls;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.TextBox txtOutputFolder;
		private System.Windows.Forms.Button btnBrowse;
		private System.Windows.Forms.Button btnOpenOutputFolder;
		private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog;
		private System.Windows.Forms.Button btnAddFiles;
		private System.Windows.Forms.OpenFileDialog openFileDialog;
		private DVDVideoSoft.Controls.SkinListView lvFiles;
		private System.Windows.Forms.ColumnHeader columnFile;
		private System.Windows.Forms.ColumnHeader columnDetails;
		private System.Windows.Forms.Button btnRemove;
		private System.Windows.Forms.Button btnClear;
		private System.Windows.Forms.Button btnMoveUp;
		private System.Windows.Forms.Button btnMoveDown;
		private System.Windows.Forms.Label lblFiles;
		private System.Windows.Forms.Label lblOutputFolder;
		private System.Windows.Forms.ContextMenuStrip contextMenu;
		private System.Windows.Forms.ToolStripMenuItem menuItemPlay;
		private System.Windows.Forms.ToolStripMenuItem menuItemAudioTrack;
		private System.Windows.Forms.ToolStripMenuItem menuItemRemove;
		private System.Windows.Forms.ToolStripMenuItem menuItemClear;
		private System.Windows.Forms.ToolStripSeparator menuSeparator1;
		private System.Windows.Forms.ToolStripSeparator menuSeparator2;
		private System.Windows.Forms.ToolStripMenuItem menuItemExportList;
		private System.Windows.Forms.SaveFileDialog saveListDialog;
		private System.Windows.Forms.ToolStripMenuItem menuItemImportList;
		private System.Windows.Forms.OpenFileDialog openListDialog;
		private System.Windows.Forms.ToolStripSeparator menuSeparator3;
		private System.Windows.Forms.ToolStripMenuItem menuItemConvertSelected;
		private System.Windows.Forms.ComboBox cmbCategory;
		private DVDVideoSoft.Controls.DoubleCombo cmbPreset;
		private System.Windows.Forms.Button btnTags;
		private System.Windows.Forms.Button btnPlay;
		private System.Windows.Forms.Button btnEditPresets;
		private System.Windows.Forms.Timer playTimer;
		private System.Windows.Forms.Button btnOptions;
		private System.Windows.Forms.Label lblDonate;
		private System.Windows.Forms.Label lblCheckForUpdates;
		private System.Windows.Forms.ToolStripMenuItem menuItemNameFormat;
		private System.Windows.Forms.ToolTip toolTip2;
		private System.Windows.Forms.Timer timerITunesPlaylistProcesser;
		private System.Windows.Forms.ToolStripMenuItem menuItemCheckForUpdates;
		private System.Windows.Forms.ToolStripSeparator menuSeparator4;
		private System.Windows.Forms.ToolStripSeparator menuSeparator5;
		private System.Windows.Forms.ToolStripMenuItem menuItemTags;
		private System.Windows.Forms.ToolStripMenuItem menuItemOptions;
		#endregion
		#region Public Fields
		/// <summary>
		/// Property names used as keys for the registry and the PropsProvider instances below.
		/// </summary>
		public static readonly string iTunesPlaylistEnabled_PN;
		public static readonly string LastOutputFolder_PN;
		public static readonly string LastPresetIndex_PN;
		public static readonly string LastCategoryIndex_PN;
		#endregion
		#endregion
		#region Methods
		#region Private Methods
		
		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void Init(bool configurationRequired) {
			if (Log.IsTraceEnabled)
				Log.Trace(StringTable.Get(236));
			base.Init(configurationRequired);
			Icon = FreeVideoToApp.Properties.Resources.FormIcon;
			Text = controller.PropMan[App_Title_PN];
			if (presetCollection == null)
				throw new InitException(GetInitErrorMessage());
			if (Log != null)
				LoadSettings();
			InitControls();
			InitFormats();
			if (Log.IsTraceEnabled)
				Log.Trace(StringTable.Get(256));
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void LoadSettings() {
			// Falls back to DummyExtender, so later calls on appExtender need no null check.
			appExtender = propman.GetCodeObject(StringTable.Get(276)) as DVDVideoSoft.AppFxApi.IAppExtender;
			if (appExtender == null)
				appExtender = new DVDVideoSoft.AppFxApi.DummyExtender();
			OnExtenderLoaded();

			// Registering a storable value gives it a default and marks it for SaveTo;
			// OnFormClosing later overwrites the preset and category indexes before saving.
			appProps = new DVDVideoSoft.Utils.PropsProvider(new DVDVideoSoft.Utils.RegistryPropsReader(appRegKey));
			((DVDVideoSoft.Utils.IPropsSaveToHelper)appProps).AddStorableValue(LastPresetIndex_PN, 0);
			((DVDVideoSoft.Utils.IPropsSaveToHelper)appProps).AddStorableValue(LastCategoryIndex_PN, 0);

			// Only a real extender is initialized, receiving the logger, this form, the
			// localization manager, appProps and the registry key.
			if (!(appExtender is DVDVideoSoft.AppFxApi.DummyExtender)) {
				if (Log.IsTraceEnabled)
					Log.Trace(StringTable.Get(302));
				appExtender.Init(Log, this, locMgr, appProps, appRegKey);
			}

			txtOutputFolder.Tag = true;
			// The stored output folder, or the personal profile directory when none is stored,
			// gets a string-table suffix appended if it does not already end with one.
			string outputFolder = registry.GetValue(LastOutputFolder_PN, appPersonalProfileDir);
			if (!outputFolder.EndsWith(StringTable.Get(350)))
				outputFolder = outputFolder + StringTable.Get(356);
			// On a first run with nothing stored, the default folder is put into appProps so it is
			// saved later.
			if (!registry.IsValueExists(LastOutputFolder_PN))
				appProps.Set(LastOutputFolder_PN, appPersonalProfileDir);
			txtOutputFolder.Text = outputFolder;
			// The handler is called directly so its handling of the loaded path runs before
			// GetLastOutFolder supplies the value registered on the next line.
			txtOutputFolder_TextChanged(txtOutputFolder, new System.EventArgs());
			((DVDVideoSoft.Utils.IPropsSaveToHelper)appProps).AddStorableValue(LastOutputFolder_PN, GetLastOutFolder());

			// Options use their own provider over the same key, defaulting to iTunes playlist
			// saving on, shutdown after conversion off and the default theme.
			optionsProps = new DVDVideoSoft.Utils.PropsProvider(new DVDVideoSoft.Utils.RegistryPropsReader(appRegKey));
			((DVDVideoSoft.Utils.IPropsSaveToHelper)optionsProps).AddStorableValue(OptionsForm.SaveiTunesPlaylist_PN, 1);
			((DVDVideoSoft.Utils.IPropsSaveToHelper)optionsProps).AddStorableValue(OptionsForm.ConvertShutdown_PN, 0);
			((DVDVideoSoft.Utils.IPropsSaveToHelper)optionsProps).AddStorableValue(DVDVideoSoft.AppFxApi.Defs.PN.CurrentTheme.ToString(), DvsMain.DefaultThemeId);
		}
		
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void Main_Load(System.Object sender, System.EventArgs e) {
			if (Log.IsTraceEnabled)
				Log.Trace(StringTable.Get(362));
			locMgr.ApplyCultureForAll(null);
			if (Log.IsTraceEnabled)
				Log.Trace(StringTable.Get(392));
			// The last argument tells the extender whether a visual-styles theme is active
			// (IsThemeActive returns non-zero).
			appExtender.DoAction(DVDVideoSoft.AppFxApi.Defs.ACT.ModifyForm.ToString(), this, null, DVDVideoSoft.Utils.NativeMethods.IsThemeActive() != 0);

			// The details column gets 1.3 times the measured width of a sample string; for
			// example, text 100 px wide gives a 130 px column.
			using (System.Drawing.Graphics graphics = lvFiles.CreateGraphics())
				lvFiles.Columns[1].Width = (int)(graphics.MeasureString(StringTable.Get(466), lvFiles.Font).Width * 1.3);
			// The file column takes what is left, less 4 px; with a 500 px list and a 130 px
			// details column it becomes 366 px.
			lvFiles.Columns[0].Width = lvFiles.Width - lvFiles.Columns[1].Width - 4;

			// Layout is adjusted only the first time, and only if Init succeeded.
			if (!layoutAdjuster.Initialized) {
				layoutAdjuster.Init(this);
				if (layoutAdjuster.Initialized)
					layoutAdjuster.Adjust(themeLoader.IsBorderless, true);
			}

			// The saved theme is tried first, then the default; if neither is available and loads,
			// SetTheme is not called.
			currentTheme = registry.GetValue(DvsMain.CurrentTheme_RN, DvsMain.DefaultThemeId);
			if (availableThemes.Contains(currentTheme) && themeLoader.Load(currentTheme))
				SetTheme(true);
			else if (availableThemes.Contains(DvsMain.DefaultThemeId) && themeLoader.Load(DvsMain.DefaultThemeId))
				SetTheme(true);
			RefreshButtons();

			// The extender is told about the progress form only when one exists.
			if (ProgressForm != null) {
				if (Log.IsTraceEnabled)
					Log.Trace(StringTable.Get(486));
				appExtender.DoAction(DVDVideoSoft.AppFxApi.Defs.ACT.SetProgressForm.ToString(), this, ProgressForm, null);
			}
			if (Log.IsTraceEnabled)
				Log.Trace(StringTable.Get(570));
		}
		
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void GetCommandLineFiles(System.Collections.Generic.IList<string> files) {
			// Index 0 of GetCommandLineArgs is the program itself, so copying starts at 1;
			// "app.exe a.mp4 b.avi" yields a.mp4 and b.avi.
			System.Collections.Generic.List<string> args = new System.Collections.Generic.List<string>();
			args.InsertRange(0, System.Environment.GetCommandLineArgs());
			// Clearing first leaves the caller's list holding only the arguments.
			files.Clear();
			for (System.Int32 i = 1; i < args.Count; i += 1) 
				files.Add(args[i]);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void Main_Shown(System.Object sender, System.EventArgs e) {
			if (!isFirstShow)
				return;
			isFirstShow = false;

			System.Collections.Generic.List<string> files = new System.Collections.Generic.List<string>();
			GetCommandLineFiles(files);
			// Conversion starts only when files were given and at least one of them was added.
			startConversion = files.Count > 0;
			// A file that cannot be added is skipped silently, and the files after it are still
			// added.
			foreach (string file in files) {
				try {
					if (File.Exists(file))
						AddFileToList(file);
				}
				catch {
				}
			}
			// Selects the last item so the most recently added file is highlighted.
			if (lvFiles.Items.Count > 0)
				lvFiles.Items[lvFiles.Items.Count - 1].Selected = true;
			// Layout follows the file list, which may have just changed.
			layoutAdjuster.AdjustOnFilesChange();
			// Starts conversion as if the Convert button were clicked, with null sender and event
			// arguments.
			if (startConversion && lvFiles.Items.Count > 0)
				ButtonConvert_Click(null, null);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override void OnFormClosing(System.Object sender, System.Windows.Forms.FormClosingEventArgs e) {
			if (Log.IsTraceEnabled)
				Log.Trace(StringTable.Get(600));
			// The extender saves its own state before the form's settings are written.
			appExtender.DoAction(DVDVideoSoft.AppFxApi.Defs.ACT.SaveState.ToString(), null, null, null);
			// Rerunning the handler applies the folder text as it stands at closing before it is
			// saved.
			txtOutputFolder_TextChanged(txtOutputFolder, new System.EventArgs());
			// The selected indexes are stored and then every registered value is written to the
			// registry in a single SaveTo call.
			if (appProps != null) {
				appProps.Set(LastCategoryIndex_PN, cmbCategory.SelectedIndex);
				appProps.Set(LastPresetIndex_PN, cmbPreset.SelectedIndex);
				((DVDVideoSoft.Utils.IPropsSaveToHelper)appProps).SaveTo(new DVDVideoSoft.Utils.RegistryPropsWriter(appRegKey));
			}
			// Cleared before base closing logic runs.
			showOfferScreen = false;
			base.OnFormClosing(sender, e);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private System.Collections.Generic.IList<System.Windows.Forms.Control> GetRelocatedControls() {
			// Because the list is cached, extender controls are read only on the first call, and
			// later changes in the extender are not picked up.
			if (relocatedControls == null) {
				relocatedControls = new System.Collections.Generic.List<System.Windows.Forms.Control>();
				relocatedControls.Add(txtOutputFolder);
				relocatedControls.Add(lblOutputFolder);
				if (appExtender != null) {
					System.Collections.Generic.IList<System.Windows.Forms.Control> extenderControls = appExtender.Get(DVDVideoSoft.AppFxApi.Defs.PN.RelocatedControls.ToString()) as System.Collections.Generic.IList<System.Windows.Forms.Control>;
					if (extenderControls != null) 
						foreach (System.Windows.Forms.Control control in extenderControls) 
							relocatedControls.Add(control);
				} // if
			}
			return relocatedControls;
		}
		#endregion
		#endregion
	}
}
