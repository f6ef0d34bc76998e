// Stand-in for the slide-menu host program: loads a plug-in assembly, creates its ISlideMenu
// classes and drives them from commands typed on standard input.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Framework.PluginInterface;

namespace Framework
{
	public static class SlideMenuHost
	{
		private const string Usage = "usage: show X Y | hide | close";

		private static readonly List<ISlideMenu> plugins = new List<ISlideMenu>();

		/// <summary>
		/// mono SlideMenuHost.exe PLUGIN.dll
		/// </summary>
		[STAThread]
		public static void Main(string[] args)
		{
			// The plug-in's own dependencies are found beside it, whatever version it asks for.
			string folder = Path.GetDirectoryName(Path.GetFullPath(args[0]));
			AppDomain.CurrentDomain.AssemblyResolve += delegate(object sender, ResolveEventArgs e)
			{
				string path = Path.Combine(folder, new AssemblyName(e.Name).Name + ".dll");
				return File.Exists(path) ? Assembly.LoadFrom(path) : null;
			};
			foreach (Type type in Assembly.LoadFrom(args[0]).GetExportedTypes())
			{
				if (type.IsClass && !type.IsAbstract && typeof(ISlideMenu).IsAssignableFrom(type))
				{
					ISlideMenu plugin = (ISlideMenu)Activator.CreateInstance(type);
					Console.WriteLine("{0}: ID {1}, Type {2}, Ready {3}", type.FullName, plugin.ID, plugin.Type, plugin.Ready);
					plugin.OnUpdateMenu += new UpdateHandler(plugin_OnUpdateMenu);
					plugins.Add(plugin);
				}
			}

			Control ui = new Control();
			ui.CreateControl();
			Thread input = new Thread(delegate()
			{
				string line;
				while ((line = Console.ReadLine()) != null)
				{
					string command = line;
					ui.Invoke(new MethodInvoker(delegate { Run(command); }));
				}
				ui.Invoke(new MethodInvoker(Application.Exit));
			});
			input.IsBackground = true;
			input.Start();
			Application.Run();
		}

		private static void plugin_OnUpdateMenu(object sender, UpdateEventArgs args)
		{
			Console.WriteLine("update {0}: {1}, Ready {2}", args.ID, string.Join(", ", args.UpdateObjects), ((ISlideMenu)sender).Ready);
		}

		private static void Run(string command)
		{
			string[] words = command.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			int x, y;
			if (words.Length == 3 && words[0] == "show" && int.TryParse(words[1], out x) && int.TryParse(words[2], out y))
			{
				foreach (ISlideMenu plugin in plugins)
				{
					// The host reads Menu before it shows it; the plug-in creates the menu on that read.
					if (plugin.Menu != null)
					{
						plugin.ShowMenu(0, new Point(x, y));
					}
				}
			}
			else if (words.Length == 1 && words[0] == "hide")
			{
				plugins.ForEach(plugin => plugin.HideMenu());
			}
			else if (words.Length == 1 && words[0] == "close")
			{
				plugins.ForEach(plugin => plugin.CloseMenu());
			}
			else
			{
				Console.WriteLine(Usage);
			}
		}
	}
}
