// A small replacement of the maker's DVDVideoSoft.PresetEditor.Forms library: the preset editor dialog.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DVDVideoSoft.AppFxApi;
using DVDVideoSoft.Utils;

namespace DVDVideoSoft.PresetEditor.Forms
{
	/// <summary>
	/// Lists the presets of a PresetCollection and edits copies of them; only OK puts the copies
	/// into the collection, so Cancel leaves it as it was.
	/// </summary>
	public class PresetEditorForm : LocalizableForm, IPresetEditor
	{
		private const int Gap = 12;
		private const int FieldX = 100;

		private readonly List<Preset> presets = new List<Preset>();
		private readonly ListView lvPresets = new ListView();
		private readonly ComboBox cmbCategory = new ComboBox();
		private readonly TextBox txtName = new TextBox();
		private readonly TextBox txtDescription = new TextBox();
		private readonly ComboBox cmbExtension = new ComboBox();
		private readonly TextBox txtArguments = new TextBox();
		private readonly Label lblHint = new Label();
		private readonly Label lblError = new Label();
		private Preset lastAdded;

		public PresetEditorForm()
		{
			Text = "Presets";
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			ClientSize = new Size(720, 470);

			lvPresets.Name = "lvPresets";
			lvPresets.View = View.Details;
			lvPresets.FullRowSelect = true;
			lvPresets.MultiSelect = false;
			lvPresets.HideSelection = false;
			lvPresets.Bounds = new Rectangle(Gap, Gap, ClientSize.Width - 2 * Gap, 230);
			lvPresets.Columns.Add("Category", 100);
			lvPresets.Columns.Add("Name", 150);
			lvPresets.Columns.Add("Description", 180);
			lvPresets.Columns.Add("Extension", 70);
			lvPresets.Columns.Add("Arguments", 190);
			lvPresets.SelectedIndexChanged += (s, e) => FillFields();
			Controls.Add(lvPresets);

			int fieldWidth = ClientSize.Width - Gap - FieldX;
			AddField("Category:", cmbCategory, "cmbCategory", FieldX, 256, 220);
			AddField("Extension:", cmbExtension, "cmbExtension", 440, 256, 100);
			AddField("Name:", txtName, "txtName", FieldX, 286, fieldWidth);
			AddField("Description:", txtDescription, "txtDescription", FieldX, 316, fieldWidth);
			AddField("Arguments:", txtArguments, "txtArguments", FieldX, 346, fieldWidth);
			cmbCategory.DropDownStyle = ComboBoxStyle.DropDown;
			cmbExtension.DropDownStyle = ComboBoxStyle.DropDown;

			lblHint.Name = "lblHint";
			lblHint.Bounds = new Rectangle(FieldX, 372, fieldWidth, 32);
			lblHint.ForeColor = SystemColors.GrayText;
			lblError.Name = "lblError";
			lblError.Bounds = new Rectangle(FieldX, 406, fieldWidth, 18);
			lblError.ForeColor = Color.Firebrick;
			Controls.Add(lblHint);
			Controls.Add(lblError);

			int buttonY = ClientSize.Height - Gap - 28;
			AddButton("btnAdd", "Add", Gap, buttonY).Click += (s, e) => AddPreset();
			AddButton("btnChange", "Change", Gap + 96, buttonY).Click += (s, e) => ChangePreset();
			AddButton("btnDelete", "Delete", Gap + 192, buttonY).Click += (s, e) => DeletePreset();
			AddButton("btnOK", "OK", ClientSize.Width - Gap - 186, buttonY).DialogResult = DialogResult.OK;
			Button cancel = AddButton("btnCancel", "Cancel", ClientSize.Width - Gap - 90, buttonY);
			cancel.DialogResult = DialogResult.Cancel;
			CancelButton = cancel;
		}

		public object VideoFormatsPN { get { return "PresetEditor.VideoFormats"; } }
		public object VideoCodecsPN { get { return "PresetEditor.VideoCodecs"; } }
		public object VideoExtensionsPN { get { return "PresetEditor.VideoExtensions"; } }
		public object AppExtenderPN { get { return "PresetEditor.AppExtender"; } }
		public object Presets { get; set; }

