/*
 * Reads build configuration to decide whether a debug console should be shown, and can clone a
 * console object that survives scene loads. Initialize sets the IsEnable flag before invoking its
 * callback.
 */
using System;
using UnityEngine;

namespace Valbezo
{
	public class DebugConsoleSystem : ISystem
	{
		private DebugConsoleSystem() {}

		private static DebugConsoleSystem _instance = null;
		public static DebugConsoleSystem Instance {
			get {
				if (_instance == null) {
					_instance = new DebugConsoleSystem();
				}
				return _instance;
			}
		}

		public void Initialize(Action callback)
		{
			// Only the exact string "true" under either key enables the console, so "True" leaves
			// it disabled.
			IsEnable = PlatformBridge.Instance.GetBuildConfigVariable("valbezo.debug.displayConsole") == "true"
				|| PlatformBridge.Instance.GetBuildConfigVariable("com.valbezo.game.debug.displayConsole") == "true";
				
			if (callback != null) {
				callback();
			}
		}

		public void InstantiateDebugConsole(global::DebugConsole debugConsole)
		{
			if(debugConsole != null) {
				UnityEngine.Object debugConsoleObj = UnityEngine.Object.Instantiate(debugConsole);
				// Keeps the clone alive across scene changes; a null argument creates nothing.
				UnityEngine.Object.DontDestroyOnLoad(debugConsoleObj);
			}
		}

		/// <summary>
		/// Stays false until Initialize runs.
		/// </summary>
		public bool IsEnable
		{
			get;
			private set;
		}
	}
}
