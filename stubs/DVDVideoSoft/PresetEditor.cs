// A small replacement of the maker's DVDVideoSoft.PresetEditor library: what the program asks of a
// preset editor. The working editor is PresetEditor.Forms.PresetEditorForm.
using System.Windows.Forms;
using DVDVideoSoft.Utils;

namespace DVDVideoSoft.PresetEditor
{
	public interface IPresetEditor
	{
		/// <summary>The names under which the editor finds, in the props it is given, the supported
		/// video formats, codecs, extensions and the add-on.</summary>
		object VideoFormatsPN { get; }
		object VideoCodecsPN { get; }
		object VideoExtensionsPN { get; }
		object AppExtenderPN { get; }

		/// <summary>The PresetCollection being edited.</summary>
		object Presets { get; set; }

		/// <summary>Shows the editor; true on OK, with the chosen preset, else false and nothing changed.</summary>
		bool ShowModal(IWin32Window owner, PropsProvider props, Preset selected, out Preset preset);
	}
}
