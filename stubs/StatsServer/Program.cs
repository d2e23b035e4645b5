// Stand-in for the IxroLix stats server (the real one is not reachable here).
// Usage: dotnet run --project stubs/StatsServer -- PORT SECRET
// Listens on 127.0.0.1:PORT for POSTs of {"clientTimestamp":N,"entries":[...]} (also proxy form, with the
// absolute URI in the request line: run the game with http_proxy=http://127.0.0.1:PORT). Each entry's "sig"
// must be the lowercase hex MD5 of application + user + session + type + timestamp + SECRET (ASCII).
// Answers 200 and prints the entries, one JSON line each; GET /entries gives them back as a JSON array.
// A bad signature or body gets 400 and nothing of that upload is kept.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;

static class Program
{
	static string _secret;
	static readonly List<string> Entries = new List<string>();

	static void Main(string[] args)
	{
		int port = int.Parse(args[0]);
		_secret = args[1];
		var listener = new TcpListener(IPAddress.Loopback, port);
		listener.Start();
		Console.WriteLine("Stats server on 127.0.0.1:" + port);
		while (true)
		{
			using (var client = listener.AcceptTcpClient())
			{
				client.ReceiveTimeout = 5000;
				try { Serve(client.GetStream()); }
				catch (Exception e) { Console.Error.WriteLine(e.Message); }
			}
		}
	}

	static void Serve(NetworkStream stream)
	{
		string[] requestLine = ReadLine(stream).Split(' ');
		int length = 0;
		for (string line = ReadLine(stream); line != ""; line = ReadLine(stream))
			if (line.StartsWith("Content-Length:", StringComparison.OrdinalIgnoreCase))
				length = int.Parse(line.Substring(15).Trim());
		var body = new byte[length];
		for (int read = 0; read < length; )
		{
			int n = stream.Read(body, read, length - read);
			if (n == 0) break;
			read += n;
		}
		string path = requestLine[1].Contains("://") ? new Uri(requestLine[1]).AbsolutePath : requestLine[1];
		if (requestLine[0] == "GET" && path == "/entries")
			Answer(stream, 200, "[" + string.Join(",", Entries) + "]");
		else if (requestLine[0] == "POST")
		{
			string error = Take(Encoding.UTF8.GetString(body));
			Answer(stream, error == null ? 200 : 400, error ?? "{\"status\":\"ok\"}");
		}
		else
			Answer(stream, 404, "not found");
	}

	static string Take(string body)
	{
		var taken = new List<string>();
		try
		{
			foreach (JsonElement entry in JsonDocument.Parse(body).RootElement.GetProperty("entries").EnumerateArray())
			{
				string data = Field(entry, "application") + Field(entry, "user") + Field(entry, "session") +
					Field(entry, "type") + Field(entry, "timestamp") + _secret;
				string sig = Convert.ToHexString(MD5.HashData(Encoding.ASCII.GetBytes(data))).ToLowerInvariant();
				if (Field(entry, "sig") != sig)
					return "bad signature: " + entry.GetRawText();
				taken.Add(entry.GetRawText());
			}
		}
		catch (Exception e) when (e is JsonException || e is KeyNotFoundException || e is InvalidOperationException)
		{
			return "bad request: " + e.Message;
		}
		foreach (string entry in taken)
		{
			Console.WriteLine(entry);
		}
		Entries.AddRange(taken);
		return null;
	}

	static string Field(JsonElement entry, string name)
	{
		JsonElement value;
		if (!entry.TryGetProperty(name, out value) || value.ValueKind == JsonValueKind.Null)
			return "";
		return value.ValueKind == JsonValueKind.String ? value.GetString() : value.GetRawText();
	}

	static string ReadLine(Stream stream)
	{
		var bytes = new List<byte>();
		for (int b = stream.ReadByte(); b != -1 && b != '\n'; b = stream.ReadByte())
			bytes.Add((byte)b);
		return Encoding.ASCII.GetString(bytes.ToArray()).TrimEnd('\r');
	}

	static void Answer(Stream stream, int status, string text)
	{
		byte[] body = Encoding.UTF8.GetBytes(text);
		string head = "HTTP/1.1 " + status + (status == 200 ? " OK" : status == 400 ? " Bad Request" : " Not Found") +
			"\r\nContent-Type: application/json\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n";
		stream.Write(Encoding.ASCII.GetBytes(head));
		stream.Write(body);
	}
}