		public bool ShowModal(IWin32Window owner, PropsProvider props, Preset selected, out Preset preset)
		{
			PresetCollection collection = (PresetCollection)Presets;
			presets.Clear();
			presets.AddRange(collection.Presets.Select(Copy));
			lastAdded = null;
			lblError.Text = "";

			cmbExtension.Items.Clear();
			cmbExtension.Items.AddRange(GetList(props, VideoExtensionsPN).ToArray());
			lblHint.Text = "Codecs (-c:v, -c:a): " + string.Join(", ", GetList(props, VideoCodecsPN))
				+ "\nFormats (-f): " + string.Join(", ", GetList(props, VideoFormatsPN));

			int index = collection.Presets.IndexOf(selected);
			if (index < 0 && selected != null)
				index = collection.Presets.FindIndex(p => p.Category == selected.Category && p.Name == selected.Name);
			FillList(index >= 0 ? presets[index] : null);

			preset = null;
			if (ShowDialog(owner) != DialogResult.OK)
				return false;
			collection.Presets = new List<Preset>(presets);
			preset = SelectedPreset ?? lastAdded;
			return true;
		}

		/// <summary>The preset of the selected row, or null.</summary>
		private Preset SelectedPreset
		{
			get { return lvPresets.SelectedItems.Count == 0 ? null : (Preset)lvPresets.SelectedItems[0].Tag; }
		}

		private void AddField(string caption, Control control, string name, int x, int y, int width)
		{
			Controls.Add(new Label { Text = caption, AutoSize = true, Location = new Point(x - FieldX + Gap, y + 3) });
			control.Name = name;
			control.Bounds = new Rectangle(x, y, width, control.Height);
			Controls.Add(control);
		}

		private Button AddButton(string name, string text, int x, int y)
		{
			Button button = new Button { Name = name, Text = text, Bounds = new Rectangle(x, y, 90, 28) };
			Controls.Add(button);
			return button;
		}

		private static IList<string> GetList(PropsProvider props, object name)
		{
			return (props == null ? null : props.Get<IList<string>>((string)name, null)) ?? new string[0];
		}

		private static Preset Copy(Preset p)
		{
			return new Preset { Category = p.Category, Name = p.Name, Description = p.Description, Extension = p.Extension, Arguments = p.Arguments };
		}

		/// <summary>Shows the presets and their categories again and selects the given preset.</summary>
		private void FillList(Preset select)
		{
			lvPresets.BeginUpdate();
			lvPresets.Items.Clear();
			foreach (Preset p in presets)
			{
				ListViewItem item = new ListViewItem(new[] { p.Category, p.Name, p.Description, p.Extension, p.Arguments }) { Tag = p };
				lvPresets.Items.Add(item);
			}
			lvPresets.EndUpdate();

			string category = cmbCategory.Text;
			cmbCategory.Items.Clear();
			cmbCategory.Items.AddRange(presets.Select(p => p.Category).Distinct().ToArray());
			cmbCategory.Text = category;

			int index = presets.IndexOf(select);
			if (index >= 0)
			{
				lvPresets.Items[index].Selected = true;
				lvPresets.Items[index].EnsureVisible();
			}
		}

		/// <summary>Puts the selected preset into the edit fields.</summary>
		private void FillFields()
		{
			Preset p = SelectedPreset;
			if (p == null)
				return;
			cmbCategory.Text = p.Category;
			txtName.Text = p.Name;
			txtDescription.Text = p.Description;
			cmbExtension.Text = p.Extension;
			txtArguments.Text = p.Arguments;
			lblError.Text = "";
		}

		/// <summary>Writes the edit fields into the preset; false, with a message, when a required one is empty.</summary>
		private bool ReadFields(Preset p)
		{
			string category = cmbCategory.Text.Trim(), name = txtName.Text.Trim(), extension = cmbExtension.Text.Trim();
			if (category.Length == 0 || name.Length == 0 || extension.Trim('.').Length == 0)
			{
				lblError.Text = "Category, name and extension must not be empty.";
				return false;
			}
			p.Category = category;
			p.Name = name;
			p.Description = txtDescription.Text.Trim();
			p.Extension = extension.StartsWith(".") ? extension : "." + extension;
			p.Arguments = txtArguments.Text.Trim();
			lblError.Text = "";
			return true;
		}

		private void AddPreset()
		{
			Preset p = new Preset();
			if (!ReadFields(p))
				return;
			presets.Add(p);
			lastAdded = p;
			FillList(p);
		}

		private void ChangePreset()
		{
			Preset p = SelectedPreset;
			if (p == null)
				lblError.Text = "Select the preset to change.";
			else if (ReadFields(p))
				FillList(p);
		}

		private void DeletePreset()
		{
			Preset p = SelectedPreset;
			if (p == null)
			{
				lblError.Text = "Select the preset to delete.";
				return;
			}
			if (presets.Count == 1)
			{
				lblError.Text = "The last preset cannot be deleted.";
				return;
			}
			int index = presets.IndexOf(p);
			presets.RemoveAt(index);
			if (lastAdded == p)
				lastAdded = null;
			FillList(presets[Math.Min(index, presets.Count - 1)]);
		}
	}
}
