using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

namespace Valbezo {
	internal class TextureDownloader {
		// Constructor is private to allow singleton access
		private TextureDownloader() { }

		private static TextureDownloader _instance = null;
		public static TextureDownloader Instance {
			get {
				if (_instance == null)
					_instance = new TextureDownloader ();
				return _instance;
			}
		}

		// Concrete behaviour used only to run coroutines
		private sealed class CoroutinerBehaviour : MonoBehaviour { }

		// Coroutiner property
		private static MonoBehaviour _coroutiner;
		private static MonoBehaviour Coroutiner {
			get {
				// Unity's == also reports a destroyed component as null, so a destroyed coroutiner
				// gets recreated here.
				if (_coroutiner == null) {
					// Create a game object to attach the coroutiner to
					GameObject go = new GameObject ("TextureDownloaderCoroutiner", typeof(CoroutinerBehaviour));
					_coroutiner = go.GetComponent<MonoBehaviour> ();
					// Without this, a scene load would destroy the object and stop pending
					// downloads before their callbacks run.
					GameObject.DontDestroyOnLoad (go);
				}

				return _coroutiner;
			}
		}


		// Response coroutine
		IEnumerator ResponseCoroutine (WWW www, Action<Texture2D> callback) {
			yield return www;
			if (www.error == null) {
				callback(www.texture);
			}
			else {
				// Callers must handle null for any failed download.
				callback(null);
			}
			www.Dispose();
		}


		// Start the coroutine that launches the request
		public void LoadTextureFromUrl(string url, Action<Texture2D> callback) {
			WWW www = new WWW (url);
			Coroutiner.StartCoroutine(ResponseCoroutine(www, callback));
		}
	}
}
