// Stand-in for the slide-menu host's Framework.PluginInterface library: only what the plug-in uses.
using System;
using System.Collections.Generic;
using System.Drawing;

namespace Framework.PluginInterface
{
	/// <summary>
	/// Layout of the slide menu's entries.
	/// </summary>
	public enum UILayoutEnum
	{
		LeftToRight,
	}

	/// <summary>
	/// Part of a menu that the host refreshes on an update.
	/// </summary>
	public enum UpdateObject
	{
		Text,
	}

	public delegate void UpdateHandler(object sender, UpdateEventArgs args);

	/// <summary>
	/// Asks the host to refresh the parts in UpdateObjects of the menu with the given ID.
	/// </summary>
	public class UpdateEventArgs : EventArgs
	{
		public UpdateEventArgs(int id)
		{
			this.ID = id;
			this.UpdateObjects = new List<UpdateObject>();
		}

		public int ID { get; private set; }

		public List<UpdateObject> UpdateObjects { get; private set; }
	}

	/// <summary>
	/// A slide menu plug-in, as the host loads and drives it.
	/// </summary>
	public interface ISlideMenu
	{
		int ID { get; }

		event UpdateHandler OnUpdateMenu;

		UILayoutEnum Type { get; }

		Framework.UIComponent.BaseMenu Menu { get; }

		bool Ready { get; }

		void ShowMenu(uint edge, Point startPostion);

		void HideMenu();

		void CloseMenu();
	}
}
