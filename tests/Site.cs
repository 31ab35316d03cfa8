using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Threading;
using Mono.Data.Sqlite;
using Xunit;

namespace Welririx.Resources.Tests
{
	/// <summary>The built site, served by the web server stand-in on a port of its own, with a new database.</summary>
	public sealed class Site : IDisposable
	{
		const int Port = 8093;
		readonly Process m_Server;
		readonly string m_Database;

		public Site()
		{
			string dir = AppDomain.CurrentDomain.BaseDirectory;
			while (!File.Exists(Path.Combine(dir, "site/bin/WebServer.exe"))) dir = Path.GetDirectoryName(dir);
			string site = Path.Combine(dir, "site");
			m_Database = Path.Combine(site, "App_Data/Resources.db");
			File.Delete(m_Database);
			m_Server = Process.Start(new ProcessStartInfo("mono", "bin/WebServer.exe . " + Port) { WorkingDirectory = site, UseShellExecute = false, RedirectStandardOutput = true });
			m_Server.StandardOutput.ReadLine();
			// The site makes its database at the first query.
			new Browser().Open("/Default.aspx?open=ManufacturerLookUpApplet").Click("Search");
		}

		public void Dispose() { m_Server.Kill(); }

		/// <summary>Runs SQL on the site's database; values go in as @p0, @p1, ….</summary>
		public void Sql(string sql, params object[] values)
		{
			using (var connection = new SqliteConnection("Data Source=" + m_Database))
			{
				connection.Open();
				var command = new SqliteCommand(sql, connection);
				for (int i = 0; i < values.Length; i++) command.Parameters.AddWithValue("@p" + i, values[i]);
				command.ExecuteNonQuery();
			}
		}

		public string Scalar(string sql)
		{
			using (var connection = new SqliteConnection("Data Source=" + m_Database))
			{
				connection.Open();
				return Convert.ToString(new SqliteCommand(sql, connection).ExecuteScalar());
			}
		}

		/// <summary>Replaces the stored manufacturers with these: code, effective and expire dates as days from today.</summary>
		public void Manufacturers(params object[][] rows)
		{
			Sql("DELETE FROM Manufacturer; DELETE FROM ManufacturerContact; DELETE FROM VendorManufacturer");
			for (int i = 0; i < rows.Length; i++)
				Sql("INSERT INTO Manufacturer VALUES (@p0, @p1, @p2, @p3)", i + 2, rows[i][0], Day(rows[i][1]), Day(rows[i][2]));
		}

		static object Day(object days) { return days == null ? null : DateTime.Today.AddDays((int)days).ToString("yyyy-MM-dd HH:mm:ss"); }

		/// <summary>The codes of the stored manufacturers, in key order.</summary>
		public string Codes() { return Scalar("SELECT group_concat(Code, ' ') FROM (SELECT Code FROM Manufacturer ORDER BY ManufacturerKey)"); }

		public static string Url(string path) { return "http://127.0.0.1:" + Port + path; }
	}

	[CollectionDefinition("Site")]
	public class SiteCollection : ICollectionFixture<Site> { }

	/// <summary>A user's browser: it follows redirects, keeps the page's form fields and clicks postback links.</summary>
	public class Browser
	{
		readonly HttpClient m_Client = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer() });
		public string Html { get; private set; }
		public string Url { get; private set; }

		/// <summary>The page's text, without tags.</summary>
		public string Text { get { return Regex.Replace(WebUtility.HtmlDecode(Regex.Replace(Regex.Replace(Html, "(?s)<script.*?</script>", ""), "<[^>]+>", " ")), @"\s+", " "); } }

		public Browser Open(string path) { return Load(m_Client.GetAsync(Site.Url(path)).Result); }

		Browser Load(HttpResponseMessage response)
		{
			Html = response.Content.ReadAsStringAsync().Result;
			Url = response.RequestMessage.RequestUri.ToString();
			Assert.True(response.IsSuccessStatusCode, Html);
			return this;
		}

		/// <summary>The name of the page's field whose name ends with part.</summary>
		public string Field(string part)
		{
			return Regex.Matches(Html, "name=\"([^\"]*)\"").Cast<Match>().Select(m => m.Groups[1].Value).First(n => n.EndsWith(part));
		}

		/// <summary>The value of the page's text field whose name ends with part.</summary>
		public string Value(string part)
		{
			string input = Regex.Match(Html, "<input[^>]*name=\"" + Regex.Escape(Field(part)) + "\"[^>]*>").Value;
			return WebUtility.HtmlDecode(Regex.Match(input, "value=\"([^\"]*)\"").Groups[1].Value);
		}

		/// <summary>
		/// Clicks the postback link with this text (or "control:text", of the control whose name has that part), posting the form as shown but for values: field
		/// name endings, each with its value or values (none unchecks a check box).
		/// </summary>
		public Browser Click(string text, params string[] values)
		{
			string[] parts = text.Split(new[] { ':' }, 2);
			Match link = Regex.Matches(Html, @"__doPostBack\(&#39;([^&]*)&#39;,&#39;([^&]*)&#39;\)"">(<b>)?" + Regex.Escape(parts.Last()) + "<").Cast<Match>()
				.FirstOrDefault(m => parts.Length == 1 || m.Groups[1].Value.Contains(parts[0]));
			Assert.True(link != null, "No link " + text + " in " + Text);
			var form = new List<KeyValuePair<string, string>>();
			foreach (Match input in Regex.Matches(Html, "<input([^>]*)>"))
			{
				string attributes = input.Groups[1].Value, name = Regex.Match(attributes, "name=\"([^\"]*)\"").Groups[1].Value;
				bool box = attributes.Contains("type=\"checkbox\"");
				if (name.Length > 0 && !name.StartsWith("__EVENT") && (!box || attributes.Contains("checked")))
				{
					Match value = Regex.Match(attributes, "value=\"([^\"]*)\"");
					form.Add(new KeyValuePair<string, string>(name, box && !value.Success ? "on" : WebUtility.HtmlDecode(value.Groups[1].Value)));
				}
			}
			for (int i = 0; i < values.Length; i += 2)
			{
				string name = Field(values[i]);
				form.RemoveAll(f => f.Key == name);
				bool box = Html.Contains("type=\"checkbox\" name=\"" + name + "\"");
				form.AddRange(values[i + 1].Split(',').Where(v => v.Length > 0 || !box).Select(v => new KeyValuePair<string, string>(name, v)));
			}
			form.Add(new KeyValuePair<string, string>("__EVENTTARGET", link.Groups[1].Value));
			form.Add(new KeyValuePair<string, string>("__EVENTARGUMENT", link.Groups[2].Value));
			return Load(m_Client.PostAsync(Url, new FormUrlEncodedContent(form)).Result);
		}

		/// <summary>The values of one column of the grid's rows, as shown, joined by spaces.</summary>
		public string Column(string grid, int column)
		{
			string table = Regex.Match(Html, "(?s)<table id=\"[^\"]*" + grid + "\".*?</table>").Value;
			return string.Join(" ", Regex.Matches(table, "(?s)<tr><td><input[^>]*/></td>(.*?)</tr>").Cast<Match>()
				.Select(m => Regex.Matches(m.Groups[1].Value, "<td>(.*?)</td>")[column].Groups[1].Value));
		}
	}
}
