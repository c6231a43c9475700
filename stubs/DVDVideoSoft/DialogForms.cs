// A small replacement of the maker's DVDVideoSoft.DialogForms library: the dialogs of the program.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DVDVideoSoft.AppFx;
using DVDVideoSoft.AppFxApi;
using DVDVideoSoft.AppFxApi.Interfaces;
using DVDVideoSoft.Utils;

namespace DVDVideoSoft.DialogForms
{
	public class FormProgress : LocalizableForm, IProgressDlg
	{
		public enum CommonIcons { Info, Error }

		public FormProgress(EventHandler cancelHandler, IWin32Window owner) { throw new NotImplementedException(); }
		public bool ShowProgressInCaption { get; set; }
		public ProgressDisplayMode DisplayMode { get; set; }
		public void ShowProgressForm(IWin32Window owner) { throw new NotImplementedException(); }
		public void SetProgress(int percent) { throw new NotImplementedException(); }
		public void SetTotalProgress(int percent) { throw new NotImplementedException(); }
		public void AddProcessString(ProcessingString line) { throw new NotImplementedException(); }
		public void AddProcessString(string text, CommonIcons icon, Color color) { throw new NotImplementedException(); }
		public void RemoveLastProcessString() { throw new NotImplementedException(); }
		public Color GetColor(ProgressColorKind kind) { throw new NotImplementedException(); }
		public void HideAndClear() { throw new NotImplementedException(); }
	}

	public class NameFormatForm : LocalizableForm
	{
		public NameFormatForm(string title, string regKey, bool showDate) { throw new NotImplementedException(); }
	}

	public class TagsForm : LocalizableForm
	{
		public TagsForm(Log log) { throw new NotImplementedException(); }
		public bool ShowModal(IWin32Window owner, BasicInfo tags) { throw new NotImplementedException(); }
	}

	public class QueueForm : LocalizableForm
	{
		public bool ShowModal(IWin32Window owner, IList<ConversionItem> items) { throw new NotImplementedException(); }
	}

	public class OutputFileDialog
	{
		public string Extension { get; set; }
		public DialogResult ShowDialog(IWin32Window owner) { throw new NotImplementedException(); }
	}

	public abstract class OptionsFormBase : LocalizableForm
	{
		protected PropsProvider provider;
		protected OptionsFormBase(DvsMain owner) { throw new NotImplementedException(); }
		public event ValueChangedHandler CultureChanged;
		public event ValueChangedHandler AppThemeChanged;
		public event EventHandler CheckUpdatesClicked;
		protected abstract ComboBox GetLanguageCombo();
		protected abstract ComboBox GetThemeCombo();
		public abstract void SetControlValues();
		public abstract void RememberControlValues();
		protected void languageCombo_SelectedIndexChanged(object sender, EventArgs e) { throw new NotImplementedException(); }
		protected string GetCultureFromCombo() { throw new NotImplementedException(); }
		protected string GetThemeFromCombo() { throw new NotImplementedException(); }
		protected void OnCheckUpdatesClick() { throw new NotImplementedException(); }
		public DialogResult ShowModal(PropsProvider props) { throw new NotImplementedException(); }
	}
}
