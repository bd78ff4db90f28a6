/*
 * Exposes one read-only flag, consoleEnabled, set to false.
 */
using UnityEngine;

namespace LunarConsolePlugin
{
	public static class LunarConsoleSettings
	{
		public static readonly bool consoleEnabled = false;
	}
}
