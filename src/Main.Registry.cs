/*
 * Sets, once per process, the names under which Main stores its iTunes playlist flag, last output
 * folder and last preset and category choices.
 */
using System.Resources;
using System.Windows.Forms;

using DVDVideoSoft.AppFx;
using DVDVideoSoft.AppFxWnd;
using DVDVideoSoft.AppFxApi;
using DVDVideoSoft.PresetEditor;
using DVDVideoSoft.DialogForms;
using DVDVideoSoft.Resources;
using DVDVideoSoft.VideoUtils;

using AppFx = DVDVideoSoft.AppFx;

namespace FreeVideoToApp
{
    public sealed partial class Main : AppFx.DvsMain
    {
        #region --- Registry ---

        static Main ()
        {
            // Only this name is prefixed with AppFx.Controller.UI_EN; the other three are used
            // bare.
            iTunesPlaylistEnabled_PN = AppFx.Controller.UI_EN + "iTunesPlaylistEnabled";
            LastOutputFolder_PN = "LastOutputFolder";
            LastPresetIndex_PN = "LastPresetIndex";
            LastCategoryIndex_PN = "LastCategoryIndex";
        }

        #endregion
    }
}
