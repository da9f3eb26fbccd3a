// Stand-in for Unity's WWW: a real HTTP GET or POST (file:// read from disk); `yield return www` waits for it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	/// <summary>
	/// Each request starts in the constructor and joins a shared in-flight list that
	/// WaitForRequests drains. The getters read the finished task, so a failed status still yields
	/// its body beside an error.
	/// </summary>
	public class WWW : CustomYieldInstruction, IDisposable
	{
		private static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
		private static readonly List<Task> inFlight = new List<Task>();
		private readonly Task<byte[]> task;
		private string m_Error;

		public WWW(string url) : this(url, null, null)
		{
		}

		public WWW(string url, byte[] postData) : this(url, postData, null)
		{
		}

		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			this.url = url;
			task = Fetch(url, postData, headers);
			lock (inFlight) {
				inFlight.Add(task);
			}
		}

		// The engine loop waits for requests in flight before a frame, so a reply takes frames, not wall-clock time.
		internal static void WaitForRequests()
		{
			Task[] pending;
			lock (inFlight) {
				pending = inFlight.ToArray();
				inFlight.Clear();
			}
			Task.WaitAll(pending, TimeSpan.FromSeconds(35));
		}

		public string url { get; private set; }

		private async Task<byte[]> Fetch(string address, byte[] postData, Dictionary<string, string> headers)
		{
			try {
				if (address.StartsWith("file://")) {
					return File.ReadAllBytes(new Uri(address).LocalPath);
				}
				HttpRequestMessage request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, address);
				if (postData != null) {
					request.Content = new ByteArrayContent(postData);
				}
				if (headers != null) {
					foreach (KeyValuePair<string, string> header in headers) {
						if (!request.Headers.TryAddWithoutValidation(header.Key, header.Value) && request.Content != null) {
							request.Content.Headers.Remove(header.Key);
							request.Content.Headers.TryAddWithoutValidation(header.Key, header.Value);
						}
					}
				}
				using (HttpResponseMessage response = await client.SendAsync(request).ConfigureAwait(false)) {
					byte[] body = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
					if (!response.IsSuccessStatusCode) {
						m_Error = (int)response.StatusCode + " " + response.ReasonPhrase;
					}
					return body;
				}
			}
			catch (Exception e) {
				m_Error = e.GetBaseException().Message;
				return new byte[0];
			}
		}

		public bool isDone
		{
			get { return task.IsCompleted; }
		}

		public override bool keepWaiting
		{
			get { return !isDone; }
		}

		public string error
		{
			get { return isDone ? m_Error : null; }
		}

		public byte[] bytes
		{
			get { return isDone ? task.Result : new byte[0]; }
		}

		public string text
		{
			get { return Encoding.UTF8.GetString(bytes); }
		}

		/// <summary>
		/// Empty here, whereas Unity's WWW aborts a running download on Dispose.
		/// </summary>
		public void Dispose()
		{
		}
	}
}
