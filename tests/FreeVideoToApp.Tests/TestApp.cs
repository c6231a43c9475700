using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DVDVideoSoft.AppFxApi;
using DVDVideoSoft.DialogForms;
using Microsoft.Win32;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace FreeVideoToApp.Tests
{
	/// <summary>Starts the real main window in a temporary HOME, makes test media with ffmpeg, drives modal dialogs.</summary>
	static class TestApp
	{
		/// <summary>The test run's HOME (test.runsettings gives it to the test host); emptied at the start of a run.</summary>
		public static readonly string Home = Environment.GetEnvironmentVariable("HOME");
		public static readonly string Media = Path.Combine(Home, "media");
		/// <summary>What the program handed to xdg-open, one line a call.</summary>
		public static readonly string Opened = Path.Combine(Home, "opened.txt");
		public const string RegKey = @"Software\FreeVideoToApp";
		static readonly List<Timer> timers = new List<Timer>();
		const BindingFlags Any = BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public;

		static TestApp()
		{
			Assert.EndsWith("FreeVideoToApp.Tests.home", Home);
			if (Directory.Exists(Home))
				Directory.Delete(Home, true);
			Directory.CreateDirectory(Media);
			string bin = Path.Combine(Home, "bin");
			Directory.CreateDirectory(bin);
			File.WriteAllText(Path.Combine(bin, "xdg-open"), "#!/bin/sh\necho \"$@\" >> '" + Opened + "'\n");
			Run("chmod", "+x " + Path.Combine(bin, "xdg-open"));
			Environment.SetEnvironmentVariable("PATH", bin + ":" + Environment.GetEnvironmentVariable("PATH"));
		}

		public static string Run(string file, string args)
		{
			ProcessStartInfo info = new ProcessStartInfo(file, args) { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true };
			using (Process p = Process.Start(info))
			{
				string output = p.StandardOutput.ReadToEnd();
				p.StandardError.ReadToEnd();
				p.WaitForExit();
				return output;
			}
		}

		/// <summary>A small test clip made by ffmpeg (video and sound).</summary>
		public static string Clip(string name, int seconds = 1)
		{
			string path = Path.Combine(Media, name);
			if (!File.Exists(path))
				Run("ffmpeg", string.Format("-v error {2}-f lavfi -i sine=duration={0} -shortest -y \"{1}\"", seconds, path,
					path.EndsWith(".mp3") ? "" : "-f lavfi -i testsrc=duration=" + seconds + ":size=160x120:rate=10 "));
			return path;
		}

		/// <summary>ffprobe's value of one entry, e.g. "format=duration" or "stream=codec_name".</summary>
		public static string Probe(string path, string entry)
		{
			return Run("ffprobe", "-v error -show_entries " + entry + " -of default=nw=1:nk=1 \"" + path + "\"").Trim();
		}

		/// <summary>A fresh program state: no registry key, no user presets.</summary>
		public static void Reset()
		{
			Registry.CurrentUser.DeleteSubKeyTree(RegKey, false);
			string roaming = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "FreeVideoToApp");
			if (Directory.Exists(roaming))
				Directory.Delete(roaming, true);
		}

		/// <summary>Starts the main window as Program does (the test host's command line is not taken for files).</summary>
		public static Main Start(bool reset = true)
		{
			foreach (Timer pending in timers)
				pending.Stop();
			timers.Clear();
			if (reset)
				Reset();
			Main main = new Main();
			main.Init(false);
			Set(main, "isFirstShow", false);
			main.Show();
			Application.DoEvents();
			return main;
		}

		public static Main Restart(Main main)
		{
			main.Close();
			main.Dispose();
			return Start(false);
		}

		public static object Call(object target, string method, params object[] args)
		{
			MethodInfo m = target.GetType().GetMethods(Any).First(x => x.Name == method && x.GetParameters().Length == args.Length);
			try { return m.Invoke(target, args); }
			catch (TargetInvocationException ex) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(ex.InnerException).Throw(); throw; }
		}

		public static T Get<T>(object target, string name)
		{
			for (Type t = target.GetType(); t != null; t = t.BaseType)
			{
				FieldInfo f = t.GetField(name, Any);
				if (f != null) return (T)f.GetValue(target);
				PropertyInfo p = t.GetProperty(name, Any);
				if (p != null) return (T)p.GetValue(target);
			}
			throw new MissingMemberException(name);
		}

		public static void Set(object target, string name, object value)
		{
			for (Type t = target.GetType(); t != null; t = t.BaseType)
			{
				FieldInfo f = t.GetField(name, Any);
				if (f != null) { f.SetValue(target, value); return; }
			}
			throw new MissingMemberException(name);
		}

		public static T Find<T>(Control parent, string name) where T : Control
		{
			return (T)parent.Controls.Find(name, true).Single();
		}

		/// <summary>
		/// Runs step on each tick while a visible window of type T is open (a modal dialog that
		/// blocks the caller), until step returns true. After a minute every open dialog is closed
		/// so that a test fails instead of hanging.
		/// </summary>
		public static void OnModal<T>(Func<T, bool> step, string typeName = null) where T : Form
		{
			Timer timer = new Timer { Interval = 100 };
			timers.Add(timer);
			DateTime end = DateTime.Now.AddMinutes(1);
			timer.Tick += delegate
			{
				T form = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible && (typeName == null || f.GetType().Name == typeName));
				if (form != null && step(form))
					timer.Stop();
				else if (DateTime.Now > end)
				{
					timer.Stop();
					foreach (Form open in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList())
						open.Hide();
				}
			};
			timer.Start();
		}

		/// <summary>Runs the handler, which shows the progress window modally, and returns the window's
		/// lines once the run is complete (the window is closed then).</summary>
		public static List<string> Convert(Main main, string handler)
		{
			List<string> lines = new List<string>();
			OnModal<FormProgress>(form =>
			{
				if (form.DisplayMode != ProgressDisplayMode.Completed)
					return false;
				lines.AddRange(Find<ListBox>(form, "lstProcess").Items.Cast<ProcessingString>().Select(l => l.Text ?? l.Kind.ToString()));
				form.HideAndClear();
				return true;
			});
			Call(main, handler, null, EventArgs.Empty);
			return lines;
		}

		/// <summary>Answers the next file dialog of the given dialog object with these files.</summary>
		public static void AnswerFileDialog(FileDialog dialog, params string[] files)
		{
			OnModal<Form>(form =>
			{
				Get<ComboBox>(dialog, "fileNameComboBox").Text = string.Join(" ", files.Select(f => "\"" + f + "\""));
				Get<Button>(dialog, "openSaveButton").PerformClick();
				return true;
			}, "DialogForm");
		}

		/// <summary>Closes the next message box and returns its text through the list.</summary>
		public static List<string> AnswerMessageBox()
		{
			List<string> texts = new List<string>();
			OnModal<Form>(form =>
			{
				texts.Add(Get<string>(form, "msgbox_text"));
				form.DialogResult = DialogResult.OK;
				return true;
			}, "MessageBoxForm");
			return texts;
		}
	}
}
