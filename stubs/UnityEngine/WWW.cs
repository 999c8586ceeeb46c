// Stand-in for the game engine's downloads: http URLs through HttpClient, file URLs from disk. The
// request starts when the object is made, as in the engine, and goes on if the coroutine stops.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine {
	public class WWWForm {
		internal readonly Dictionary<string, string> fields = new Dictionary<string, string>();
		public void AddField(string fieldName, int i) {
			fields[fieldName] = i.ToString();
		}
	}

	public class WWW : IDisposable {
		static readonly HttpClient client = new HttpClient();
		/// <summary>
		/// Every request made, so that the start can wait for the last ones before it ends.
		/// </summary>
		public static readonly List<Task> requests = new List<Task>();
		internal readonly Task task;
		byte[] data = new byte[0];
		string failure;

		public WWW(string url) : this(url, null) {
		}
		public WWW(string url, WWWForm form) {
			task = load(url, form);
			requests.Add(task);
		}

		async Task load(string url, WWWForm form) {
			try {
				if (url.StartsWith("file://")) {
					data = File.ReadAllBytes(url.Substring("file://".Length));
					return;
				}
				HttpResponseMessage response = form == null ? await client.GetAsync(url) : await client.PostAsync(url, new FormUrlEncodedContent(form.fields));
				data = await response.Content.ReadAsByteArrayAsync();
				if (!response.IsSuccessStatusCode) {
					failure = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
			} catch (Exception e) {
				failure = e.Message;
			}
		}

		public bool isDone {
			get { return task.IsCompleted; }
		}
		public string error {
			get { return failure; }
		}
		public byte[] bytes {
			get { return data; }
		}
		// A leading byte-order mark stays in the text.
		public string text {
			get { return Encoding.UTF8.GetString(data); }
		}

		// Reads the length of a plain PCM WAV file: the data after its 44-byte header over the byte
		// rate it gives. Nothing is decoded or played.
		public AudioClip GetAudioClip(bool threeD) {
			return new AudioClip { length = (data.Length - 44) / (float)BitConverter.ToInt32(data, 28) };
		}

		public void Dispose() {
		}
	}
}
