/*
 * Covers features around conversion: playing a listed audio file, editing tags, the playlist entry
 * written after an mp3 is made, the buy link, converting only the selected rows through the queue
 * dialog, choosing an audio track, and the output name format. StartWith creates the output
 * folder, sets the category and preset by index, and adds the clips. Select marks one row and
 * pumps messages so the window can react. WaitFor polls a condition. Answers to dialogs are
 * registered with TestApp.OnModal before the handler that opens the dialog is called.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DVDVideoSoft.Controls;
using DVDVideoSoft.DialogForms;
using DVDVideoSoft.Utils;
using Microsoft.Win32;
using Xunit;

namespace FreeVideoToApp.Tests
{
	public class ExtraTests
	{
		static Main StartWith(string outDir, int category, int preset, params string[] clips)
		{
			Main main = TestApp.Start();
			Directory.CreateDirectory(outDir);
			TestApp.Get<TextBox>(main, "txtOutputFolder").Text = outDir;
			TestApp.Get<ComboBox>(main, "cmbCategory").SelectedIndex = category;
			TestApp.Get<ComboBox>(main, "cmbPreset").SelectedIndex = preset;
			foreach (string clip in clips)
				main.AddFileToList(TestApp.Clip(clip));
			return main;
		}

		static void Select(Main main, int row)
		{
			TestApp.Get<SkinListView>(main, "lvFiles").Items[row].Selected = true;
			Application.DoEvents();
		}

		/// <summary>
		/// Tries up to 100 times, 50 ms apart, about 5 s in all, and pumps messages on each try so
		/// the form's events can run. It returns quietly when time runs out, which is why each
		/// caller asserts afterwards.
		/// </summary>
		static void WaitFor(Func<bool> done)
		{
			for (int i = 0; i < 100 && !done(); i++)
			{
				System.Threading.Thread.Sleep(50);
				Application.DoEvents();
			}
		}

		[Fact]
		public void PlayTogglesForAudioAndStopsWhenTheRowIsRemovedOrTheFileHasPlayed()
		{
			using (Main main = StartWith(TestApp.Home, 0, 0, "s.mp3"))
			{
				Button play = TestApp.Get<Button>(main, "btnPlay");
				AudioFilePlayer player = TestApp.Get<AudioFilePlayer>(main, "audioPlayer");
				Select(main, 0);
				// The same handler toggles. The first call opens the player and labels the button
				// Stop; the second call closes it and sets the label back to Play.
				TestApp.Call(main, "buttonPlayFile_OnClick", play, EventArgs.Empty);
				Assert.True(player.IsOpen);
				Assert.Equal("Stop", play.Text);
				TestApp.Call(main, "buttonPlayFile_OnClick", play, EventArgs.Empty);
				Assert.False(player.IsOpen);
				Assert.Equal("Play", play.Text);

				// Started a third time and then left alone, the short clip must close the player
				// on its own once it has finished playing.
				TestApp.Call(main, "buttonPlayFile_OnClick", play, EventArgs.Empty);
				WaitFor(() => !player.IsOpen);
				Assert.False(player.IsOpen);

				TestApp.Call(main, "buttonPlayFile_OnClick", play, EventArgs.Empty);
				// Removing the row that is playing must close the player as well.
				TestApp.Call(main, "MenuItemRemove_Click", null, EventArgs.Empty);
				Assert.False(player.IsOpen);
			}
		}

		[Fact]
		public void EditedTagsReachTheConvertedFile()
		{
			string outDir = Path.Combine(TestApp.Home, "out-tags");
			using (Main main = StartWith(outDir, 1, 0, "a.avi"))
			{
				Select(main, 0);
				// Category 1 produces mp3 output, and the title and artist typed here are read
				// back from its tags after the conversion.
				TestApp.OnModal<TagsForm>(form =>
				{
					TestApp.Find<TextBox>(form, "txtTitle").Text = "Test title";
					TestApp.Find<TextBox>(form, "txtArtist").Text = "Tester";
					TestApp.Find<Button>(form, "btnOK").PerformClick();
					return true;
				});
				TestApp.Call(main, "buttonTags_Click", null, EventArgs.Empty);
				TestApp.Convert(main, "ButtonConvert_Click");
				Assert.Equal("Test title", TestApp.Probe(Path.Combine(outDir, "a.mp3"), "format_tags=title"));
				Assert.Equal("Tester", TestApp.Probe(Path.Combine(outDir, "a.mp3"), "format_tags=artist"));
			}
		}

		[Fact]
		public void ConvertedMp3GoesToThePlaylistWhenITunesIsThere()
		{
			string outDir = Path.Combine(TestApp.Home, "out-itunes"), playlist = Path.Combine(TestApp.Home, "playlist.m3u");
			// The current user's registry gets the key with a Playlist value that points to a file
			// under Home. The key is deleted in finally, so later tests never see it.
			using (RegistryKey key = Registry.CurrentUser.CreateSubKey(ITunes.RegKey))
				key.SetValue("Playlist", playlist);
			try
			{
				using (Main main = StartWith(outDir, 1, 0, "a.avi"))
				{
					// The run is started through Call rather than Convert, so the test waits for
					// the playlist file to appear before reading it.
					TestApp.Call(main, "ButtonConvert_Click", null, EventArgs.Empty);
					WaitFor(() => File.Exists(playlist));
					Assert.Equal(new[] { Path.Combine(outDir, "a.mp3") }, File.ReadAllLines(playlist));
				}
			}
			finally
			{
				Registry.CurrentUser.DeleteSubKeyTree(ITunes.RegKey);
			}
		}

		[Fact]
		public void BuyLinkOpensTheProgramPage()
		{
			using (Main main = TestApp.Start())
			{
				// Opened is deleted first, so only a write caused by this click can satisfy the
				// wait.
				File.Delete(TestApp.Opened);
				TestApp.Call(main, "PayPalBuyNow_Click", null, EventArgs.Empty);
				WaitFor(() => File.Exists(TestApp.Opened));
				Assert.Equal("http://localhost/freedvdvideoconverter.htm", File.ReadAllText(TestApp.Opened).Trim());
			}
		}

		[Fact]
		public void ConvertSelectedConvertsOnlyTheSelectedFilesOnceTheQueueIsConfirmed()
		{
			string outDir = Path.Combine(TestApp.Home, "out-selected");
			using (Main main = StartWith(outDir, 0, 0, "a.avi", "b.avi"))
			{
				Select(main, 1);
				// Cancelling the queue dialog must convert nothing at all.
				TestApp.OnModal<QueueForm>(form => { TestApp.Find<Button>(form, "btnCancel").PerformClick(); return true; });
				TestApp.Call(main, "buttonConvertSelected_Click", null, EventArgs.Empty);
				Assert.Empty(Directory.GetFiles(outDir));

				// An older b.mp4 in the folder makes the queue's second column plan the name 'b
				// (1).mp4'. The old file must come through the run unchanged.
				File.WriteAllText(Path.Combine(outDir, "b.mp4"), "an earlier output");

				TestApp.OnModal<QueueForm>(form =>
				{
					Assert.Equal("b (1).mp4", TestApp.Find<ListView>(form, "lvItems").Items.Cast<ListViewItem>().Single().SubItems[1].Text);
					TestApp.Find<Button>(form, "btnOK").PerformClick();
					return true;
				});
				TestApp.Convert(main, "buttonConvertSelected_Click");
				Assert.Equal(new[] { "b (1).mp4", "b.mp4" }, Directory.GetFiles(outDir).Select(Path.GetFileName).OrderBy(n => n));
				Assert.Equal("an earlier output", File.ReadAllText(Path.Combine(outDir, "b.mp4")));
			}
		}

		[Fact]
		public void ChosenAudioTrackIsTheOneConverted()
		{
			string outDir = Path.Combine(TestApp.Home, "out-track"), clip = Path.Combine(TestApp.Media, "tracks.mkv");
			// ffmpeg writes an mkv with one video stream and two sine audio streams, and only the
			// second audio stream is given 2 channels. A channel count of 2 in the output
			// therefore shows that the second track was converted.
			TestApp.Run("ffmpeg", "-v error -f lavfi -i testsrc=duration=1:size=160x120:rate=10 -f lavfi -i sine=duration=1 -f lavfi -i sine=duration=1 "
				+ "-map 0 -map 1 -map 2 -ac:a:1 2 -y \"" + clip + "\"");
			using (Main main = StartWith(outDir, 0, 0))
			{
				main.AddFileToList(clip);
				Select(main, 0);
				ContextMenuStrip menu = TestApp.Get<ContextMenuStrip>(main, "contextMenu");
				// The context menu is shown before its track submenu is read. The submenu must
				// list both audio streams, and the second entry is then checked.
				menu.Show(main, 10, 10);
				ToolStripMenuItem tracks = TestApp.Get<ToolStripMenuItem>(main, "menuItemAudioTrack");
				Assert.Equal(2, tracks.DropDownItems.Count);
				tracks.DropDownItems[1].PerformClick();
				menu.Close();
				Assert.True(((ToolStripMenuItem)tracks.DropDownItems[1]).Checked);
				TestApp.Convert(main, "ButtonConvert_Click");
				Assert.Equal("2", TestApp.Probe(Path.Combine(outDir, "tracks.mp4"), "stream=channels"));
			}
		}

		[Fact]
		public void NameFormatIsAppliedToOutputNames()
		{
			string outDir = Path.Combine(TestApp.Home, "out-name");
			using (Main main = StartWith(outDir, 0, 0, "a.avi"))
			{
				TestApp.OnModal<NameFormatForm>(form =>
				{
					// With the format '<name>-phone', the input a.avi becomes a-phone.mp4.
					TestApp.Find<TextBox>(form, "txtFormat").Text = "<name>-phone";
					TestApp.Find<Button>(form, "btnOK").PerformClick();
					return true;
				});
				TestApp.Call(main, "menuItemNameFormat_Click", null, EventArgs.Empty);
				TestApp.Convert(main, "ButtonConvert_Click");
				Assert.Equal(new[] { "a-phone.mp4" }, Directory.GetFiles(outDir).Select(Path.GetFileName));
			}
		}
	}
}
