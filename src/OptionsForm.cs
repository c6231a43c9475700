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

		public static readonly string ConvertShutdown_PN = "ConvertShutdown";
		public static readonly string SaveiTunesPlaylist_PN = "SaveiTunesPlaylist";
		public static readonly string ITunesInstalled_PN = "ITunesInstalled";
		#endregion

		#region Controls

		private System.ComponentModel.IContainer components; // необходимая переменная конструктора.
		private CheckBox shutdowCheckBox;
		private Button removableButton;
		private Button mediaManagerButton;
		private Label sortLabel;
		private Label iTunesLabel;
		private CheckBox iTunesCheckBox;
		private ComboBox languageCombo;
		private Label label1;
		private ComboBox themeCombo;
		private Label label2;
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
			// Stays -1 when no item matches, which leaves the combo with no selection.
			int index = -1;

			for (int i = 0; i < languageCombo.Items.Count; ++i)
			{
				// Every item must be a ComboBoxItem<string>, or item is null here.
				ComboBoxItem<string> item = (languageCombo.Items[i] as ComboBoxItem<string>);

				if (item.Value == curCulture)
				{
					index = i;
					break;
				}
			}

			if (languageCombo.SelectedIndex != index)
			{
				// Detach the handler while the stored culture is selected, so loading settings
				// does not fire it as if the user had picked a language.
				languageCombo.SelectedIndexChanged -= languageCombo_SelectedIndexChanged;
				languageCombo.SelectedIndex = index;
				languageCombo.SelectedIndexChanged += languageCombo_SelectedIndexChanged;
			}

			// Stored as 1 or 0; only 1 counts as checked.
			shutdowCheckBox.Checked = provider.Get(OptionsForm.ConvertShutdown_PN, 0) == 1;
			iTunesCheckBox.Enabled = provider.Get(OptionsForm.ITunesInstalled_PN, false);

			// Without iTunes the checkbox keeps its current state, and RememberControlValues still
			// saves it.
			if (iTunesCheckBox.Enabled)
			{
				iTunesCheckBox.Checked = provider.GetInt(OptionsForm.SaveiTunesPlaylist_PN) == 1;
			}
		}
		public override void RememberControlValues()
		{
			provider.Set(Defs.PN.CurrentCulture.ToString(), GetCultureFromCombo());
			provider.Set(OptionsForm.ConvertShutdown_PN, shutdowCheckBox.Checked ? 1 : 0);

			provider.Set(OptionsForm.SaveiTunesPlaylist_PN, iTunesCheckBox.Checked ? 1 : 0);
			provider.Set(Defs.PN.CurrentTheme.ToString(), GetThemeFromCombo());
		}

		private void mediaManagerButton_Click(object sender, EventArgs e)
		{
			OnCheckUpdatesClick();
		}

		public override void SetCulture(String culture)
		{
			base.SetCulture(culture);
			// Stretches the checkbox to the parent's right edge less 4 pixels, e.g. parent width
			// 400 and X 20 give 376, so translated text has room.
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
			this.shutdowCheckBox = new System.Windows.Forms.CheckBox();
			this.removableButton = new System.Windows.Forms.Button();
			this.mediaManagerButton = new System.Windows.Forms.Button();
			this.languageCombo = new System.Windows.Forms.ComboBox();
			this.label1 = new System.Windows.Forms.Label();
			this.sortLabel = new System.Windows.Forms.Label();
			this.iTunesLabel = new System.Windows.Forms.Label();
			this.iTunesCheckBox = new System.Windows.Forms.CheckBox();
			this.label2 = new System.Windows.Forms.Label();
			this.themeCombo = new System.Windows.Forms.ComboBox();
			this.SuspendLayout();
			// 
			// shutdowCheckBox
			// 
			resources.ApplyResources(this.shutdowCheckBox, "shutdowCheckBox");
			this.shutdowCheckBox.Name = "shutdowCheckBox";
			this.shutdowCheckBox.UseVisualStyleBackColor = true;
			// 
			// removableButton
			// 
			this.removableButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			resources.ApplyResources(this.removableButton, "removableButton");
			this.removableButton.Name = "removableButton";
			this.removableButton.UseVisualStyleBackColor = true;
			// 
			// mediaManagerButton
			// 
			resources.ApplyResources(this.mediaManagerButton, "mediaManagerButton");
			this.mediaManagerButton.Name = "mediaManagerButton";
			this.mediaManagerButton.UseVisualStyleBackColor = true;
			this.mediaManagerButton.Click += new System.EventHandler(this.mediaManagerButton_Click);
			// 
			// languageCombo
			// 
			this.languageCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.languageCombo.FormattingEnabled = true;
			resources.ApplyResources(this.languageCombo, "languageCombo");
			this.languageCombo.Name = "languageCombo";
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// sortLabel
			// 
			this.sortLabel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			resources.ApplyResources(this.sortLabel, "sortLabel");
			this.sortLabel.Name = "sortLabel";
			// 
			// iTunesLabel
			// 
			this.iTunesLabel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			resources.ApplyResources(this.iTunesLabel, "iTunesLabel");
			this.iTunesLabel.Name = "iTunesLabel";
			// 
			// iTunesCheckBox
			// 
			resources.ApplyResources(this.iTunesCheckBox, "iTunesCheckBox");
			this.iTunesCheckBox.Name = "iTunesCheckBox";
			this.iTunesCheckBox.UseVisualStyleBackColor = true;
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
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
			this.AcceptButton = this.removableButton;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.removableButton;
			this.Controls.Add(this.label2);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.themeCombo);
			this.Controls.Add(this.languageCombo);
			this.Controls.Add(this.iTunesCheckBox);
			this.Controls.Add(this.iTunesLabel);
			this.Controls.Add(this.sortLabel);
			this.Controls.Add(this.mediaManagerButton);
			this.Controls.Add(this.removableButton);
			this.Controls.Add(this.shutdowCheckBox);
			this.Name = "OptionsForm";
			this.ShowInTaskbar = false;
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion
	}
}
