// Stand-in for the Welririx portal: keeps the open applets in memory for the one user it serves,
// and its home page opens the entry applets.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Compilation;
using System.Web.UI;
using Welririx.Core;
using Welririx.UI.Web;

namespace Welririx.Portal
{
	public static class Portal
	{
		static readonly Dictionary<string, VisualApplet> s_Applets = new Dictionary<string, VisualApplet>();
		static int s_LastId;

		/// <summary>Messages for the next page rendered: (control name or null, text).</summary>
		internal static readonly List<KeyValuePair<string, string>> Messages = new List<KeyValuePair<string, string>>();

		internal static Type FindType(string moniker) { return BuildManager.GetType(moniker, true); }

		internal static VisualApplet Create(string moniker)
		{
			var applet = (VisualApplet)Activator.CreateInstance(FindType(moniker));
			lock (s_Applets)
			{
				applet.VContext.InstanceId = (++s_LastId).ToString();
				s_Applets[applet.VContext.InstanceId] = applet;
			}
			return applet;
		}

		internal static VisualApplet Find(string id)
		{
			VisualApplet applet;
			lock (s_Applets) s_Applets.TryGetValue(id ?? "", out applet);
			return applet;
		}

		internal static void Close(VisualApplet applet)
		{
			lock (s_Applets)
			{
				s_Applets.Remove(applet.VContext.InstanceId);
				foreach (VisualDelegate child in applet.ChildDelegates) s_Applets.Remove(child.Applet.VContext.InstanceId);
			}
		}

		/// <summary>Where the browser goes after this request: the applet's view, or home for null.</summary>
		internal static string Next
		{
			get { return (string)HttpContext.Current.Items["Welririx.Next"]; }
			private set { HttpContext.Current.Items["Welririx.Next"] = value; }
		}

		internal static void Show(VisualApplet applet)
		{
			if (applet != null && applet.Parent != null && applet.Parent.ChildDelegates.Any(d => d.Applet == applet)) return;
			Next = applet == null ? "~/Default.aspx" : applet.ViewUrl + "?aid=" + applet.VContext.InstanceId;
		}

		/// <summary>Opens an applet; one that set no view is closed again.</summary>
		internal static VisualApplet Open(string moniker, params object[] args)
		{
			VisualApplet applet = Create(moniker);
			applet.Open(args);
			if (applet.ViewUrl == null) Close(applet);
			return applet;
		}
	}

	/// <summary>The home page plays the applet that calls the manufacturer picker.</summary>
	public class HomeApplet : VisualApplet
	{
		internal string Picked;

		public HomeApplet() { ViewUrl = "~/Default.aspx"; }

		public Result OnPicked(params object[] args)
		{
			Picked = args.Length > 0 ? (string)args[0] : null;
			return Result.Success;
		}
	}

	public class HomePage : System.Web.UI.Page
	{
		const string Resources = "Welririx.Resources.";
		string m_Picked;

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			string open = Request.QueryString["open"], code = Request.QueryString["code"];
			if (open != null) Portal.Open(Resources + open);
			if (Request.QueryString["pick"] != null)
			{
				var home = (HomeApplet)Portal.Create(typeof(HomeApplet).FullName);
				home.CallChildApplet(Resources + "ManufacturerPopupApplet", home.OnPicked, string.IsNullOrEmpty(code) ? new object[0] : new object[] { code });
			}
			var back = Portal.Find(Request.QueryString["aid"]) as HomeApplet;
			if (back != null)
			{
				m_Picked = back.Picked;
				Portal.Close(back);
			}
			if (Portal.Next != null && Portal.Next != "~/Default.aspx") Response.Redirect(Portal.Next);
		}

		protected override void Render(HtmlTextWriter writer)
		{
			writer.Write("<html><head><title>Portal</title></head><body><h1>Portal</h1>");
			foreach (KeyValuePair<string, string> message in Portal.Messages) writer.Write("<p class=\"message\">" + HttpUtility.HtmlEncode(message.Value) + "</p>");
			Portal.Messages.Clear();
			writer.Write("<ul><li><a href=\"Default.aspx?open=ManufacturerLookUpApplet\">Manufacturer lookup</a></li>"
				+ "<li><a href=\"Default.aspx?open=ManufacturerApplet\">Create manufacturer</a></li></ul>"
				+ "<form method=\"get\" action=\"Default.aspx\"><input type=\"hidden\" name=\"pick\" value=\"1\" />"
				+ "Code: <input name=\"code\" /> <input type=\"submit\" value=\"Pick a manufacturer\" /></form>");
			if (m_Picked != null) writer.Write("<p>Picked manufacturer: <b id=\"picked\">" + HttpUtility.HtmlEncode(m_Picked) + "</b></p>");
			writer.Write("</body></html>");
		}
	}
}
