using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Microsoft.Win32;
using Framework.UIComponent;
using Framework.PluginInterface;


// Use for OS Slide Menu refresh.
namespace eAudioMenuPlugin
{
    /// <summary>
    /// Plug-in entry point for the slide menu host. It creates the menu lazily and signals the host
    /// once, three seconds after construction, to refresh the menu text.
    /// </summary>
    public class eAudioMenuPlugin : Framework.PluginInterface.ISlideMenu
	{
		private readonly int id = 3500;
		private Framework.UIComponent.BaseMenu menu = null;
		private System.Windows.Forms.Timer timer;

		private bool ready = false;
		private Framework.PluginInterface.UILayoutEnum type = Framework.PluginInterface.UILayoutEnum.LeftToRight;

		/// <summary>
		/// Inital.
		/// </summary>
		public eAudioMenuPlugin()
		{
			timer = new Timer();
			// 3000 ms, matching the three-second delay promised on OnUpdateMenu.
			timer.Interval = 3000;
			timer.Tick += new EventHandler(timer_Tick);
			timer.Enabled = true;
		}

		/// <summary>
		/// Timer tick for active actived.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void timer_Tick(object sender, EventArgs e)
		{
			// Disabled first so the tick fires only once per plug-in instance.
			this.timer.Enabled = false;
			ready = true;
			// If no handler is attached at the first tick, the update is lost; the timer is never
			// restarted.
			if(this.OnUpdateMenu!=null)
			{
				Framework.PluginInterface.UpdateEventArgs  args = new Framework.PluginInterface.UpdateEventArgs(this.id);
				args.UpdateObjects.Add(Framework.PluginInterface.UpdateObject.Text);
				OnUpdateMenu(this, args);
			}
		}

		/// <summary>
		/// Get ID of menu instance.
		/// </summary>
		public int ID
		{
			get {return id;}
		}

		/// <summary>
		/// Event of update menu.
		/// This event will be active after CSD was showing 3 seconds.
		/// </summary>
		public event UpdateHandler OnUpdateMenu;

		/// <summary>
		/// Get the menu type of CSD.
		/// </summary>
		public Framework.PluginInterface.UILayoutEnum Type
		{
			get { return type;}
		}

		/// <summary>
		/// Get Base menu to CSD.
		/// </summary>
		public Framework.UIComponent.BaseMenu Menu
		{
			get 
			{
				// A menu closed through CloseMenu is set back to null by menu_Disposed, so the
				// next read builds a fresh one.
				if(menu == null)
				{
					menu = new eAudioMenu();
					menu.Disposed += new EventHandler(menu_Disposed);
				}
				return menu;
			}
		}
		
		/// <summary>
		/// Get the know value the menu is inited.
		/// </summary>
		public bool Ready
		{
			get {return ready;}
		}

		/// <summary>
		/// Active the show menu of menu control.
		/// </summary>
		/// <param name="edge">Slide edge.</param>
		/// <param name="startPostion">location of menu.</param>
		public void ShowMenu(uint edge, System.Drawing.Point startPostion)
		{
			// ShowMenu does nothing until Menu has been read at least once; it does not create the
			// menu itself.
			if(menu != null)
			{
				menu.Location = startPostion;

				menu.ShowMenu(edge, Framework.UIComponent.BaseMenu.InsideLayout.TopToBottom);
			}
		}

		/// <summary>
		/// Active the hide menu of menu control.
		/// </summary>
		public void HideMenu()
		{
			if(menu != null)
			{
				menu.HideMenu();
			}
		}

		/// <summary>
		/// Active the close menu of menu control.
		/// </summary>
		public void CloseMenu()
		{
			if(menu != null)
			{
				// Dispose raises Disposed, which clears the field through menu_Disposed.
				menu.Dispose();
			}
		}

		void menu_Disposed(object sender, EventArgs e)
		{
			menu = null;
		}
	}

    /// <summary>
    /// Menu listing six scenario entries. Index order is fixed: 0 movie, 1 to 4 music presets
    /// (default, rock, pop, classic), 5 game; both the selection switch and the WndProc mapping
    /// rely on it.
    /// </summary>
    public class eAudioMenu : Framework.UIComponent.BaseMenu
    {
		public const int MAX_EAUDIO_MODE = 6;

