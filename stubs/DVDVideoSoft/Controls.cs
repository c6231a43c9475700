// A small replacement of the maker's DVDVideoSoft.Controls library: the file list, the two-line
// preset combo and their items.
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DVDVideoSoft.Utils;

namespace DVDVideoSoft.Controls
{
	public class SkinListView : ListView
	{
		private Bitmap background;
		private bool drawBackgroundImage = true;
		private bool frozen;

		public SkinListView()
		{
			View = View.Details;
			FullRowSelect = true;
		}

		/// <summary>The rows as they are shown.</summary>
		public ListViewItemCollection ViewItems { get { return Items; } }

		public bool DrawBackgroundImage
		{
			get { return drawBackgroundImage; }
			set { drawBackgroundImage = value; BackgroundImage = value ? background : null; }
		}

		public void SetBackground(Bitmap image)
		{
			background = image;
			DrawBackgroundImage = drawBackgroundImage;
		}

		/// <summary>Stops (false) or restarts (true) redrawing while many rows change.</summary>
		public void SetRedraw(bool redraw)
		{
			if (redraw == frozen)
			{
				if (redraw) EndUpdate(); else BeginUpdate();
				frozen = !redraw;
			}
		}

		public void HideToolTips()
		{
			if (ShowItemToolTips)
			{
				ShowItemToolTips = false;
				ShowItemToolTips = true;
			}
		}

		public void Refresh(bool redrawBackground)
		{
			if (redrawBackground)
				SetBackground(background);
			Refresh();
		}
	}

	public class CustomListItemRow
	{
		public CustomListItemRow(string text) { Text = text; }
		public string Text { get; private set; }
		public override string ToString() { return Text; }
	}

	/// <summary>A combo item: the object it stands for and the rows of text that show it.</summary>
	public class CustomListItem<T>
	{
		public CustomListItem(object obj, IList<T> rows) { Object = obj; Rows = rows; }
		public object Object { get; private set; }
		public IList<T> Rows { get; private set; }
		public override string ToString() { return Rows.Count > 0 ? Rows[0].ToString() : ""; }
	}

	public class ComboBoxItem<T>
	{
		public ComboBoxItem(string text, T value) { Text = text; Value = value; }
		public string Text { get; private set; }
		public T Value { get; private set; }
		public override string ToString() { return Text; }
	}

	public static class GuiLib
	{
		/// <summary>One item a preset: its name, then its description.</summary>
		public static IList<CustomListItem<CustomListItemRow>> CreateCustomItemsList(IList<Preset> presets)
		{
			List<CustomListItem<CustomListItemRow>> items = new List<CustomListItem<CustomListItemRow>>();
			foreach (Preset preset in presets)
				items.Add(new CustomListItem<CustomListItemRow>(preset, new[] { new CustomListItemRow(preset.Name), new CustomListItemRow(preset.Description ?? "") }));
			return items;
		}
	}

	/// <summary>A drop-down list whose items show two rows: the name and, below it, a description.</summary>
	public class DoubleCombo : ComboBox
	{
		public DoubleCombo()
		{
			DropDownStyle = ComboBoxStyle.DropDownList;
			DrawMode = DrawMode.OwnerDrawFixed;
			ItemHeight = 2 * Font.Height;
		}

		public int PreciseHeight
		{
			get { return ItemHeight; }
			set { ItemHeight = value / 2 * 2; }
		}

		public void SetItems(IList<CustomListItem<CustomListItemRow>> items)
		{
			BeginUpdate();
			Items.Clear();
			foreach (CustomListItem<CustomListItemRow> item in items)
				Items.Add(item);
			EndUpdate();
		}

		public object GetObjectAt(int index) { return index >= 0 && index < Items.Count ? Items[index] : null; }

		/// <summary>The position of the item that stands for the object; -1 when none does.</summary>
		public int IndexOf(object obj)
		{
			for (int i = 0; i < Items.Count; i++)
				if (ReferenceEquals((Items[i] as CustomListItem<CustomListItemRow>).Object, obj))
					return i;
			return -1;
		}

		public void AdjustTheme()
		{
			BackColor = SystemColors.Window;
			Invalidate();
		}

		public void OnSystemThemeChanged(bool visualStylesEnabled) { AdjustTheme(); }

		protected override void OnDrawItem(DrawItemEventArgs e)
		{
			e.DrawBackground();
			CustomListItem<CustomListItemRow> item = e.Index >= 0 ? Items[e.Index] as CustomListItem<CustomListItemRow> : null;
			// The closed combo shows the first row only; the drop-down list shows every row.
			int rows = item == null ? 0 : (e.State & DrawItemState.ComboBoxEdit) != 0 ? 1 : item.Rows.Count;
			for (int row = 0; row < rows; row++)
					TextRenderer.DrawText(e.Graphics, item.Rows[row].Text, e.Font, new Point(e.Bounds.X + 2, e.Bounds.Y + row * e.Font.Height), row == 0 ? e.ForeColor : SystemColors.GrayText);
			e.DrawFocusRectangle();
		}
	}
}
