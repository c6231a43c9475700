using System.Drawing;

namespace FreeVideoToApp.Properties
{
	internal static class Resources
	{
		/// <summary>The window icon (blank placeholder art).</summary>
		internal static Icon FormIcon
		{
			get { return new Icon(typeof(Resources).Assembly.GetManifestResourceStream("FreeVideoToApp.Images.FormIcon.ico")); }
		}
	}
}
