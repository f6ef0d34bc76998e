// Stand-in for the audio manager program: the window the plug-in's menu talks to, keeping a mode
// and an EQ preset, with commands typed on standard input in place of the manager's own screen.
using System;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using eAudioMenuPlugin;

namespace AudioManager
{
	public class AudioManagerWindow : Form
	{
		private const string Usage = "usage: mode N | eq N";

		// The same values as eAudioMenu.WM_EA_MODE_CHANGE and eAudioMenu.WM_EA_COMMUNICATE.
		private const int WM_EA_MODE_CHANGE = 0x0400 + 0x1410;
		private const int WM_EA_COMMUNICATE = 0x0400 + 0x1411;

		[DllImport("User32.Dll")]
		private static extern Int32 PostMessage(Int32 hWnd, Int32 message, Int32 wParam, Int32 lParam);

		private int menuHandle;
		private int language;
		/// <summary>
		/// 1 movie, 2 music, 3 game.
		/// </summary>
		private int mode = 1;
		/// <summary>
		/// 0 default, 4 rock, 1 pop, 12 classical.
		/// </summary>
		private int eq = 0;

		public AudioManagerWindow()
		{
			this.Text = "eAudio Window";
		}

		[STAThread]
		public static void Main()
		{
			AudioManagerWindow window = new AudioManagerWindow();
			window.CreateControl();
			Thread input = new Thread(delegate()
			{
				string line;
				while ((line = Console.ReadLine()) != null)
				{
					string command = line;
					window.Invoke(new MethodInvoker(delegate { window.Run(command); }));
				}
				window.Invoke(new MethodInvoker(Application.Exit));
			});
			input.IsBackground = true;
			input.Start();
			Application.Run(window);
		}

		private void Run(string command)
		{
			string[] words = command.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			int value;
			if (words.Length == 2 && words[0] == "mode" && int.TryParse(words[1], out value))
			{
				this.mode = value;
				this.Post(MESSAGE.ID_UPDATE_AUDIO_MODE, value);
			}
			else if (words.Length == 2 && words[0] == "eq" && int.TryParse(words[1], out value))
			{
				this.eq = value;
				this.Post(MESSAGE.ID_UPDATE_EQ, value);
			}
			else
			{
				Console.WriteLine(Usage);
			}
		}

		private void Post(MESSAGE id, int value)
		{
			Console.WriteLine("posted WM_EA_COMMUNICATE {0} ({1}) {2} to {3}", id, (int)id, value, this.menuHandle);
			PostMessage(this.menuHandle, WM_EA_COMMUNICATE, (int)id, value);
		}

		protected override void WndProc(ref Message m)
		{
			int lParam = (int)m.LParam;
			MESSAGE id = (MESSAGE)(int)(m.Msg == WM_EA_COMMUNICATE ? m.WParam : m.LParam);
			if (m.Msg == WM_EA_COMMUNICATE)
			{
				Console.WriteLine("received WM_EA_COMMUNICATE {0} ({1}) {2}", id, (int)id, lParam);
				switch (id)
				{
				case MESSAGE.ID_REGISTER_HWND:
					this.menuHandle = lParam;
					break;
				case MESSAGE.ID_QUERY_AUDIO_MODE:
					this.Post(MESSAGE.ID_UPDATE_AUDIO_MODE, this.mode);
					break;
				case MESSAGE.ID_QUERY_EQ:
					this.Post(MESSAGE.ID_UPDATE_EQ, this.eq);
					break;
				case MESSAGE.ID_NOTIFY_LANGUAGE:
					this.language = lParam;
					break;
				}
			}
			else if (m.Msg == WM_EA_MODE_CHANGE)
			{
				Console.WriteLine("received WM_EA_MODE_CHANGE {0} {1} ({2})", (int)m.WParam, id, (int)id);
				switch (id)
				{
				case MESSAGE.ID_MODE_MOVIE:
					this.mode = 1;
					break;
				case MESSAGE.ID_MODE_GAME:
					this.mode = 3;
					break;
				case MESSAGE.ID_MODE_MUSIC_DEFAULT:
					this.mode = 2;
					this.eq = 0;
					break;
				case MESSAGE.ID_MODE_MUSIC_ROCK:
					this.mode = 2;
					this.eq = 4;
					break;
				case MESSAGE.ID_MODE_MUSIC_POP:
					this.mode = 2;
					this.eq = 1;
					break;
				case MESSAGE.ID_MODE_MUSIC_CLASSIC:
					this.mode = 2;
					this.eq = 12;
					break;
				}
			}
			else
			{
				base.WndProc(ref m);
			}
		}
	}
}
