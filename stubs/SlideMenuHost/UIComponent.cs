// Stand-in for the slide-menu host's Framework.UIComponent library, built on Windows Forms: only
// what the plug-in uses.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Framework.UIComponent
{
	/// <summary>
	/// The slide menu's window: borderless, out of the taskbar, shown at its Location.
	/// </summary>
	public class BaseMenu : Form
	{
		public enum InsideLayout
		{
			TopToBottom,
		}

		public BaseMenu()
		{
			this.FormBorderStyle = FormBorderStyle.None;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.Manual;
			this.BackColor = Color.SteelBlue;
		}

		public string AppName { get; set; }

		public virtual void ShowMenu(uint edge, InsideLayout insideLayout)
		{
			this.Show();
		}

		public virtual void HideMenu()
		{
			this.Hide();
		}
	}

	/// <summary>
	/// A label with the host's extra settings; the ones Windows Forms has no match for are kept only.
	/// </summary>
	public class Label : System.Windows.Forms.Label
	{
		public enum AlignmentLevel
		{
			Left,
		}

		public bool DrawLine { get; set; }

		public bool EllipsisWord
		{
			get { return this.AutoEllipsis; }
			set { this.AutoEllipsis = value; }
		}

		public Color EnabledTextColor { get; set; }

		public int ImageCount { get; set; }

		public Image SecondImage { get; set; }

		public Image ThirdImage { get; set; }

		public bool SetTransparency { get; set; }

		public bool Sizable { get; set; }

		public AlignmentLevel TextAlignmentLevel { get; set; }

		public bool ToolTipEnabled { get; set; }
	}

	/// <summary>
	/// A menu entry: its Text and, while Image is set, that image at its left.
	/// </summary>
	public class TransparentLabel : Label
	{
		public TransparentLabel(string text) : this(text, null)
		{
		}

		public TransparentLabel(string text, Bitmap image)
		{
			this.Text = text;
			this.Image = image;
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			if (this.Image != null)
			{
				e.Graphics.DrawImage(this.Image, 2, (this.Height - this.Image.Height) / 2);
			}
			TextRenderer.DrawText(e.Graphics, this.Text, this.Font, new Rectangle(20, 0, this.Width - 20, this.Height), this.ForeColor, TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
		}
	}

	public delegate void SelectedIndexChangedEventHandler(object sender, IndexChangedEventArgs args);

	public class IndexChangedEventArgs : EventArgs
	{
		public IndexChangedEventArgs(int selectedIndex)
		{
			this.SelectedIndex = selectedIndex;
		}

		public int SelectedIndex { get; private set; }
	}

	/// <summary>
	/// Shows its Items as rows, top to bottom, below what its Parent already holds; a click on a row
	/// raises SelectedIndexChanged with that row's index.
	/// </summary>
	public class ListBoxEx : Panel
	{
		private const int RowHeight = 22;

		public event SelectedIndexChangedEventHandler SelectedIndexChanged;

		public ControlCollection Items
		{
			get { return this.Controls; }
		}

		protected override void OnParentChanged(EventArgs e)
		{
			base.OnParentChanged(e);
			if (this.Parent == null)
			{
				return;
			}
			int top = 0;
			foreach (Control control in this.Parent.Controls)
			{
				if (control != this)
				{
					top = Math.Max(top, control.Bottom);
				}
			}
			this.SetBounds(0, top, this.Parent.ClientSize.Width, this.Parent.ClientSize.Height - top);
		}

		protected override void OnControlAdded(ControlEventArgs e)
		{
			base.OnControlAdded(e);
			e.Control.SetBounds(0, (this.Controls.Count - 1) * RowHeight, this.Width, RowHeight);
			e.Control.Click += new EventHandler(item_Click);
		}

		private void item_Click(object sender, EventArgs e)
		{
			if (this.SelectedIndexChanged != null)
			{
				this.SelectedIndexChanged(this, new IndexChangedEventArgs(this.Controls.GetChildIndex((Control)sender)));
			}
		}
	}
}
