// A small replacement of the maker's DVDVideoSoft.PresetEditor.Forms library: the preset editor dialog.
using System;
using System.Windows.Forms;
using DVDVideoSoft.AppFxApi;
using DVDVideoSoft.Utils;

namespace DVDVideoSoft.PresetEditor.Forms
{
	public class PresetEditorForm : LocalizableForm, IPresetEditor
	{
		public object VideoFormatsPN { get { return "PresetEditor.VideoFormats"; } }
		public object VideoCodecsPN { get { return "PresetEditor.VideoCodecs"; } }
		public object VideoExtensionsPN { get { return "PresetEditor.VideoExtensions"; } }
		public object AppExtenderPN { get { return "PresetEditor.AppExtender"; } }
		public object Presets { get; set; }
		public bool ShowModal(IWin32Window owner, PropsProvider props, Preset selected, out Preset preset) { throw new NotImplementedException(); }
	}
}
