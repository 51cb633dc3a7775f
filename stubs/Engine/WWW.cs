// Stand-in for the engine's web requests (WWW, WWWForm): a real HTTP request over the next frames.
// Requests to the game's own web server (hosts under .example) go to the GAME_WEB setting instead.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWWForm
	{
		internal readonly MultipartFormDataContent content = new MultipartFormDataContent();
		public void AddField(string fieldName, string value) { content.Add(new StringContent(value ?? ""), fieldName); }
		public void AddField(string fieldName, int value) { AddField(fieldName, value.ToString()); }
		public void AddBinaryData(string fieldName, byte[] contents, string fileName, string mimeType = null)
		{
			var part = new ByteArrayContent(contents ?? new byte[0]);
			part.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue(mimeType ?? "application/octet-stream");
			content.Add(part, fieldName, fileName ?? "file");
		}
	}

	public class WWW : CustomYieldInstruction
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(20) };
		readonly Task<HttpResponseMessage> request;
		byte[] data;
		string failure;
		readonly int frame = EngineHost.FrameCount;
		public readonly string url;

		public WWW(string url) : this(url, (WWWForm)null) { }
		public WWW(string url, WWWForm form)
		{
			this.url = Route(url);
			request = form == null ? client.GetAsync(this.url) : client.PostAsync(this.url, form.content);
		}

		/// <summary>The game's own web server is the stand-in at GAME_WEB.</summary>
		static string Route(string url)
		{
			var uri = new Uri(url);
			if (!uri.Host.EndsWith(".example")) return url;
			return EngineHost.GameWeb.TrimEnd('/') + uri.PathAndQuery;
		}

		public bool isDone
		{
			get
			{
				if (!request.IsCompleted) return false;
				if (data == null && failure == null)
				{
					if (request.IsFaulted || request.IsCanceled) failure = request.Exception?.GetBaseException().Message ?? "Request cancelled";
					else
					{
						HttpResponseMessage r = request.Result;
						data = r.Content.ReadAsByteArrayAsync().Result;
						if (!r.IsSuccessStatusCode) failure = (int)r.StatusCode + " " + r.ReasonPhrase;
					}
				}
				return true;
			}
		}
		/// <summary>Done on a later frame: from the next frame on, a coroutine waits for the answer there.</summary>
		public override bool keepWaiting
		{
			get
			{
				if (EngineHost.FrameCount == frame) return true;
				try { request.Wait(TimeSpan.FromSeconds(20)); }
				catch (AggregateException) { }
				return !isDone;
			}
		}
		public string error { get { return isDone ? failure : null; } }
		public byte[] bytes { get { return isDone && data != null ? data : new byte[0]; } }
		public string text { get { return System.Text.Encoding.UTF8.GetString(bytes); } }
		public Texture2D texture
		{
			get
			{
				var t = new Texture2D(2, 2);
				t.LoadImage(bytes);
				return t;
			}
		}
		public static string EscapeURL(string s) { return Uri.EscapeDataString(s ?? ""); }
	}
}