		public const int WM_USER = 0x0400; // User message Base
		/// <summary>
		/// WM_USER + 0x1410 = 0x1810; it must match the value the audio manager listens for.
		/// </summary>
		public const int WM_EA_MODE_CHANGE = WM_USER + 0x1410; // User defined message
		public const int WM_EA_COMMUNICATE = WM_USER + 0x1411; // User defined message

		private System.ComponentModel.IContainer components = null;

		// Use to finde Hwnd of eAudio.
		[DllImport("User32.Dll")]
		public static extern Int32 PostMessage(Int32 hWnd, Int32 message, Int32 wParam, Int32 lParam);

		[DllImport("User32.Dll")]
		public static extern Int32 FindWindow(string strClass, string strName);

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if( disposing && (components != null) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// This method is required for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
		{
			this.titleLabel = new Framework.UIComponent.Label();
			this.SuspendLayout();
			// 
			// titleLabel
			// 
			this.titleLabel.BackColor = System.Drawing.Color.Transparent;
			this.titleLabel.DrawLine = false;
			this.titleLabel.EllipsisWord = true;
			this.titleLabel.EnabledTextColor = System.Drawing.Color.FromArgb(2,41,68);
			this.titleLabel.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
			this.titleLabel.ForeColor = System.Drawing.Color.White;
			this.titleLabel.Image = null;
			this.titleLabel.ImageCount = -1;
			this.titleLabel.Location = new System.Drawing.Point(1, 38);
			this.titleLabel.Name = "titleLabel";
			this.titleLabel.SecondImage = null;
			this.titleLabel.SetTransparency = true;
			this.titleLabel.Sizable = false;
			this.titleLabel.Size = new System.Drawing.Size(207, 20);
			this.titleLabel.TabIndex = 0;
			this.titleLabel.Text = Multi.ScenarioMode;
			this.titleLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.titleLabel.TextAlignmentLevel = Framework.UIComponent.Label.AlignmentLevel.Left;
			this.titleLabel.ThirdImage = null;
			this.titleLabel.ToolTipEnabled = true;
			// 
			// eAudioMenu
			// 
			this.AppName = "Alririo eAudio Management";
			this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(222, 201);
			this.Controls.Add(this.titleLabel);
			this.Name = "eAudioMenu";
			this.Text = "eAudioMenu";
			this.ResumeLayout(false);

		}
        #endregion


		private Framework.UIComponent.Label titleLabel;
		private int nMode;
		private int nMusicMode;
		/// <summary>
		/// Index of the entry that now holds the check image; it must always be a valid index,
		/// because both handlers read it before clearing the old check.
		/// </summary>
		private int currentSelectedIndex = -1;
		private ListBoxEx listbox = new ListBoxEx();

		public eAudioMenu()
		{
			InitializeComponent();
			InitData();
			// Must run after InitializeComponent, since this.Handle creates the window handle the
			// manager will post replies to.
			RegisterHandle();
			NotifyLanguage();
		}

		private void InitData()
		{
			listbox.Parent = this;
			listbox.SelectedIndexChanged+=new Framework.UIComponent.SelectedIndexChangedEventHandler(listbox_SelectedIndexChanged);
			TransparentLabel itemMovie = new TransparentLabel(Multi.Movie, eAudioMenuRes.DefaultCheck);
			TransparentLabel itemMusicDefault = new TransparentLabel(Multi.Music + " > " + Multi.Default );
			TransparentLabel itemMusicRock = new TransparentLabel(Multi.Music + " > " + Multi.Rock);
			TransparentLabel itemMusicPop = new TransparentLabel(Multi.Music + " > " + Multi.Pop);
			TransparentLabel itemMusicClassic = new TransparentLabel(Multi.Music + " > " + Multi.Classic);
			TransparentLabel itemGame = new TransparentLabel(Multi.Game);

			itemMovie.TextAlignmentLevel = TransparentLabel.AlignmentLevel.Left;
			itemMovie.EllipsisWord = true;
			itemMusicDefault.TextAlignmentLevel = TransparentLabel.AlignmentLevel.Left;
			itemMusicDefault.EllipsisWord = true;
			itemMusicRock.TextAlignmentLevel = TransparentLabel.AlignmentLevel.Left;
			itemMusicRock.EllipsisWord = true;
			itemMusicPop.TextAlignmentLevel = TransparentLabel.AlignmentLevel.Left;
			itemMusicPop.EllipsisWord = true;
			itemMusicClassic.TextAlignmentLevel = TransparentLabel.AlignmentLevel.Left;
			itemMusicClassic.EllipsisWord = true;
			itemGame.TextAlignmentLevel = TransparentLabel.AlignmentLevel.Left;
			itemGame.EllipsisWord = true;

			listbox.Items.Add(itemMovie);
			listbox.Items.Add(itemMusicDefault);
			listbox.Items.Add(itemMusicRock);
			listbox.Items.Add(itemMusicPop);
			listbox.Items.Add(itemMusicClassic);
			listbox.Items.Add(itemGame);

			// Entry 0 is created with the check image, so this keeps the stored index matching the
			// visible check.
			currentSelectedIndex = 0;
		}

		// Register hwnd. 
		//	If set return value true, user MUST to call NotifyLanguge()
		// Case : Explorer.exe re-start, eAudio has send message that 
		//	eAudioMenu plug-in class is inited, but now plugin was ready (reload).
		// Result : eAudioMenu plug-in can't receive language notify.
		private bool RegisterHandle()
		{
			Int32 Hwnd =  FindWindow(null, "eAudio Window");
			if( Hwnd != 0)
			{
				// Registration is posted before the two queries so the manager knows the reply
				// handle when it answers them.
				PostMessage(Hwnd, eAudioMenu.WM_EA_COMMUNICATE, (Int32)MESSAGE.ID_REGISTER_HWND, (Int32)this.Handle);
				PostMessage(Hwnd, eAudioMenu.WM_EA_COMMUNICATE, (Int32)MESSAGE.ID_QUERY_AUDIO_MODE, (Int32)this.Handle); 
				PostMessage(Hwnd, eAudioMenu.WM_EA_COMMUNICATE, (Int32)MESSAGE.ID_QUERY_EQ, (Int32)this.Handle);
				return true;
			}
			return false; 
        }

		// Notify current language to eAudio.exe.
		private void NotifyLanguage()
		{
			// If the manager window is absent, Hwnd is 0 and PostMessage with a zero handle posts
			// to this thread's own queue, not to the manager.
			Int32 Hwnd =  FindWindow(null, "eAudio Window");

			// The LCID is sent as an integer, e.g. 1033 for en-US.
			PostMessage(Hwnd, eAudioMenu.WM_EA_COMMUNICATE, (Int32)MESSAGE.ID_NOTIFY_LANGUAGE, System.Globalization.CultureInfo.CurrentUICulture.LCID);
		}

		private void listbox_SelectedIndexChanged(object sender, Framework.UIComponent.IndexChangedEventArgs args)
		{
			// Clears the check on the previous entry before moving it, so only one entry is ever
			// checked.
			TransparentLabel prevItem = listbox.Items[currentSelectedIndex] as TransparentLabel;
			if(prevItem != null)
			{
				prevItem.Image = null;
			}

			TransparentLabel currentItem = listbox.Items[args.SelectedIndex] as TransparentLabel;
			if(currentItem != null)
			{
				currentItem.Image = eAudioMenuRes.DefaultCheck;
			}
			
			currentSelectedIndex = args.SelectedIndex;

			// Always true for the six entries; an index of 6 or more would move the check without
			// telling the manager.
			if ( currentSelectedIndex < MAX_EAUDIO_MODE )
			{
				Int32 eAudioMsg = 0;
				Int32 Hwnd = 0;

				switch(currentSelectedIndex)
				{
				case 0:
					eAudioMsg = (Int32)MESSAGE.ID_MODE_MOVIE;
					nMode = (Int32)MODE.MODE_MOVIE;
					break;
				case 1:
					eAudioMsg = (Int32)MESSAGE.ID_MODE_MUSIC_DEFAULT;
					nMode = (Int32)MODE.MODE_MUSIC;
					nMusicMode = (Int32)MUSIC_MODE.MUSIC_MODE_DEFAULT;
					break;
				case 2:
					eAudioMsg = (Int32)MESSAGE.ID_MODE_MUSIC_ROCK;
					nMode = (Int32)MODE.MODE_MUSIC;
					nMusicMode = (Int32)MUSIC_MODE.MUSIC_MODE_ROCK;
					break;
				case 3:
					eAudioMsg = (Int32)MESSAGE.ID_MODE_MUSIC_POP;
					nMode = (Int32)MODE.MODE_MUSIC;
					nMusicMode = (Int32)MUSIC_MODE.MUSIC_MODE_POP;
					break;
				case 4:
					eAudioMsg = (Int32)MESSAGE.ID_MODE_MUSIC_CLASSIC;
					nMode = (Int32)MODE.MODE_MUSIC;
					nMusicMode = (Int32)MUSIC_MODE.MUSIC_MODE_CLASSICAL;
					break;
				case 5:
					eAudioMsg = (Int32)MESSAGE.ID_MODE_GAME;
					nMode = (Int32)MODE.MODE_GAME;
					break;
				}

				Hwnd = FindWindow(null, "eAudio Window");
				// wParam is 1 and lParam carries the MESSAGE command id, e.g. 40022 for pop.
				PostMessage( Hwnd, eAudioMenu.WM_EA_MODE_CHANGE, 1, eAudioMsg );
			}
		}

		/// <summary>
		/// This function will be called when eAudio.exe notifies plugin to change selected item index.
		/// </summary>
		/// <param name="mode">
		/// mode is use to find what user select.
		/// mode is between 0 ~ 5 
		/// 0 : MOVIE , 1 : MUSIC_DEFAULT , 2 : ROCK ,
		/// 3 : POP , 4 : CLASSICAL , 5 : GAME
		/// </param>
		private void NotifiedAudioMode(int mode)
		{
			// mode indexes Items directly; values outside 0 to 5 throw.
			TransparentLabel prevItem = listbox.Items[currentSelectedIndex] as TransparentLabel;
			if(prevItem != null)
			{
				prevItem.Image = null;
			}

			TransparentLabel currentItem = listbox.Items[mode] as TransparentLabel;
			if(currentItem != null)
			{
				currentItem.Image = eAudioMenuRes.DefaultCheck;
			}

			currentSelectedIndex = mode;

		}

		/// <summary>
		/// WndProc establishes the communication between eAudioMenu and eAudio application.
		/// </summary>
		/// <param name="m"></param>
		protected override void WndProc(ref System.Windows.Forms.Message m)
		{
			if (m.Msg == eAudioMenu.WM_EA_COMMUNICATE)
			{
				Int32 selectMode = 0;
				
				// Notify from eAudio.exe that mode was changed.
				if (m.WParam == (System.IntPtr)(Int32) MESSAGE.ID_UPDATE_AUDIO_MODE)
				{
					switch((Int32)m.LParam)
					{
					case 1: // Movie
						selectMode = 0;
						nMode = (Int32) MODE.MODE_MOVIE;
						break;
					case 2: // Music
						// Music restores the last known preset: nMusicMode 0..3 maps to list
						// entries 1..4, e.g. rock (1) gives entry 2.
						selectMode = nMusicMode + 1;
						nMode = (Int32) MODE.MODE_MUSIC;
						break;
					case 3: // Game
						selectMode = 5;
						nMode = (Int32) MODE.MODE_GAME;
						break;
					}

					NotifiedAudioMode(selectMode);

				}
				// Notify from eAudio.exe that EQ changed if mode is Music mode.
				if (m.WParam == (System.IntPtr)(Int32) MESSAGE.ID_UPDATE_EQ && nMode == (Int32) MODE.MODE_MUSIC)
				{
					// The manager's preset codes are 0 default, 4 rock, 1 pop, 12 classical; an
					// unknown code leaves selectMode at 0 and checks Movie.
					switch((Int32)m.LParam)
					{
					case 0: // Default
						selectMode = 1;
						nMusicMode = (Int32) MUSIC_MODE.MUSIC_MODE_DEFAULT;
						break;
					case 4: // Rock
						selectMode = 2;
						nMusicMode = (Int32) MUSIC_MODE.MUSIC_MODE_ROCK;
						break;
					case 1: // POP
						selectMode = 3;
						nMusicMode = (Int32) MUSIC_MODE.MUSIC_MODE_POP;
						break;
					case 12: // Classical
						selectMode = 4;
						nMusicMode = (Int32) MUSIC_MODE.MUSIC_MODE_CLASSICAL;
						break;
					}
					NotifiedAudioMode(selectMode);
				}				
			}
			else
			{
				// Only messages other than WM_EA_COMMUNICATE reach the base; all WM_EA_COMMUNICATE
				// messages are consumed here.
				base.WndProc(ref m);
			}
		}

        #region Provided function
        public override void ShowMenu(uint edge, Framework.UIComponent.BaseMenu.InsideLayout insideLayout)
        {
            base.ShowMenu(edge, insideLayout);
		}

        public override void HideMenu()
        {
            base.HideMenu();
		}
		#endregion
    }
}
