/*
 * Runs whole conversions through the main window and checks what they leave behind: the output
 * names, the codecs and length that Probe reports, the last status line and the finish sound. Most
 * tests start the program with StartInto, which sets the output folder, the category and the
 * preset by index before any file is added. They then call handlers by name through TestApp. The
 * last test instead launches the built assembly under mono with files as arguments and waits for
 * its output to appear.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DVDVideoSoft.AppFx;
using DVDVideoSoft.DialogForms;
using DVDVideoSoft.Utils;
using Xunit;

namespace FreeVideoToApp.Tests
{
	public class ConvertTests
	{
		/// <summary>Starts the program with its output going to a new folder, and the given preset chosen.</summary>
		static Main StartInto(string outDir, int category, int preset)
		{
			Main main = TestApp.Start();
			TestApp.Get<TextBox>(main, "txtOutputFolder").Text = outDir;
			TestApp.Get<ComboBox>(main, "cmbCategory").SelectedIndex = category;
			TestApp.Get<ComboBox>(main, "cmbPreset").SelectedIndex = preset;
			return main;
		}

		/// <summary>
		/// Probe's duration text is parsed with the invariant culture, so a decimal point reads the
		/// same under any locale. The first test expects b.avi to come out between 0.8 and 1.3
		/// seconds long.
		/// </summary>
		static double Seconds(string path) { return double.Parse(TestApp.Probe(path, "format=duration"), System.Globalization.CultureInfo.InvariantCulture); }

		[Fact]
		public void ConvertWritesEachFileWithThePresetAndIndexesNameClashes()
		{
			string outDir = Path.Combine(TestApp.Home, "out-convert");
			// A second a.avi in another folder gives two inputs with the same base name. The
			// expected names show that the clash is resolved by adding ' (1)', so one of them
			// becomes 'a (1).mp4'.
			string other = Path.Combine(TestApp.Media, "other");
			Directory.CreateDirectory(other);
			File.Copy(TestApp.Clip("a.avi"), Path.Combine(other, "a.avi"), true);
			using (Main main = StartInto(outDir, 0, 0))
			{
				main.AddFileToList(TestApp.Clip("a.avi"));
				main.AddFileToList(Path.Combine(other, "a.avi"));
				main.AddFileToList(TestApp.Clip("b.avi"));
				var lines = TestApp.Convert(main, "ButtonConvert_Click");
				// GetFiles returns names in no set order, so they are sorted before the
				// comparison.
				Assert.Equal(new[] { "a (1).mp4", "a.mp4", "b.mp4" }, Directory.GetFiles(outDir).Select(Path.GetFileName).OrderBy(n => n));
				Assert.Equal("h264\naac", TestApp.Probe(Path.Combine(outDir, "b.mp4"), "stream=codec_name"));
				Assert.InRange(Seconds(Path.Combine(outDir, "b.mp4")), 0.8, 1.3);
				Assert.Equal("Success", lines.Last());
				Assert.Equal(Functions.FinishSound.Success, Functions.LastFinishSound);

				// Category 1 with preset 0 switches the same window to an audio preset. Clearing
				// the list first keeps the earlier inputs out of this second run, and its b.avi
				// must come out as mp3.
				TestApp.Get<ComboBox>(main, "cmbCategory").SelectedIndex = 1;
				TestApp.Get<ComboBox>(main, "cmbPreset").SelectedIndex = 0;
				TestApp.Call(main, "MenuItemClear_Click", null, EventArgs.Empty);
				main.AddFileToList(TestApp.Clip("b.avi"));
				TestApp.Convert(main, "ButtonConvert_Click");
				Assert.Equal("mp3", TestApp.Probe(Path.Combine(outDir, "b.mp3"), "stream=codec_name"));
			}
		}

		[Fact]
		public void ADamagedInputGetsItsErrorLineWhileTheOthersConvert()
		{
			string outDir = Path.Combine(TestApp.Home, "out-damaged");
			string damaged = Path.Combine(TestApp.Media, "damaged.avi");
			File.Copy(TestApp.Clip("a.avi"), damaged, true);
			using (Main main = StartInto(outDir, 0, 0))
			{
				main.AddFileToList(damaged);
				main.AddFileToList(TestApp.Clip("b.avi"));
				// The file is overwritten only after it is in the list, so it gets past whatever
				// checks adding makes and fails during the conversion itself.
				File.WriteAllText(damaged, "damaged after it was added");
				var lines = TestApp.Convert(main, "ButtonConvert_Click");
				Assert.Contains(damaged, lines);
				Assert.Equal(new[] { "b.mp4" }, Directory.GetFiles(outDir).Select(Path.GetFileName));
				Assert.Equal("Conversion completed with errors.", lines.Last());
				// A run that ends with an error plays the Stopped sound, not Success.
				Assert.Equal(Functions.FinishSound.Stopped, Functions.LastFinishSound);
			}
		}

		[Fact]
		public void CancelStopsTheRunAndLeavesNoOutput()
		{
			string outDir = Path.Combine(TestApp.Home, "out-cancel");
			string longClip = Path.Combine(TestApp.Media, "long.avi");
			// The 60-second clip is built once and then reused. Its length gives the cancel time
			// to land while the run is still going.
			if (!File.Exists(longClip))
				TestApp.Run("ffmpeg", "-v error -f lavfi -i testsrc=duration=60:size=640x480:rate=25 -f lavfi -i sine=duration=60 -shortest -c:v mpeg4 -y \"" + longClip + "\"");
			using (Main main = StartInto(outDir, 0, 2))
			{
				main.AddFileToList(longClip);
				bool cancelled = false;
				// The handler clicks Cancel only after the total bar reads at least 1, and then
				// records that it did.
				TestApp.OnModal<FormProgress>(form =>
				{
					if (TestApp.Find<ProgressBar>(form, "pbTotal").Value < 1)
						return false;
					TestApp.Find<Button>(form, "btnCancel").PerformClick();
					return cancelled = true;
				});
				TestApp.Call(main, "ButtonConvert_Click", null, EventArgs.Empty);
				Assert.True(cancelled);
				Assert.False(TestApp.Get<FormProgress>(main, "progressForm").Visible);
				Assert.Empty(Directory.GetFiles(outDir));
			}
		}

		[Fact]
		public void ShutDownWhenDoneReachesTheShutdownStandIn()
		{
			using (Main main = StartInto(Path.Combine(TestApp.Home, "out-shutdown"), 1, 0))
			{
				main.AddFileToList(TestApp.Clip("a.avi"));
				// The shutdown option is set directly in the props, which skips the options
				// dialog. The check rests on Functions.ShutdownRequests rising by exactly one.
				TestApp.Get<PropsProvider>(main, "optionsProps").Set(OptionsForm.ConvertShutdown_PN, 1);
				int before = Functions.ShutdownRequests;
				TestApp.Call(main, "ButtonConvert_Click", null, EventArgs.Empty);
				Assert.Equal(before + 1, Functions.ShutdownRequests);
			}
		}

		[Fact]
		public void FilesOnTheCommandLineAreConvertedAtStartPastAnUnreadableOne()
		{
			TestApp.Reset();
			// The output is expected in the FreeVideoToApp folder under Home. It is deleted first
			// so that a copy left by an earlier run cannot pass the test.
			string outFile = Path.Combine(TestApp.Home, "FreeVideoToApp", "c.mp4");
			File.Delete(outFile);
			string unreadable = Path.Combine(TestApp.Media, "unreadable.avi");
			File.WriteAllText(unreadable, "not a video");
			ProcessStartInfo info = new ProcessStartInfo("mono", "\"" + typeof(Main).Assembly.Location + "\" \"" + unreadable + "\" \"" + TestApp.Clip("c.mp4") + "\"") { UseShellExecute = false };
			info.EnvironmentVariables["MONO_IOMAP"] = "all";
			using (Process program = Process.Start(info))
			{
				// Polls every 100 ms for up to 600 tries, about 60 s in all. It then waits one
				// more second before the kill, so the file has time to be finished.
				for (int i = 0; i < 600 && !File.Exists(outFile); i++)
					System.Threading.Thread.Sleep(100);
				System.Threading.Thread.Sleep(1000);
				program.Kill();
			}
			Assert.Equal("h264\naac", TestApp.Probe(outFile, "stream=codec_name"));
		}
	}
}
