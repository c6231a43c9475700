/*
 * Handles the main form's language switching, theme changes, preset-file loading and button
 * states, and cancels conversion on request. BeforeSetCulture hides the visible controls and
 * stores them in hiddenForCulture, SetCulture refreshes titles and presets, and AfterSetCulture
 * shows the stored controls again, so AfterSetCulture must follow BeforeSetCulture. ApplyCulture
 * and ApplyTheme hand the change to locMgr or themeLoader and then tell appExtender. LoadPresets
 * copies the shipped preset file into the roaming folder when it is missing, and retries once
 * after moving an unreadable file aside.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Text;
using System.Diagnostics;
using System.Windows.Forms;
using System.Drawing.Imaging;
using System.Reflection;
using Microsoft.Win32;
using DVDVideoSoft.AppFx;
using DVDVideoSoft.AppFxApi;
using Defs = DVDVideoSoft.AppFxApi.Defs;
using DVDVideoSoft.PresetEditor;
using DVDVideoSoft.AVConverter;
using DVDVideoSoft.Utils;
using DVDVideoSoft.Controls;
using FreeVideoToApp;

namespace FreeVideoToApp
{
	public sealed partial class Main : DvsMain
	{
		//////////////////////////////////////////////////////////////////////
		// Culture
		//////////////////////////////////////////////////////////////////////

		private List<Control> hiddenForCulture;

		public override void BeforeSetCulture()
		{
			// Hiding controls and suspending layout keeps the form from redrawing once for each
			// control while texts change. Only the controls shown now are hidden, so that only they
			// are shown again.
			this.SuspendLayout();

			this.hiddenForCulture = GetReverseRecursiveControlList().Where(control => control.Visible).ToList();
			foreach ( Control control in this.hiddenForCulture )
				control.Visible = false;
		}

		public override void AfterSetCulture()
		{
			// This needs BeforeSetCulture to have filled hiddenForCulture first, because a null
			// list makes this loop throw.
			foreach ( Control control in this.hiddenForCulture )
				control.Visible = true;

			// This pairs with SuspendLayout in BeforeSetCulture, so the form lays out once after
			// all controls are visible again.
			this.ResumeLayout();
		}

		public override void SetCulture (string culture)
		{

			if (Log.IsTraceEnabled)
				Log.Trace("SetCulture - " + culture);

			this.Text = this.GetAppTitleWithVersion();

			if ( this.layoutAdjuster.Initialized )
				this.layoutAdjuster.HideCategories = this.presetCollection.Categories.Count == 1 && this.presetCollection.Categories[0] == "Default";

			this.SetCaptionBase(this.GetAppTitleWithVersion(), true );

			//--------------------------------------------
			// refill the presets list without reacting to the selection change:

			this.cmbCategory.SelectedIndexChanged -= new EventHandler(this.onCategorySelectedIndexChanged);
			// The handler is removed before the refill and added back after it, one for one. The
			// refill then triggers no category-change handling, and the number of subscriptions
			// stays the same.
			this.LoadCategoriesAndPresets();
			this.cmbCategory.SelectedIndexChanged += new EventHandler(this.onCategorySelectedIndexChanged);

			//--------------------------------------------
			// apply theme:

			if ( this.layoutAdjuster.Initialized )
				this.layoutAdjuster.IsBorderless = this.themeLoader.IsBorderless;

			//--------------------------------------------
			if (Log.IsTraceEnabled)
				Log.Trace("appextender.DoAction(" + Defs.ACT.OnCultureChanged.ToString() + ")");
			// Extenders are told only after the presets have been reloaded and the border setting
			// updated, so they see the new state.
			this.appExtender.DoAction(Defs.ACT.OnCultureChanged.ToString(), this, null, null);

			//--------------------------------------------

			if ( this.lvFiles.Items.Count > 0 )
				this.lvFilesList_SelectedIndexChanged(this.lvFiles, new EventArgs());
		}

		private void ApplyCulture(string culture)
		{
			if (Log.IsTraceEnabled)
				Log.Trace("ApplyCulture - " + culture);

			// The culture is applied first and then written out, so the stored choice matches what
			// is shown.
			this.locMgr.ApplyCultureForAll(culture);
			this.locMgr.WriteCurrentCulture();

			if (Log.IsTraceEnabled)
				Log.Trace("appextender.DoAction(" + Defs.ACT.OnCultureChanged.ToString() + ")");
			this.appExtender.DoAction(Defs.ACT.OnCultureChanged.ToString(), this, null, null);
		}

		//////////////////////////////////////////////////////////////////////
		// Theme
		//////////////////////////////////////////////////////////////////////

		private void ApplyTheme(string theme)
		{
			if (Log.IsTraceEnabled)
				Log.Trace("ApplyTheme - " + theme);

			// SetTheme(true) also rebuilds the backgrounds, and extenders receive the loaded
			// themeLoader as an argument.
			this.themeLoader.Load(theme);
			this.SetTheme(true);

			if (Log.IsTraceEnabled)
				Log.Trace("appextender.DoAction(" + Defs.ACT.OnAppThemeChanged.ToString() + ")");
			this.appExtender.DoAction(Defs.ACT.OnAppThemeChanged.ToString(), this, this.themeLoader, null);
		}

		public override void SetTheme(bool createBackgrounds)
		{
			// Without a loaded theme nothing changes, base.SetTheme and the link labels included.
			if ( !this.themeLoader.Loaded )
				return;

			// A borderless theme removes the borders of the file list and the output-folder box.
			// Otherwise they get a 3D border.
			this.lvFiles.BorderStyle = this.themeLoader.IsBorderless ? BorderStyle.None : BorderStyle.Fixed3D;
			this.txtOutputFolder.BorderStyle = this.themeLoader.IsBorderless ? BorderStyle.None : BorderStyle.Fixed3D;

			if ( this.layoutAdjuster.Initialized )
				this.layoutAdjuster.Adjust(this.themeLoader.IsBorderless, true);

			// The base call runs after the borders and layout have been set for the theme.
			base.SetTheme(createBackgrounds);

			this.UpdateLinkLabelsVisibility(true);
		}

		private void UpdateLinkLabelsVisibility(bool adjustHeader)
		{
			if ( adjustHeader )
				this.layoutAdjuster.Adjust(this.themeLoader.IsBorderless, adjustHeader);

			string showLinks = null;

			if ( this.themeLoader.Loaded )
				showLinks = this.themeLoader.GetProperty("ShowLinks");

			// The links are shown unless the theme's ShowLinks value is one that
			// FormattingFunctions.IsFalseValue accepts. A missing or empty value, or an unloaded
			// theme, shows them.
			this.lblDonate.Visible = String.IsNullOrEmpty(showLinks) || !FormattingFunctions.IsFalseValue(showLinks);
			this.lblCheckForUpdates.Visible = this.lblDonate.Visible;

			// This repaints the header after the link visibility has changed.
			if ( adjustHeader )
				this.layoutAdjuster.Invalidate();
		}

		//////////////////////////////////////////////////////////////////////
		// Load presets
		//////////////////////////////////////////////////////////////////////

		protected override bool LoadPresets()
		{
			string	fileName;
			string	filePath;
			string	appFilePath;

			// A new collection is created on each call, the recovery retry included, so no presets
			// from a failed load remain.
			this.presetCollection = new PresetCollection();

			fileName = this.GetProfileXmlFileName();
			filePath = Path.Combine(this.appRoamingDir, fileName);
			// The AppPath value is used as a prefix with no separator added.
			appFilePath = this.propman[Defs.PN.AppPath.ToString()] + fileName;

			// When no user copy exists, the shipped file is copied. If the copy fails, false is
			// returned and no load is attempted.
			if ( !File.Exists(filePath) )
			{
				try
				{
					File.Copy(appFilePath, filePath);
				}
				catch
				{
					if ( Log.IsErrorEnabled )
						Log.Error("Cannot copy file " + appFilePath + " to " + filePath + ".");
					return false;
				}
			}

			try
			{
				this.presetCollection.Load(filePath);
			}
			catch ( Exception )
			{
				// The flag is set before retrying, so a second failed load returns false instead
				// of recursing again. The flag is not reset here.
				if ( this.presetsRecoveryTried )
					return false;

				this.presetsRecoveryTried = true;

				// put the damaged file aside and start again from the default one
				string backupPath = Path.GetDirectoryName(filePath) + Path.DirectorySeparatorChar.ToString() + Path.GetFileNameWithoutExtension(filePath) + ".corrupted" + Path.GetExtension(filePath);
				// For example, Profiles.xml becomes Profiles.corrupted.xml, which is then passed
				// through FileUtils.AppendIndexToFileName before the move.
				backupPath = FileUtils.AppendIndexToFileName(backupPath);
				File.Move(filePath, backupPath);
				// The moved file is gone, so the recursive call copies the shipped file again and
				// loads it.
				return this.LoadPresets();
			}
			return true;
		}

		//////////////////////////////////////////////////////////////////////
		// Enable/Disable controls depending on current state
		//////////////////////////////////////////////////////////////////////

		private void RefreshButtons()
		{
			this.btnRemove.Enabled = this.lvFiles.SelectedIndices.Count > 0;

			// With DummyExtender the Tags button follows Remove. Otherwise the extender sets the
			// button states, and Tags is not touched here.
			if ( this.appExtender is DummyExtender )
				this.btnTags.Enabled = this.btnRemove.Enabled;
			else
			{
				if ( Log.IsTraceEnabled )
					Log.Trace("appextender.DoAction(" + Defs.ACT.CheckButtonsState.ToString() + ")");
				this.appExtender.DoAction(Defs.ACT.CheckButtonsState.ToString(), null, null, null);
			}

			this.btnClear.Enabled = this.lvFiles.Items.Count > 0;

			// Any selected item in the last position disables Move Down, and one in the first
			// position disables Move Up. For example, with 3 items and items 0 and 2 selected,
			// both buttons are disabled.
			this.btnMoveDown.Enabled = this.lvFiles.SelectedIndices.Count != 0 && this.lvFiles.Items.Count > 1;
			foreach ( int index in this.lvFiles.SelectedIndices )
				if ( index == this.lvFiles.Items.Count - 1 )
					this.btnMoveDown.Enabled = false;

			this.btnMoveUp.Enabled = this.lvFiles.SelectedIndices.Count != 0 && this.lvFiles.Items.Count > 1;
			foreach ( int index in this.lvFiles.SelectedIndices )
				if ( index == 0 )
					this.btnMoveUp.Enabled = false;
		}

		//////////////////////////////////////////////////////////////////////
		// Process
		//////////////////////////////////////////////////////////////////////

		private string GetLastOutFolder()
		{
			// The personal profile folder is used when there are no properties or the stored
			// folder is empty.
			if ( this.appProps == null ||
			     String.IsNullOrEmpty(this.appProps.GetString(LastOutputFolder_PN)) )
				return this.appPersonalProfileDir;
			// The stored path gets one separator at its end.
			return this.appProps.GetString(LastOutputFolder_PN) + (this.appProps.GetString(LastOutputFolder_PN).EndsWith(Path.DirectorySeparatorChar.ToString()) ? "" : Path.DirectorySeparatorChar.ToString());
		}

		private void Cancel()
		{
			// The converter is stopped before the extenders are told about the cancellation.
			this.AVConv.Cancel();

			if (Log.IsTraceEnabled)
				Log.Trace("Cancelling.");

			this.appExtender.DoAction(Defs.ACT.OnProcessingCancelled.ToString(), this, null, null);
		}

		//////////////////////////////////////////////////////////////////////
		// Check for Prerequisites
		//////////////////////////////////////////////////////////////////////

		protected override bool CheckForPrerequisites()
		{
			bool rslt = this.appFx.CheckPrerequisites();

			// A false result becomes an exception, so a normal return always gives true.
			if ( rslt == false )
				throw new ModuleMissingException("CheckForPrerequisites: appFx.CheckPrerequisites is false");

			return rslt;
		}

		private void CheckForUpdates(object sender, EventArgs e)
		{
			// This event-handler form calls the overload with false.
			this.CheckForUpdates(false);
		}
	}
}
