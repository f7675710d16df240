// A small HTTP/1.1 server on TcpListener. The client reaches it as its proxy (HTTP_PROXY), so request lines
// come in absolute form (`GET http://host/path?query HTTP/1.1`); the origin form (`GET /path?query`) is taken too.
// Requests are answered by path alone, from `routes`.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace GameServer
{
	public class HttpRequest
	{
		public string method;
		public string host;
		public string path;
		public string query = string.Empty;		// raw, without '?'
		public readonly Dictionary<string, string> args = new Dictionary<string, string>();

		public string Arg(string key)
		{
			string v;
			return args.TryGetValue(key, out v) ? v : null;
		}
	}

	public class HttpReply
	{
		public int status = 200;
		public string type = "text/plain; charset=utf-8";
		public byte[] body = new byte[0];

		public static HttpReply Text(string text, string type = "application/json; charset=utf-8")
		{
			return new HttpReply { type = type, body = Encoding.UTF8.GetBytes(text) };
		}

		public static HttpReply Json(object value)
		{
			return Text(MiniJSON.jsonEncode(value));
		}

		public static HttpReply Status(int status)
		{
			return new HttpReply { status = status };
		}
	}

	public class HttpServer
	{
		public delegate HttpReply Handler(HttpRequest request);

		public readonly Dictionary<string, Handler> routes = new Dictionary<string, Handler>();
		public int port;
		TcpListener listener;

		public void Start(int port)
		{
			listener = new TcpListener(IPAddress.Loopback, port);
			listener.Start();
			this.port = ((IPEndPoint)listener.LocalEndpoint).Port;
			Task.Run(() => AcceptEach(listener, Serve));
		}

		public void Stop()
		{
			listener.Stop();
		}

		// Takes the listener's connections until it stops, each served on a thread of its own: blocking reads, held for a
		// connection's life, would starve the thread pool.
		internal static async Task AcceptEach(TcpListener listener, Action<TcpClient> serve)
		{
			while (true)
			{
				TcpClient client;
				try { client = await listener.AcceptTcpClientAsync(); }
				catch (Exception) { return; }
				new Thread(() => serve(client)) { IsBackground = true }.Start();
			}
		}

		void Serve(TcpClient client)
		{
			using (client)
			{
				try
				{
					Stream stream = new BufferedStream(client.GetStream());
					while (true)
					{
						string line = ReadLine(stream);
						if (string.IsNullOrEmpty(line))
							return;
						string[] parts = line.Split(' ');
						bool close = parts.Length < 3 || parts[2] == "HTTP/1.0";
						int length = 0;
						string host = null;
						string header;
						while (!string.IsNullOrEmpty(header = ReadLine(stream)))
						{
							int colon = header.IndexOf(':');
							if (colon < 0)
								continue;
							string name = header.Substring(0, colon).Trim().ToLowerInvariant();
							string value = header.Substring(colon + 1).Trim();
							if (name == "content-length")
								length = int.Parse(value);
							else if (name == "host")
								host = value;
							else if ((name == "connection" || name == "proxy-connection") && value.ToLowerInvariant() == "close")
								close = true;
						}
						// The body is read only so the next request starts in the right place, and
						// handlers never get it; only Content-Length framing is read, not chunked
						// transfer coding as HTTP/1.1 also allows.
						if (length > 0)
							stream.ReadExactly(new byte[length], 0, length);

						HttpReply reply = Answer(parts[0], parts.Length > 1 ? parts[1] : "/", host);
						// Every status other than 200 goes out with the reason phrase "Error",
						// unlike standard HTTP, where each code has its own phrase; clients act on
						// the number.
						string head = "HTTP/1.1 " + reply.status + " " + (reply.status == 200 ? "OK" : "Error") + "\r\n"
							+ "Content-Type: " + reply.type + "\r\nContent-Length: " + reply.body.Length + "\r\n"
							+ (close ? "Connection: close\r\n" : string.Empty) + "\r\n";
						byte[] headBytes = Encoding.ASCII.GetBytes(head);
						stream.Write(headBytes, 0, headBytes.Length);
						stream.Write(reply.body, 0, reply.body.Length);
						stream.Flush();
						if (close)
							return;
					}
				}
				catch (IOException) { }
				catch (SocketException) { }
			}
		}

		HttpReply Answer(string method, string target, string host)
		{
			HttpRequest request = new HttpRequest { method = method, host = host };
			int scheme = target.IndexOf("://");
			if (scheme > 0 && !target.StartsWith("/"))
			{
				int slash = target.IndexOf('/', scheme + 3);
				request.host = slash < 0 ? target.Substring(scheme + 3) : target.Substring(scheme + 3, slash - scheme - 3);
				target = slash < 0 ? "/" : target.Substring(slash);
			}
			int q = target.IndexOf('?');
			request.path = q < 0 ? target : target.Substring(0, q);
			if (q >= 0)
			{
				request.query = target.Substring(q + 1);
				foreach (string pair in request.query.Split('&'))
				{
					if (pair.Length == 0)
						continue;
					int eq = pair.IndexOf('=');
					string key = Decode(eq < 0 ? pair : pair.Substring(0, eq));
					request.args[key] = eq < 0 ? string.Empty : Decode(pair.Substring(eq + 1));
				}
			}
			Handler handler;
			// Routes are matched on the exact path alone, so any method and any host reach the
			// same handler, and a trailing slash or a case difference gives 404.
			if (!routes.TryGetValue(request.path, out handler))
				return HttpReply.Status(404);
			try
			{
				return handler(request);
			}
			catch (Exception e)
			{
				Console.WriteLine("GameServer: " + request.path + ": " + e);
				return HttpReply.Status(500);
			}
		}

		static string Decode(string s)
		{
			return Uri.UnescapeDataString(s.Replace('+', ' '));
		}

		static string ReadLine(Stream stream)
		{
			StringBuilder sb = new StringBuilder();
			int b;
			while ((b = stream.ReadByte()) >= 0 && b != '\n')
				if (b != '\r')
					sb.Append((char)b);
			return b < 0 && sb.Length == 0 ? null : sb.ToString();
		}

		// A blank (light grey) square PNG, made here: it answers every avatar request.
		public static byte[] BlankPng(int size)
		{
			MemoryStream raw = new MemoryStream();
			for (int y = 0; y < size; y++)
			{
				raw.WriteByte(0);
				for (int x = 0; x < size * 3; x++)
					raw.WriteByte(0xD0);
			}
			MemoryStream packed = new MemoryStream();
			using (ZLibStream z = new ZLibStream(packed, CompressionLevel.Optimal, true))
				raw.WriteTo(z);

			MemoryStream png = new MemoryStream();
			png.Write(new byte[] {0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A});
			byte[] header = new byte[13];
			BigEndian(header, 0, (uint)size);
			BigEndian(header, 4, (uint)size);
			header[8] = 8;	// bit depth
			header[9] = 2;	// RGB
			Chunk(png, "IHDR", header);
			Chunk(png, "IDAT", packed.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static void Chunk(MemoryStream png, string type, byte[] data)
		{
			byte[] chunk = new byte[data.Length + 12];
			BigEndian(chunk, 0, (uint)data.Length);
			Encoding.ASCII.GetBytes(type, 0, 4, chunk, 4);
			Array.Copy(data, 0, chunk, 8, data.Length);
			uint crc = 0xFFFFFFFF;
			for (int i = 4; i < data.Length + 8; i++)
			{
				crc ^= chunk[i];
				for (int k = 0; k < 8; k++)
					crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
			}
			BigEndian(chunk, data.Length + 8, ~crc);
			png.Write(chunk, 0, chunk.Length);
		}

		static void BigEndian(byte[] b, int at, uint v)
		{
			b[at] = (byte)(v >> 24);
			b[at + 1] = (byte)(v >> 16);
			b[at + 2] = (byte)(v >> 8);
			b[at + 3] = (byte)v;
		}
	}
}
