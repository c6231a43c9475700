/*
 * Checks the main window's file list: adding files through the open dialog and by drag and drop,
 * the reports of duplicate and unreadable files, removing, clearing and moving rows, and the
 * button states that follow the selection. It also covers exporting and importing the list, and
 * the output folder box, the browse button and the saved folder. Rows reads the file names in
 * display order, and Select replaces the selection with the given rows. File dialogs and message
 * boxes are answered through TestApp before the handler that shows them runs.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DVDVideoSoft.Controls;
using Microsoft.Win32;
using Xunit;

namespace FreeVideoToApp.Tests
{
	public class ListTests
	{
		static string[] Rows(Main main)
		{
			// Only the file-name part of each row's text is kept, so the expected values do not
			// depend on where the media folder is.
			return TestApp.Get<SkinListView>(main, "lvFiles").Items.Cast<ListViewItem>().Select(i => Path.GetFileName(i.Text)).ToArray();
		}

		static void Select(Main main, params int[] rows)
		{
			SkinListView list = TestApp.Get<SkinListView>(main, "lvFiles");
			// The selection is cleared first, so it ends up holding exactly the given rows.
			// DoEvents then lets the window update its buttons from that selection.
			list.SelectedItems.Clear();
			foreach (int row in rows)
				list.Items[row].Selected = true;
			Application.DoEvents();
		}

		[Fact]
		public void AddButtonAddsFilesWithDurationsAndReportsDuplicateAndUnreadableTogether()
		{
			string a = TestApp.Clip("a.avi"), b = TestApp.Clip("b.avi");
			string bad = Path.Combine(TestApp.Media, "text.avi");
			File.WriteAllText(bad, "not a video");
			using (Main main = TestApp.Start())
			{
				OpenFileDialog dialog = TestApp.Get<OpenFileDialog>(main, "openFileDialog");
				TestApp.AnswerFileDialog(dialog, a, b);
				TestApp.Call(main, "ButtonAddFile_Click", null, EventArgs.Empty);
				Assert.Equal(new[] { "a.avi", "b.avi" }, Rows(main));
				// Row 1 is b.avi, and its second column holds the duration in hh:mm:ss form.
				Assert.Equal("00:00:01", TestApp.Get<SkinListView>(main, "lvFiles").Items[1].SubItems[1].Text);

				// A single add that holds both a duplicate and a non-video file leaves the rows
				// unchanged. It produces one message that names both files.
				TestApp.AnswerFileDialog(dialog, a, bad);
				var messages = TestApp.AnswerMessageBox();
				TestApp.Call(main, "ButtonAddFile_Click", null, EventArgs.Empty);
				Assert.Equal(new[] { "a.avi", "b.avi" }, Rows(main));
				Assert.Single(messages);
				Assert.Contains("'a.avi'", messages[0]);
				Assert.Contains("already present", messages[0]);
				Assert.Contains("'text.avi'", messages[0]);
			}
		}

		[Fact]
		public void DroppedFilesWithAVideoExtensionAreAddedAndADuplicateIsReported()
		{
			string c = TestApp.Clip("c.mp4"), note = Path.Combine(TestApp.Media, "note.txt");
			File.WriteAllText(note, "x");
			using (Main main = TestApp.Start())
			{
				// The drop holds c.mp4 twice, a .txt file and a.avi. The .txt is skipped with no
				// message, the second c.mp4 is the only one reported, and the other files keep
				// their drop order.
				DataObject data = new DataObject(DataFormats.FileDrop, new[] { c, note, c, TestApp.Clip("a.avi") });
				var messages = TestApp.AnswerMessageBox();
				TestApp.Call(main, "filesListView_DragDrop", null, new DragEventArgs(data, 0, 0, 0, DragDropEffects.Copy, DragDropEffects.Copy));
				Assert.Equal(new[] { "c.mp4", "a.avi" }, Rows(main));
				Assert.Contains(c + ": the file is already in the list.", messages.Single());
			}
		}

		[Fact]
		public void RemoveClearAndMoveFollowTheSelection()
		{
			using (Main main = TestApp.Start())
			{
				foreach (string name in new[] { "a.avi", "b.avi", "c.mp4", "d.avi" })
					main.AddFileToList(TestApp.Clip(name));
				Button remove = TestApp.Get<Button>(main, "btnRemove"), clear = TestApp.Get<Button>(main, "btnClear");
				Button up = TestApp.Get<Button>(main, "btnMoveUp"), down = TestApp.Get<Button>(main, "btnMoveDown");

				// With the last row selected, Remove and Up are enabled and Down is disabled.
				Select(main, 3);
				Assert.True(remove.Enabled && up.Enabled && !down.Enabled);
				TestApp.Call(main, "MenuItemRemove_Click", null, EventArgs.Empty);
				Assert.Equal(new[] { "a.avi", "b.avi", "c.mp4" }, Rows(main));

				Select(main, 2);
				TestApp.Call(main, "doMoveUpSelectedItems", null, EventArgs.Empty);
				Assert.Equal(new[] { "a.avi", "c.mp4", "b.avi" }, Rows(main));

				// From a, c, b, selecting rows 0 and 1 disables Up. Moving them down shifts both
				// by one place, which gives b, a, c.
				Select(main, 0, 1);
				Assert.True(down.Enabled && !up.Enabled);
				TestApp.Call(main, "doMoveDownSelectedItems", null, EventArgs.Empty);
				Assert.Equal(new[] { "b.avi", "a.avi", "c.mp4" }, Rows(main));

				TestApp.Call(main, "MenuItemClear_Click", null, EventArgs.Empty);
				Assert.Empty(Rows(main));
				Assert.False(clear.Enabled || remove.Enabled);
			}
		}

		[Fact]
		public void ExportedListImportsAsTheSameListAndDuplicatesAreReported()
		{
			string list = Path.Combine(TestApp.Home, "list.txt");
			using (Main main = TestApp.Start())
			{
				main.AddFileToList(TestApp.Clip("b.avi"));
				main.AddFileToList(TestApp.Clip("a.avi"));
				TestApp.AnswerFileDialog(TestApp.Get<SaveFileDialog>(main, "saveListDialog"), list);
				TestApp.Call(main, "doExportFile", null, EventArgs.Empty);
				TestApp.Call(main, "MenuItemClear_Click", null, EventArgs.Empty);

				TestApp.AnswerFileDialog(TestApp.Get<OpenFileDialog>(main, "openListDialog"), list);
				TestApp.Call(main, "doImportFile", null, EventArgs.Empty);
				Assert.Equal(new[] { "b.avi", "a.avi" }, Rows(main));

				// Appending b.avi's path again makes the import meet a duplicate. The list stays
				// as it was, and one message names that path.
				File.AppendAllText(list, "\n" + TestApp.Clip("b.avi"));
				TestApp.AnswerFileDialog(TestApp.Get<OpenFileDialog>(main, "openListDialog"), list);
				var messages = TestApp.AnswerMessageBox();
				TestApp.Call(main, "doImportFile", null, EventArgs.Empty);
				Assert.Equal(new[] { "b.avi", "a.avi" }, Rows(main));
				Assert.Contains(TestApp.Clip("b.avi") + ": the file is already in the list.", messages.Single());
			}
		}

		[Fact]
		public void OutputFolderFallsBackFromARelativePathAndOpensInTheFileManager()
		{
			using (Main main = TestApp.Start())
			{
				TextBox box = TestApp.Get<TextBox>(main, "txtOutputFolder");
				string last = box.Text;
				box.Modified = true;
				box.Text = "relative/folder";
				// A relative path is refused and the previous folder is kept. Trailing slashes are
				// trimmed before comparing, because either text may end with one.
				TestApp.Call(main, "textBoxOutput_Validating", box, new CancelEventArgs());
				Assert.Equal(last.TrimEnd('/'), box.Text.TrimEnd('/'));

				string typed = Path.Combine(TestApp.Home, "typed", "out");
				box.Modified = true;
				box.Text = typed;
				// An absolute folder that does not exist yet is created and stored as
				// LastOutputFolder under TestApp.RegKey.
				TestApp.Call(main, "textBoxOutput_Validating", box, new CancelEventArgs());
				Assert.True(Directory.Exists(typed));
				Assert.Equal(typed, Registry.CurrentUser.OpenSubKey(TestApp.RegKey).GetValue("LastOutputFolder"));

				File.Delete(TestApp.Opened);
				// After a half-second wait, the path recorded in Opened must be the folder with a
				// trailing slash.
				TestApp.Call(main, "btnOutPath_Click", null, EventArgs.Empty);
				System.Threading.Thread.Sleep(500);
				Assert.Equal(typed + "/", File.ReadAllText(TestApp.Opened).Trim());
			}
		}

		[Fact]
		public void BrowsedFolderIsTheOutputFolderAndIsSavedOnClose()
		{
			string chosen = Path.Combine(TestApp.Home, "browsed");
			Directory.CreateDirectory(chosen);
			Main main = TestApp.Start();
			FolderBrowserDialog dialog = TestApp.Get<FolderBrowserDialog>(main, "folderBrowserDialog");
			// The modal window found by the name DialogForm is answered by setting the folder
			// dialog's SelectedPath and returning OK.
			TestApp.OnModal<Form>(form => { dialog.SelectedPath = chosen; form.DialogResult = DialogResult.OK; return true; }, "DialogForm");
			TestApp.Call(main, "btnBrowse_Click", null, EventArgs.Empty);
			// GetLastOutFolder adds a trailing slash. After Restart the box still shows the
			// folder, so it was saved when the first window closed.
			Assert.Equal(chosen + "/", TestApp.Call(main, "GetLastOutFolder"));
			main = TestApp.Restart(main);
			Assert.Equal(chosen, TestApp.Get<TextBox>(main, "txtOutputFolder").Text.TrimEnd('/'));
			main.Close();
		}
	}
}
