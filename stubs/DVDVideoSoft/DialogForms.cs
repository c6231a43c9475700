// A small replacement of the maker's DVDVideoSoft.DialogForms library: the dialogs of the program
// (conversion progress, output name format, tags, conversion queue, save file, options).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using DVDVideoSoft.AppFx;
using DVDVideoSoft.AppFxApi;
using DVDVideoSoft.AppFxApi.Defs;
using DVDVideoSoft.AppFxApi.Interfaces;
using DVDVideoSoft.Controls;
using DVDVideoSoft.Utils;

namespace DVDVideoSoft.DialogForms
{
	/// <summary>Builds the dialogs' controls at fixed places.</summary>
	internal static class DialogLayout
	{
		/// <summary>A fixed dialog without minimize and maximize boxes, centered on its owner, not in the taskbar.</summary>
		public static void MakeFixedDialog(Form form)
		{
			form.FormBorderStyle = FormBorderStyle.FixedDialog;
			form.MaximizeBox = false;
			form.MinimizeBox = false;
			form.ShowInTaskbar = false;
			form.StartPosition = FormStartPosition.CenterParent;
		}

		public static void Setup(Form form, string caption, int width, int height)
		{
			MakeFixedDialog(form);
			form.Text = caption;
			form.ClientSize = new Size(width, height);
		}

		public static T Add<T>(Control parent, T control, string name, string text, int x, int y, int width, int height) where T : Control
		{
			control.Name = name;
			control.Text = text;
			control.SetBounds(x, y, width, height);
			parent.Controls.Add(control);
			return control;
		}

		public static Label AddLabel(Control parent, string name, string text, int x, int y, int width, int height)
		{
			return Add(parent, new Label { TextAlign = ContentAlignment.MiddleLeft }, name, text, x, y, width, height);
		}

		public static Button AddButton(Control parent, string name, string text, int x, int y, DialogResult result)
		{
			return Add(parent, new Button { DialogResult = result, UseVisualStyleBackColor = true }, name, text, x, y, 88, 27);
		}

		/// <summary>The OK and Cancel buttons at the bottom right of the client area.</summary>
		public static Button AddOkCancel(Form form, string okText)
		{
			Size client = form.ClientSize;
			Button ok = AddButton(form, "btnOK", okText, client.Width - 196, client.Height - 39, DialogResult.OK);
			form.AcceptButton = ok;
			form.CancelButton = AddButton(form, "btnCancel", "Cancel", client.Width - 100, client.Height - 39, DialogResult.Cancel);
			return ok;
		}
	}

	/// <summary>
	/// The progress window of a conversion: coloured process lines, the progress of the current file
	/// and of the whole run, and a Cancel button that turns into Close when the run is completed.
	/// </summary>
	public class FormProgress : LocalizableForm, IProgressDlg
	{
		public enum CommonIcons { Info, Error }

		private const string Caption = "Conversion";
		private readonly EventHandler cancelHandler;
		private readonly IWin32Window defaultOwner;
		private readonly Thread uiThread = Thread.CurrentThread;
		private readonly Dictionary<ProcessingString, CommonIcons> icons = new Dictionary<ProcessingString, CommonIcons>();
		private readonly ListBox lstProcess;
		private readonly Label lblFile;
		private readonly ProgressBar pbFile;
		private readonly ProgressBar pbTotal;
		private readonly Button btnCancel;
		private bool detailed;
		private bool completed;
		private bool cancelling;
		private bool hiding;

