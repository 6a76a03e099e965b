/*
 * Loads settings and the downloaded list, then runs the main form until it closes.
 */
using System;
using System.Windows.Forms;
using PocketPodcasts;
using System.Resources;


namespace PocketPodcasts
{
	internal static class Program
	{
		[MTAThread]
		private static void Main() 
		{
			Globals.Load();
			Application.Run(new MainForm());
		}
	}
}
