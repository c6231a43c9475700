// A small replacement of the maker's DVDVideoSoft.AppFxApi.Interfaces library.
namespace DVDVideoSoft.AppFxApi.Interfaces
{
	/// <summary>Raised by the options dialog with the culture or theme that the user picked.</summary>
	public delegate void ValueChangedHandler(string value);
}
