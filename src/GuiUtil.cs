/*
 * Sets Enabled to false or to true on each menu item in the given array; a null array throws.
 */
using System.Windows.Forms;

namespace PocketPodcasts
{
	internal static class GuiUtil
	{
		public static void DisableMenuItems(MenuItem[] menuItems)
		{
			foreach (MenuItem menuItem in menuItems)
			{
				menuItem.Enabled = false;
			}
		}

		public static void EnableMenuItems(MenuItem[] menuItems)
		{
			foreach (MenuItem menuItem in menuItems)
			{
				menuItem.Enabled = true;
			}
		}
	}
}
