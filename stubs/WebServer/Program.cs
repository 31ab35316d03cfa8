// Stand-in for IIS: a console web server that hosts the site folder in ASP.NET on 127.0.0.1.
// Usage: WebServer.exe [site folder] [port]
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Web;
using System.Web.Hosting;

namespace Welririx.WebServer
{
	public class Program : MarshalByRefObject
	{
		public static void Main(string[] args)
		{
			string site = Path.GetFullPath(args.Length > 0 ? args[0] : "site");
			int port = args.Length > 1 ? int.Parse(args[1]) : 8080;
			var host = (Program)ApplicationHost.CreateApplicationHost(typeof(Program), "/", site);
			host.Listen(port);
			Console.WriteLine("Serving " + site + " on http://127.0.0.1:" + port + "/");
			Thread.Sleep(Timeout.Infinite);
		}

		public override object InitializeLifetimeService() { return null; }

		public void Listen(int port)
		{
			var listener = new HttpListener();
			listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
			listener.Start();
			new Thread(() => { while (true) { var c = listener.GetContext(); ThreadPool.QueueUserWorkItem(_ => HttpRuntime.ProcessRequest(new Request(c))); } }).Start();
		}
	}

	/// <summary>Hands one HttpListener request to ASP.NET and its answer back.</summary>
	class Request : SimpleWorkerRequest
	{
		readonly HttpListenerContext m_Ctx;
		readonly byte[] m_Body;

		public Request(HttpListenerContext ctx)
			: base(GetPage(ctx), ctx.Request.Url.Query.TrimStart('?'), new StringWriter())
		{
			m_Ctx = ctx;
			var ms = new MemoryStream();
			ctx.Request.InputStream.CopyTo(ms);
			m_Body = ms.ToArray();
		}

		/// <summary>The path below the site; the home page for the site itself.</summary>
		static string GetPage(HttpListenerContext ctx)
		{
			return ctx.Request.Url.AbsolutePath == "/" ? "Default.aspx" : ctx.Request.Url.AbsolutePath.TrimStart('/');
		}

		public override string GetHttpVerbName() { return m_Ctx.Request.HttpMethod; }
		public override string GetRawUrl() { return m_Ctx.Request.RawUrl; }
		public override string GetFilePath() { return "/" + GetPage(m_Ctx); }
		public override string GetKnownRequestHeader(int index) { return m_Ctx.Request.Headers[GetKnownRequestHeaderName(index)]; }
		public override string GetUnknownRequestHeader(string name) { return m_Ctx.Request.Headers[name]; }
		public override byte[] GetPreloadedEntityBody() { return m_Body; }
		public override bool IsEntireEntityBodyIsPreloaded() { return true; }
		public override string GetRemoteAddress() { return m_Ctx.Request.RemoteEndPoint.Address.ToString(); }
		/// <summary>
		/// The status description is ignored, so HttpListener's default reason phrase is sent,
		/// while IIS sends the description that ASP.NET passes.
		/// </summary>
		public override void SendStatus(int statusCode, string statusDescription) { m_Ctx.Response.StatusCode = statusCode; }
		public override void SendKnownResponseHeader(int index, string value) { SendUnknownResponseHeader(GetKnownResponseHeaderName(index), value); }
		public override void SendUnknownResponseHeader(string name, string value)
		{
			if (name == "Content-Length") m_Ctx.Response.ContentLength64 = long.Parse(value);
			else if (name != "Transfer-Encoding") m_Ctx.Response.Headers.Add(name, value);
		}
		public override void SendResponseFromMemory(byte[] data, int length) { m_Ctx.Response.OutputStream.Write(data, 0, length); }
		public override void EndOfRequest() { m_Ctx.Response.Close(); }
	}
}
