using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Serialization;
using Xunit;

// Globals is process-wide and Mono's Windows Forms is not made for parallel use.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PocketPodcasts.Tests
{
	/// <summary>
	/// A fresh download folder, named by an AppSettings.xml beside the program as a user's would be,
	/// and loaded as the program starts.
	/// </summary>
	internal sealed class TempSettings : IDisposable
	{
		public readonly string Dir = Path.Combine(Path.GetTempPath(), "pp-" + Guid.NewGuid().ToString("N"));
		private readonly string settingsFile = Path.Combine(
			Path.GetDirectoryName(typeof(AppSettings).Assembly.Location), "AppSettings.xml");

		public TempSettings()
		{
			AppSettings settings = new AppSettings();
			settings.DownloadedPodcastDir = Dir;
			settings.DownloadedPodcastListXmlLoc = ListPath;
			using (TextWriter w = new StreamWriter(settingsFile))
				new XmlSerializer(typeof(AppSettings)).Serialize(w, settings);
			Globals.Load();
		}

		public string ListPath { get { return Path.Combine(Dir, "DownloadedPodcasts.xml"); } }

		/// <summary>
		/// The downloaded list written as given, then loaded as the program starts.
		/// </summary>
		public void Save(params PodcastInfo[] downloaded)
		{
			PodcastList list = new PodcastList();
			list.PodcastInfo = downloaded;
			list.SaveToXml(ListPath);
			Globals.Load();
		}

		/// <summary>
		/// A downloaded episode; its file exists only when asked for.
		/// </summary>
		public PodcastInfo Episode(string title, string pubDate, bool fileExists)
		{
			string path = Dir + "\\" + title + ".mp3";
			if (fileExists)
				File.WriteAllText(path, "audio");
			return new PodcastInfo("Show", "<b>About</b> " + title, "", -1, path, title, pubDate);
		}

		public void Dispose()
		{
			File.Delete(settingsFile);
			Directory.Delete(Dir, true);
			Globals.ActivePodcastDownloaders.Clear();
		}
	}

	/// <summary>
	/// Answers the program's message boxes and runs a test's handler on each new form, on the
	/// form's own thread, so that no test waits on a modal window.
	/// </summary>
	internal sealed class Screen : IDisposable
	{
		public readonly List<string> Messages = new List<string>();
		public DialogResult Answer = DialogResult.Yes;
		private readonly Dictionary<Type, Action<Form>> handlers = new Dictionary<Type, Action<Form>>();
		private readonly HashSet<Form> seen = new HashSet<Form>();
		private readonly Thread watcher;
		private volatile bool stopped;

		public Screen()
		{
			watcher = new Thread(Watch);
			watcher.IsBackground = true;
			watcher.Start();
		}

		public Screen On<T>(Action<T> handler) where T : Form
		{
			lock (handlers)
				handlers[typeof(T)] = form => handler((T)form);
			return this;
		}

		public string[] Shown
		{
			get { lock (Messages) return Messages.ToArray(); }
		}

		private void Watch()
		{
			while (!stopped)
			{
				Form[] forms;
				try { forms = Application.OpenForms.Cast<Form>().ToArray(); }
				catch (InvalidOperationException) { continue; }
				foreach (Form form in forms.Where(f => f.Visible && f.IsHandleCreated && seen.Add(f)))
				{
					Form shown = form;
					Action<Form> handler;
					lock (handlers)
						handlers.TryGetValue(form.GetType(), out handler);
					if (form.GetType().Name == "MessageBoxForm")
						shown.BeginInvoke((MethodInvoker)delegate
						{
							lock (Messages)
								Messages.Add((string)shown.GetType().GetField("msgbox_text",
									BindingFlags.NonPublic | BindingFlags.Instance).GetValue(shown));
							shown.DialogResult = Answer;
						});
					else if (handler != null)
						shown.BeginInvoke((MethodInvoker)delegate { handler(shown); });
				}
				Thread.Sleep(30);
			}
		}

		/// <summary>
		/// Pumps this thread's messages until the condition holds; fails after 20 seconds.
		/// </summary>
		public static void WaitFor(Func<bool> condition)
		{
			Stopwatch clock = Stopwatch.StartNew();
			while (!condition())
			{
				Assert.True(clock.Elapsed.TotalSeconds < 20, "timed out");
				Application.DoEvents();
				Thread.Sleep(20);
			}
		}

		public void Dispose()
		{
			stopped = true;
			watcher.Join();
		}
	}

	/// <summary>
	/// What a user does to a control: a key or a tap reaches its own event handlers.
	/// </summary>
	internal static class User
	{
		public static void Press(Control control, Keys key)
		{
			Raise(control, "OnKeyDown", new KeyEventArgs(key));
		}

		public static void Tap(Control control, int y, MouseButtons button = MouseButtons.Left)
		{
			Raise(control, "OnMouseDown", new MouseEventArgs(button, 1, 5, y, 0));
		}

		public static MenuItem Menu(Form form, params string[] path)
		{
			Menu menu = form.Menu;
			foreach (string text in path)
				menu = menu.MenuItems.Cast<MenuItem>().Single(m => m.Text == text);
			return (MenuItem)menu;
		}

		public static T Find<T>(Control parent) where T : Control
		{
			return parent.Controls.OfType<T>().Single();
		}

		private static void Raise(Control control, string method, EventArgs e)
		{
			typeof(Control).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance)
				.Invoke(control, new object[] { e });
		}
	}

	/// <summary>
	/// The directory service and web host stand-in, started on a free port of this machine with a
	/// copy of stubs/web; every request of the program goes to it through the default proxy.
	/// </summary>
	internal sealed class DirectoryServer : IDisposable
	{
		public readonly string WebDir = Path.Combine(Path.GetTempPath(), "ppweb-" + Guid.NewGuid().ToString("N"));
		private readonly Process server;

		public DirectoryServer()
		{
			string stubs = AppDomain.CurrentDomain.BaseDirectory;
			while (!File.Exists(Path.Combine(stubs, "stubs", "server.py")))
				stubs = Path.GetDirectoryName(stubs);
			stubs = Path.Combine(stubs, "stubs");
			Directory.CreateDirectory(WebDir);
			foreach (string file in Directory.GetFiles(Path.Combine(stubs, "web")))
				File.Copy(file, Path.Combine(WebDir, Path.GetFileName(file)));

			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			ProcessStartInfo start = new ProcessStartInfo("python3", string.Format("\"{0}\" {1} \"{2}\" \"{3}\"",
				Path.Combine(stubs, "server.py"), port, Path.Combine(WebDir, "directory.json"), WebDir));
			start.UseShellExecute = false;
			server = Process.Start(start);
			WebRequest.DefaultWebProxy = new WebProxy("127.0.0.1", port);
			Screen.WaitFor(() =>
			{
				try { new TcpClient("127.0.0.1", port).Close(); return true; }
				catch (SocketException) { return false; }
			});
		}

		public const string SampleFeed = "http://sample.example/sample.xml";

		/// <summary>
		/// A feed of the given episode titles, newest first, enclosures named after the titles.
		/// </summary>
		public string AddFeed(string name, string title, params string[] episodes)
		{
			string items = string.Concat(episodes.Select((episode, i) => string.Format(
				"<item><title>{0}</title><description>d</description><pubDate>0{1} Dec 2026 10:00:00 GMT</pubDate>" +
				"<enclosure url=\"http://feeds.example/{0}.mp3\"/></item>", episode, 9 - i)));
			File.WriteAllText(Path.Combine(WebDir, name),
				"<rss><channel><title>" + title + "</title><link>http://feeds.example/</link>" + items + "</channel></rss>");
			return "http://feeds.example/" + name;
		}

		public void Dispose()
		{
			server.Kill();
			server.WaitForExit();
			WebRequest.DefaultWebProxy = null;
			Directory.Delete(WebDir, true);
		}
	}
}
