// A small replacement of the maker's DVDVideoSoft.AppFx library: the base window of the program
// (DvsMain) with its start-up, settings, registry, folders, log, cultures and themes.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DVDVideoSoft.AppFx.Serialization;
using DVDVideoSoft.AppFxApi;
using DVDVideoSoft.AppFxApi.Defs;
using DVDVideoSoft.AppFxWnd;
using DVDVideoSoft.DialogForms;
using DVDVideoSoft.Utils;

namespace DVDVideoSoft.AppFx
{
	public class Controller
	{
		/// <summary>The prefix of the settings that shape the user interface.</summary>
		public const string UI_EN = "UI.";

		public Controller(PropMan propMan) { PropMan = propMan; }
		public PropMan PropMan { get; private set; }
	}

	/// <summary>Writes the program's log file.</summary>
	public class Log
	{
		private static readonly object sync = new object();

		public Log(string logFile) { LogFile = logFile; }

		public static string LogFile { get; private set; }

		public bool IsTraceEnabled { get { return true; } }
		public bool IsDebugEnabled { get { return true; } }
		public bool IsInfoEnabled { get { return true; } }
		public bool IsErrorEnabled { get { return true; } }

		public void Trace(string message) { Write("TRACE", message); }
		public void Debug(string message) { Write("DEBUG", message); }
		public void Info(string message) { Write("INFO", message); }
		public void Error(string message) { Write("ERROR", message); }

		private void Write(string level, string message)
		{
			lock (sync)
				File.AppendAllText(LogFile, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff ") + level + " " + message + Environment.NewLine);
		}
	}

	public class InitException : Exception
	{
		public InitException(string message) : base(message) { }
	}

	public class ModuleMissingException : Exception
	{
		public ModuleMissingException(string message) : base(message) { }
	}

	public static class Strings
	{
		public const string ButtonTextPlay = "Play";
		public const string ButtonTextStop = "Stop";
	}

	public static class Functions
	{
		public enum FinishSound { Success, Stopped }

		/// <summary>Plain stand-in of the finish sound (no sound device here): the last sound asked for.</summary>
		public static FinishSound? LastFinishSound { get; private set; }

		/// <summary>Plain stand-in of the computer shutdown: how many shutdowns were asked for. It never shuts the machine down.</summary>
		public static int ShutdownRequests { get; private set; }

		public static void PlayFinishSound(FinishSound sound) { LastFinishSound = sound; }

		public static void Shutdown(bool reboot, bool force) { ShutdownRequests++; }

		/// <summary>The path of the program with that assembly name in this program's folder.</summary>
		public static string GetAppPath(string asmName)
		{
			return string.IsNullOrEmpty(asmName) ? "" : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, asmName + ".exe");
		}
	}

	/// <summary>Checks what the program needs from the machine: ffmpeg and ffprobe on the PATH.</summary>
	public class AppFxCore
	{
		public bool CheckPrerequisites()
		{
			string[] path = (Environment.GetEnvironmentVariable("PATH") ?? "").Split(Path.PathSeparator);
			return new[] { "ffmpeg", "ffprobe" }.All(tool => path.Any(dir => File.Exists(Path.Combine(dir, tool))));
		}
	}

	/// <summary>Keeps the first sizes and places of a form's controls so that they can be adjusted to themes.</summary>
	public abstract class LayoutAdjusterBase
	{
		protected Form form;
		protected readonly Dictionary<string, int> initialDimensions = new Dictionary<string, int>();
		protected readonly Dictionary<string, Point> initialLocations = new Dictionary<string, Point>();

		public bool Initialized { get; private set; }
		public bool HideCategories { get; set; }
		public bool IsBorderless { get; set; }

		public virtual void Init(Form form)
		{
			this.form = form;
			Initialized = true;
		}

		protected abstract void AdjustOnThemeChange(bool support);
		protected abstract void AdjustOnDpiChange();
		public abstract void Adjust(bool support, bool themeChanged);

		public void Invalidate() { form.Invalidate(true); }
	}

	/// <summary>The main window of a program: start-up, settings, folders, registry, log, cultures and themes.</summary>
	public abstract class DvsMain : LocalizableForm
	{
		public static readonly string App_Title_PN = "App.Title";
		public static readonly string App_TagsEditingEnabled_EN = Controller.UI_EN + "TagsEditingEnabled";
		public static readonly string PresetEditor_PN = "App.PresetEditor";
		public static readonly string DefaultThemeId = "Standard";
		public static readonly string CurrentTheme_RN = PN.CurrentTheme.ToString();

		protected const string PRGSTR_CompleteWithErrors = "Conversion completed with errors.";

		protected Controller controller;
		protected PropMan propman;
		protected RegistryHelper registry;
		protected string appRegKey;
		protected string appPersonalProfileDir;
		protected string appRoamingDir;
		protected string appAsmName;
		protected string versionStr;
		protected string currentTheme;
		protected internal LocalizationManager locMgr;
		protected ThemeLoader themeLoader;
		protected List<string> availableThemes;
		protected AppFxCore appFx = new AppFxCore();
		protected bool showOfferScreen;
		protected bool visualStylesEnabled = Application.RenderWithVisualStyles;
		protected float dpiX = 96f;
		protected event Action<bool> systemThemeChangedEvent;

		private QueueForm queueForm;
		private OutputFileDialog saveFileDialog;

