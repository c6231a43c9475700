/*
 * Shows and edits application settings held by the inherited provider: the language choice,
 * shutting down after conversion, saving an iTunes playlist and the theme. SetControlValues copies
 * stored values into the controls, and RememberControlValues writes the control states back under
 * the same keys. The base class reaches the language and theme lists through the two combo
 * getters. The check-updates button hands off to the base class.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DVDVideoSoft.PresetEditor.Forms;
using DVDVideoSoft.AppFx;
using DVDVideoSoft.AppFx.Serialization;
using DVDVideoSoft.AppFxApi;
using Defs = DVDVideoSoft.AppFxApi.Defs;
using DVDVideoSoft.Controls;
using DVDVideoSoft.DialogForms;
using DVDVideoSoft.Utils;
using DVDVideoSoft.VideoUtils;
using DVDVideoSoft.AppFxApi.Interfaces;

namespace FreeVideoToApp
{
	public class OptionsForm : OptionsFormBase
	{
		#region Settings PN

		/// <summary>
		/// Setting keys for the provider; the shutdown and playlist flags are stored as the ints 1
		/// or 0.
		/// </summary>
		public static readonly string ConvertShutdown_PN = "ConvertShutdown";
		public static readonly string SaveiTunesPlaylist_PN = "SaveiTunesPlaylist";
		/// <summary>
		/// Read as a bool with default false; this class never writes it.
		/// </summary>
		public static readonly string ITunesInstalled_PN = "ITunesInstalled";
		#endregion

		#region Controls

		private System.ComponentModel.IContainer components; // необходимая переменная конструктора.
		private CheckBox shutdownCheckBox;
		private Button okButton;
		private Button checkUpdatesButton;
		private Label shutdownSeparator;
		private Label iTunesSeparator;
		private CheckBox iTunesCheckBox;
		private ComboBox languageCombo;
		private Label languageLabel;
		private ComboBox themeCombo;
		private Label themeLabel;
		#endregion

		public OptionsForm(DvsMain owner) : base(owner)
		{
			InitializeComponent();
		}

		protected override ComboBox GetLanguageCombo()
		{
			return languageCombo;
		}

		protected override ComboBox GetThemeCombo()
		{
			return themeCombo;
		}

		public override void SetControlValues()
		{
			string curCulture = provider.GetString(Defs.PN.CurrentCulture.ToString());
			int index = -1;

			// Linear search for the item whose Value equals the stored culture; with no match,
			// index stays -1 and the selection is cleared.
			for (int i = 0; i < languageCombo.Items.Count; ++i)
			{
				ComboBoxItem<string> item = (languageCombo.Items[i] as ComboBoxItem<string>);

				if (item.Value == curCulture)
				{
					index = i;
					break;
				}
			}

			if (languageCombo.SelectedIndex != index)
			{
				// The handler is detached so restoring the stored language doesn't run it as if
				// the user had picked one.
				languageCombo.SelectedIndexChanged -= languageCombo_SelectedIndexChanged;
				languageCombo.SelectedIndex = index;
				languageCombo.SelectedIndexChanged += languageCombo_SelectedIndexChanged;
			}

			// Missing key defaults to 0, so only a stored 1 checks the box.
			shutdownCheckBox.Checked = provider.Get(OptionsForm.ConvertShutdown_PN, 0) == 1;
			iTunesCheckBox.Enabled = provider.Get(OptionsForm.ITunesInstalled_PN, false);

			if (iTunesCheckBox.Enabled)
			{
				// When iTunes is not installed the box is disabled and its Checked state is left
				// as it was.
				iTunesCheckBox.Checked = provider.GetInt(OptionsForm.SaveiTunesPlaylist_PN) == 1;
			}
		}
		public override void RememberControlValues()
		{
			provider.Set(Defs.PN.CurrentCulture.ToString(), GetCultureFromCombo());
			provider.Set(OptionsForm.ConvertShutdown_PN, shutdownCheckBox.Checked ? 1 : 0);

			// Saved even when the box is disabled, so its current state is written either way.
			provider.Set(OptionsForm.SaveiTunesPlaylist_PN, iTunesCheckBox.Checked ? 1 : 0);
			provider.Set(Defs.PN.CurrentTheme.ToString(), GetThemeFromCombo());
		}

		private void checkUpdatesButton_Click(object sender, EventArgs e)
		{
			OnCheckUpdatesClick();
		}

		public override void SetCulture(String culture)
		{
			base.SetCulture(culture);
			// After relocalizing, the box is stretched to 4 px short of its parent's right edge,
			// e.g. parent width 400 and X 12 give width 384.
			iTunesCheckBox.Size = new Size(iTunesCheckBox.Parent.Width - iTunesCheckBox.Location.X - 4, iTunesCheckBox.Size.Height);
		}

		/// <summary> 
		/// Освободить все используемые ресурсы.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Код, автоматически созданный конструктором Windows Forms

		/// <summary>
		/// Требуемый метод для поддержки конструктора — не изменяйте 
		/// содержимое этого метода с помощью редактора кода.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OptionsForm));
			this.shutdownCheckBox = new System.Windows.Forms.CheckBox();
			this.okButton = new System.Windows.Forms.Button();
			this.checkUpdatesButton = new System.Windows.Forms.Button();
			this.languageCombo = new System.Windows.Forms.ComboBox();
			this.languageLabel = new System.Windows.Forms.Label();
			this.shutdownSeparator = new System.Windows.Forms.Label();
			this.iTunesSeparator = new System.Windows.Forms.Label();
			this.iTunesCheckBox = new System.Windows.Forms.CheckBox();
			this.themeLabel = new System.Windows.Forms.Label();
			this.themeCombo = new System.Windows.Forms.ComboBox();
			this.SuspendLayout();
			// 
			// shutdownCheckBox
			// 
			resources.ApplyResources(this.shutdownCheckBox, "shutdownCheckBox");
			this.shutdownCheckBox.Name = "shutdownCheckBox";
			this.shutdownCheckBox.UseVisualStyleBackColor = true;
			// 
			// okButton
			// 
			this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			resources.ApplyResources(this.okButton, "okButton");
			this.okButton.Name = "okButton";
			this.okButton.UseVisualStyleBackColor = true;
			// 
			// checkUpdatesButton
			// 
			resources.ApplyResources(this.checkUpdatesButton, "checkUpdatesButton");
			this.checkUpdatesButton.Name = "checkUpdatesButton";
			this.checkUpdatesButton.UseVisualStyleBackColor = true;
			this.checkUpdatesButton.Click += new System.EventHandler(this.checkUpdatesButton_Click);
			// 
			// languageCombo
			// 
			this.languageCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.languageCombo.FormattingEnabled = true;
			resources.ApplyResources(this.languageCombo, "languageCombo");
			this.languageCombo.Name = "languageCombo";
			// 
			// languageLabel
			// 
			resources.ApplyResources(this.languageLabel, "languageLabel");
			this.languageLabel.Name = "languageLabel";
			// 
			// shutdownSeparator
			// 
			this.shutdownSeparator.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			resources.ApplyResources(this.shutdownSeparator, "shutdownSeparator");
			this.shutdownSeparator.Name = "shutdownSeparator";
			// 
			// iTunesSeparator
			// 
			this.iTunesSeparator.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			resources.ApplyResources(this.iTunesSeparator, "iTunesSeparator");
			this.iTunesSeparator.Name = "iTunesSeparator";
			// 
			// iTunesCheckBox
			// 
			resources.ApplyResources(this.iTunesCheckBox, "iTunesCheckBox");
			this.iTunesCheckBox.Name = "iTunesCheckBox";
			this.iTunesCheckBox.UseVisualStyleBackColor = true;
			// 
			// themeLabel
			// 
			resources.ApplyResources(this.themeLabel, "themeLabel");
			this.themeLabel.Name = "themeLabel";
			// 
			// themeCombo
			// 
			this.themeCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.themeCombo.FormattingEnabled = true;
			resources.ApplyResources(this.themeCombo, "themeCombo");
			this.themeCombo.Name = "themeCombo";
			// 
			// OptionsForm
			// 
			this.AcceptButton = this.okButton;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.okButton;
			this.Controls.Add(this.themeLabel);
			this.Controls.Add(this.languageLabel);
			this.Controls.Add(this.themeCombo);
			this.Controls.Add(this.languageCombo);
			this.Controls.Add(this.iTunesCheckBox);
			this.Controls.Add(this.iTunesSeparator);
			this.Controls.Add(this.shutdownSeparator);
			this.Controls.Add(this.checkUpdatesButton);
			this.Controls.Add(this.okButton);
			this.Controls.Add(this.shutdownCheckBox);
			this.Name = "OptionsForm";
			this.ShowInTaskbar = false;
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion
	}
}