		/// <param name="cancelHandler">Called when the user cancels a running conversion.</param>
		/// <param name="owner">The owner when ShowProgressForm gets none.</param>
		public FormProgress(EventHandler cancelHandler, IWin32Window owner)
		{
			this.cancelHandler = cancelHandler;
			defaultOwner = owner;
			DialogLayout.Setup(this, Caption, 480, 300);
			lstProcess = DialogLayout.Add(this, new ListBox(), "lstProcess", "", 12, 12, 456, 172);
			lstProcess.DrawMode = DrawMode.OwnerDrawFixed;
			lstProcess.ItemHeight = Font.Height + 5;
			lstProcess.IntegralHeight = false;
			lstProcess.SelectionMode = SelectionMode.None;
			lstProcess.DrawItem += DrawLine;
			lblFile = DialogLayout.AddLabel(this, "lblFile", "Current file:", 12, 196, 90, 20);
			pbFile = DialogLayout.Add(this, new ProgressBar(), "pbFile", "", 104, 196, 364, 20);
			DialogLayout.AddLabel(this, "lblTotal", "Total:", 12, 226, 90, 20);
			pbTotal = DialogLayout.Add(this, new ProgressBar(), "pbTotal", "", 104, 226, 364, 20);
			btnCancel = DialogLayout.AddButton(this, "btnCancel", "Cancel", 380, 261, DialogResult.None);
			btnCancel.Click += delegate
			{
				if (completed)
					HideAndClear();
				else
					RequestCancel();
			};
			UpdateView();
		}

		/// <summary>True: the caption shows the total percent; false: it stays "Conversion".</summary>
		public bool ShowProgressInCaption { get; set; }

		public ProgressDisplayMode DisplayMode
		{
			get { return completed ? ProgressDisplayMode.Completed : detailed ? ProgressDisplayMode.ProgressDetailed : ProgressDisplayMode.ProgressSimple; }
			set { Post(() => ApplyMode(value)); }
		}

		/// <summary>Shows the window modally; returns when it is hidden (HideAndClear, or Close once completed).</summary>
		public void ShowProgressForm(IWin32Window owner)
		{
			if (Visible)
				return;
			hiding = false;
			ShowDialog(owner ?? defaultOwner);
		}

		public void SetProgress(int percent) { Post(() => pbFile.Value = Clamp(percent)); }

		public void SetTotalProgress(int percent)
		{
			Post(() =>
			{
				pbTotal.Value = Clamp(percent);
				UpdateCaption();
			});
		}

		public void AddProcessString(ProcessingString line)
		{
			if (line != null)
				Post(() => AddLine(line));
		}

		/// <summary>Adds a text line with an info or error mark in front.</summary>
		public void AddProcessString(string text, CommonIcons icon, Color color)
		{
			ProcessingString line = new ProcessingString(text, color);
			Post(() =>
			{
				icons[line] = icon;
				AddLine(line);
			});
		}

		public void RemoveLastProcessString()
		{
			Post(() =>
			{
				int count = lstProcess.Items.Count;
				if (count > 0)
				{
					icons.Remove((ProcessingString)lstProcess.Items[count - 1]);
					lstProcess.Items.RemoveAt(count - 1);
				}
			});
		}

		public Color GetColor(ProgressColorKind kind)
		{
			switch (kind)
			{
				case ProgressColorKind.Error:
					return Color.Red;
				case ProgressColorKind.Success:
					return Color.Green;
				default:
					return SystemColors.ControlText;
			}
		}

		/// <summary>Clears the lines and bars, resets the button and hides the window, ending ShowProgressForm.</summary>
		public void HideAndClear()
		{
			Post(() =>
			{
				Clear();
				if (Visible)
				{
					hiding = true;
					if (Modal)
						DialogResult = DialogResult.OK;
					else
						Hide();
				}
			});
		}

		/// <summary>The title-bar close of a running conversion cancels it and keeps the window open.</summary>
		protected override void OnFormClosing(FormClosingEventArgs e)
		{
			if (!hiding && !completed && e.CloseReason == CloseReason.UserClosing)
			{
				e.Cancel = true;
				RequestCancel();
			}
			base.OnFormClosing(e);
		}

		protected override void OnFormClosed(FormClosedEventArgs e)
		{
			Clear();
			base.OnFormClosed(e);
		}

