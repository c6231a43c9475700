// A small replacement of the maker's DVDVideoSoft.AppFxWnd library: the cultures and the themes
// of the program's windows.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using DVDVideoSoft.AppFxApi;
using DVDVideoSoft.Utils;

namespace DVDVideoSoft.AppFxWnd
{
	/// <summary>Switches every registered window to a culture and keeps the choice in the registry.</summary>
	public class LocalizationManager
	{
		public const string CurrentCulture_RN = "CurrentCulture";
		private readonly List<ILocalizable> windows = new List<ILocalizable>();
		private readonly RegistryHelper registry;

		/// <param name="appPath">The program folder: each sub-folder holding the program's satellite resources is a culture.</param>
		public LocalizationManager(RegistryHelper registry, string appPath, string asmName)
		{
			this.registry = registry;
			Cultures = new[] { "en" }.Concat(Directory.GetDirectories(appPath)
				.Where(dir => File.Exists(Path.Combine(dir, asmName + ".resources.dll")))
				.Select(dir => Path.GetFileName(dir))).ToList();
			CurrentCulture = registry.GetValue(CurrentCulture_RN, "en");
		}

		public IList<string> Cultures { get; private set; }
		public string CurrentCulture { get; private set; }

		public void Add(ILocalizable window)
		{
			if (!windows.Contains(window))
				windows.Add(window);
		}

		/// <summary>Applies the culture, or the current one when null, to every registered window.</summary>
		public void ApplyCultureForAll(string culture)
		{
			CurrentCulture = culture ?? CurrentCulture;
			Thread.CurrentThread.CurrentUICulture = new CultureInfo(CurrentCulture);
			foreach (ILocalizable window in windows.ToArray())
			{
				window.BeforeSetCulture();
				window.SetCulture(CurrentCulture);
				window.AfterSetCulture();
			}
		}

		public void WriteCurrentCulture() { registry.SetValueSafe(CurrentCulture_RN, CurrentCulture); }
	}

	/// <summary>Reads a theme file ("name=value" lines) from the themes folder.</summary>
	public class ThemeLoader
	{
		private readonly string folder;
		private Dictionary<string, string> properties;

		public ThemeLoader(string folder) { this.folder = folder; }

		public List<string> AvailableThemes
		{
			get { return Directory.Exists(folder) ? Directory.GetFiles(folder, "*.theme").Select(f => Path.GetFileNameWithoutExtension(f)).OrderBy(n => n).ToList() : new List<string>(); }
		}

		public string Name { get; private set; }
		public bool Loaded { get { return properties != null; } }
		public bool IsBorderless { get { return FormattingFunctions.IsTrueValue(GetProperty("Borderless")); } }

		public bool Load(string name)
		{
			string file = Path.Combine(folder, name + ".theme");
			if (!File.Exists(file))
				return false;
			properties = File.ReadAllLines(file).Where(l => l.Contains("=")).ToDictionary(l => l.Substring(0, l.IndexOf('=')).Trim(), l => l.Substring(l.IndexOf('=') + 1).Trim());
			Name = name;
			return true;
		}

		public string GetProperty(string name)
		{
			string value = null;
			if (properties != null)
				properties.TryGetValue(name, out value);
			return value;
		}
	}
}
