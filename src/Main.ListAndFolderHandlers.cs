/*
 * Event handlers for the main form's file list and output-folder box: they save and load the list
 * as a text file of paths, take files dropped onto the list, reorder selected rows, and check a
 * typed output folder. Added files all go through AddFileToList. A FileAdditionException from it
 * is collected into one message shown after the batch, so one bad file does not stop the rest. The
 * output folder is remembered in appProps and the registry under LastOutputFolder_PN.
 * outputTextBox_KeyDown sets the Modified flag, and textBoxOutput_Validating only saves or creates
 * a folder when that flag is set.
 */
using System;


using System.Diagnostics;
using System.Text;
using System.IO;

using System.Resources;
using System.Runtime.CompilerServices;
using System.Xml.Serialization;

using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Design;

using DVDVideoSoft.AVConverter;
using DVDVideoSoft.VideoUtils;

using DVDVideoSoft.Resources;

using DVDVideoSoft.Utils;
using DVDVideoSoft.AppFxApi;
using Defs = DVDVideoSoft.AppFxApi.Defs;
using DVDVideoSoft.AppFx;
using DVDVideoSoft.PresetEditor;

using DVDVideoSoft.DialogForms;
using DVDVideoSoft.Controls;

namespace FreeVideoToApp
{
    public sealed partial class Main: DvsMain
    {
        #region Handlers

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void doExportFile(object sender, EventArgs e)
        {
            // Each row's Text is one line, joined by "\n" with no trailing newline, so rows "a"
            // and "b" become "a\nb". The text is built before the dialog opens, even if the user
            // then cancels.
            int i;
            StringBuilder buf = new StringBuilder();
            for (i = 0; i < lvFiles.Items.Count; i++)
            {
                buf.AppendFormat("{0}{1}", (i > 0)?"\n":"", lvFiles.Items[i].Text);
            }
            if (saveListDialog.ShowDialog(this) == DialogResult.OK)
            {
                StreamWriter sw = new StreamWriter(saveListDialog.FileName);
                sw.Write(buf.ToString());
                sw.Close();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void doImportFile(object sender, EventArgs e)
        {
            StringBuilder errors = new StringBuilder();
            if (openListDialog.ShowDialog(this) == DialogResult.OK)
            {
                // The current list is cleared first, so an import replaces the list instead of
                // adding to it.
                MenuItemClear_Click(sender, e);
                TextReader reader = new StreamReader(openListDialog.FileName);
                string s;
                using (reader)
                while ((s = reader.ReadLine()) != null)
                {
                    try 
                    {
                        // Every line, including an empty one, is passed to AddFileToList as a
                        // path. An exception other than FileAdditionException is not caught here.
                        AddFileToList(s);
                    }
                    catch (FileAdditionException fae)
                    {
                        // The file name goes into the report for every error type. Only
                        // AlreadyExist adds a reason; other types add nothing more here and are
                        // written to the error log.
                        errors.AppendFormat(global::FreeVideoToApp.FrameworkLocalization.ResourceManager.GetString("errFileName"), s);
                        switch (fae.ErrorType)
                        {
                            case FileAdditionException.ErrorTypeEnum.AlreadyExist:
                                errors.Append(global::FreeVideoToApp.FrameworkLocalization.ResourceManager.GetString("already_exists"));
                                break;
                            default:
                                if(Log.IsErrorEnabled)
                                    Log.Error(global::FreeVideoToApp.FrameworkLocalization.ResourceManager.GetString("invalidContent") + " " + fae);
                                break;
                        }
                    }
                }
                reader.Close();

                if (errors.Length > 0)
                {
                    appExtender.ShowMessageDialog(this, global::FreeVideoToApp.FrameworkLocalization.ResourceManager.GetString("operationMessageBoxCaption"), errors.ToString());
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void textBoxOutput_Validating(object sender, CancelEventArgs e)
        {
            string lastOutputDir = appProps.GetString(LastOutputFolder_PN);
            try
            {
                // This call is made only to catch its ArgumentException for text that is not a
                // usable path. Its result is ignored, and the real rooted check comes below.
                Path.IsPathRooted(txtOutputFolder.Text);
            }
            catch (ArgumentException ex)
            {
                if (Log.IsErrorEnabled)
                    Log.Error("Invalid path, falling back. " + ex + " Current: " + txtOutputFolder.Text);

                txtOutputFolder.Text = lastOutputDir;
                txtOutputFolder.Modified = false;
                return;
            }

            // An empty or relative path quietly brings back the last saved folder instead of being
            // kept.
            if (txtOutputFolder.Text == "" || !Path.IsPathRooted(txtOutputFolder.Text))
            {
                txtOutputFolder.Text = lastOutputDir;
                txtOutputFolder.Modified = false;
                return;
            }

            // Text the user has not changed is accepted as is, with no attempt to create it.
            if (!txtOutputFolder.Modified)
                return;

            // The folder is saved to the registry and to appProps only when it exists or could be
            // created, so a rejected path is never remembered.
            if (FileUtils.CreateDirectoryWithAlternate(txtOutputFolder.Text, appPersonalProfileDir))
            {
                txtOutputFolder.Modified = false;
                registry.SetValueSafe(LastOutputFolder_PN, txtOutputFolder.Text);
                appProps.Set(LastOutputFolder_PN, txtOutputFolder.Text);
            }
            else
            {
                // If the folder can't be created, the box falls back to the personal profile
                // folder, if that exists, and focus goes back to the box. Modified stays true, so
                // the next validation tries again.
                if (Directory.Exists(appPersonalProfileDir))
                {
                    appProps.Set(LastOutputFolder_PN, appPersonalProfileDir);
                    txtOutputFolder.Text = appPersonalProfileDir;
                }
                txtOutputFolder.Focus();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void outputTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            // Tab is left out so that tabbing through the box does not count as an edit. Any other
            // key, arrow keys included, marks the text as modified.
            if (e.KeyCode != Keys.Tab)
            {
                txtOutputFolder.Modified = true;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void onCategorySelectedIndexChanged(object sender, EventArgs e)
        {
            // The category is loaded before its index is saved. The sender is expected to be a
            // ComboBox.
            LoadCategory((sender as ComboBox).SelectedIndex);
            appProps.Set(LastCategoryIndex_PN, (sender as ComboBox).SelectedIndex);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void doCheckButtonsState(object sender, System.EventArgs e)
        {
            if (Log.IsTraceEnabled)
                Log.Trace("Mode changed");
            // The check is handed to the app extender as the CheckButtonsState action, named by
            // the enum value's string.
            appExtender.DoAction(Defs.ACT.CheckButtonsState.ToString(), null, null, null);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ClearAllFilesButton_Click(object sender, EventArgs e)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void filesListView_DragDrop(object sender, DragEventArgs e)
        {
            string[] files;
            int i;
            StringBuilder errors = new StringBuilder();

            files = (string[])e.Data.GetData(DataFormats.FileDrop);
            for (i = 0; i < files.Length; ++i)
            {
                // The lowercased extension is matched as a substring of the open dialog's filter
                // string. A name with no extension gives an empty string, which Contains always
                // matches, so such files are also passed on.
                if (openFileDialog.Filter.Contains(Path.GetExtension(files[i]).ToLower()))
                {
                    // A file that cannot be added is reported after the drop, and the rest are
                    // still added.
                    try
                    {
                        AddFileToList(files[i]);
                    }
                    catch (FileAdditionException fae)
                    {
                        errors.AppendFormat(global::FreeVideoToApp.FrameworkLocalization.ResourceManager.GetString("errFileName"), files[i]);
                        // AlreadyExist adds its reason text; every other error type adds only a
                        // line break after the name.
                        errors.Append(fae.ErrorType == FileAdditionException.ErrorTypeEnum.AlreadyExist ? global::FreeVideoToApp.FrameworkLocalization.ResourceManager.GetString("already_exists") : Environment.NewLine);
                    }
                }
            }

            // After the drop, the view scrolls to the last row and the layout and buttons are
            // updated, before any error message is shown.
            if (lvFiles.Items.Count > 0)
                lvFiles.EnsureVisible(lvFiles.Items.Count - 1);

            layoutAdjuster.AdjustOnFilesChange();
            RefreshButtons();

            if (errors.Length > 0)
                DisplayMessage(global::FreeVideoToApp.FrameworkLocalization.ResourceManager.GetString("IDS_FAILED_TO_ADD_FILES") + " " + errors.ToString(),
                    global::FreeVideoToApp.FrameworkLocalization.ResourceManager.GetString("IDS_WATERMARK_TEXT"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void filesListView_DragEnter(object sender, DragEventArgs e)
        {
            // Copy is offered for any dragged data. Files are filtered only when they are dropped.
            e.Effect = DragDropEffects.Copy;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void doMoveUpSelectedItems(object sender, EventArgs e)
        {
            ListViewItem swappedItem;

            lvFiles.BeginUpdate();
            // If the topmost selected row is already first, nothing moves, so the selected rows
            // keep their order relative to each other.
            if (lvFiles.SelectedIndices.Count != 0 && lvFiles.SelectedIndices[0] < 1)
            {
                lvFiles.EndUpdate();
                lvFiles.Focus();
                return;
            }

            // Indices are handled top to bottom, and each row swaps with the one above it. Rows
            // are stored as clones so that no item is in the list twice. For selected rows 2 and
            // 3, row 2 swaps with 1, then row 3 swaps with 2, and the selection ends up on rows 1
            // and 2.
            foreach (int i in lvFiles.SelectedIndices)
            {
                swappedItem = lvFiles.Items[i].Clone() as ListViewItem;
                lvFiles.Items[i] = lvFiles.Items[i - 1].Clone() as ListViewItem;
                lvFiles.Items[i - 1] = swappedItem;
                lvFiles.Focus();
                lvFiles.Items[i].Selected = false;
                lvFiles.Items[i - 1].Focused = true;
                lvFiles.Items[i - 1].Selected = true;
                lvFiles.Items[i - 1].EnsureVisible();
            }

            lvFiles.EndUpdate();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void doMoveDownSelectedItems(object sender, EventArgs e)
        {
            int selectedCount, index;
            ListViewItem swappedItem;

            lvFiles.BeginUpdate();
            selectedCount = lvFiles.SelectedIndices.Count;
            // If the last row is selected, nothing moves.
            if (selectedCount != 0 && lvFiles.SelectedIndices[selectedCount - 1] > lvFiles.Items.Count - 2)
            {
                lvFiles.EndUpdate();
                lvFiles.Focus();
                return;
            }

            // Rows are handled bottom to top, so each swap moves into a free slot below. With five
            // rows and rows 1 and 2 selected, row 2 swaps with 3, then row 1 swaps with 2, and the
            // selection ends up on rows 2 and 3.
            for (int i = selectedCount - 1; i >= 0; --i)
            {
                index = lvFiles.SelectedIndices[i];
                swappedItem = lvFiles.Items[index].Clone() as ListViewItem;
                lvFiles.Items[index] = lvFiles.Items[index + 1].Clone() as ListViewItem;
                lvFiles.Items[index + 1] = swappedItem;
                lvFiles.Focus();
                lvFiles.Items[index].Selected = false;
                lvFiles.Items[index + 1].Focused = true;
                lvFiles.Items[index + 1].Selected = true;
                lvFiles.Items[index + 1].EnsureVisible();
            }

            lvFiles.EndUpdate();
        }

        #endregion
    }
}
