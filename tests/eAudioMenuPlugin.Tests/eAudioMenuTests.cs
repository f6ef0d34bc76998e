/*
 * Tests drive eAudioMenuPlugin the way the slide-menu host does, while a ManagerWindow stands in
 * for the audio manager and records the eAudio messages the menu posts. Posted messages and timers
 * only arrive while the test thread runs the message loop, so each test calls Pump and then
 * asserts on what it found. The tests cover the menu's lifetime, the delayed update event, the
 * registration messages, clicks on entries, and manager notices that move the check image.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Framework.PluginInterface;
using Framework.UIComponent;
using eAudioMenuPlugin;
using Xunit;

// Windows Forms under Mono wants one thread at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace eAudioMenuPlugin.Tests
{
	/// <summary>
	/// A window titled as the one eAudioMenu looks for, recording what reaches its WndProc.
	/// </summary>
	internal class ManagerWindow : Form
	{
		/// <summary>
		/// Each record holds Msg, WParam and LParam, in arrival order; any other message is passed
		/// on unrecorded.
		/// </summary>
		public readonly List<int[]> Received = new List<int[]>();

		public ManagerWindow()
		{
			this.Text = "eAudio Window";
			// The form is never shown, so its handle is made here, and the window exists before
			// the plug-in under test is created.
			this.CreateHandle();
		}

		protected override void WndProc(ref Message m)
		{
			if (m.Msg == eAudioMenu.WM_EA_MODE_CHANGE || m.Msg == eAudioMenu.WM_EA_COMMUNICATE)
			{
				this.Received.Add(new int[] { m.Msg, (int)m.WParam, (int)m.LParam });
			}
			base.WndProc(ref m);
		}
	}

	public class eAudioMenuTests
	{
		private static readonly string[] Entries = { "Movie", "Music > Default", "Music > Rock", "Music > Pop", "Music > Classic", "Game" };

		/// <summary>
		/// Runs the message loop until done holds or the time runs out.
		/// </summary>
		private static void Pump(int milliseconds, Func<bool> done)
		{
			// Returns quietly when time runs out, and the caller's assertion that follows reports
			// the failure; DoEvents dispatches the queued messages, and the short sleep keeps the
			// loop from spinning.
			Stopwatch watch = Stopwatch.StartNew();
			while (watch.ElapsedMilliseconds < milliseconds && !done())
			{
				Application.DoEvents();
				Thread.Sleep(10);
			}
		}

		private static ListBoxEx List(BaseMenu menu)
		{
			return menu.Controls.OfType<ListBoxEx>().Single();
		}

		/// <summary>
		/// Indices of the entries that show the check image.
		/// </summary>
		private static int[] Checked(BaseMenu menu)
		{
			ListBoxEx list = List(menu);
			// An entry counts as checked while its Image is set; a menu where only the Movie entry
			// has the image gives { 0 }.
			return Enumerable.Range(0, list.Items.Count).Where(i => ((TransparentLabel)list.Items[i]).Image != null).ToArray();
		}

		private static void Click(Control item)
		{
			// OnClick is protected, so it is invoked by reflection to raise Click as a mouse click
			// would; ListBoxEx then raises SelectedIndexChanged with the entry's row index.
			typeof(Control).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(item, new object[] { EventArgs.Empty });
		}

		[Fact]
		public void HostCallsShowHideAndCloseTheMenu()
		{
			eAudioMenuPlugin plugin = new eAudioMenuPlugin();
			Assert.Equal(3500, plugin.ID);
			Assert.Equal(UILayoutEnum.LeftToRight, plugin.Type);

			// ShowMenu comes before any read of Menu here, and the menu read afterwards must still
			// be hidden; only the second ShowMenu shows it, at the given point.
			plugin.ShowMenu(0, new Point(100, 100));
			BaseMenu menu = plugin.Menu;
			Assert.IsType<eAudioMenu>(menu);
			Assert.False(menu.Visible);
			Assert.Same(menu, plugin.Menu);
			Assert.Equal("Alririo eAudio Management", menu.Controls.OfType<Framework.UIComponent.Label>().Single(c => !(c is TransparentLabel)).Text);
			Assert.Equal(Entries, List(menu).Items.Cast<Control>().Select(c => c.Text));
			Assert.Equal(new int[] { 0 }, Checked(menu));
			Assert.Equal(new Size(16, 16), ((TransparentLabel)List(menu).Items[0]).Image.Size);

			plugin.ShowMenu(0, new Point(120, 80));
			Assert.True(menu.Visible);
			Assert.Equal(new Point(120, 80), menu.Location);
			plugin.HideMenu();
			Assert.False(menu.Visible);

			// After CloseMenu the old menu is disposed and the next read of Menu gives a new one,
			// which the second CloseMenu closes; that call must not throw.
			plugin.CloseMenu();
			Assert.True(menu.IsDisposed);
			Assert.NotSame(menu, plugin.Menu);
			plugin.CloseMenu();
		}

		[Fact]
		public void UpdateMenuIsRaisedOnceThreeSecondsAfterStart()
		{
			List<UpdateEventArgs> updates = new List<UpdateEventArgs>();
			Stopwatch watch = Stopwatch.StartNew();
			eAudioMenuPlugin plugin = new eAudioMenuPlugin();
			plugin.OnUpdateMenu += delegate(object sender, UpdateEventArgs args) { updates.Add(args); };
			Assert.False(plugin.Ready);

			// The event must come about three seconds after construction, with 2.9 to 4.5 s
			// allowed, and a further 3.5 s of pumping shows it is raised only once.
			Pump(5000, () => updates.Count > 0);
			Assert.InRange(watch.ElapsedMilliseconds, 2900, 4500);
			Assert.True(plugin.Ready);
			Pump(3500, () => false);
			UpdateEventArgs update = Assert.Single(updates);
			Assert.Equal(3500, update.ID);
			Assert.Equal(UpdateObject.Text, Assert.Single(update.UpdateObjects));
		}

		[Fact]
		public void MenuRegistersWithTheManager()
		{
			using (ManagerWindow manager = new ManagerWindow())
			{
				eAudioMenuPlugin plugin = new eAudioMenuPlugin();
				// Reading Handle creates the menu's window, and each registration message carries
				// that handle in LParam, except the language notice, which carries the current UI
				// culture's LCID.
				int handle = (int)plugin.Menu.Handle;
				Pump(2000, () => manager.Received.Count >= 4);
				Assert.Equal(new int[][]
				{
					new int[] { eAudioMenu.WM_EA_COMMUNICATE, (int)MESSAGE.ID_REGISTER_HWND, handle },
					new int[] { eAudioMenu.WM_EA_COMMUNICATE, (int)MESSAGE.ID_QUERY_AUDIO_MODE, handle },
					new int[] { eAudioMenu.WM_EA_COMMUNICATE, (int)MESSAGE.ID_QUERY_EQ, handle },
					new int[] { eAudioMenu.WM_EA_COMMUNICATE, (int)MESSAGE.ID_NOTIFY_LANGUAGE, System.Globalization.CultureInfo.CurrentUICulture.LCID },
				}, manager.Received);
				plugin.CloseMenu();
			}
		}

		[Fact]
		public void PickingAnEntryMovesTheCheckAndTellsTheManager()
		{
			// Indexed like Entries, so ids[i] is what clicking entry i must send.
			MESSAGE[] ids = { MESSAGE.ID_MODE_MOVIE, MESSAGE.ID_MODE_MUSIC_DEFAULT, MESSAGE.ID_MODE_MUSIC_ROCK, MESSAGE.ID_MODE_MUSIC_POP, MESSAGE.ID_MODE_MUSIC_CLASSIC, MESSAGE.ID_MODE_GAME };
			using (ManagerWindow manager = new ManagerWindow())
			{
				eAudioMenuPlugin plugin = new eAudioMenuPlugin();
				BaseMenu menu = plugin.Menu;
				// The registration messages are awaited first, so they cannot be mistaken for a
				// click's message.
				Pump(2000, () => manager.Received.Count >= 4);
				// This order moves the check from a different entry each time; clicking entry 3
				// must check only Pop and send WM_EA_MODE_CHANGE with WParam 1 and LParam
				// ID_MODE_MUSIC_POP.
				foreach (int i in new int[] { 3, 0, 5, 1, 2, 4 })
				{
					manager.Received.Clear();
					Click(List(menu).Items[i]);
					// The check must move at once, before any message is pumped.
					Assert.Equal(new int[] { i }, Checked(menu));
					Pump(2000, () => manager.Received.Count > 0);
					Assert.Equal(new int[] { eAudioMenu.WM_EA_MODE_CHANGE, 1, (int)ids[i] }, Assert.Single(manager.Received));
				}
				plugin.CloseMenu();
			}
		}

		[Fact]
		public void ManagerNoticesMoveTheCheck()
		{
			eAudioMenuPlugin plugin = new eAudioMenuPlugin();
			BaseMenu menu = plugin.Menu;
			int handle = (int)menu.Handle;
			// Each notice, then the entry that must be checked after it.
			int[][] steps =
			{
				new int[] { (int)MESSAGE.ID_UPDATE_AUDIO_MODE, 3, 5 },
				new int[] { (int)MESSAGE.ID_UPDATE_EQ, 4, 5 },
				new int[] { (int)MESSAGE.ID_UPDATE_AUDIO_MODE, 2, 1 },
				new int[] { (int)MESSAGE.ID_UPDATE_EQ, 4, 2 },
				new int[] { (int)MESSAGE.ID_UPDATE_EQ, 12, 4 },
				new int[] { (int)MESSAGE.ID_UPDATE_EQ, 0, 1 },
				new int[] { (int)MESSAGE.ID_UPDATE_EQ, 1, 3 },
				new int[] { (int)MESSAGE.ID_UPDATE_AUDIO_MODE, 1, 0 },
				new int[] { (int)MESSAGE.ID_UPDATE_EQ, 12, 0 },
				new int[] { (int)MESSAGE.ID_UPDATE_AUDIO_MODE, 2, 3 },
			};
			// An EQ notice outside music mode leaves the check in place and is not kept: after EQ
			// 4 in game mode, mode 2 checks Default, and after EQ 12 in movie mode, mode 2 checks
			// Pop, the last preset seen in music mode.
			foreach (int[] step in steps)
			{
				// This posts to the menu's own window as the manager would; Pump waits until only
				// the expected entry is checked, and the assertion then reports the indices it
				// found.
				eAudioMenu.PostMessage(handle, eAudioMenu.WM_EA_COMMUNICATE, step[0], step[1]);
				Pump(2000, () => Checked(menu).SequenceEqual(new int[] { step[2] }));
				Assert.Equal(new int[] { step[2] }, Checked(menu));
			}
			plugin.CloseMenu();
		}
	}
}