		/// <summary>Runs the action on the window's thread: at once there, else posted (dropped while there is no window).</summary>
		private void Post(Action action)
		{
			if (IsDisposed)
				return;
			if (Thread.CurrentThread == uiThread)
				action();
			else if (IsHandleCreated)
			{
				try
				{
					BeginInvoke(action);
				}
				catch (InvalidOperationException)
				{
					// The window went away meanwhile.
				}
			}
		}

		private static int Clamp(int percent) { return Math.Max(0, Math.Min(100, percent)); }

		private void ApplyMode(ProgressDisplayMode mode)
		{
			completed = mode == ProgressDisplayMode.Completed;
			if (!completed)
				detailed = mode == ProgressDisplayMode.ProgressDetailed;
			else if (!cancelling)
			{
				pbFile.Value = 100;
				pbTotal.Value = 100;
				UpdateCaption();
			}
			UpdateView();
		}

		private void UpdateView()
		{
			bool both = detailed || completed;
			lblFile.Visible = both;
			pbFile.Visible = both;
			lstProcess.Height = both ? 172 : 202;
			btnCancel.Text = completed ? "Close" : cancelling ? "Cancelling..." : "Cancel";
			btnCancel.Enabled = completed || !cancelling;
		}

		private void UpdateCaption() { Text = ShowProgressInCaption ? Caption + " - " + pbTotal.Value + "%" : Caption; }

		private void RequestCancel()
		{
			if (cancelling)
				return;
			cancelling = true;
			UpdateView();
			if (cancelHandler != null)
				cancelHandler(this, EventArgs.Empty);
		}

		private void Clear()
		{
			lstProcess.Items.Clear();
			icons.Clear();
			pbFile.Value = 0;
			pbTotal.Value = 0;
			cancelling = false;
			completed = false;
			UpdateCaption();
			UpdateView();
		}

		private void AddLine(ProcessingString line)
		{
			lstProcess.Items.Add(line);
			int visible = Math.Max(1, lstProcess.ClientSize.Height / lstProcess.ItemHeight);
			lstProcess.TopIndex = Math.Max(0, lstProcess.Items.Count - visible);
		}

		private void DrawLine(object sender, DrawItemEventArgs e)
		{
			e.DrawBackground();
			if (e.Index < 0 || e.Index >= lstProcess.Items.Count)
				return;
			ProcessingString line = (ProcessingString)lstProcess.Items[e.Index];
			Rectangle bounds = new Rectangle(e.Bounds.X + 4, e.Bounds.Y, e.Bounds.Width - 8, e.Bounds.Height);
			CommonIcons icon;
			if (icons.TryGetValue(line, out icon))
			{
				Rectangle mark = new Rectangle(bounds.X, bounds.Y + 2, bounds.Height - 4, bounds.Height - 4);
				e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
				using (Brush brush = new SolidBrush(icon == CommonIcons.Error ? Color.Red : Color.RoyalBlue))
					e.Graphics.FillEllipse(brush, mark);
				TextRenderer.DrawText(e.Graphics, icon == CommonIcons.Error ? "x" : "i", e.Font, mark, Color.White, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.NoPadding);
				bounds.X += mark.Width + 4;
				bounds.Width -= mark.Width + 4;
			}
			string text = line.Kind == ProcessingString.StringKind.InProgress ? "Converting..."
				: line.Kind == ProcessingString.StringKind.Success ? "Conversion completed successfully." : line.Text;
			Color color = line.Kind == ProcessingString.StringKind.Success ? GetColor(ProgressColorKind.Success) : line.Color;
			TextRenderer.DrawText(e.Graphics, Fit(text, e.Font, bounds.Width), e.Font, bounds, color, TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine | TextFormatFlags.NoPrefix);
		}

