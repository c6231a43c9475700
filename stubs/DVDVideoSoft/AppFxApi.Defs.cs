// A small replacement of the maker's DVDVideoSoft.AppFxApi.Defs names: the actions an add-on is
// asked to do and the property names that the program and the framework share.
namespace DVDVideoSoft.AppFxApi.Defs
{
	public enum ACT
	{
		ModifyForm, ModifyOptionsForm, SetProgressForm, SaveState, AddItem, ItemsChanged, CheckButtonsState,
		OnMainAction, OnCreateConversionItems, OnItemComplete, OnAllItemsComplete, PostConvert,
		OnProcessingCancelled, OnCultureChanged, OnAppThemeChanged, BeforeConfigurationChanged, ConfigurationChanged
	}

	public enum PN { AppPath, CurrentTheme, AvailableThemes, CurrentCulture, VersionStr, RelocatedControls }
}
