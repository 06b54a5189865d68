// The game server stand-in: a plain HTTP/1.1 proxy-style listener that answers the game's API from data/TYPE/NAME.json.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;
using System.Threading.Tasks;

namespace GameServer
{
	/// <summary>
	/// Listens on 127.0.0.1 and answers requests sent to it as a proxy (absolute-form request lines) or directly
	/// (origin-form). A POST to TYPE/NAME answers {"status": {...}, "data": contents of data/TYPE/NAME.json};
	/// a path with no file answers respons_stats 1. A GET of any other path (asset bundles, images) answers a
	/// small blank body. No state and no rules of the game.
	/// </summary>
	public sealed class Server : IDisposable
	{
		/// <summary>The data set's player ID (data/tutorial/registUser.json), sent as status.chk_user_id: a copy whose data answers another player sends that one's.</summary>
		public static readonly string PlayerId = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "data", "tutorial", "registUser.json")))["user_id"].ToString();
		/// <summary>The data set's fixed master update time, sent as status.master_update_time.</summary>
		public const string MasterUpdateTime = "2026/01/01 00:00:00";
		/// <summary>The error code for an API path with no data file (ErrorManager: invalid data received, back to the title).</summary>
		public const int MissingApiErrorCode = 1;

		static readonly byte[] BlankBody = new byte[] { 0, 0, 0, 0 };

		readonly TcpListener listener;
		readonly string dataDirectory;
		readonly CancellationTokenSource cancel = new CancellationTokenSource();
		int disposed;

		/// <summary>Called with one line per answered request: method, path, status. Null: silent.</summary>
		public Action<string> Log;

		public int Port { get; private set; }

		/// <summary>The folder the data files are read from (AppContext.BaseDirectory/data).</summary>
		public string DataDirectory
		{
			get { return dataDirectory; }
		}

		Server(int port)
		{
			dataDirectory = Path.Combine(AppContext.BaseDirectory, "data");
			listener = new TcpListener(IPAddress.Loopback, port);
			listener.Start();
			Port = ((IPEndPoint)listener.LocalEndpoint).Port;
		}

		/// <summary>Starts listening on 127.0.0.1:port (0 = a free port) and returns at once.</summary>
		public static Server Start(int port)
		{
			Server server = new Server(port);
			Thread thread = new Thread(server.AcceptLoop);
			thread.IsBackground = true;
			thread.Name = "GameServer accept";
			thread.Start();
			return server;
		}

		public void Dispose()
		{
			if (Interlocked.Exchange(ref disposed, 1) != 0)
			{
				return;
			}
			cancel.Cancel();
			listener.Stop();
		}

		void AcceptLoop()
		{
			while (!cancel.IsCancellationRequested)
			{
				TcpClient client;
				try
				{
					client = listener.AcceptTcpClient();
				}
				catch (SocketException)
				{
					break;
				}
				catch (ObjectDisposedException)
				{
					break;
				}
				Task.Run(() => Handle(client));
			}
		}

		void Handle(TcpClient client)
		{
			using (client)
			{
				try
				{
					client.ReceiveTimeout = 30000;
					client.SendTimeout = 30000;
					NetworkStream stream = client.GetStream();
					Request request = Request.Read(stream);
					if (request == null)
					{
						return;
					}
					Response response = Answer(request);
					response.Write(stream, request.AcceptsGzip && response.Compressible, request.Method != "HEAD");
					Action<string> log = Log;
					if (log != null)
					{
						log(request.Method + " " + request.Path + " " + response.Status);
					}
				}
				catch (IOException)
				{
				}
				catch (SocketException)
				{
				}
				catch (ObjectDisposedException)
				{
				}
				catch (FormatException)
				{
					// A malformed request (bad Content-Length or chunk size): nothing sensible to answer.
				}
				catch (OverflowException)
				{
				}
			}
		}

		Response Answer(Request request)
		{
			if (request.Method == "CONNECT")
			{
				return Response.Text(501, "Not Implemented", "CONNECT is not served");
			}
			string apiPath = request.Path.Trim('/');
			string file = DataFile(apiPath);
			if (file != null)
			{
				return ApiAnswer(0, 0, ForUsers(File.ReadAllText(file, Encoding.UTF8).Trim(), request.Body));
			}
			if (request.Method == "POST")
			{
				return ApiAnswer(1, MissingApiErrorCode, "{}");
			}
			if (request.Method == "GET" || request.Method == "HEAD")
			{
				Response blank = new Response(200, "OK", "application/octet-stream", BlankBody);
				blank.Compressible = false;
				return blank;
			}
			return Response.Text(405, "Method Not Allowed", "method not allowed");
		}

		string DataFile(string apiPath)
		{
			if (apiPath.Length == 0 || apiPath.Contains("..") || apiPath.Contains("\\"))
			{
				return null;
			}
			string[] parts = apiPath.Split('/');
			if (parts.Length != 2 || parts[0].Length == 0 || parts[1].Length == 0)
			{
				return null;
			}
			string file = Path.Combine(dataDirectory, parts[0], parts[1] + ".json");
			return File.Exists(file) ? file : null;
		}

		// An answer keyed by user ID (char/getUserParty, quest/endMultiQuest) holds the users the request is about, as the game's
		// API answers: the user_ids it names, else the requesting user (token_user_id) and the support_user_ids it names.
		static string ForUsers(string data, byte[] body)
		{
			Dictionary<string, string> form = Encoding.UTF8.GetString(body).Split('&').Select(f => f.Split('=', 2)).Where(f => f.Length == 2)
				.ToDictionary(f => f[0], f => Uri.UnescapeDataString(f[1].Replace('+', ' ')));
			JsonNode post = form.ContainsKey("json_post") ? JsonNode.Parse(form["json_post"]) : null;
			IEnumerable<JsonNode> named = post != null ? post["user_ids"] as JsonArray ?? post["support_user_ids"] as JsonArray : null;
			List<string> users = (named ?? new JsonArray()).Select(id => id.ToString()).ToList();
			if (post == null || post["user_ids"] == null)
			{
				users.Add(form.ContainsKey("token_user_id") ? form["token_user_id"] : string.Empty);
			}
			JsonObject answer = users.Any(user => data.Contains("\"" + user + "\"")) ? JsonNode.Parse(data) as JsonObject : null;
			if (answer == null || !answer.Any(p => users.Contains(p.Key)))
			{
				return data;
			}
			foreach (string other in answer.Select(p => p.Key).Where(k => !users.Contains(k)).ToList())
			{
				answer.Remove(other);
			}
			return answer.ToJsonString();
		}

		static Response ApiAnswer(int responsStats, int errCode, string dataJson)
		{
			string now = DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture);
			StringBuilder json = new StringBuilder();
			json.Append("{\"status\":{\"respons_stats\":").Append(responsStats);
			json.Append(",\"server_time\":\"").Append(now).Append('"');
			json.Append(",\"err_code\":").Append(errCode);
			json.Append(",\"chk_user_id\":\"").Append(PlayerId).Append('"');
			json.Append(",\"master_update_time\":\"").Append(MasterUpdateTime).Append('"');
			json.Append("},\"data\":").Append(dataJson.Length == 0 ? "{}" : dataJson).Append('}');
			return new Response(200, "OK", "application/json; charset=utf-8", Encoding.UTF8.GetBytes(json.ToString()));
		}

		sealed class Request
		{
			public string Method;
			public string Path;
			public Dictionary<string, string> Headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
			public byte[] Body = new byte[0];

			public bool AcceptsGzip
			{
				get
				{
					string value;
					return Headers.TryGetValue("Accept-Encoding", out value) && value.IndexOf("gzip", StringComparison.OrdinalIgnoreCase) >= 0;
				}
			}

			public static Request Read(Stream stream)
			{
				string line = ReadLine(stream);
				if (string.IsNullOrEmpty(line))
				{
					return null;
				}
				string[] parts = line.Split(' ');
				if (parts.Length < 2)
				{
					return null;
				}
				Request request = new Request();
				request.Method = parts[0].ToUpperInvariant();
				string target = parts[1];
				Uri uri;
				if (target.StartsWith("/", StringComparison.Ordinal))
				{
					int query = target.IndexOf('?');
					request.Path = query < 0 ? target : target.Substring(0, query);
				}
				else if (Uri.TryCreate(target, UriKind.Absolute, out uri))
				{
					request.Path = uri.AbsolutePath;
				}
				else
				{
					request.Path = target;
				}
				request.Path = Uri.UnescapeDataString(request.Path);
				while (true)
				{
					string header = ReadLine(stream);
					if (header == null || header.Length == 0)
					{
						break;
					}
					int colon = header.IndexOf(':');
					if (colon > 0)
					{
						request.Headers[header.Substring(0, colon).Trim()] = header.Substring(colon + 1).Trim();
					}
				}
				string length;
				string transfer;
				if (request.Headers.TryGetValue("Content-Length", out length))
				{
					request.Body = ReadExactly(stream, int.Parse(length, CultureInfo.InvariantCulture));
				}
				else if (request.Headers.TryGetValue("Transfer-Encoding", out transfer) && transfer.IndexOf("chunked", StringComparison.OrdinalIgnoreCase) >= 0)
				{
					request.Body = ReadChunked(stream);
				}
				return request;
			}

			static string ReadLine(Stream stream)
			{
				List<byte> bytes = new List<byte>();
				while (true)
				{
					int b = stream.ReadByte();
					if (b < 0)
					{
						return bytes.Count == 0 ? null : Encoding.ASCII.GetString(bytes.ToArray());
					}
					if (b == '\n')
					{
						break;
					}
					bytes.Add((byte)b);
					if (bytes.Count > 65536)
					{
						throw new IOException("request line too long");
					}
				}
				if (bytes.Count > 0 && bytes[bytes.Count - 1] == '\r')
				{
					bytes.RemoveAt(bytes.Count - 1);
				}
				return Encoding.ASCII.GetString(bytes.ToArray());
			}

			static byte[] ReadExactly(Stream stream, int count)
			{
				byte[] buffer = new byte[count];
				int read = 0;
				while (read < count)
				{
					int n = stream.Read(buffer, read, count - read);
					if (n <= 0)
					{
						throw new IOException("connection closed in the body");
					}
					read += n;
				}
				return buffer;
			}

			static byte[] ReadChunked(Stream stream)
			{
				MemoryStream body = new MemoryStream();
				while (true)
				{
					string size = ReadLine(stream);
					if (size == null)
					{
						break;
					}
					int semicolon = size.IndexOf(';');
					int count = int.Parse(semicolon < 0 ? size.Trim() : size.Substring(0, semicolon).Trim(), NumberStyles.HexNumber, CultureInfo.InvariantCulture);
					if (count == 0)
					{
						while (!string.IsNullOrEmpty(ReadLine(stream)))
						{
						}
						break;
					}
					byte[] chunk = ReadExactly(stream, count);
					body.Write(chunk, 0, chunk.Length);
					ReadLine(stream);
				}
				return body.ToArray();
			}
		}

		sealed class Response
		{
			public int Status;
			public string Reason;
			public string ContentType;
			public byte[] Body;
			public bool Compressible = true;

			public Response(int status, string reason, string contentType, byte[] body)
			{
				Status = status;
				Reason = reason;
				ContentType = contentType;
				Body = body;
			}

			public static Response Text(int status, string reason, string text)
			{
				return new Response(status, reason, "text/plain; charset=utf-8", Encoding.UTF8.GetBytes(text));
			}

			public void Write(Stream stream, bool gzip, bool withBody)
			{
				byte[] body = Body;
				if (gzip)
				{
					MemoryStream compressed = new MemoryStream();
					using (GZipStream zip = new GZipStream(compressed, CompressionLevel.Fastest, true))
					{
						zip.Write(body, 0, body.Length);
					}
					body = compressed.ToArray();
				}
				StringBuilder head = new StringBuilder();
				head.Append("HTTP/1.1 ").Append(Status).Append(' ').Append(Reason).Append("\r\n");
				head.Append("Content-Type: ").Append(ContentType).Append("\r\n");
				if (gzip)
				{
					head.Append("Content-Encoding: gzip\r\n");
				}
				head.Append("Content-Length: ").Append(body.Length).Append("\r\n");
				head.Append("Connection: close\r\n\r\n");
				byte[] headBytes = Encoding.ASCII.GetBytes(head.ToString());
				stream.Write(headBytes, 0, headBytes.Length);
				if (withBody)
				{
					stream.Write(body, 0, body.Length);
				}
				stream.Flush();
			}
		}
	}
}
