// Stand-in for UnityEngine.WWW (Unity engine is not available here): a real HTTP request through HttpClient,
// which honours http_proxy. As a yield instruction it waits one frame, then holds the frame loop until the answer
// is in, so a coroutine resumes in the next frame with the result whatever the real time taken.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : CustomYieldInstruction
	{
		private static readonly HttpClient Client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

		private readonly Task _task;
		private byte[] _bytes;
		private string _error;
		private bool _waited;

		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			var request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
			if (postData != null)
				request.Content = new ByteArrayContent(postData);
			if (headers != null)
			{
				foreach (var h in headers)
				{
					// HttpClient sets the length from the body itself.
					if (h.Key.Equals("Content-Length", StringComparison.OrdinalIgnoreCase))
						continue;
					if (!request.Headers.TryAddWithoutValidation(h.Key, h.Value) && request.Content != null)
						request.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
				}
			}
			_task = Send(request);
		}

		private async Task Send(HttpRequestMessage request)
		{
			try
			{
				using (var response = await Client.SendAsync(request).ConfigureAwait(false))
				{
					_bytes = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
					if (!response.IsSuccessStatusCode)
						_error = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
			}
			catch (Exception e)
			{
				_bytes = new byte[0];
				_error = e.GetBaseException().Message;
			}
		}

		public override bool keepWaiting
		{
			get
			{
				if (!_waited)
					return _waited = true;
				_task.Wait();
				return false;
			}
		}

		public bool isDone
		{
			get { return _task.IsCompleted; }
		}

		public string error
		{
			get { return isDone ? _error : null; }
		}

		public string text
		{
			get { return isDone ? Encoding.UTF8.GetString(_bytes) : string.Empty; }
		}

		public static string UnEscapeURL(string s)
		{
			return WebUtility.UrlDecode(s);
		}
	}
}
