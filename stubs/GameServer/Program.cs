// Stand-in for the game's server: listens on 127.0.0.1, routes each path of APIs.cs to its handler and writes the reply with LitJson.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text;
using Game.Api.Model;
using LitJson;

namespace GameServer
{
	/// <summary>
	/// One request: its path, JSON body (or query for a GET) and the device its access token names.
	/// </summary>
	public class Req
	{
		public string path;
		public JsonData body;
		public System.Collections.Specialized.NameValueCollection query;
		public Device device;
		// The address the request came to, such as "http://127.0.0.1:8080".
		public string host;

		public bool Has(string key)
		{
			return body != null && body.IsObject && body.ContainsKey(key) && body[key] != null;
		}

		public int Int(string key, int def = 0)
		{
			if (!Has(key))
			{
				return def;
			}
			JsonData v = body[key];
			if (v.IsInt) return (int)v;
			if (v.IsLong) return (int)(long)v;
			if (v.IsDouble) return (int)(double)v;
			if (v.IsBoolean) return (bool)v ? 1 : 0;
			int parsed;
			return int.TryParse(v.ToString(), out parsed) ? parsed : def;
		}

		public string Str(string key)
		{
			return Has(key) ? body[key].ToString() : null;
		}

		public bool Bool(string key)
		{
			return Has(key) && (body[key].IsBoolean ? (bool)body[key] : Int(key) != 0);
		}

		public List<int> Ints(string key)
		{
			List<int> list = new List<int>();
			if (Has(key) && body[key].IsArray)
			{
				for (int i = 0; i < body[key].Count; i++)
				{
					list.Add(IntOf(body[key][i]));
				}
			}
			return list;
		}

		public static int IntOf(JsonData v)
		{
			if (v == null) return 0;
			if (v.IsInt) return (int)v;
			if (v.IsLong) return (int)(long)v;
			if (v.IsDouble) return (int)(double)v;
			int parsed;
			return int.TryParse(v.ToString(), out parsed) ? parsed : 0;
		}

		public List<JsonData> List(string key)
		{
			List<JsonData> list = new List<JsonData>();
			if (Has(key) && body[key].IsArray)
			{
				for (int i = 0; i < body[key].Count; i++)
				{
					list.Add(body[key][i]);
				}
			}
			return list;
		}
	}

	/// <summary>
	/// A refusal the client reads from the reply's code field (HTTP 200).
	/// </summary>
	public class ApiError : Exception
	{
		public string code;
		public ApiError(string code, string reason) : base(reason)
		{
			this.code = code;
		}
	}

	/// <summary>
	/// A refusal the client reads from the HTTP status (401, 404, ...).
	/// </summary>
	public class HttpFail : Exception
	{
		public int status;
		public HttpFail(int status, string reason) : base(reason)
		{
			this.status = status;
		}
	}

	public static class Program
	{
		public delegate object Handler(Req req);

		public static Dictionary<string, Handler> routes = new Dictionary<string, Handler>();

		// This server's own address, for the pages it names in its replies.
		public static string address;

		// Paths that answer before sign-in: no access token is asked for.
		static readonly string[] openPaths = { "/auth/", "/api/common/", "/m/static/", "/assetbundle/", "/dl_test1/" };

		public static int Main(string[] args)
		{
			HttpListener listener = Start(args.Length > 0 ? int.Parse(args[0]) : 8080, args.Length > 1 ? args[1] : null);
			Console.WriteLine("game server stand-in listening on " + listener.Prefixes.First() + " (seed device id " + State.seedDeviceId + ")");
			Serve(listener);
			return 0;
		}

		/// <summary>
		/// Loads the seed state and listens on the port of 127.0.0.1 (tests start it beside the
		/// player this way, and call it again to begin from the seed).
		/// </summary>
		public static HttpListener Start(int port, string seedPath)
		{
			State.Load(seedPath);
			address = "http://127.0.0.1:" + port;
			PlayerApi.Register();
			UnitApi.Register();
			SocialApi.Register();
			QuestApi.Register();
			EventApi.Register();
			ContentsApi.Register();
			HttpListener listener = new HttpListener();
			listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
			listener.Start();
			return listener;
		}

		public static void Serve(HttpListener listener)
		{
			while (listener.IsListening)
			{
				HttpListenerContext context = listener.GetContext();
				try
				{
					Serve(context);
				}
				catch (Exception e)
				{
					Console.WriteLine("error: " + e);
				}
			}
		}

