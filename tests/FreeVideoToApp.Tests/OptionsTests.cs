/*
 * Checks the options dialog and the preset editor as the main window opens them. It covers what OK
 * and Cancel store in the registry, how language and theme apply to the open window, the update
 * check against LatestVersion.txt beside the assembly, presets saved to the user presets file, and
 * recovery from a damaged presets file. UserPresets is that file's path under the application data
 * folder, and Stored reads a value under TestApp.RegKey. Some tests call Restart to show that a
 * setting survives a new start.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DVDVideoSoft.Controls;
using DVDVideoSoft.PresetEditor.Forms;
using DVDVideoSoft.Utils;
using Microsoft.Win32;
using Xunit;

namespace FreeVideoToApp.Tests
{
	public class OptionsTests
	{
		static string UserPresets { get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "FreeVideoToApp", "FreeVideoToApp.Presets.xml"); } }

		static object Stored(string name) { return Registry.CurrentUser.OpenSubKey(TestApp.RegKey).GetValue(name); }

		[Fact]
		public void OkSavesShutDownWhenDoneAndCancelSavesNothing()
		{
			Main main = TestApp.Start();
			TestApp.OnModal<OptionsForm>(form =>
			{
				TestApp.Find<CheckBox>(form, "shutdownCheckBox").Checked = true;
				TestApp.Find<Button>(form, "okButton").PerformClick();
				return true;
			});
			TestApp.Call(main, "buttonOptions_Click", null, EventArgs.Empty);
			// OK stores the option at once. After a restart the props read it back as 1, with 0
			// given as the default.
			Assert.Equal(1, Stored(OptionsForm.ConvertShutdown_PN));

			main = TestApp.Restart(main);
			Assert.Equal(1, TestApp.Get<PropsProvider>(main, "optionsProps").Get(OptionsForm.ConvertShutdown_PN, 0));
			TestApp.OnModal<OptionsForm>(form =>
			{
				Assert.True(TestApp.Find<CheckBox>(form, "shutdownCheckBox").Checked);
				TestApp.Find<CheckBox>(form, "shutdownCheckBox").Checked = false;
				// Closing the form after unchecking the box acts as a cancel, so the stored 1
				// stays.
				form.Close();
				return true;
			});
			TestApp.Call(main, "buttonOptions_Click", null, EventArgs.Empty);
			Assert.Equal(1, Stored(OptionsForm.ConvertShutdown_PN));
			main.Close();
		}

		[Fact]
		public void LanguageAndThemeApplyAtOnce()
		{
			using (Main main = TestApp.Start())
			{
				TestApp.OnModal<OptionsForm>(form =>
				{
					ComboBox languages = TestApp.Find<ComboBox>(form, "languageCombo");
					languages.SelectedItem = languages.Items.Cast<ComboBoxItem<string>>().Single(i => i.Value == "de");
					TestApp.Find<ComboBox>(form, "themeCombo").SelectedItem = "Flat";
					TestApp.Find<Button>(form, "okButton").PerformClick();
					return true;
				});
				TestApp.Call(main, "buttonOptions_Click", null, EventArgs.Empty);
				// German category names and a borderless list show that both language and theme
				// took effect without a restart. The Flat theme also hides lblDonate and is saved
				// as CurrentTheme.
				Assert.Equal(new[] { "Film", "Ton", "Geräte" }, TestApp.Get<ComboBox>(main, "cmbCategory").Items.Cast<string>());
				Assert.Equal(BorderStyle.None, TestApp.Get<SkinListView>(main, "lvFiles").BorderStyle);
				Assert.False(TestApp.Get<Label>(main, "lblDonate").Visible);
				Assert.Equal("Flat", Stored("CurrentTheme"));

				// Another language alone leaves the links that the theme hides hidden.
				TestApp.OnModal<OptionsForm>(form =>
				{
					ComboBox languages = TestApp.Find<ComboBox>(form, "languageCombo");
					languages.SelectedItem = languages.Items.Cast<ComboBoxItem<string>>().Single(i => i.Value == "en");
					TestApp.Find<Button>(form, "okButton").PerformClick();
					return true;
				});
				TestApp.Call(main, "buttonOptions_Click", null, EventArgs.Empty);
				Assert.Equal("Video", TestApp.Get<ComboBox>(main, "cmbCategory").Items[0]);
				Assert.False(TestApp.Get<Label>(main, "lblDonate").Visible);
			}
		}

		[Fact]
		public void UpdateCheckTellsANewerAndTheCurrentVersion()
		{
			string latest = Path.Combine(Path.GetDirectoryName(typeof(Main).Assembly.Location), "LatestVersion.txt");
			using (Main main = TestApp.Start())
			{
				// With 1.2.0 in the file the check reports a newer version. With 1.0.0,
				// CheckForUpdates returns false, and with no file at all it returns null.
				File.WriteAllText(latest, "1.2.0");
				TestApp.OnModal<OptionsForm>(form =>
				{
					TestApp.Find<Button>(form, "checkUpdatesButton").PerformClick();
					form.Close();
					return true;
				});
				var messages = TestApp.AnswerMessageBox();
				TestApp.Call(main, "buttonOptions_Click", null, EventArgs.Empty);
				Assert.Equal("A new version 1.2.0 is available.", messages.Single());

				File.WriteAllText(latest, "1.0.0");
				Assert.False(main.CheckForUpdates(true));
				File.Delete(latest);
				Assert.Null(main.CheckForUpdates(true));
			}
		}

		[Fact]
		public void PresetAddedInTheEditorIsSavedAndListedUnderItsCategory()
		{
			Main main = TestApp.Start();
			TestApp.OnModal<PresetEditorForm>(form =>
			{
				// The preset added here is named WAV, belongs to Audio, uses .wav and takes these
				// arguments. After OK the main window selects it, and after a restart it is listed
				// under category index 1.
				TestApp.Find<ComboBox>(form, "cmbCategory").Text = "Audio";
				TestApp.Find<TextBox>(form, "txtName").Text = "WAV";
				TestApp.Find<ComboBox>(form, "cmbExtension").Text = ".wav";
				TestApp.Find<TextBox>(form, "txtArguments").Text = "-vn -c:a pcm_s16le";
				TestApp.Find<Button>(form, "btnAdd").PerformClick();
				TestApp.Find<Button>(form, "btnOK").PerformClick();
				return true;
			});
			TestApp.Call(main, "buttonEdit_Click", null, EventArgs.Empty);
			Assert.Equal("Audio", TestApp.Get<ComboBox>(main, "cmbCategory").SelectedItem);
			Assert.Equal("WAV", TestApp.Get<ComboBox>(main, "cmbPreset").SelectedItem.ToString());

			main = TestApp.Restart(main);
			TestApp.Get<ComboBox>(main, "cmbCategory").SelectedIndex = 1;
			Assert.Contains("WAV", TestApp.Get<ComboBox>(main, "cmbPreset").Items.Cast<object>().Select(i => i.ToString()));
			main.Close();
		}

		[Fact]
		public void CancelledPresetEditChangesNothing()
		{
			using (Main main = TestApp.Start())
			{
				// The whole file text is compared, so a Change followed by Cancel must leave it
				// exactly as it was and keep the first preset selected.
				string before = File.ReadAllText(UserPresets);
				TestApp.OnModal<PresetEditorForm>(form =>
				{
					TestApp.Find<TextBox>(form, "txtName").Text = "Changed";
					TestApp.Find<Button>(form, "btnChange").PerformClick();
					TestApp.Find<Button>(form, "btnCancel").PerformClick();
					return true;
				});
				TestApp.Call(main, "buttonEdit_Click", null, EventArgs.Empty);
				Assert.Equal(before, File.ReadAllText(UserPresets));
				Assert.Equal("MP4 (H.264, AAC)", TestApp.Get<ComboBox>(main, "cmbPreset").SelectedItem.ToString());
			}
		}

		[Fact]
		public void DamagedPresetsFileIsSetAsideAndTheDefaultLoads()
		{
			// A first start and close makes sure the presets file exists before it is overwritten
			// with unfinished XML. Its text must reappear in a file named with '.corrupted
			// (1).xml' in place of '.xml', while the defaults load three categories.
			TestApp.Start().Close();
			File.WriteAllText(UserPresets, "<Presets><Preset>");
			using (Main main = TestApp.Start(false))
				Assert.Equal(3, TestApp.Get<ComboBox>(main, "cmbCategory").Items.Count);
			Assert.Equal("<Presets><Preset>", File.ReadAllText(Path.ChangeExtension(UserPresets, ".corrupted (1).xml")));
		}
	}
}
