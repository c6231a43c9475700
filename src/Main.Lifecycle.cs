using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using DVDVideoSoft.AppFx;
using DVDVideoSoft.AppFxApi;
using DVDVideoSoft.Utils;
using Interfaces = System;
namespace FreeVideoToApp
{

	public sealed partial class Main : DvsMain
	{
		#region Fields
		#region Private Fields
		private bool startConversion;
		private DVDVideoSoft.Utils.PresetCollection RdjBwxNrbt;
		private DVDVideoSoft.AppFxApi.IAVConverter C9VBKBKKE6;
		private DVDVideoSoft.AppFxApi.IMediaTagsWriter r;
		private DVDVideoSoft.AppFxApi.IAppExtender VSrBMtYWOf;
		private Interfaces::Boolean isFirstShow; 
		private System.Object syncObject;
		private Interfaces::String currentFileName;
		private System.Resources.ResourceManager resourceManager;
		private System.Resources.ResourceManager t;
		private DVDVideoSoft.DialogForms.FormProgress VafBaocLdd;
		private OptionsForm qToBi3wqds;
		private DVDVideoSoft.DialogForms.NameFormatForm JrUBVGwvna;
		private DVDVideoSoft.DialogForms.TagsForm owXBQgnofA;
		private DVDVideoSoft.PresetEditor.IPresetEditor NLVBYdLmMf;
		private DVDVideoSoft.Utils.AudioFilePlayer tEJBJ3RVOl;
		private DVDVideoSoft.AppFxApi.IProgressDlg dfJBOht5Ys;
		private DVDVideoSoft.Utils.PropsProvider u;
		private DVDVideoSoft.Utils.PropsProvider Wy6BlNERdc;
		private DVDVideoSoft.Utils.PropsProvider nameFormatProps;
		private DVDVideoSoft.Utils.PropsProvider p7SB0FAH5D;
		private System.Collections.Generic.IList<DVDVideoSoft.Utils.ConversionItem> JmeBLLMD0p;
		private FreeVideoToApp.Main.LayoutAdjuster hQTB6Z37qQ;
		private System.Windows.Forms.ToolTip WYvBnWD683;
		private Interfaces::Int32 totalFiles; 
		private Interfaces::Int32 YtIB1jYrmm; 
		private Interfaces::Int32 convertedFiles; 
		private Interfaces::Boolean isConverting; 
		private Interfaces::Boolean isCancelled; 
		private Interfaces::Int32 failedFiles; 
		private System.Collections.Generic.IList<System.Windows.Forms.Control> relocatedControls;
		private System.ComponentModel.IContainer y86B5sLsoj;
		private System.Windows.Forms.TextBox KJABZZmUOn;
		private System.Windows.Forms.Button btnBrowse;
		private System.Windows.Forms.Button btnOpenOutputFolder;
		private System.Windows.Forms.FolderBrowserDialog VLXBr0UhPh;
		private System.Windows.Forms.Button btnAddFiles;
		private System.Windows.Forms.OpenFileDialog x;
		private DVDVideoSoft.Controls.SkinListView JZoBREdmKA;
		private System.Windows.Forms.ColumnHeader columnFile;
		private System.Windows.Forms.ColumnHeader columnDetails;
		private System.Windows.Forms.Button NoDBsLkVEA;
		private System.Windows.Forms.Button v;
		private System.Windows.Forms.Button a1NWwNR1am;
		private System.Windows.Forms.Button X0JWKafkZF;
		private System.Windows.Forms.Label lblFiles;
		private System.Windows.Forms.Label lblOutputFolder;
		private System.Windows.Forms.ContextMenuStrip contextMenu;
		private System.Windows.Forms.ToolStripMenuItem menuItem1;
		private System.Windows.Forms.ToolStripMenuItem menuItem2;
		private System.Windows.Forms.ToolStripMenuItem menuItem3;
		private System.Windows.Forms.ToolStripMenuItem menuItem4;
		private System.Windows.Forms.ToolStripSeparator menuSeparator1;
		private System.Windows.Forms.ToolStripSeparator menuSeparator2;
		private System.Windows.Forms.ToolStripMenuItem menuItem5;
		private System.Windows.Forms.SaveFileDialog Y54WEQj836;
		private System.Windows.Forms.ToolStripMenuItem menuItem6;
		private System.Windows.Forms.OpenFileDialog cxvWdwH9rq;
		private System.Windows.Forms.ToolStripSeparator menuSeparator3;
		private System.Windows.Forms.ToolStripMenuItem menuItem7;
		private System.Windows.Forms.ComboBox f6MWbhpl43;
		private DVDVideoSoft.Controls.DoubleCombo ab;
		private System.Windows.Forms.Button bkdBHUZu4n;
		private System.Windows.Forms.Button HJqWaV9vI2;
		private System.Windows.Forms.Button yhFWq3DMF5;
		private System.Windows.Forms.Timer ad;
		private System.Windows.Forms.Button ac;
		private System.Windows.Forms.Label EmIBtgJpA4;
		private System.Windows.Forms.Label FlBWNHPBQL;
		private System.Windows.Forms.ToolStripMenuItem menuItem8;
		private System.Windows.Forms.ToolTip toolTip2;
		private System.Windows.Forms.Timer dJiW22LPCe;
		private System.Windows.Forms.ToolStripMenuItem menuItem9;
		private System.Windows.Forms.ToolStripSeparator menuSeparator4;
		private System.Windows.Forms.ToolStripSeparator menuSeparator5;
		private System.Windows.Forms.ToolStripMenuItem menuItem10;
		private System.Windows.Forms.ToolStripMenuItem menuItem11;
		#endregion
		#region Public Fields
		public static readonly Interfaces::String iTunesPlaylistEnabled_PN;
		public static readonly Interfaces::String LastOutputFolder_PN;
		public static readonly Interfaces::String LastPresetIndex_PN;
		public static readonly Interfaces::String LastCategoryIndex_PN;
		#endregion
		#endregion
		#region Methods
		#region Private Methods
		
		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void Init(Interfaces::Boolean configurationRequired) {
			if (Log.IsTraceEnabled)
				Log.Trace(StringTable.Get(236));
			base.Init(configurationRequired);
			Icon = FreeVideoToApp.Properties.Resources.FormIcon;
			Text = controller.PropMan[App_Title_PN];
			// Initialisation cannot go on without presets, and the failure is reported as
			// InitException.
			if (RdjBwxNrbt == null)
				throw new InitException((string)GetInitErrorMessage());
			if (Log != null)
				LoadSettings();
			InitControls();
			InitFormats();
			if (Log.IsTraceEnabled)
				Log.Trace(StringTable.Get(256));
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void LoadSettings() {
			VSrBMtYWOf = propman.GetCodeObject(StringTable.Get(276)) as DVDVideoSoft.AppFxApi.IAppExtender;
			// A DummyExtender stands in when no add-on loads, so later calls on extender need no
			// null check.
			if (VSrBMtYWOf == null)
				VSrBMtYWOf = new DVDVideoSoft.AppFxApi.DummyExtender();
			OnExtenderLoaded();

			u = new DVDVideoSoft.Utils.PropsProvider(new DVDVideoSoft.Utils.RegistryPropsReader(appRegKey));
			((DVDVideoSoft.Utils.IPropsSaveToHelper)u).AddStorableValue(LastPresetIndex_PN, 0);
			((DVDVideoSoft.Utils.IPropsSaveToHelper)u).AddStorableValue(LastCategoryIndex_PN, 0);

			// Only a real add-on is initialised; the dummy gets no Init call.
			if (!(VSrBMtYWOf is DVDVideoSoft.AppFxApi.DummyExtender)) {
				if (Log.IsTraceEnabled)
					Log.Trace(StringTable.Get(302));
				VSrBMtYWOf.Init(Log, this, locMgr, u, appRegKey);
			}

			KJABZZmUOn.Tag = true;
			// The stored folder, or the profile folder when none is stored, is given the ending
			// checked below before it is shown.
			Interfaces::String outputFolder = registry.GetValue(LastOutputFolder_PN, appPersonalProfileDir);
			if (!outputFolder.EndsWith(StringTable.Get(350)))
				outputFolder = outputFolder + StringTable.Get(356);
			// When nothing is stored yet, the profile folder is put into appProps so a value
			// exists to save on exit.
			if (!registry.IsValueExists(LastOutputFolder_PN))
				u.Set(LastOutputFolder_PN, appPersonalProfileDir);
			KJABZZmUOn.Text = outputFolder;
			txtOutputFolder_TextChanged(KJABZZmUOn, new System.EventArgs());
			((DVDVideoSoft.Utils.IPropsSaveToHelper)u).AddStorableValue(LastOutputFolder_PN, GetLastOutFolder());

			Wy6BlNERdc = new DVDVideoSoft.Utils.PropsProvider(new DVDVideoSoft.Utils.RegistryPropsReader(appRegKey));
			((DVDVideoSoft.Utils.IPropsSaveToHelper)Wy6BlNERdc).AddStorableValue(OptionsForm.SaveiTunesPlaylist_PN, 1);
			((DVDVideoSoft.Utils.IPropsSaveToHelper)Wy6BlNERdc).AddStorableValue(OptionsForm.ConvertShutdown_PN, 0);
			((DVDVideoSoft.Utils.IPropsSaveToHelper)Wy6BlNERdc).AddStorableValue(DVDVideoSoft.AppFxApi.Defs.PN.CurrentTheme.ToString(), DvsMain.DefaultThemeId);
		}
		
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void Main_Load(System.Object sender, System.EventArgs e) {
			if (Log.IsTraceEnabled)
				Log.Trace(StringTable.Get(362));
			locMgr.ApplyCultureForAll(null);
			if (Log.IsTraceEnabled)
				Log.Trace(StringTable.Get(392));
			VSrBMtYWOf.DoAction(DVDVideoSoft.AppFxApi.Defs.ACT.ModifyForm.ToString(), this, null, DVDVideoSoft.Utils.NativeMethods.IsThemeActive() != 0);

			// The details column gets 1.3 times the measured text width, for example 100 px
			// becomes 130 px.
			using (System.Drawing.Graphics graphics = JZoBREdmKA.CreateGraphics())
				JZoBREdmKA.Columns[1].Width = (int)(graphics.MeasureString(StringTable.Get(466), JZoBREdmKA.Font).Width * 1.3);
			// The file column takes the rest, less 4 px; a 500 px list with a 130 px details
			// column leaves 366 px.
			JZoBREdmKA.Columns[0].Width = JZoBREdmKA.Width - JZoBREdmKA.Columns[1].Width - 4;

			// Layout is set up once, and Adjust runs only if Init succeeded.
			if (!hQTB6Z37qQ.Initialized) {
				hQTB6Z37qQ.Init(this);
				if (hQTB6Z37qQ.Initialized)
					hQTB6Z37qQ.Adjust(themeLoader.IsBorderless, true);
			}

			currentTheme = registry.GetValue(DvsMain.CurrentTheme_RN, DvsMain.DefaultThemeId);
			// The saved theme is tried first, then the default; if neither loads, SetTheme is
			// skipped but controls are still refreshed.
			if (availableThemes.Contains(currentTheme) && themeLoader.Load(currentTheme))
				SetTheme(true);
			else if (availableThemes.Contains(DvsMain.DefaultThemeId) && themeLoader.Load(DvsMain.DefaultThemeId))
				SetTheme(true);
			RefreshButtons();

			// The add-on is given the progress form only when one exists.
			if (ProgressForm != null) {
				if (Log.IsTraceEnabled)
					Log.Trace(StringTable.Get(486));
				VSrBMtYWOf.DoAction(DVDVideoSoft.AppFxApi.Defs.ACT.SetProgressForm.ToString(), this, ProgressForm, null);
			}
			if (Log.IsTraceEnabled)
				Log.Trace(StringTable.Get(570));
		}
		
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void GetCommandLineFiles(System.Collections.Generic.IList<Interfaces::String> files) {
			System.Collections.Generic.List<Interfaces::String> args = new System.Collections.Generic.List<Interfaces::String>();
			args.InsertRange(0, System.Environment.GetCommandLineArgs());
			files.Clear();
			// Element 0 of GetCommandLineArgs is the program path, so only the entries from index
			// 1 onward are taken as input files.
			for (System.Int32 i = 1; i < args.Count; i += 1) 
				files.Add(args[i]);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void Main_Shown(System.Object sender, System.EventArgs e) {
			// Only the first Shown event reads the command line; later ones return at once.
			if (!isFirstShow)
				return;
			isFirstShow = false;

			System.Collections.Generic.List<Interfaces::String> files = new System.Collections.Generic.List<Interfaces::String>();
			GetCommandLineFiles(files);
			// Conversion starts only when files were given and at least one of them was added.
			startConversion = files.Count > 0;
			// A file that cannot be added is skipped silently, and the files after it are still
			// added.
			foreach (Interfaces::String file in files) {
				try {
					if (File.Exists(file))
						AddFileToList(file);
				}
				catch {
				}
			}
			if (JZoBREdmKA.Items.Count > 0)
				JZoBREdmKA.Items[JZoBREdmKA.Items.Count - 1].Selected = true;
			hQTB6Z37qQ.AdjustOnFilesChange();
			// The handler is called with null sender and event args, so it must not rely on
			// either.
			if (startConversion && JZoBREdmKA.Items.Count > 0)
				ButtonConvert_Click(null, null);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override void OnFormClosing(System.Object sender, System.Windows.Forms.FormClosingEventArgs e) {
			if (Log.IsTraceEnabled)
				Log.Trace(StringTable.Get(600));
			VSrBMtYWOf.DoAction(DVDVideoSoft.AppFxApi.Defs.ACT.SaveState.ToString(), null, null, null);
			// The handler runs on the current text before the settings are written.
			txtOutputFolder_TextChanged(KJABZZmUOn, new System.EventArgs());
			if (u != null) {
				// SelectedIndex is -1 when nothing is selected, and that value is stored as is.
				u.Set(LastCategoryIndex_PN, f6MWbhpl43.SelectedIndex);
				u.Set(LastPresetIndex_PN, ab.SelectedIndex);
				((DVDVideoSoft.Utils.IPropsSaveToHelper)u).SaveTo(new DVDVideoSoft.Utils.RegistryPropsWriter(appRegKey));
			}
			showOfferScreen = false;
			// The base handler runs last, after the state has been saved.
			base.OnFormClosing(sender, e);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private System.Collections.Generic.IList<System.Windows.Forms.Control> GetRelocatedControls() {
			// The list is built once and cached, so add-on controls are read only on the first
			// call.
			if (relocatedControls == null) {
				relocatedControls = new System.Collections.Generic.List<System.Windows.Forms.Control>();
				relocatedControls.Add(KJABZZmUOn);
				relocatedControls.Add(lblOutputFolder);
				if (VSrBMtYWOf != null) {
					System.Collections.Generic.IList<System.Windows.Forms.Control> extenderControls = VSrBMtYWOf.Get(DVDVideoSoft.AppFxApi.Defs.PN.RelocatedControls.ToString()) as System.Collections.Generic.IList<System.Windows.Forms.Control>;
					// An add-on that returns no list, or another type, adds no controls.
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
