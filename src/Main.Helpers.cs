/*
 * Each method here is a one-step wrapper: it takes loosely typed object arguments, casts them to a
 * concrete Windows Forms, IO, Process, threading, globalization or preset-editor type, and
 * forwards a single property access, method call or event subscription. Results come back boxed as
 * object, or as a value type such as bool, int, DialogResult, Keys or Color. NoInlining keeps each
 * wrapper as a separate call rather than letting the JIT merge it into the caller. The methods
 * hold no state and have no required call order, except for pairs the underlying library expects,
 * such as BeginUpdate before EndUpdate. A wrong argument type throws InvalidCastException at the
 * cast, and a null control, dialog or collection throws NullReferenceException when its member is
 * used.
 */
using DVDVideoSoft.AVConverter;
using DVDVideoSoft.AppFx;
using DVDVideoSoft.DialogForms;
using DVDVideoSoft.PresetEditor;
using DVDVideoSoft.Resources;
using DVDVideoSoft.Utils;
using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using System.Runtime.CompilerServices;

namespace FreeVideoToApp {
	public sealed partial class Main : DvsMain {

		/// <summary>
		/// Casts to FolderBrowserDialog and returns the folder string typed as object, so read it
		/// only after the dialog has been shown.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetSelectedPath(object dialog) {
			return ((FolderBrowserDialog)dialog).SelectedPath;
		}

