using System.Drawing;
using System.Windows.Forms;

namespace FreeVideoToApp
{
	public sealed partial class Main
	{
		private Button btnConvert;
		// The threads and priority controls that the layout adjuster keeps in place; this window
		// does not show them.
		private TextBox tbThreads;
		private DVDVideoSoft.Controls.DoubleCombo cbThreads;
		private Panel pnPriority;
		private ComboBox cbPriority;
		private PictureBox pbLockPrioritiesMask;

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.lblFiles = new Label();
			this.lvFiles = new DVDVideoSoft.Controls.SkinListView();
			this.columnFile = new ColumnHeader();
			this.columnDetails = new ColumnHeader();
			this.contextMenu = new ContextMenuStrip(this.components);
			this.menuItemPlay = new ToolStripMenuItem();
			this.menuItemAudioTrack = new ToolStripMenuItem();
			this.menuSeparator1 = new ToolStripSeparator();
			this.menuItemRemove = new ToolStripMenuItem();
			this.menuItemClear = new ToolStripMenuItem();
			this.menuSeparator2 = new ToolStripSeparator();
			this.menuItemExportList = new ToolStripMenuItem();
			this.menuItemImportList = new ToolStripMenuItem();
			this.menuSeparator3 = new ToolStripSeparator();
			this.menuItemConvertSelected = new ToolStripMenuItem();
			this.menuItemNameFormat = new ToolStripMenuItem();
			this.menuItemTags = new ToolStripMenuItem();
			this.menuSeparator4 = new ToolStripSeparator();
			this.menuItemOptions = new ToolStripMenuItem();
			this.menuSeparator5 = new ToolStripSeparator();
			this.menuItemCheckForUpdates = new ToolStripMenuItem();
			this.btnAddFiles = new Button();
			this.btnRemove = new Button();
			this.btnClear = new Button();
			this.btnMoveUp = new Button();
			this.btnMoveDown = new Button();
			this.btnPlay = new Button();
			this.btnTags = new Button();
			this.lblOutputFolder = new Label();
			this.txtOutputFolder = new TextBox();
			this.btnBrowse = new Button();
			this.btnOpenOutputFolder = new Button();
			this.cmbCategory = new ComboBox();
			this.cmbPreset = new DVDVideoSoft.Controls.DoubleCombo();
			this.btnEditPresets = new Button();
			this.btnConvert = new Button();
			this.btnOptions = new Button();
			this.lblDonate = new Label();
			this.lblCheckForUpdates = new Label();
			this.folderBrowserDialog = new FolderBrowserDialog();
			this.openFileDialog = new OpenFileDialog();
			this.saveListDialog = new SaveFileDialog();
			this.openListDialog = new OpenFileDialog();
			this.playTimer = new Timer(this.components);
			this.timerITunesPlaylistProcesser = new Timer(this.components);
			this.toolTip2 = new ToolTip(this.components);
			this.tbThreads = new TextBox();
			this.cbThreads = new DVDVideoSoft.Controls.DoubleCombo();
			this.pnPriority = new Panel();
			this.cbPriority = new ComboBox();
			this.pbLockPrioritiesMask = new PictureBox();
			this.contextMenu.SuspendLayout();
			this.SuspendLayout();
			//
			// lblFiles
			//
			this.lblFiles.AutoSize = true;
			this.lblFiles.Location = new Point(12, 12);
			this.lblFiles.Text = "Files to convert:";
			//
			// lvFiles: the file list
			//
			this.lvFiles.AllowDrop = true;
			this.lvFiles.Columns.AddRange(new ColumnHeader[] { this.columnFile, this.columnDetails });
			this.lvFiles.ContextMenuStrip = this.contextMenu;
			this.lvFiles.HideSelection = false;
			this.lvFiles.Location = new Point(12, 32);
			this.lvFiles.Name = "lvFiles";
			this.lvFiles.Size = new Size(500, 220);
			this.lvFiles.DragDrop += new DragEventHandler(this.filesListView_DragDrop);
			this.lvFiles.DragEnter += new DragEventHandler(this.filesListView_DragEnter);
			this.lvFiles.MouseDown += new MouseEventHandler(this.listViewPayload_OnMouseDown);
			this.lvFiles.KeyDown += new KeyEventHandler(this.listViewPayload_OnKeyDown);
			this.lvFiles.SelectedIndexChanged += new System.EventHandler(this.lvFilesList_SelectedIndexChanged);
			this.columnFile.Text = "File";
			this.columnDetails.Text = "Duration";
			//
			// contextMenu
			//
			this.contextMenu.Items.AddRange(new ToolStripItem[] {
				this.menuItemPlay, this.menuItemAudioTrack, this.menuSeparator1, this.menuItemRemove, this.menuItemClear, this.menuSeparator2,
				this.menuItemExportList, this.menuItemImportList, this.menuSeparator3, this.menuItemConvertSelected, this.menuItemNameFormat, this.menuItemTags,
				this.menuSeparator4, this.menuItemOptions, this.menuSeparator5, this.menuItemCheckForUpdates });
			this.menuItemPlay.Text = "Play / Stop";
			this.menuItemPlay.Click += new System.EventHandler(this.buttonPlayFile_OnClick);
			this.contextMenu.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenu_Opening);
			this.menuItemAudioTrack.Text = "Audio track";
			this.menuItemRemove.Text = "Remove";
			this.menuItemRemove.Click += new System.EventHandler(this.MenuItemRemove_Click);
			this.menuItemClear.Text = "Clear";
			this.menuItemClear.Click += new System.EventHandler(this.MenuItemClear_Click);
			this.menuItemExportList.Text = "Export list...";
			this.menuItemExportList.Click += new System.EventHandler(this.doExportFile);
			this.menuItemImportList.Text = "Import list...";
			this.menuItemImportList.Click += new System.EventHandler(this.doImportFile);
			this.menuItemConvertSelected.Text = "Convert selected...";
			this.menuItemConvertSelected.Click += new System.EventHandler(this.buttonConvertSelected_Click);
			this.menuItemNameFormat.Text = "Output name format...";
			this.menuItemNameFormat.Click += new System.EventHandler(this.menuItemNameFormat_Click);
			this.menuItemTags.Text = "Tags...";
			this.menuItemTags.Click += new System.EventHandler(this.buttonTags_Click);
			this.menuItemOptions.Text = "Options...";
			this.menuItemOptions.Click += new System.EventHandler(this.buttonOptions_Click);
			this.menuItemCheckForUpdates.Text = "Check for updates";
			this.menuItemCheckForUpdates.Click += new System.EventHandler(this.CheckForUpdates);
			//
			// the list's buttons
			//
			this.btnAddFiles.Location = new Point(522, 32);
			this.btnAddFiles.Size = new Size(100, 26);
			this.btnAddFiles.Text = "Add files...";
			this.btnAddFiles.Click += new System.EventHandler(this.ButtonAddFile_Click);
			this.btnRemove.Location = new Point(522, 62);
			this.btnRemove.Size = new Size(100, 26);
			this.btnRemove.Text = "Remove";
			this.btnRemove.Click += new System.EventHandler(this.MenuItemRemove_Click);
			this.btnClear.Location = new Point(522, 92);
			this.btnClear.Size = new Size(100, 26);
			this.btnClear.Text = "Clear";
			this.btnClear.Click += new System.EventHandler(this.MenuItemClear_Click);
			this.btnMoveUp.Location = new Point(522, 122);
			this.btnMoveUp.Size = new Size(100, 26);
			this.btnMoveUp.Text = "Up";
			this.btnMoveUp.TextImageRelation = TextImageRelation.ImageBeforeText;
			this.btnMoveUp.Click += new System.EventHandler(this.doMoveUpSelectedItems);
			this.btnMoveDown.Location = new Point(522, 152);
			this.btnMoveDown.Size = new Size(100, 26);
			this.btnMoveDown.Text = "Down";
			this.btnMoveDown.TextImageRelation = TextImageRelation.ImageBeforeText;
			this.btnMoveDown.Click += new System.EventHandler(this.doMoveDownSelectedItems);
			this.btnPlay.Location = new Point(522, 192);
			this.btnPlay.Size = new Size(100, 26);
			this.btnPlay.Text = "Play";
			this.btnPlay.TextImageRelation = TextImageRelation.ImageBeforeText;
			this.btnPlay.Click += new System.EventHandler(this.buttonPlayFile_OnClick);
			this.btnTags.Location = new Point(522, 222);
			this.btnTags.Size = new Size(100, 26);
			this.btnTags.Text = "Tags...";
			this.btnTags.Click += new System.EventHandler(this.buttonTags_Click);
			//
			// the output folder
			//
			this.lblOutputFolder.AutoSize = true;
			this.lblOutputFolder.Location = new Point(12, 266);
			this.lblOutputFolder.Text = "Output folder:";
			this.txtOutputFolder.Location = new Point(12, 286);
			this.txtOutputFolder.Name = "txtOutputFolder";
			this.txtOutputFolder.Size = new Size(394, 23);
			this.txtOutputFolder.Validating += new System.ComponentModel.CancelEventHandler(this.textBoxOutput_Validating);
			this.txtOutputFolder.KeyDown += new KeyEventHandler(this.outputTextBox_KeyDown);
			this.txtOutputFolder.TextChanged += new System.EventHandler(this.txtOutputFolder_TextChanged);
			this.btnBrowse.Location = new Point(412, 284);
			this.btnBrowse.Size = new Size(100, 26);
			this.btnBrowse.Text = "Browse...";
			this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
			this.btnOpenOutputFolder.Location = new Point(522, 284);
			this.btnOpenOutputFolder.Size = new Size(100, 26);
			this.btnOpenOutputFolder.Text = "Open folder";
			this.btnOpenOutputFolder.Click += new System.EventHandler(this.btnOutPath_Click);
			//
			// category, preset and the main actions
			//
			this.cmbCategory.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cmbCategory.Location = new Point(12, 328);
			this.cmbCategory.Size = new Size(150, 23);
			this.cmbPreset.Location = new Point(170, 322);
			this.cmbPreset.Size = new Size(342, 36);
			this.btnEditPresets.Location = new Point(522, 326);
			this.btnEditPresets.Size = new Size(100, 26);
			this.btnEditPresets.Text = "Presets...";
			this.btnEditPresets.TextImageRelation = TextImageRelation.ImageBeforeText;
			this.btnEditPresets.Click += new System.EventHandler(this.buttonEdit_Click);
			this.btnConvert.Font = new Font(this.Font, FontStyle.Bold);
			this.btnConvert.Location = new Point(12, 372);
			this.btnConvert.Size = new Size(150, 32);
			this.btnConvert.Text = "Convert";
			this.btnConvert.Click += new System.EventHandler(this.ButtonConvert_Click);
			this.btnOptions.Location = new Point(522, 374);
			this.btnOptions.Size = new Size(100, 26);
			this.btnOptions.Text = "Options...";
			this.btnOptions.TextImageRelation = TextImageRelation.ImageBeforeText;
			this.btnOptions.Click += new System.EventHandler(this.buttonOptions_Click);
			//
			// the two web links
			//
			this.lblDonate.AutoSize = true;
			this.lblDonate.Cursor = Cursors.Hand;
			this.lblDonate.ForeColor = Color.Blue;
			this.lblDonate.Font = new Font(this.Font, FontStyle.Underline);
			this.lblDonate.Location = new Point(190, 382);
			this.lblDonate.Text = "Donate";
			this.lblDonate.Click += new System.EventHandler(this.PayPalBuyNow_Click);
			this.lblCheckForUpdates.AutoSize = true;
			this.lblCheckForUpdates.Cursor = Cursors.Hand;
			this.lblCheckForUpdates.ForeColor = Color.Blue;
			this.lblCheckForUpdates.Font = new Font(this.Font, FontStyle.Underline);
			this.lblCheckForUpdates.Location = new Point(280, 382);
			this.lblCheckForUpdates.Text = "Check for updates";
			this.lblCheckForUpdates.Click += new System.EventHandler(this.CheckForUpdates);
			//
			// dialogs and timers
			//
			this.saveListDialog.Filter = "Text files|*.txt|All files|*.*";
			this.saveListDialog.DefaultExt = "txt";
			this.openListDialog.Filter = "Text files|*.txt|All files|*.*";
			this.playTimer.Interval = 1000;
			this.playTimer.Tick += new System.EventHandler(this.Timer_Tick);
			this.timerITunesPlaylistProcesser.Interval = 100;
			this.timerITunesPlaylistProcesser.Tick += new System.EventHandler(this.timerITunesPlaylistProcesser_Tick);
			this.toolTip2.SetToolTip(this.btnConvert, "Convert every file of the list with the chosen preset");
			this.tbThreads.Name = "tbThreads";
			this.cbThreads.Name = "cbThreads";
			this.pnPriority.Name = "pnPriority";
			this.cbPriority.Name = "cbPriority";
			this.pbLockPrioritiesMask.Name = "pbLockPrioritiesMask";
			//
			// Main
			//
			this.AutoScaleMode = AutoScaleMode.Font;
			this.ClientSize = new Size(634, 416);
			this.Controls.AddRange(new Control[] {
				this.lblFiles, this.lvFiles, this.btnAddFiles, this.btnRemove, this.btnClear, this.btnMoveUp, this.btnMoveDown,
				this.btnPlay, this.btnTags, this.lblOutputFolder, this.txtOutputFolder, this.btnBrowse, this.btnOpenOutputFolder,
				this.cmbCategory, this.cmbPreset, this.btnEditPresets, this.btnConvert, this.btnOptions, this.lblDonate, this.lblCheckForUpdates });
			this.FormBorderStyle = FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.Name = "Main";
			this.StartPosition = FormStartPosition.CenterScreen;
			this.Load += new System.EventHandler(this.Main_Load);
			this.Shown += new System.EventHandler(this.Main_Shown);
			this.FormClosing += new FormClosingEventHandler(this.OnFormClosing);
			this.contextMenu.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