		/// <summary>The text, shortened in the middle with "..." when it is wider than width (Mono draws no ellipsis itself).</summary>
		private static string Fit(string text, Font font, int width)
		{
			int measured = TextRenderer.MeasureText(text, font).Width;
			if (measured <= width)
				return text;
			string fitted;
			int keep = text.Length * width / measured + 1;
			do
			{
				keep--;
				fitted = text.Substring(0, keep / 2) + "..." + text.Substring(text.Length - (keep - keep / 2));
			}
			while (keep > 0 && TextRenderer.MeasureText(fitted, font).Width > width);
			return fitted;
		}
	}

	/// <summary>Edits the output name format kept under the program's registry key (StringProcessor.NameFormat_RN).</summary>
	public class NameFormatForm : LocalizableForm
	{
		private const string SampleName = "My video";
		private readonly RegistryHelper registry;
		private readonly TextBox txtFormat;
		private readonly Label lblExample;

		/// <param name="regKey">The key under HKEY_CURRENT_USER.</param>
		/// <param name="showDate">Whether the help lists the &lt;date&gt; token too.</param>
		public NameFormatForm(string title, string regKey, bool showDate)
		{
			registry = new RegistryHelper(regKey);
			DialogLayout.Setup(this, string.IsNullOrEmpty(title) ? "Output name format" : title, 400, 184);
			DialogLayout.AddLabel(this, "lblFormat", "Output file name format:", 12, 10, 376, 20);
			txtFormat = DialogLayout.Add(this, new TextBox(), "txtFormat", "", 12, 32, 376, 22);
			txtFormat.TextChanged += delegate { lblExample.Text = "Example: " + StringProcessor.ApplyFormat(txtFormat.Text, SampleName); };
			string help = "<name>  the name of the source file";
			if (showDate)
				help += Environment.NewLine + "<date>  today's date, e.g. " + DateTime.Now.ToString("yyyy-MM-dd");
			DialogLayout.AddLabel(this, "lblHelp", help, 12, 62, 376, 40).TextAlign = ContentAlignment.TopLeft;
			lblExample = DialogLayout.AddLabel(this, "lblExample", "", 12, 106, 376, 20);
			DialogLayout.AddOkCancel(this, "OK").Click += delegate
			{
				registry.SetValueSafe(StringProcessor.NameFormat_RN, txtFormat.Text.Trim().Length == 0 ? StringProcessor.DefaultNameFormat : txtFormat.Text);
			};
		}

		/// <summary>Loads the stored format each time the dialog is shown.</summary>
		protected override void OnVisibleChanged(EventArgs e)
		{
			if (Visible)
			{
				txtFormat.Text = registry.GetValue(StringProcessor.NameFormat_RN, StringProcessor.DefaultNameFormat);
				txtFormat.SelectAll();
			}
			base.OnVisibleChanged(e);
		}
	}

	/// <summary>Edits the tags that are written into the output files.</summary>
	public class TagsForm : LocalizableForm
	{
		private readonly Log log;
		private readonly TextBox txtTitle;
		private readonly TextBox txtArtist;
		private readonly TextBox txtAlbum;
		private readonly TextBox txtYear;
		private readonly TextBox txtTrack;
		private readonly TextBox txtGenre;
		private readonly TextBox txtComment;

		public TagsForm(Log log)
		{
			this.log = log;
			DialogLayout.Setup(this, "Tags", 360, 300);
			txtTitle = AddField("txtTitle", "Title:", 0, 258);
			txtArtist = AddField("txtArtist", "Artist:", 1, 258);
			txtAlbum = AddField("txtAlbum", "Album:", 2, 258);
			txtYear = AddField("txtYear", "Year:", 3, 80);
			txtTrack = AddField("txtTrack", "Track:", 4, 80);
			txtGenre = AddField("txtGenre", "Genre:", 5, 258);
			txtComment = AddField("txtComment", "Comment:", 6, 258);
			txtComment.Multiline = true;
			txtComment.ScrollBars = ScrollBars.Vertical;
			txtComment.Height = 52;
			DialogLayout.AddOkCancel(this, "OK");
		}