		static void Serve(HttpListenerContext context)
		{
			HttpListenerRequest request = context.Request;
			string path = request.Url.AbsolutePath;
			while (path.Contains("//"))
			{
				path = path.Replace("//", "/");
			}
			string text;
			using (StreamReader reader = new StreamReader(request.InputStream, Encoding.UTF8))
			{
				text = reader.ReadToEnd();
			}
			int status = 200;
			string reply;
			byte[] bytes = null;
			try
			{
				Req req = new Req();
				req.path = path;
				req.query = request.QueryString;
				req.body = string.IsNullOrWhiteSpace(text) ? new JsonData() : JsonMapper.ToObject(text);
				req.device = State.DeviceOfToken(request.Headers["Authorization"]);
				req.host = request.Url.GetLeftPart(UriPartial.Authority);
				bool open = false;
				foreach (string prefix in openPaths)
				{
					open |= path.StartsWith(prefix);
				}
				if (!open && req.device == null)
				{
					throw new HttpFail(401, "no valid access token");
				}
				Handler handler = Find(path);
				if (handler == null)
				{
					throw new HttpFail(404, "no such path");
				}
				// A device that has no player yet has only sign-up among the player's paths.
				if (!open && !req.device.signed_up && path != "/api/player/signup")
				{
					throw new ApiError("PLY002", "This device has no player yet: sign up first.");
				}
				// A device that signed up a player of its own is served that player's state.
				Game.Api.Model.PlayerSignIn.PlayerSignInResponse seedPlayer = State.player;
				if (req.device != null && req.device.player != null)
				{
					State.player = req.device.player;
				}
				try
				{
					PlayerApi.Stamina();
					// A download (a file's bytes) goes out as it is; a reply model as JSON.
					object result = handler(req);
					bytes = result as byte[];
					reply = bytes != null ? bytes.Length + " bytes" : ToJson(result);
				}
				finally
				{
					State.player = seedPlayer;
				}
			}
			catch (ApiError e)
			{
				Response error = new Response();
				error.code = e.code;
				error.reason = e.Message;
				error.is_error = true;
				reply = ToJson(error);
			}
			catch (HttpFail e)
			{
				status = e.status;
				reply = "{\"reason\":\"" + e.Message + "\"}";
			}
			catch (JsonException e)
			{
				status = 400;
				reply = "{\"reason\":\"bad json: " + e.Message.Replace("\"", "'") + "\"}";
			}
			Console.WriteLine(request.HttpMethod + " " + path + " " + text + " -> " + status + " " + (reply.Length > 300 ? reply.Substring(0, 300) + "..." : reply));
			context.Response.StatusCode = status;
			context.Response.ContentType = bytes != null ? "application/octet-stream" : "application/json; charset=utf-8";
			bytes = bytes ?? Encoding.UTF8.GetBytes(reply);
			context.Response.ContentLength64 = bytes.Length;
			context.Response.OutputStream.Write(bytes, 0, bytes.Length);
			context.Response.Close();
		}

		/// <summary>
		/// Exact paths first; the ranking member path carries ids inside it, so it is matched by
		/// its shape.
		/// </summary>
		static Handler Find(string path)
		{
			Handler handler;
			if (routes.TryGetValue(path, out handler))
			{
				return handler;
			}
			if (path.StartsWith("/api/ranking/") && path.Contains("/members/"))
			{
				routes.TryGetValue("/api/ranking/members", out handler);
			}
			return handler;
		}

		/// <summary>
		/// Writes a reply model with LitJson's writer: its public instance fields and its
		/// read-write properties, which is what JsonMapper.ToObject on the client fills. Constant
		/// fields and read-only properties are left out, as the client cannot set them.
		/// </summary>
		public static string ToJson(object value)
		{
			JsonWriter writer = new JsonWriter();
			Write(writer, value);
			return writer.ToString();
		}

		static void Write(JsonWriter writer, object value)
		{
			if (value == null)
			{
				writer.Write((string)null);
			}
			else if (value is string)
			{
				writer.Write((string)value);
			}
			else if (value is bool)
			{
				writer.Write((bool)value);
			}
			else if (value is int || value is short || value is byte || value is Enum)
			{
				writer.Write(Convert.ToInt32(value));
			}
			else if (value is long)
			{
				writer.Write((long)value);
			}
			else if (value is double || value is float || value is decimal)
			{
				writer.Write(Convert.ToDouble(value));
			}
			else if (value is JsonData)
			{
				((JsonData)value).ToJson(writer);
			}
			else if (value is IDictionary)
			{
				writer.WriteObjectStart();
				foreach (DictionaryEntry entry in (IDictionary)value)
				{
					writer.WritePropertyName(entry.Key.ToString());
					Write(writer, entry.Value);
				}
				writer.WriteObjectEnd();
			}
			else if (value is IEnumerable)
			{
				writer.WriteArrayStart();
				foreach (object item in (IEnumerable)value)
				{
					Write(writer, item);
				}
				writer.WriteArrayEnd();
			}
			else
			{
				writer.WriteObjectStart();
				Type type = value.GetType();
				foreach (FieldInfo field in type.GetFields(BindingFlags.Public | BindingFlags.Instance))
				{
					writer.WritePropertyName(field.Name);
					Write(writer, field.GetValue(value));
				}
				foreach (PropertyInfo property in type.GetProperties(BindingFlags.Public | BindingFlags.Instance))
				{
					if (property.CanRead && property.CanWrite && property.GetIndexParameters().Length == 0)
					{
						writer.WritePropertyName(property.Name);
						Write(writer, property.GetValue(value, null));
					}
				}
				writer.WriteObjectEnd();
			}
		}
	}
}