		protected DvsMain()
		{
			string name = GetType().Assembly.GetName().Name;
			appRoamingDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), name);
			Directory.CreateDirectory(appRoamingDir);
			Log = new Log(Path.Combine(appRoamingDir, name + ".log"));
		}

		protected Log Log { get; private set; }

		/// <summary>The play button's image (blank placeholder art).</summary>
		protected Image PlayIcon { get { return new Bitmap(16, 16); } }

		public virtual void Init(bool configurationRequired)
		{
			string appPath = Path.GetDirectoryName(GetType().Assembly.Location) + Path.DirectorySeparatorChar;
			propman = new PropMan(appPath + "Settings.ini");
			propman[PN.AppPath.ToString()] = appPath;
			controller = new Controller(propman);
			appAsmName = propman["App.CompanionAssembly"];
			string name = GetType().Assembly.GetName().Name;
			appRegKey = @"Software\" + name;
			registry = new RegistryHelper(appRegKey);
			appPersonalProfileDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), name);
			Directory.CreateDirectory(appPersonalProfileDir);
			versionStr = GetType().Assembly.GetName().Version.ToString(3);
			StringProcessor.RegKey = appRegKey;
			Programs.CompanyRootUrl = propman["App.WebRoot"] ?? Programs.CompanyRootUrl;
			locMgr = new LocalizationManager(registry, appPath, name);
			locMgr.Add(this);
			themeLoader = new ThemeLoader(appPath + "Themes");
			availableThemes = themeLoader.AvailableThemes;
			using (Graphics graphics = CreateGraphics())
				dpiX = graphics.DpiX;
			Log.Info("Starting " + name + " " + versionStr);
			CheckForPrerequisites();
			if (!LoadPresets())
				throw new InitException(GetInitErrorMessage());
		}

		protected abstract bool LoadPresets();

		protected virtual bool CheckForPrerequisites() { return appFx.CheckPrerequisites(); }

		protected virtual void OnExtenderLoaded() { Log.Info("Extender loaded"); }

		protected virtual void OnFormClosing(object sender, FormClosingEventArgs e) { Log.Info("Closing"); }

		protected string GetProfileXmlFileName() { return GetType().Assembly.GetName().Name + ".Presets.xml"; }

		protected string GetInitErrorMessage() { return "The presets could not be loaded. Log: " + Log.LogFile; }

		protected string GetInputFileFilter() { return propman["App.InputFileFilter"]; }

		protected string GetAppTitleWithVersion() { return propman[App_Title_PN] + " " + versionStr; }

		protected void SetCaptionBase(string caption, bool updateNow)
		{
			Text = caption;
			if (updateNow)
				Update();
		}

		protected IWin32Window GetOwnerWindow() { return this; }

		protected DialogResult DisplayMessage(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
		{
			return MessageBox.Show(this, text, caption, buttons, icon);
		}

		protected QueueForm GetQueueForm()
		{
			if (queueForm == null)
			{
				queueForm = new QueueForm();
				locMgr.Add(queueForm);
			}
			return queueForm;
		}

		protected OutputFileDialog GetSaveFileDialog() { return saveFileDialog ?? (saveFileDialog = new OutputFileDialog()); }

		/// <summary>All controls of the window, the innermost first.</summary>
		protected IEnumerable<Control> GetReverseRecursiveControlList()
		{
			List<Control> controls = new List<Control>();
			Stack<Control> pending = new Stack<Control>(Controls.Cast<Control>());
			while (pending.Count > 0)
			{
				Control control = pending.Pop();
				controls.Add(control);
				foreach (Control child in control.Controls)
					pending.Push(child);
			}
			controls.Reverse();
			return controls;
		}

		public virtual void SetTheme(bool createBackgrounds)
		{
			string backColor = themeLoader.GetProperty("BackColor");
			BackColor = string.IsNullOrEmpty(backColor) ? SystemColors.Control : ColorTranslator.FromHtml(backColor);
		}

		public override void OnSystemThemeChanged(bool visualStylesEnabled)
		{
			this.visualStylesEnabled = visualStylesEnabled;
			if (systemThemeChangedEvent != null)
				systemThemeChangedEvent(visualStylesEnabled);
			base.OnSystemThemeChanged(visualStylesEnabled);
		}

		/// <summary>
		/// Plain stand-in of the update server: the newest version is read from the file that the
		/// setting App.UpdateInfo names on this machine (relative to the program folder). Returns
		/// whether a newer version exists, null when it cannot be told; unless silent, the answer is shown.
		/// </summary>
		public bool? CheckForUpdates(bool silent)
		{
			bool? newer = null;
			string message;
			try
			{
				Version latest = new Version(File.ReadAllText(Path.Combine(propman[PN.AppPath.ToString()], propman["App.UpdateInfo"])).Trim());
				newer = latest > GetType().Assembly.GetName().Version;
				message = newer.Value ? "A new version " + latest + " is available." : "You have the newest version.";
			}
			catch (Exception ex)
			{
				message = "Cannot check for updates: " + ex.Message;
			}
			Log.Info(message);
			if (!silent)
				DisplayMessage(message, GetAppTitleWithVersion(), MessageBoxButtons.OK, MessageBoxIcon.Information);
			return newer;
		}

		protected void Restart(bool saveState)
		{
			if (saveState)
				OnFormClosing(this, new FormClosingEventArgs(CloseReason.ApplicationExitCall, false));
			Application.Restart();
		}
	}
}
