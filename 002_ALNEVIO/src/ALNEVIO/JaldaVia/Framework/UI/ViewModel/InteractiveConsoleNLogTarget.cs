/*
 * NLog target named InteractiveConsole that copies each rendered log line to every interactive
 * console view model currently registered. A console receives output only between its
 * RegisterConsole and UnregisterConsole calls. With no consoles registered, events are dropped.
 */
using NLog;
using NLog.Config;
using NLog.Targets;
using ALNEVIO.JaldaVia.Utils.Time;
using GalaSoft.MvvmLight.Command;
using System.Collections.Generic;
using ActiproSoftware.Text;
using ActiproSoftware.Text.Implementation;
using ActiproSoftware.Text.Languages.Python.Reflection;
using ActiproSoftware.Text.Languages.Python.Implementation;
using System.Collections.Concurrent;
using System.Windows;

namespace ALNEVIO.JaldaVia.Framework.UI.ViewModel
{
	[Target("InteractiveConsole")]
	public sealed class InteractiveConsoleNLogTarget : TargetWithLayout
	{
		public InteractiveConsoleNLogTarget()
		{

		}

		/// <summary>
		/// Shared by every target instance, and locked, so a console can register or unregister
		/// while a log event is written.
		/// </summary>
		static List<InteractiveConsoleViewModel> activeConsoles = new List<InteractiveConsoleViewModel>();
		public static void RegisterConsole(InteractiveConsoleViewModel console)
		{
			lock (activeConsoles)
				activeConsoles.Add(console);
		}

		public static void UnregisterConsole(InteractiveConsoleViewModel console)
		{
			lock (activeConsoles)
				activeConsoles.Remove(console);
		}

		protected override void Write(LogEventInfo logEvent)
		{
			lock (activeConsoles)
				foreach (var item in activeConsoles)
				{
					// Each event is rendered once per console and gets a trailing newline. Because
					// write runs under the lock, a slow console delays logging on every thread.
					item.write(Layout.Render(logEvent) + "\n");
				}
		}


	}

}