		/// <summary>Shows the tags; OK copies the edited ones back (an empty box gives null) and returns true.</summary>
		public bool ShowModal(IWin32Window owner, BasicInfo tags)
		{
			txtTitle.Text = tags.TagTitle ?? "";
			txtArtist.Text = tags.TagArtist ?? "";
			txtAlbum.Text = tags.TagAlbum ?? "";
			txtYear.Text = tags.TagYear ?? "";
			txtTrack.Text = tags.TagTrack ?? "";
			txtGenre.Text = tags.TagGenreName ?? "";
			txtComment.Text = tags.TagComment ?? "";
			ActiveControl = txtTitle;
			if (ShowDialog(owner) != DialogResult.OK)
				return false;
			tags.TagTitle = ValueOf(txtTitle);
			tags.TagArtist = ValueOf(txtArtist);
			tags.TagAlbum = ValueOf(txtAlbum);
			tags.TagYear = ValueOf(txtYear);
			tags.TagTrack = ValueOf(txtTrack);
			tags.TagGenreName = ValueOf(txtGenre);
			tags.TagComment = ValueOf(txtComment);
			if (log != null)
				log.Info(string.Format("Tags edited: title '{0}', artist '{1}', album '{2}', year '{3}', track '{4}', genre '{5}', comment '{6}'",
					tags.TagTitle, tags.TagArtist, tags.TagAlbum, tags.TagYear, tags.TagTrack, tags.TagGenreName, tags.TagComment));
			return true;
		}

		private static string ValueOf(TextBox box)
		{
			string text = box.Text.Trim();
			return text.Length == 0 ? null : text;
		}

		private TextBox AddField(string name, string caption, int row, int width)
		{
			int y = 12 + row * 30;
			DialogLayout.AddLabel(this, "lbl" + name.Substring(3), caption, 12, y, 74, 22);
			return DialogLayout.Add(this, new TextBox(), name, "", 90, y, width, 22);
		}
	}

	/// <summary>Shows the files about to be converted and asks whether to convert them.</summary>
	public class QueueForm : LocalizableForm
	{
		private readonly Label lblCount;
		private readonly ListView lvItems;
		private readonly Button btnOK;

		public QueueForm()
		{
			DialogLayout.Setup(this, "Conversion queue", 520, 300);
			lblCount = DialogLayout.AddLabel(this, "lblCount", "", 12, 8, 496, 22);
			lvItems = DialogLayout.Add(this, new ListView(), "lvItems", "", 12, 34, 496, 215);
			lvItems.View = View.Details;
			lvItems.FullRowSelect = true;
			lvItems.HeaderStyle = ColumnHeaderStyle.Nonclickable;
			lvItems.Columns.Add("Source", 290);
			lvItems.Columns.Add("Output", 180);
			btnOK = DialogLayout.AddOkCancel(this, "Convert");
		}

		/// <summary>Lists the items; true when the user chose Convert.</summary>
		public bool ShowModal(IWin32Window owner, IList<ConversionItem> items)
		{
			lvItems.BeginUpdate();
			lvItems.Items.Clear();
			foreach (ConversionItem item in items)
				lvItems.Items.Add(new ListViewItem(new[] { item.FileName, Path.GetFileName(item.OutFileName ?? "") }));
			lvItems.EndUpdate();
			lblCount.Text = items.Count == 1 ? "1 file will be converted:" : items.Count + " files will be converted:";
			btnOK.Enabled = items.Count > 0;
			return ShowDialog(owner) == DialogResult.OK;
		}
	}

	/// <summary>The save dialog of an output file of one format.</summary>
	public class OutputFileDialog
	{
		private readonly SaveFileDialog dialog = new SaveFileDialog();
		private string extension;

		/// <summary>The output format's extension, with or without its dot; it sets the default extension and the filter.</summary>
		public string Extension
		{
			get { return extension; }
			set
			{
				extension = value;
				string ext = (value ?? "").TrimStart('.');
				dialog.DefaultExt = ext;
				dialog.Filter = (ext.Length == 0 ? "" : ext.ToUpperInvariant() + " files|*." + ext.ToLowerInvariant() + "|") + "All files|*.*";
				dialog.FilterIndex = 1;
			}
		}

