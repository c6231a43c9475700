/*
 * Keeps the Main form's controls laid out to match visual-style support, screen DPI and the number
 * of listed files. Init stores the starting widths of the threads text box, the first file-list
 * column and the threads combo, plus the text box location, in the base class's lookup tables. The
 * other methods size controls from those stored values rather than the current ones, so repeated
 * calls give the same result instead of adding up offsets. Adjust runs the theme step only when
 * themeChanged is set, then always repositions the threads text box, which also runs the DPI step.
 */
using DVDVideoSoft.AppFx;
using DVDVideoSoft.Utils;
using System.Drawing;
using System.Windows.Forms;

namespace FreeVideoToApp
{
    public sealed partial class Main : DvsMain
    {
        private class LayoutAdjuster : LayoutAdjusterBase
        {
            private Main mainForm;
            /// <summary>
            /// Zero means not yet recorded; AdjustThreadsCombo fills it on its first call.
            /// </summary>
            private int initialComboLeft;
            /// <summary>
            /// Last support value seen by AdjustOnThemeChange; starting false means a first call
            /// with false changes nothing.
            /// </summary>
            private bool visualStylesSupport;

            public override void Init(Form form)
            {
                base.Init(form);
                mainForm = form as Main;
                initialDimensions[mainForm.tbThreads.Name] = mainForm.tbThreads.Width;
                // The column's entry is keyed by its ToString text, the others by control name.
                initialDimensions[mainForm.lvFiles.Columns[0].ToString()] = mainForm.lvFiles.Columns[0].Width;
                initialLocations[mainForm.tbThreads.Name] = mainForm.tbThreads.Location;
                initialDimensions[mainForm.cbThreads.Name] = mainForm.cbThreads.Width;
            }

            public void AdjustThreadsTextBox(bool support)
            {
                // With support, the box shifts right 5 and narrows 5: stored X 100, width 50 gives
                // X 105, width 45. Without support it moves up 4 and widens 4.
                if (support)
                {
                    mainForm.tbThreads.Location = new Point(initialLocations[mainForm.tbThreads.Name].X + 5, initialLocations[mainForm.tbThreads.Name].Y);
                    mainForm.tbThreads.Width = initialDimensions[mainForm.tbThreads.Name] - 5;
                }
                else
                {
                    mainForm.tbThreads.Location = new Point(initialLocations[mainForm.tbThreads.Name].X, initialLocations[mainForm.tbThreads.Name].Y - 4);
                    mainForm.tbThreads.Width = initialDimensions[mainForm.tbThreads.Name] + 4;
                }

                AdjustOnDpiChange();
            }

            protected override void AdjustOnThemeChange(bool support)
            {
                // The list background is rebuilt only when support differs from the previous call.
                if (support != visualStylesSupport)
                {
                    if (support)
                    {
                        // The list's background is cut from the form's background image at the
                        // list's own bounds; without visual styles the clip starts 2 pixels
                        // further left.
                        mainForm.lvFiles.SetBackground(GraphicsUtils.GetBitmapClip((Bitmap)mainForm.BackgroundImage, mainForm.lvFiles.Location.X, mainForm.lvFiles.Location.Y, mainForm.lvFiles.Width, mainForm.lvFiles.Height));
                    }
                    else
                    {
                        mainForm.lvFiles.SetBackground(GraphicsUtils.GetBitmapClip((Bitmap)mainForm.BackgroundImage, mainForm.lvFiles.Location.X - 2, mainForm.lvFiles.Location.Y, mainForm.lvFiles.Width, mainForm.lvFiles.Height));

                        if (mainForm.BackgroundImage == null)
                        {
                            mainForm.lvFiles.Refresh();
                        }
                    }
                }

                visualStylesSupport = support;
            }

            protected override void AdjustOnDpiChange()
            {
                // Runs only above 96 dpi; the panel then ends 1 pixel below the priority combo,
                // e.g. panel top 10, combo top 20, height 21 gives 32.
                if (mainForm.dpiX > 96f)
                {
                    mainForm.pnPriority.Height = mainForm.cbPriority.Top + mainForm.cbPriority.Height - mainForm.pnPriority.Top + 1;
                    mainForm.cbThreads.PreciseHeight = 34;
                }
            }

            public override void Adjust(bool support, bool themeChanged)
            {
                if (themeChanged)
                {
                    mainForm.cbThreads.OnSystemThemeChanged(mainForm.visualStylesEnabled);
                    AdjustOnThemeChange(support);
                }

                AdjustThreadsTextBox(support);
            }

            public void AdjustOnFilesChange()
            {
                Rectangle bounds;

                if (mainForm.lvFiles.Items.Count > 0)
                {
                    bounds = mainForm.lvFiles.Items[0].Bounds;

                    // Estimates total row height from the first row: 20-pixel rows times 10 items
                    // is 200, which exceeds a 180-pixel list.
                    if (bounds.Height * mainForm.lvFiles.Items.Count > mainForm.lvFiles.Height)
                    {
                        mainForm.lvFiles.DrawBackgroundImage = false;
                        mainForm.lvFiles.Columns[0].Width = initialDimensions[mainForm.lvFiles.Columns[0].ToString()] - 22;
                        return;
                    }
                }

                // Reached for an empty list or when all rows fit, restoring the background and
                // stored column width.
                mainForm.lvFiles.DrawBackgroundImage = true;
                mainForm.lvFiles.Columns[0].Width = initialDimensions[mainForm.lvFiles.Columns[0].ToString()];
            }

            public void AdjustThreadsCombo(bool hidePriority)
            {
                int comboOffset;

                if (initialComboLeft == 0)
                {
                    initialComboLeft = mainForm.cbThreads.Location.X;
                }

                // Offset is how far the combo's left edge has moved; restoring the left and
                // shrinking the width by it keeps the right edge fixed, e.g. first left 100, now
                // 90 gives offset 10.
                comboOffset = initialComboLeft - mainForm.cbThreads.Location.X;
                mainForm.cbThreads.Location = new Point(initialComboLeft, mainForm.cbThreads.Location.Y);
                mainForm.cbThreads.Size = new Size(mainForm.cbThreads.Size.Width - comboOffset, mainForm.cbThreads.Size.Height);

                if (initialDimensions[mainForm.cbThreads.Name] == 0)
                {
                    initialDimensions[mainForm.cbThreads.Name] = mainForm.cbThreads.Width;
                }

                if (hidePriority)
                {
                    mainForm.pbLockPrioritiesMask.Visible = false;
                    mainForm.cbPriority.Visible = false;
                    // The combo grows leftward into the hidden priority combo's space, keeping its
                    // right edge.
                    mainForm.cbThreads.Width = initialDimensions[mainForm.cbThreads.Name] + (mainForm.cbThreads.Location.X - mainForm.cbPriority.Location.X);
                    mainForm.cbThreads.Location = new Point(mainForm.cbPriority.Location.X, mainForm.cbThreads.Location.Y);
                }
            }
        }
    }
}
