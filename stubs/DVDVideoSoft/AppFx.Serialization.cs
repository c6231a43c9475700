// A small replacement of the maker's DVDVideoSoft.AppFx.Serialization library: the program's
// settings, read from the plain "name=value" settings file shipped beside the program.
using System;
using System.Collections.Generic;
using System.IO;

namespace DVDVideoSoft.AppFx.Serialization
{
	public class PropMan
	{
		private readonly Dictionary<string, string> values = new Dictionary<string, string>();

		public PropMan(string settingsFile)
		{
			foreach (string line in File.ReadAllLines(settingsFile))
			{
				int eq = line.IndexOf('=');
				if (eq > 0 && !line.TrimStart().StartsWith("#"))
					values[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim();
			}
		}

		/// <summary>The setting's value; null when the file does not name it.</summary>
		public string this[string name]
		{
			get { string value; return values.TryGetValue(name, out value) ? value : null; }
			set { values[name] = value; }
		}

		/// <summary>A new object of the type that the setting names; null when none is named or it cannot be made.</summary>
		public object GetCodeObject(string name)
		{
			Type type = string.IsNullOrEmpty(this[name]) ? null : Type.GetType(this[name], false);
			return type == null ? null : Activator.CreateInstance(type);
		}
	}
}