		/// <summary>
		/// Control.Focus returns false when the control cannot take focus, for example while it is
		/// hidden or disabled, so callers can test the result.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool FocusControl(object control) {
			return ((Control)control).Focus();
		}

		/// <summary>
		/// Directory.CreateDirectory creates every missing parent folder and returns a
		/// DirectoryInfo; if the folder already exists it does nothing and still returns one.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object CreateDirectory(object path) {
			return Directory.CreateDirectory((string)path);
		}

		/// <summary>
		/// Used with RemoveFromBuilder to trim a tail: for a builder of Length 10, removing two
		/// trailing characters means Remove(10 - 2, 2).
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int GetBuilderLength(object builder) {
			return ((System.Text.StringBuilder)builder).Length;
		}

		/// <summary>
		/// StringBuilder.Remove changes the builder in place and returns that same builder; a
		/// startIndex plus length past Length throws ArgumentOutOfRangeException.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object RemoveFromBuilder(object builder, int startIndex, int length) {
			return ((System.Text.StringBuilder)builder).Remove(startIndex, length);
		}

		/// <summary>
		/// The cast requires an ICollection of ConversionItem specifically; a collection of any
		/// other element type throws InvalidCastException even though it also has Count.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int GetItemCount(object collection) {
			return ((System.Collections.Generic.ICollection<ConversionItem>)collection).Count;
		}

		/// <summary>
		/// When true, the file dialog puts the process current directory back to its previous value
		/// after closing, so relative paths elsewhere keep their meaning.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetRestoreDirectory(object dialog, bool value) {
			((FileDialog)dialog).RestoreDirectory = value;
		}

		/// <summary>
		/// With Multiselect on, read every chosen path through GetFileNames; GetDialogFileName
		/// gives only the first.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetMultiselect(object dialog, bool value) {
			((OpenFileDialog)dialog).Multiselect = value;
		}

		/// <summary>
		/// UseWaitCursor applies to the control and all of its child controls until it is set back
		/// to false.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetUseWaitCursor(object control, bool value) {
			((Control)control).UseWaitCursor = value;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetWaitCursor() {
			return Cursors.WaitCursor;
		}

		/// <summary>
		/// Cursor.Current changes the cursor only until the message loop next resets it, so it
		/// suits a busy cursor around synchronous work, restored with GetDefaultCursor.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetCurrentCursor(object cursor) {
			Cursor.Current = (Cursor)cursor;
		}

		/// <summary>
		/// Returns the string array of chosen paths as object; after a canceled dialog it holds no
		/// entries.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetFileNames(object dialog) {
			return ((FileDialog)dialog).FileNames;
		}

		/// <summary>
		/// Returns the part after the last directory separator, so a path ending in a folder then
		/// "clip.avi" yields "clip.avi".
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetFileName(object path) {
			return Path.GetFileName((string)path);
		}

		/// <summary>
		/// Each argument must be a string or null; C# concatenation treats null as empty, so "a",
		/// null, "b", "c" gives "abc".
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object ConcatFour(object first, object second, object third, object fourth) {
			return (string)first + (string)second + (string)third + (string)fourth;
		}

		/// <summary>
		/// Clearing the selected collection only deselects items; they stay in the ListView.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void ClearSelectedItems(object items) {
			((ListView.SelectedListViewItemCollection)items).Clear();
		}

		/// <summary>
		/// Select activates the control like Focus does but reports no success value.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SelectControl(object control) {
			((Control)control).Select();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetItemFocused(object item, bool value) {
			((ListViewItem)item).Focused = value;
		}

		/// <summary>
		/// The index refers to Items and must be in range, otherwise ListView.EnsureVisible throws
		/// ArgumentOutOfRangeException.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void EnsureIndexVisible(object listView, int index) {
			((ListView)listView).EnsureVisible(index);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetDefaultCursor() {
			return Cursors.Default;
		}

		/// <summary>
		/// Returns the CommonData.FilesNotOpened text typed as object; GetPlayText, GetWarningText
		/// and GetStopText follow the same shape.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetFilesNotOpenedText() {
			return CommonData.FilesNotOpened;
		}

		/// <summary>
		/// Passing an owner makes the box modal to that window; the returned DialogResult names the
		/// button the user pressed.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static DialogResult ShowMessageBox(object owner, object text, object caption, MessageBoxButtons buttons, MessageBoxIcon icon) {
			return MessageBox.Show((IWin32Window)owner, (string)text, (string)caption, buttons, icon);
		}

		/// <summary>
		/// BeginUpdate stops the ListView repainting during bulk edits; each call must be matched
		/// by EndListUpdate or the list stays unpainted.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void BeginListUpdate(object listView) {
			((ListView)listView).BeginUpdate();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void RemoveItem(object item) {
			((ListViewItem)item).Remove();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool IsControlFocused(object control) {
			return ((Control)control).Focused;
		}

		/// <summary>
		/// FocusedItem is null when no item has focus, so check it before passing it to
		/// EnsureItemVisible or SetItemFocused.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetFocusedItem(object listView) {
			return ((ListView)listView).FocusedItem;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void EnsureItemVisible(object item) {
			((ListViewItem)item).EnsureVisible();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void EndListUpdate(object listView) {
			((ListView)listView).EndUpdate();
		}

		/// <summary>
		/// Casts to the Windows Forms Timer, whose Tick runs on the UI thread; Stop and Start are
		/// the same as setting Enabled.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void StopTimer(object timer) {
			((Timer)timer).Stop();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void StartTimer(object timer) {
			((Timer)timer).Start();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetPlayText() {
			return CommonData.Play;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetToolStripItemText(object item, object text) {
			((ToolStripItem)item).Text = (string)text;
		}

		/// <summary>
		/// Checked on a ToolStripMenuItem only draws the check mark; it does not raise Click.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetMenuItemChecked(object item, bool value) {
			((ToolStripMenuItem)item).Checked = value;
		}

		/// <summary>
		/// Unlike ClearSelectedItems, this removes every item from the ListView itself.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void ClearItems(object items) {
			((ListView.ListViewItemCollection)items).Clear();
		}

		/// <summary>
		/// Blocks until the common dialog closes; OK means the user confirmed, and Cancel or
		/// closing the window returns Cancel.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static DialogResult ShowCommonDialog(object dialog, object owner) {
			return ((CommonDialog)dialog).ShowDialog((IWin32Window)owner);
		}

		/// <summary>
		/// With Multiselect on this holds only the first chosen file.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetDialogFileName(object dialog) {
			return ((FileDialog)dialog).FileName;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void WriteText(object writer, object text) {
			((TextWriter)writer).Write((string)text);
		}

		/// <summary>
		/// TextWriter.Close flushes buffered text and releases the underlying stream, so text
		/// written after it throws.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void CloseWriter(object writer) {
			((TextWriter)writer).Close();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object ReadLine(object reader) {
			// ReadLine returns null at end of input, which is what ends a line-reading loop.
			return ((TextReader)reader).ReadLine();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void CloseReader(object reader) {
			((TextReader)reader).Close();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetWarningText() {
			return CommonData.Warning;
		}

		/// <summary>
		/// With no owner passed, MessageBox uses the active window as its parent.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static DialogResult ShowSimpleMessageBox(object text, object caption) {
			return MessageBox.Show((string)text, (string)caption);
		}

		/// <summary>
		/// True for drive or leading-separator paths like "C:\x" or "\x" and false for "x\y"; a
		/// rooted path is not always fully qualified.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool IsPathRooted(object path) {
			return Path.IsPathRooted((string)path);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetControlTag(object control) {
			return ((Control)control).Tag;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool DirectoryExists(object path) {
			return Directory.Exists((string)path);
		}

		/// <summary>
		/// KeyCode holds the key alone, with Shift, Ctrl and Alt stripped out.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static Keys GetKeyCode(object args) {
			return ((KeyEventArgs)args).KeyCode;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetDragData(object args) {
			return ((DragEventArgs)args).Data;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetDataByFormat(object data, object format) {
			// IDataObject.GetData returns null when the dragged data has no entry in the requested
			// format; for DataFormats.FileDrop it is a string array of paths.
			return ((IDataObject)data).GetData((string)format);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object ToLowerText(object text) {
			// ToLower uses the current culture; paired with ContainsText it gives a
			// case-insensitive substring test, since string.Contains alone is ordinal and
			// case-sensitive.
			return ((string)text).ToLower();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool ContainsText(object text, object value) {
			return ((string)text).Contains((string)value);
		}

		/// <summary>
		/// The Effect set during DragEnter decides whether a drop is allowed; DragDropEffects.None
		/// blocks DragDrop from firing.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetDragEffect(object args, DragDropEffects effect) {
			((DragEventArgs)args).Effect = effect;
		}

		/// <summary>
		/// The position counts within the selection, and the result is the index in Items: with
		/// rows 2 and 5 selected, position 1 returns 5.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int GetSelectedIndex(object indices, int position) {
			return ((ListView.SelectedIndexCollection)indices)[position];
		}

		/// <summary>
		/// Clone returns a new ListViewItem with the same text, subitems and tag; used with
		/// SetItemAt, it lets a row be copied into another slot.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object CloneItem(object item) {
			return ((ListViewItem)item).Clone();
		}

		/// <summary>
		/// Assigning through the ListViewItemCollection indexer replaces the item at that index
		/// with the given item.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetItemAt(object items, int index, object item) {
			((ListView.ListViewItemCollection)items)[index] = (ListViewItem)item;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetFormatListPath(object editor) {
			return ((IPresetEditor)editor).VideoFormatsPN;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetCodecListPath(object editor) {
			return ((IPresetEditor)editor).VideoCodecsPN;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetAppExtenderPath(object editor) {
			return ((IPresetEditor)editor).AppExtenderPN;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetVideoExtensionListPath(object editor) {
			return ((IPresetEditor)editor).VideoExtensionsPN;
		}

		/// <summary>
		/// Assigning Presets replaces the editor collection as a whole rather than merging into it.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void InitPresetEditor(object editor, object presets) {
			((IPresetEditor)editor).Presets = (DVDVideoSoft.Utils.PresetCollection)presets;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetPresetCollection(object editor) {
			return ((IPresetEditor)editor).Presets;
		}

		/// <summary>
		/// Interval is in milliseconds.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int GetTimerInterval(object timer) {
			return ((Timer)timer).Interval;
		}

		/// <summary>
		/// Form.Close raises FormClosing, whose handlers may cancel it, so the form can stay open.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void CloseForm(object form) {
			((Form)form).Close();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool StringsDiffer(object first, object second) {
			// String inequality compares values ordinally and case-sensitively; two nulls compare
			// equal, so the result is false.
			return (string)first != (string)second;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static DialogResult ShowFormDialog(object form, object owner) {
			// Unlike Form.Show, ShowDialog blocks until the form closes and returns its
			// DialogResult.
			return ((Form)form).ShowDialog((IWin32Window)owner);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetStartInfo(object process) {
			return ((Process)process).StartInfo;
		}

		/// <summary>
		/// FileName and Arguments must be set on StartInfo before StartProcess, since Process.Start
		/// reads them at that moment.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetStartFileName(object startInfo, object fileName) {
			((ProcessStartInfo)startInfo).FileName = (string)fileName;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetStartFileName(object startInfo) {
			return ((ProcessStartInfo)startInfo).FileName;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetCurrentThread() {
			return System.Threading.Thread.CurrentThread;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetThreadCulture(object thread) {
			// CurrentCulture drives number, date and casing rules on that thread; GetCultureName
			// then gives its tag such as "en-US".
			return ((System.Threading.Thread)thread).CurrentCulture;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetCultureName(object culture) {
			return ((System.Globalization.CultureInfo)culture).Name;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetStartArguments(object startInfo, object arguments) {
			((ProcessStartInfo)startInfo).Arguments = (string)arguments;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool StartProcess(object process) {
			// Process.Start returns false when no new process starts, for example when the shell
			// hands the request to one already running.
			return ((Process)process).Start();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object StartProcessByName(object fileName) {
			// The static Process.Start can return null when the shell opens the file without a new
			// process, so check the result before using it.
			return Process.Start((string)fileName);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int AddSelectedIndex(object indices, int index) {
			// Adding to the SelectedIndexCollection selects the item at that Items index without
			// clearing other selections.
			return ((ListView.SelectedIndexCollection)indices).Add(index);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetStopText() {
			return CommonData.Stop;
		}

		/// <summary>
		/// Layout stays suspended until ResumeLayout is called on the same control, so property
		/// changes in between do not trigger repeated relayout.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SuspendControlLayout(object control) {
			((Control)control).SuspendLayout();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetToolStripItems(object toolStrip) {
			return ((ToolStrip)toolStrip).Items;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void AddToolStripItems(object items, object range) {
			((ToolStripItemCollection)items).AddRange((ToolStripItem[])range);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetControlName(object control, object name) {
			((Control)control).Name = (string)name;
		}

		/// <summary>
		/// ComponentResourceManager.ApplyResources sets properties of the target from resource
		/// entries whose keys start with the given name, such as name plus ".Text".
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void ApplyResources(object resources, object target, object name) {
			((System.ComponentModel.ComponentResourceManager)resources).ApplyResources(target, (string)name);
		}

		/// <summary>
		/// Opening passes CancelEventArgs, so a handler can set Cancel to keep the drop-down shut.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void AddOpeningHandler(object dropDown, object handler) {
			((ToolStripDropDown)dropDown).Opening += (System.ComponentModel.CancelEventHandler)handler;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetToolStripItemName(object item, object name) {
			((ToolStripItem)item).Name = (string)name;
		}

		/// <summary>
		/// Each call adds another subscription, so registering twice makes the handler run twice;
		/// the handler must be an EventHandler or the cast fails.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void AddToolStripItemClickHandler(object item, object handler) {
			((ToolStripItem)item).Click += (EventHandler)handler;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetDefaultExt(object dialog, object extension) {
			((FileDialog)dialog).DefaultExt = (string)extension;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void AddTickHandler(object timer, object handler) {
			((Timer)timer).Tick += (EventHandler)handler;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetToolTip(object toolTip, object control, object caption) {
			((ToolTip)toolTip).SetToolTip((Control)control, (string)caption);
		}

		/// <summary>
		/// When true, the button paints with the visual style background and ignores BackColor.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetUseVisualStyleBackColor(object button, bool value) {
			((ButtonBase)button).UseVisualStyleBackColor = value;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void AddClickHandler(object control, object handler) {
			((Control)control).Click += (EventHandler)handler;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static System.Drawing.Color GetControlDarkDarkColor() {
			return System.Drawing.SystemColors.ControlDarkDark;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetBackColor(object control, System.Drawing.Color color) {
			((Control)control).BackColor = color;
		}

		/// <summary>
		/// DropDownList makes the combo box non-editable, so only listed items can be chosen.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetDropDownStyle(object comboBox, ComboBoxStyle style) {
			((ComboBox)comboBox).DropDownStyle = style;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetFormattingEnabled(object listControl, bool value) {
			((ListControl)listControl).FormattingEnabled = value;
		}

		/// <summary>
		/// SelectionChangeCommitted fires only for a user choice, not when code sets SelectedIndex.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void AddSelectionChangeCommittedHandler(object comboBox, object handler) {
			((ComboBox)comboBox).SelectionChangeCommitted += (EventHandler)handler;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static System.Drawing.Color GetTransparentColor() {
			return System.Drawing.Color.Transparent;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static System.Drawing.Color GetControlColor() {
			return System.Drawing.SystemColors.Control;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static System.Drawing.Color GetWindowColor() {
			return System.Drawing.SystemColors.Window;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void AddKeyUpHandler(object control, object handler) {
			((Control)control).KeyUp += (KeyEventHandler)handler;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void AddLeaveHandler(object control, object handler) {
			((Control)control).Leave += (EventHandler)handler;
		}

		/// <summary>
		/// Any owner-draw mode leaves the combo box items undrawn unless a DrawItem handler paints
		/// them.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetDrawMode(object comboBox, DrawMode mode) {
			((ComboBox)comboBox).DrawMode = mode;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetMinimumSize(object control, System.Drawing.Size size) {
			((Control)control).MinimumSize = size;
		}

		/// <summary>
		/// AllowDrop must be true before DragEnter and DragDrop fire for that control.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetAllowDrop(object control, bool value) {
			((Control)control).AllowDrop = value;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void AddColumns(object columns, object range) {
			((ListView.ColumnHeaderCollection)columns).AddRange((ColumnHeader[])range);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetContextMenuStrip(object control, object menu) {
			((Control)control).ContextMenuStrip = (ContextMenuStrip)menu;
		}

		/// <summary>
		/// FullRowSelect takes effect only when View is Details.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetFullRowSelect(object listView, bool value) {
			((ListView)listView).FullRowSelect = value;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetHeaderStyle(object listView, ColumnHeaderStyle style) {
			((ListView)listView).HeaderStyle = style;
		}

		/// <summary>
		/// With HideSelection false the selection stays highlighted after the ListView loses focus.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetHideSelection(object listView, bool value) {
			((ListView)listView).HideSelection = value;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetUseCompatibleStateImageBehavior(object listView, bool value) {
			((ListView)listView).UseCompatibleStateImageBehavior = value;
		}

		/// <summary>
		/// Columns added through AddColumns show only when View is Details.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetView(object listView, View view) {
			((ListView)listView).View = view;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void AddSelectedIndexChangedHandler(object listView, object handler) {
			((ListView)listView).SelectedIndexChanged += (EventHandler)handler;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void AddDragDropHandler(object control, object handler) {
			((Control)control).DragDrop += (DragEventHandler)handler;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void AddDragEnterHandler(object control, object handler) {
			((Control)control).DragEnter += (DragEventHandler)handler;
		}

		/// <summary>
		/// MouseUp reports the button and location, so a handler can pick right-clicks.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void AddMouseUpHandler(object control, object handler) {
			((Control)control).MouseUp += (MouseEventHandler)handler;
		}
	}
}
