// Stands in for the game's web server (high scores, friends' leaderboard, share image): a plain local HTTP stand-in, not the real service.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Text;
using System.Threading;
using Newtonsoft.Json;

public static class GameWebServer
{
	class Entry
	{
		public string Fbid;
		public string Name;
		public string Image;
		public int Score;
	}

	static readonly object gate = new object();
	static readonly Dictionary<string, Entry> scores = new Dictionary<string, Entry>();
	static HttpListener listener;
	static Thread thread;
	static byte[] shareImage;

	public static void Start(string prefix)
	{
		Stop();
		if (!prefix.EndsWith("/"))
			prefix += "/";
		lock (gate)
			scores.Clear();
		HttpListener running = new HttpListener();
		running.Prefixes.Add(prefix);
		running.Start();
		listener = running;
		thread = new Thread(() => Serve(running));
		thread.IsBackground = true;
		thread.Start();
	}

	public static void Stop()
	{
		if (listener == null)
			return;
		listener.Close();
		thread.Join();
		listener = null;
		thread = null;
	}

	static void Serve(HttpListener running)
	{
		while (true) {
			HttpListenerContext context;
			try {
				context = running.GetContext();
			} catch (Exception) {
				return;
			}
			try {
				Answer(context);
			} catch (Exception e) {
				Send(context, 500, "text/plain", Encoding.UTF8.GetBytes(e.Message));
			}
		}
	}

	static void Answer(HttpListenerContext context)
	{
		string path = context.Request.Url.AbsolutePath;
		System.Collections.Specialized.NameValueCollection query = context.Request.QueryString;

		if (path == "/webapi/UpdateHighScore") {
			int score;
			string fbid = query["fbid"];
			if (string.IsNullOrEmpty(fbid) || !int.TryParse(query["score"], out score)) {
				Send(context, 400, "text/plain", Encoding.UTF8.GetBytes("fbid and score are required"));
				return;
			}
			lock (gate) {
				Entry entry;
				if (!scores.TryGetValue(fbid, out entry) || score > entry.Score)
					scores[fbid] = new Entry { Fbid = fbid, Name = query["name"] ?? string.Empty, Image = query["image"] ?? string.Empty, Score = score };
			}
			Send(context, 200, "application/json", Encoding.UTF8.GetBytes("true"));
		} else if (path == "/webapi/ReturnLeaders") {
			List<Entry> sorted;
			lock (gate)
				sorted = new List<Entry>(scores.Values);
			sorted.Sort((a, b) => a.Score != b.Score ? b.Score.CompareTo(a.Score) : string.CompareOrdinal(a.Fbid, b.Fbid));
			List<object> rows = new List<object>();
			for (int i = 0; i < sorted.Count; i++)
				rows.Add(new { Row = i + 1, LeaderBoardName = sorted[i].Name, LeaderBoardImage = sorted[i].Image, LeaderBoardScore = sorted[i].Score, fbid = sorted[i].Fbid });
			Send(context, 200, "application/json", Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(rows)));
		} else if (path == "/webapi/GetShareImage") {
			lock (gate) {
				if (shareImage == null)
					shareImage = BlankPng(1024, 1024);
			}
			Send(context, 200, "image/png", shareImage);
		} else {
			Send(context, 404, "text/plain", Encoding.UTF8.GetBytes("not found: " + path));
		}
	}

	static void Send(HttpListenerContext context, int status, string type, byte[] body)
	{
		context.Response.StatusCode = status;
		context.Response.ContentType = type;
		context.Response.ContentLength64 = body.Length;
		context.Response.OutputStream.Write(body, 0, body.Length);
		context.Response.Close();
	}

	// A white RGB image: each row is a filter byte (0) and three bytes a pixel.
	static byte[] BlankPng(int width, int height)
	{
		int stride = width * 3 + 1;
		byte[] raw = new byte[stride * height];
		for (int i = 0; i < raw.Length; i++)
			raw[i] = i % stride == 0 ? (byte)0 : (byte)255;

		MemoryStream packed = new MemoryStream();
		using (ZLibStream zlib = new ZLibStream(packed, CompressionLevel.Optimal, true))
			zlib.Write(raw, 0, raw.Length);

		byte[] header = new byte[13];
		WriteInt(header, 0, width);
		WriteInt(header, 4, height);
		header[8] = 8;
		header[9] = 2;

		MemoryStream png = new MemoryStream();
		png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
		Chunk(png, "IHDR", header);
		Chunk(png, "IDAT", packed.ToArray());
		Chunk(png, "IEND", new byte[0]);
		return png.ToArray();
	}

	static void Chunk(MemoryStream png, string type, byte[] data)
	{
		byte[] length = new byte[4];
		WriteInt(length, 0, data.Length);
		byte[] name = Encoding.ASCII.GetBytes(type);
		byte[] crc = new byte[4];
		WriteInt(crc, 0, (int)Crc(name, data));
		png.Write(length, 0, 4);
		png.Write(name, 0, 4);
		png.Write(data, 0, data.Length);
		png.Write(crc, 0, 4);
	}

	static uint Crc(byte[] name, byte[] data)
	{
		uint c = 0xFFFFFFFF;
		for (int i = 0; i < name.Length + data.Length; i++) {
			c ^= i < name.Length ? name[i] : data[i - name.Length];
			for (int k = 0; k < 8; k++)
				c = (c & 1) != 0 ? 0xEDB88320 ^ (c >> 1) : c >> 1;
		}
		return c ^ 0xFFFFFFFF;
	}

	static void WriteInt(byte[] buffer, int at, int value)
	{
		buffer[at] = (byte)(value >> 24);
		buffer[at + 1] = (byte)(value >> 16);
		buffer[at + 2] = (byte)(value >> 8);
		buffer[at + 3] = (byte)value;
	}
}
