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
			this.y86B5sLsoj = new System.ComponentModel.Container();
			this.lblFiles = new Label();
			this.JZoBREdmKA = new DVDVideoSoft.Controls.SkinListView();
			this.columnFile = new ColumnHeader();
			this.columnDetails = new ColumnHeader();
			this.contextMenu = new ContextMenuStrip(this.y86B5sLsoj);
			this.menuItem1 = new ToolStripMenuItem();
			this.menuItem2 = new ToolStripMenuItem();
			this.menuSeparator1 = new ToolStripSeparator();
			this.menuItem3 = new ToolStripMenuItem();
			this.menuItem4 = new ToolStripMenuItem();
			this.menuSeparator2 = new ToolStripSeparator();
			this.menuItem5 = new ToolStripMenuItem();
			this.menuItem6 = new ToolStripMenuItem();
			this.menuSeparator3 = new ToolStripSeparator();
			this.menuItem7 = new ToolStripMenuItem();
			this.menuItem8 = new ToolStripMenuItem();
			this.menuItem10 = new ToolStripMenuItem();
			this.menuSeparator4 = new ToolStripSeparator();
			this.menuItem11 = new ToolStripMenuItem();
			this.menuSeparator5 = new ToolStripSeparator();
			this.menuItem9 = new ToolStripMenuItem();
			this.btnAddFiles = new Button();
			this.NoDBsLkVEA = new Button();
			this.v = new Button();
			this.a1NWwNR1am = new Button();
			this.X0JWKafkZF = new Button();
			this.HJqWaV9vI2 = new Button();
			this.bkdBHUZu4n = new Button();
			this.lblOutputFolder = new Label();
			this.KJABZZmUOn = new TextBox();
			this.btnBrowse = new Button();
			this.btnOpenOutputFolder = new Button();
			this.f6MWbhpl43 = new ComboBox();
			this.ab = new DVDVideoSoft.Controls.DoubleCombo();
			this.yhFWq3DMF5 = new Button();
			this.btnConvert = new Button();
			this.ac = new Button();
			this.EmIBtgJpA4 = new Label();
			this.FlBWNHPBQL = new Label();
			this.VLXBr0UhPh = new FolderBrowserDialog();
			this.x = new OpenFileDialog();
			this.Y54WEQj836 = new SaveFileDialog();
			this.cxvWdwH9rq = new OpenFileDialog();
			this.ad = new Timer(this.y86B5sLsoj);
			this.dJiW22LPCe = new Timer(this.y86B5sLsoj);
			this.toolTip2 = new ToolTip(this.y86B5sLsoj);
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
			// JZoBREdmKA: the file list
			//
			this.JZoBREdmKA.AllowDrop = true;
			this.JZoBREdmKA.Columns.AddRange(new ColumnHeader[] { this.columnFile, this.columnDetails });
			this.JZoBREdmKA.ContextMenuStrip = this.contextMenu;
			this.JZoBREdmKA.HideSelection = false;
			this.JZoBREdmKA.Location = new Point(12, 32);
			this.JZoBREdmKA.Name = "JZoBREdmKA";
			this.JZoBREdmKA.Size = new Size(500, 220);
			this.JZoBREdmKA.DragDrop += new DragEventHandler(this.filesListView_DragDrop);
			this.JZoBREdmKA.DragEnter += new DragEventHandler(this.filesListView_DragEnter);
			this.JZoBREdmKA.MouseDown += new MouseEventHandler(this.listViewPayload_OnMouseDown);
			this.JZoBREdmKA.KeyDown += new KeyEventHandler(this.listViewPayload_OnKeyDown);
			this.JZoBREdmKA.SelectedIndexChanged += new System.EventHandler(this.lvFilesList_SelectedIndexChanged);
			this.columnFile.Text = "File";
			this.columnDetails.Text = "Duration";
			//
			// contextMenu
			//
			this.contextMenu.Items.AddRange(new ToolStripItem[] {
				this.menuItem1, this.menuItem2, this.menuSeparator1, this.menuItem3, this.menuItem4, this.menuSeparator2,
				this.menuItem5, this.menuItem6, this.menuSeparator3, this.menuItem7, this.menuItem8, this.menuItem10,
				this.menuSeparator4, this.menuItem11, this.menuSeparator5, this.menuItem9 });
			this.menuItem1.Text = "Play / Stop";
			this.menuItem1.Click += new System.EventHandler(this.buttonPlayFile_OnClick);
			this.contextMenu.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenu_Opening);
			this.menuItem2.Text = "Audio track";
			this.menuItem3.Text = "Remove";
			this.menuItem3.Click += new System.EventHandler(this.MenuItemRemove_Click);
			this.menuItem4.Text = "Clear";
			this.menuItem4.Click += new System.EventHandler(this.MenuItemClear_Click);
			this.menuItem5.Text = "Export list...";
			this.menuItem5.Click += new System.EventHandler(this.doExportImport);
			this.menuItem6.Text = "Import list...";
			this.menuItem6.Click += new System.EventHandler(this.doImportFile);
			this.menuItem7.Text = "Convert selected...";
			this.menuItem7.Click += new System.EventHandler(this.buttonConvert_Click);
			this.menuItem8.Text = "Output name format...";
			this.menuItem8.Click += new System.EventHandler(this.menuItemNameFormat_Click);
			this.menuItem10.Text = "Tags...";
			this.menuItem10.Click += new System.EventHandler(this.buttonTags_Click);
			this.menuItem11.Text = "Options...";
			this.menuItem11.Click += new System.EventHandler(this.Main_OnActivated);
			this.menuItem9.Text = "Check for updates";
			this.menuItem9.Click += new System.EventHandler(this.CheckForUpdates);
			//
			// the list's buttons
			//
			this.btnAddFiles.Location = new Point(522, 32);
			this.btnAddFiles.Size = new Size(100, 26);
			this.btnAddFiles.Text = "Add files...";
			this.btnAddFiles.Click += new System.EventHandler(this.ButtonAddFile_Click);
			this.NoDBsLkVEA.Location = new Point(522, 62);
			this.NoDBsLkVEA.Size = new Size(100, 26);
			this.NoDBsLkVEA.Text = "Remove";
			this.NoDBsLkVEA.Click += new System.EventHandler(this.MenuItemRemove_Click);
			this.v.Location = new Point(522, 92);
			this.v.Size = new Size(100, 26);
			this.v.Text = "Clear";
			this.v.Click += new System.EventHandler(this.MenuItemClear_Click);
			this.a1NWwNR1am.Location = new Point(522, 122);
			this.a1NWwNR1am.Size = new Size(100, 26);
			this.a1NWwNR1am.Text = "Up";
			this.a1NWwNR1am.TextImageRelation = TextImageRelation.ImageBeforeText;
			this.a1NWwNR1am.Click += new System.EventHandler(this.doMoveUpSelectedItems);
			this.X0JWKafkZF.Location = new Point(522, 152);
			this.X0JWKafkZF.Size = new Size(100, 26);
			this.X0JWKafkZF.Text = "Down";
			this.X0JWKafkZF.TextImageRelation = TextImageRelation.ImageBeforeText;
			this.X0JWKafkZF.Click += new System.EventHandler(this.doMoveDownSelectedItems);
			this.HJqWaV9vI2.Location = new Point(522, 192);
			this.HJqWaV9vI2.Size = new Size(100, 26);
			this.HJqWaV9vI2.Text = "Play";
			this.HJqWaV9vI2.TextImageRelation = TextImageRelation.ImageBeforeText;
			this.HJqWaV9vI2.Click += new System.EventHandler(this.buttonPlayFile_OnClick);
			this.bkdBHUZu4n.Location = new Point(522, 222);
			this.bkdBHUZu4n.Size = new Size(100, 26);
			this.bkdBHUZu4n.Text = "Tags...";
			this.bkdBHUZu4n.Click += new System.EventHandler(this.buttonTags_Click);
			//
			// the output folder
			//
			this.lblOutputFolder.AutoSize = true;
			this.lblOutputFolder.Location = new Point(12, 266);
			this.lblOutputFolder.Text = "Output folder:";
			this.KJABZZmUOn.Location = new Point(12, 286);
			this.KJABZZmUOn.Name = "KJABZZmUOn";
			this.KJABZZmUOn.Size = new Size(394, 23);
			this.KJABZZmUOn.Validating += new System.ComponentModel.CancelEventHandler(this.textBoxOutput_Validating);
			this.KJABZZmUOn.KeyDown += new KeyEventHandler(this.outputTextBox_KeyDown);
			this.KJABZZmUOn.TextChanged += new System.EventHandler(this.txtOutputFolder_TextChanged);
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
			this.f6MWbhpl43.DropDownStyle = ComboBoxStyle.DropDownList;
			this.f6MWbhpl43.Location = new Point(12, 328);
			this.f6MWbhpl43.Size = new Size(150, 23);
			this.ab.Location = new Point(170, 322);
			this.ab.Size = new Size(342, 36);
			this.yhFWq3DMF5.Location = new Point(522, 326);
			this.yhFWq3DMF5.Size = new Size(100, 26);
			this.yhFWq3DMF5.Text = "Presets...";
			this.yhFWq3DMF5.TextImageRelation = TextImageRelation.ImageBeforeText;
			this.yhFWq3DMF5.Click += new System.EventHandler(this.buttonEdit_Click);
			this.btnConvert.Font = new Font(this.Font, FontStyle.Bold);
			this.btnConvert.Location = new Point(12, 372);
			this.btnConvert.Size = new Size(150, 32);
			this.btnConvert.Text = "Convert";
			this.btnConvert.Click += new System.EventHandler(this.ButtonConvert_Click);
			this.ac.Location = new Point(522, 374);
			this.ac.Size = new Size(100, 26);
			this.ac.Text = "Options...";
			this.ac.TextImageRelation = TextImageRelation.ImageBeforeText;
			this.ac.Click += new System.EventHandler(this.Main_OnActivated);
			//
			// the two web links
			//
			this.EmIBtgJpA4.AutoSize = true;
			this.EmIBtgJpA4.Cursor = Cursors.Hand;
			this.EmIBtgJpA4.ForeColor = Color.Blue;
			this.EmIBtgJpA4.Font = new Font(this.Font, FontStyle.Underline);
			this.EmIBtgJpA4.Location = new Point(190, 382);
			this.EmIBtgJpA4.Text = "Donate";
			this.EmIBtgJpA4.Click += new System.EventHandler(this.PayPalBuyNow_Click);
			this.FlBWNHPBQL.AutoSize = true;
			this.FlBWNHPBQL.Cursor = Cursors.Hand;
			this.FlBWNHPBQL.ForeColor = Color.Blue;
			this.FlBWNHPBQL.Font = new Font(this.Font, FontStyle.Underline);
			this.FlBWNHPBQL.Location = new Point(280, 382);
			this.FlBWNHPBQL.Text = "Check for updates";
			this.FlBWNHPBQL.Click += new System.EventHandler(this.CheckForUpdates);
			//
			// dialogs and timers
			//
			this.Y54WEQj836.Filter = "Text files|*.txt|All files|*.*";
			this.Y54WEQj836.DefaultExt = "txt";
			this.cxvWdwH9rq.Filter = "Text files|*.txt|All files|*.*";
			this.ad.Interval = 1000;
			this.ad.Tick += new System.EventHandler(this.Timer_Tick);
			this.dJiW22LPCe.Interval = 100;
			this.dJiW22LPCe.Tick += new System.EventHandler(this.timerITunesPlaylistProcesser_Tick);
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
				this.lblFiles, this.JZoBREdmKA, this.btnAddFiles, this.NoDBsLkVEA, this.v, this.a1NWwNR1am, this.X0JWKafkZF,
				this.HJqWaV9vI2, this.bkdBHUZu4n, this.lblOutputFolder, this.KJABZZmUOn, this.btnBrowse, this.btnOpenOutputFolder,
				this.f6MWbhpl43, this.ab, this.yhFWq3DMF5, this.btnConvert, this.ac, this.EmIBtgJpA4, this.FlBWNHPBQL });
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
