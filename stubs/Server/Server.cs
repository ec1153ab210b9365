// Replacement of the shop server (xwtest/*.php, api/product.php) and of the asset host, serving
// from data/: shops of each picture, products, the current version and the bundle files.
using System;
using System.Collections.Concurrent;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json.Nodes;
using System.Web;

namespace ShopServer
{
	public class Server
	{
		readonly HttpListener listener = new HttpListener();
		readonly string data = Path.Combine(AppContext.BaseDirectory, "data");
		readonly JsonObject shops, products;
		readonly ConcurrentDictionary<string, int> clicks = new ConcurrentDictionary<string, int>();
		public readonly ConcurrentQueue<string> Requests = new ConcurrentQueue<string>();
		public string Address { get; }

		Server (int port)
		{
			shops = JsonNode.Parse(File.ReadAllText(Path.Combine(data, "shops.json"))).AsObject();
			products = JsonNode.Parse(File.ReadAllText(Path.Combine(data, "products.json"))).AsObject();
			Address = "http://127.0.0.1:" + port + "/";
			listener.Prefixes.Add(Address);
			listener.Start();
			listener.BeginGetContext(Serve, null);
		}

		// Port 0 takes a free port.
		public static Server Start (int port = 0)
		{
			if (port == 0)
			{
				TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
				probe.Start();
				port = ((IPEndPoint)probe.LocalEndpoint).Port;
				probe.Stop();
			}
			return new Server(port);
		}

		public void Stop () => listener.Close();

		void Serve (IAsyncResult result)
		{
			HttpListenerContext context;
			try
			{
				context = listener.EndGetContext(result);
				listener.BeginGetContext(Serve, null);
			}
			catch (Exception)
			{
				return;
			}
			string path = Uri.UnescapeDataString(context.Request.RawUrl.Split('?')[0]).TrimStart('/');
			Requests.Enqueue(path);
			NameValueCollection form = HttpUtility.ParseQueryString(new StreamReader(context.Request.InputStream).ReadToEnd());
			byte[] body = Answer(path, form);
			context.Response.StatusCode = body == null ? 404 : 200;
			if (body != null)
				context.Response.OutputStream.Write(body, 0, body.Length);
			context.Response.Close();
		}

		byte[] Answer (string path, NameValueCollection form)
		{
			switch (path)
			{
			case "xwtest/pic.php":
				return Json(Shops(Field(form, "id"))?.FirstOrDefault());
			case "xwtest/findshop.php":
				return Json(Nearest(Field(form, "picid"), Field(form, "lat"), Field(form, "lng")));
			case "xwtest/shopclickad.php":
				return ClickAd(Field(form, "id"));
			case "api/product.php":
				JsonNode url = products[Field(form, "classcode") ?? ""]?[Field(form, "type") ?? ""];
				return url == null ? null : Json(new JsonObject { ["url"] = url.GetValue<string>() });
			case "xwtest/getversion.php":
				return File.ReadAllBytes(Path.Combine(data, "version.json"));
			}
			string file = Path.Combine(data, path);
			return File.Exists(file) ? File.ReadAllBytes(file) : null;
		}

		static string Field (NameValueCollection form, string name) => form.GetValues(name)?[0];

		JsonArray Shops (string picture) => picture != null && shops.ContainsKey(picture) ? shops[picture].AsArray() : null;

		JsonNode Nearest (string picture, string lat, string lng)
		{
			double y, x;
			JsonArray candidates = Shops(picture);
			if (candidates == null || !double.TryParse(lat, NumberStyles.Float, CultureInfo.InvariantCulture, out y)
				|| !double.TryParse(lng, NumberStyles.Float, CultureInfo.InvariantCulture, out x))
				return null;
			return candidates.OrderBy(s => Math.Pow((double)s["lat"] - y, 2) + Math.Pow((double)s["lng"] - x, 2)).FirstOrDefault();
		}

		// An ad is known by its shop's "id", else by its picture's id.
		byte[] ClickAd (string id)
		{
			bool known = shops.Any(p => p.Value.AsArray().Any(s => (string)s["adPic"] != "" && ((string)s["id"] ?? p.Key) == id));
			if (!known)
				return null;
			int count = clicks.AddOrUpdate(id, 1, (key, n) => n + 1);
			return Json(new JsonObject { ["result"] = "success", ["clicks"] = count });
		}

		static byte[] Json (JsonNode node) => node == null ? null : Encoding.UTF8.GetBytes(node.ToJsonString());
	}
}