		public DialogResult ShowDialog(IWin32Window owner) { return dialog.ShowDialog(owner); }
	}

	/// <summary>
	/// The base of the options dialog: fills the language and theme combos, raises CultureChanged and
	/// AppThemeChanged as soon as the user picks another one, and keeps the values on OK.
	/// </summary>
	public abstract class OptionsFormBase : LocalizableForm
	{
		protected PropsProvider provider;
		private readonly DvsMain owner;

		protected OptionsFormBase(DvsMain owner)
		{
			this.owner = owner;
			DialogLayout.MakeFixedDialog(this);
		}

		public event ValueChangedHandler CultureChanged;
		public event ValueChangedHandler AppThemeChanged;
		public event EventHandler CheckUpdatesClicked;

		protected abstract ComboBox GetLanguageCombo();
		protected abstract ComboBox GetThemeCombo();
		public abstract void SetControlValues();
		public abstract void RememberControlValues();

		protected void languageCombo_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (CultureChanged != null)
				CultureChanged(GetCultureFromCombo());
		}

		/// <summary>The culture picked in the language combo, else the current one.</summary>
		protected string GetCultureFromCombo()
		{
			ComboBoxItem<string> item = GetLanguageCombo().SelectedItem as ComboBoxItem<string>;
			return item != null ? item.Value : provider.GetString(PN.CurrentCulture.ToString());
		}

		/// <summary>The theme picked in the theme combo, else the current one.</summary>
		protected string GetThemeFromCombo()
		{
			return GetThemeCombo().SelectedItem as string ?? provider.GetString(PN.CurrentTheme.ToString());
		}

		protected void OnCheckUpdatesClick()
		{
			if (CheckUpdatesClicked != null)
				CheckUpdatesClicked(this, EventArgs.Empty);
		}

		/// <summary>Shows the options of props; on OK they are remembered into props.</summary>
		public DialogResult ShowModal(PropsProvider props)
		{
			provider = props;
			ComboBox languages = GetLanguageCombo();
			ComboBox themes = GetThemeCombo();
			DetachHandlers();
			languages.Items.Clear();
			foreach (string code in owner.locMgr.Cultures)
				languages.Items.Add(new ComboBoxItem<string>(NativeName(code), code));
			themes.Items.Clear();
			foreach (string theme in props.Get(PN.AvailableThemes.ToString(), new List<string>()))
				themes.Items.Add(theme);
			SetControlValues();
			// SetControlValues may attach the language handler itself.
			DetachHandlers();
			themes.SelectedIndex = themes.Items.IndexOf(props.GetString(PN.CurrentTheme.ToString()) ?? "");
			languages.SelectedIndexChanged += languageCombo_SelectedIndexChanged;
			themes.SelectedIndexChanged += themeCombo_SelectedIndexChanged;
			try
			{
				DialogResult result = ShowDialog(owner);
				if (result == DialogResult.OK)
					RememberControlValues();
				return result;
			}
			finally
			{
				DetachHandlers();
			}
		}

		private static string NativeName(string code)
		{
			try
			{
				CultureInfo culture = new CultureInfo(code);
				string name = culture.NativeName;
				return name.Length == 0 ? code : char.ToUpper(name[0], culture) + name.Substring(1);
			}
			catch (CultureNotFoundException)
			{
				return code;
			}
		}

		private void DetachHandlers()
		{
			GetLanguageCombo().SelectedIndexChanged -= languageCombo_SelectedIndexChanged;
			GetThemeCombo().SelectedIndexChanged -= themeCombo_SelectedIndexChanged;
		}

		private void themeCombo_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (AppThemeChanged != null)
				AppThemeChanged(GetThemeFromCombo());
		}
	}
}
