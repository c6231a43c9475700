using System.Resources;

namespace FreeVideoToApp
{
	/// <summary>The program's messages and the names of the categories, in each culture it has.</summary>
	internal static class FrameworkLocalization
	{
		internal static readonly ResourceManager ResourceManager = new ResourceManager("FreeVideoToApp.FrameworkLocalization", typeof(FrameworkLocalization).Assembly);
	}
}
