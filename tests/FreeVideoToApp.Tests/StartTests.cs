/*
 * Checks the main window started through TestApp: a fresh start fills the category and preset
 * combos the same way as loading the shipped presets file beside the assembly, with the default
 * folder, title and list columns. A category and preset chosen in one run must still be selected
 * after a restart.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DVDVideoSoft.Controls;
using DVDVideoSoft.Utils;
using Xunit;

namespace FreeVideoToApp.Tests
{
	public class StartTests
	{
		/// <summary>
		/// Item text comes from ToString so it compares with the string lists PresetCollection
		/// gives.
		/// </summary>
		static string[] Names(ComboBox combo) { return combo.Items.Cast<object>().Select(i => i.ToString()).ToArray(); }

		[Fact]
		public void StartShowsCategoriesAndPresetsFromThePresetsFileAndTheProfileFolder()
		{
			PresetCollection shipped = new PresetCollection();
			shipped.Load(Path.Combine(Path.GetDirectoryName(typeof(Main).Assembly.Location), "FreeVideoToApp.Presets.xml"));
			using (Main main = TestApp.Start())
			{
				ComboBox categories = TestApp.Get<ComboBox>(main, "cmbCategory");
				DoubleCombo presets = TestApp.Get<DoubleCombo>(main, "cmbPreset");
				Assert.Equal(shipped.Categories, Names(categories));
				Assert.Equal(shipped.DefaultCategory, categories.SelectedItem);
				Assert.Equal(shipped.Presets.Where(p => p.Category == shipped.DefaultCategory).Select(p => p.Name), Names(presets));
				Assert.Equal(0, presets.SelectedIndex);
				Assert.StartsWith("FreeVideoToApp", main.Text);
				// TrimEnd('/') lets the folder match whether or not the box shows a trailing
				// slash.
				Assert.Equal(Path.Combine(TestApp.Home, "FreeVideoToApp"), TestApp.Get<TextBox>(main, "txtOutputFolder").Text.TrimEnd('/'));
				Assert.Equal(2, TestApp.Get<SkinListView>(main, "lvFiles").Columns.Count);
			}
		}

		[Fact]
		public void CategoryAndPresetAreRememberedAcrossRestarts()
		{
			Main main = TestApp.Start();
			ComboBox categories = TestApp.Get<ComboBox>(main, "cmbCategory");
			categories.SelectedIndex = 1;
			DoubleCombo presets = TestApp.Get<DoubleCombo>(main, "cmbPreset");
			// Choosing category 1 refills the preset combo, and its first item shows the list
			// changed before index 1 is picked.
			Assert.Equal("MP3 192 kbit/s", presets.Items[0].ToString());
			presets.SelectedIndex = 1;
			// Restart starts with Start(false), skipping Reset, so the registry key and user
			// presets from the first run are kept.
			main = TestApp.Restart(main);
			Assert.Equal(1, TestApp.Get<ComboBox>(main, "cmbCategory").SelectedIndex);
			Assert.Equal("M4A (AAC 160 kbit/s)", TestApp.Get<DoubleCombo>(main, "cmbPreset").SelectedItem.ToString());
			main.Close();
		}
	}
}
