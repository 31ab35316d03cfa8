// Stand-in for the Welririx platform's web controls and the page that joins a view to its applet.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.UI.Web.Controls
{
	/// <summary>A control whose value goes into VContext.ControlValues under its decorated name.</summary>
	interface IValueControl
	{
		string Bind { get; }
		object Value { get; set; }
	}

	/// <summary>
	/// Base of every view page: finds the applet named by the URL, fills ControlValues and the
	/// bound components, runs the rules the controls fire, and redirects when the view changes.
	/// </summary>
	public class Page : System.Web.UI.Page
	{
		internal VisualApplet Applet;
		readonly LiteralControl m_Header = new LiteralControl();
		readonly List<KeyValuePair<string, string>> m_Validation = new List<KeyValuePair<string, string>>();

		public string HeaderTitle { get; set; }

		internal static IEnumerable<Control> Descendants(Control root)
		{
			foreach (Control c in root.Controls)
			{
				yield return c;
				foreach (Control d in Descendants(c)) yield return d;
			}
		}

		internal static bool InSearchLayout(Control c)
		{
			for (Control p = c.Parent; p != null; p = p.Parent)
				if (p is SearchGridLayout) return true;
			return false;
		}

		/// <summary>The applet whose rules a control runs: an embedded child's, else the page's.</summary>
		internal VisualApplet AppletFor(Control c)
		{
			for (Control p = c.Parent; p != null; p = p.Parent)
				if (p is UserControlContainer && ((UserControlContainer)p).Child != null) return ((UserControlContainer)p).Child;
			return Applet;
		}

		IEnumerable<VisualApplet> Applets { get { return new[] { Applet }.Concat(Applet.ChildDelegates.Select(d => d.Applet)).ToList(); } }

		protected override void OnInit(EventArgs e)
		{
			base.OnInit(e);
			Applet = Portal.Portal.Find(Request.QueryString["aid"]);
			if (Applet == null) Response.Redirect("~/Default.aspx");
			Applet.VContext.Page.ViewPage = Path.GetFileName(Request.Path);
			Applet.VContext.Page.Current = this;
			Form.Controls.AddAt(0, m_Header);
			Control view = FindControl("phView");
			if (view != null && Applet.Ascx != null) AddView(view, Applet.Ascx);
			Restore(this);
		}

		/// <summary>Loads an .ascx into parent, under an ID that stays the same on the requests after.</summary>
		internal static void AddView(Control parent, string path)
		{
			Control view = parent.Page.LoadControl(path);
			view.ID = parent.ID + "View";
			parent.Controls.Add(view);
		}

		/// <summary>Puts back the tab contents and embedded children of the last request.</summary>
		void Restore(Control c)
		{
			if (c is TabPane) ((TabPane)c).Restore();
			if (c is UserControlContainer) ((UserControlContainer)c).Embed();
			for (int i = 0; i < c.Controls.Count; i++) Restore(c.Controls[i]);
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			foreach (VisualApplet applet in Applets) applet.RetrieveStateSettings();
			foreach (IValueControl control in Descendants(this).OfType<IValueControl>().ToList())
			{
				VisualApplet applet = AppletFor((Control)control);
				Hashtable values = applet.VContext.ControlValues;
				string name = ((Control)control).ClientID;
				bool bound = control.Bind != null && !(control is Grid) && !InSearchLayout((Control)control);
				if (IsPostBack)
				{
					object value = values[name] = control.Value;
					if (bound && !(value is string && control is EditBox && ((EditBox)control).Date))
						applet.SetComponentProperty(control.Bind, value);
				}
				else
				{
					if (values.Contains(name)) control.Value = values[name];
					if (bound) control.Value = applet.GetComponentProperty(control.Bind);
					values[name] = control.Value;
				}
			}
			foreach (VisualApplet applet in Applets.Where(a => a.Opened))
			{
				applet.Opened = false;
				Run(applet, null, a => a.InitialLoad());
			}
		}

		/// <summary>Runs a rule on an applet; after a child's rule, the parent's CheckContinue.</summary>
		internal void Run(VisualApplet applet, string sourceId, Action<VisualApplet> rule)
		{
			applet.VContext.SourceID = sourceId;
			try
			{
				rule(applet);
				if (applet != Applet) Applet.CheckContinue();
			}
			catch (Exception ex)
			{
				applet.OpenErrorBox(ex);
			}
		}

		internal void Run(Control source, string sourceId, string method, params object[] args)
		{
			Run(AppletFor(source), sourceId, a => a.RunRule(method, args));
		}

		protected override void OnPreRender(EventArgs e)
		{
			base.OnPreRender(e);
			foreach (VisualApplet applet in Applets) applet.SaveStateSettings(false);
			if (Portal.Portal.Next != null) Response.Redirect(Portal.Portal.Next);
			string title = HeaderTitle ?? Applet.Title;
			string header = "<p><a href=\"" + ResolveUrl("~/Default.aspx") + "\">Home</a></p>" + (title == null ? "" : "<h2>" + HttpUtility.HtmlEncode(title) + "</h2>");
			List<Control> all = Descendants(this).ToList();
			foreach (KeyValuePair<string, string> message in Portal.Portal.Messages)
			{
				if (message.Key != null && all.Any(c => c is IValueControl && (c.ClientID == message.Key || c.ID == message.Key)))
					m_Validation.Add(message);
				else
					header += "<p class=\"message\">" + HttpUtility.HtmlEncode(message.Value) + "</p>";
			}
			Portal.Portal.Messages.Clear();
			m_Header.Text = header;
		}

		internal void RenderValidation(HtmlTextWriter writer, Control control)
		{
			foreach (KeyValuePair<string, string> message in m_Validation.Where(m => m.Key == control.ClientID || m.Key == control.ID))
				writer.Write("<span class=\"validation\">" + HttpUtility.HtmlEncode(message.Value) + "</span>");
		}
	}

	public class InfoViewerPage : Page { }

	/// <summary>The platform's bases of its edit box and button, over ASP.NET's.</summary>
	public class TextBox : System.Web.UI.WebControls.TextBox { }
	public class LinkButton : System.Web.UI.WebControls.LinkButton { }

	public class EditBox : TextBox, IValueControl
	{
		public string Bind { get; set; }
		public bool Required { get; set; }
		/// <summary>A date field: its value is a DateTime, NullDefault.DateTimeDefault when empty.</summary>
		public bool Date { get; set; }
		/// <summary>The rule to run when the text changes.</summary>
		public string Method { get; set; }

		internal bool InSearchLayout { get { return Welririx.UI.Web.Controls.Page.InSearchLayout(this); } }
		public override string ClientID { get { return InSearchLayout ? "SearchEdit_" + ID : base.ClientID; } }

		public object Value
		{
			get
			{
				DateTime date;
				if (!Date) return Text;
				if (Text.Trim().Length == 0) return NullDefault.DateTimeDefault;
				return DateTime.TryParse(Text, out date) ? (object)date : Text;
			}
			set { Text = value is DateTime ? ((DateTime)value == NullDefault.DateTimeDefault ? "" : ((DateTime)value).ToShortDateString()) : Convert.ToString(value); }
		}

		protected override void OnTextChanged(EventArgs e)
		{
			base.OnTextChanged(e);
			if (Method != null) ((Page)Page).Run(this, ClientID, Method);
		}

		protected override void Render(HtmlTextWriter writer)
		{
			base.Render(writer);
			((Page)Page).RenderValidation(writer, this);
		}
	}

	public class TextButton : LinkButton
	{
		/// <summary>The rule the button runs.</summary>
		public string Method { get; set; }

		protected override void OnClick(EventArgs e)
		{
			base.OnClick(e);
			((Page)Page).Run(this, ClientID, Method);
		}
	}

	public class CheckBox : System.Web.UI.WebControls.CheckBox, IValueControl
	{
		public string Bind { get; set; }
		public object Value { get { return Checked; } set { Checked = (bool)value; } }
	}

	public class GroupBox : Panel { }
	public class NavigationBar : Panel { }
	public class SearchGridLayout : Panel { }

	/// <summary>The platform's comment widget: a plain input that keeps nothing.</summary>
	public class HTMLComments : TextBox { }

	/// <summary>The platform's document widget: a plain input that keeps nothing.</summary>
	public class AttachmentsCtl : TextBox { }

	/// <summary>Embeds the child applet Moniker, showing its view inside the container.</summary>
	public class UserControlContainer : Control
	{
		public string Moniker { get; set; }
		public string Bind { get; set; }
		internal VisualApplet Child;

		internal void Embed()
		{
			if (Moniker == null) return;
			var page = (Page)Page;
			VisualApplet owner = page.AppletFor(this);
			VisualDelegate child = owner.FindChild(Moniker);
			if (child == null)
			{
				child = new VisualDelegate { Moniker = Moniker, Bind = Bind, Applet = Portal.Portal.Create(Moniker) };
				child.Applet.Parent = owner;
				owner.ChildDelegates.Add(child);
				child.Applet.Open(new object[0]);
			}
			Child = child.Applet;
			Child.VContext.Page.ViewPage = owner.VContext.Page.ViewPage;
			Child.VContext.Page.Current = page;
			Welririx.UI.Web.Controls.Page.AddView(this, Child.Ascx ?? Child.ViewUrl);
		}
	}

	/// <summary>Tabs: a header link per TabPage runs its Method with the tab's ID; one tab shows.</summary>
	[ParseChildren(false)]
	public class TabPane : WebControl, IPostBackEventHandler
	{
		protected override void AddParsedSubObject(object obj)
		{
			if (obj is TabPage) Controls.Add((TabPage)obj);
		}

		internal string StateName { get { return "Tab_" + ClientID; } }

		internal void Restore()
		{
			var shown = (string)((Page)Page).AppletFor(this).GetStateValue(StateName);
			if (shown != null) Controls.Cast<TabPage>().First(t => t.ID == shown.Split('|')[0]).Show(shown.Split('|')[1]);
		}

		public void RaisePostBackEvent(string tab)
		{
			((Page)Page).Run(this, ClientID, Controls.Cast<TabPage>().First(t => t.ID == tab).Method, tab);
		}

		protected override void Render(HtmlTextWriter writer)
		{
			writer.Write("<div class=\"tabs\">");
			foreach (TabPage tab in Controls)
				writer.Write(" <a href=\"" + HttpUtility.HtmlAttributeEncode(Page.ClientScript.GetPostBackClientHyperlink(this, tab.ID)) + "\">" + (tab.HasControls() ? "<b>" + tab.Text + "</b>" : tab.Text) + "</a>");
			writer.Write("</div>");
			RenderChildren(writer);
		}
	}

	[ParseChildren(false)]
	public class TabPage : Control
	{
		public string Text { get; set; }
		/// <summary>The rule that fills the tab.</summary>
		public string Method { get; set; }
		public string AppletId { get; set; }

		internal void Show(string path)
		{
			foreach (Control tab in Parent.Controls) tab.Controls.Clear();
			Welririx.UI.Web.Controls.Page.AddView(this, path);
		}

		/// <summary>Shows the .ascx in this tab, now and on the requests after.</summary>
		public Result LoadContent(string path)
		{
			Show(path);
			((Page)Page).AppletFor(this).SaveStateValue(((TabPane)Parent).StateName, ID + "|" + path);
			return Result.Success;
		}
	}

	public class GridColumn : Control
	{
		/// <summary>The value shown: "Table.Field" in a search grid, a path from the item in a bound one.</summary>
		public string Bind { get; set; }
		public string HeaderText { get; set; }
		/// <summary>A rule that the add row's cell of this column can run to pick a value.</summary>
		public string PopupMethod { get; set; }
	}

	/// <summary>
	/// A grid of a bound component collection (Bind), or of the search results when it has no Bind.
	/// Rows are marked with check boxes; actions: add (AddRow cells, or the rule AddMethod), delete
	/// (the rule DeleteMethod, else DeleteGridRows), and view (opens the InfoViewer applet Viewer).
	/// </summary>
	[ParseChildren(false)]
	public class Grid : WebControl, IPostBackEventHandler, IValueControl
	{
		public string Bind { get; set; }
		public string KeyBind { get; set; }
		public bool AddRow { get; set; }
		public string AddMethod { get; set; }
		public string DeleteMethod { get; set; }
		public string Viewer { get; set; }

		internal IEnumerable<GridColumn> Columns { get { return Controls.OfType<GridColumn>(); } }
		public override string ClientID { get { return Welririx.UI.Web.Controls.Page.InSearchLayout(this) ? "sGrid_" + ID : base.ClientID; } }
		VisualApplet Owner { get { return ((Page)Page).AppletFor(this); } }
		string CellName(GridColumn column) { return ClientID + "_" + column.ID; }

		internal GridState State
		{
			get
			{
				Hashtable values = Owner.VContext.ControlValues;
				if (!(values[ClientID] is GridState)) values[ClientID] = new GridState { Bind = Bind, KeyBind = KeyBind };
				return (GridState)values[ClientID];
			}
		}

		/// <summary>The GridState, on a postback with the rows marked and the add row's cells as posted.</summary>
		public object Value
		{
			get
			{
				GridState state = State;
				if (!Page.IsPostBack) return state;
				state.SelectedRows = (Page.Request.Form.GetValues(UniqueID + "$s") ?? new string[0]).Select(int.Parse).Where(i => i < state.Rows.Count).Select(i => state.Rows[i]).ToList();
				if (AddRow)
					foreach (GridColumn column in Columns)
						Owner.VContext.ControlValues[CellName(column)] = Page.Request.Form[UniqueID + "$" + column.ID];
				return state;
			}
			set { }
		}

		public void RaisePostBackEvent(string action)
		{
			var page = (Page)Page;
			GridState state = State;
			if (action == "add")
			{
				var row = new GridState.GridRow();
				foreach (GridColumn column in AddRow ? Columns : Enumerable.Empty<GridColumn>())
					row.Cells.Add(new GridState.GridCell { Column = column, Value = Owner.VContext.ControlValues[CellName(column)] });
				state.AddedRows = row.Cells.Any(c => !string.IsNullOrEmpty((string)c.Value)) ? new List<GridState.GridRow> { row } : new List<GridState.GridRow>();
				if (AddMethod != null) page.Run(this, ClientID, AddMethod);
				else page.Run(Owner, ClientID, a => { bool more; a.BindAddedGridRows(state, out more); });
				foreach (GridColumn column in Columns) Owner.VContext.ControlValues.Remove(CellName(column));
			}
			else if (action == "delete")
			{
				state.DeletedKeys = new ArrayList(state.SelectedRows.Select(r => r.Key).ToList());
				if (DeleteMethod != null) page.Run(this, ClientID, DeleteMethod);
				else page.Run(Owner, ClientID, a => a.DeleteGridRows(state, Bind.Split('.')[0]));
				state.SelectedRows.Clear();
			}
			else if (action.StartsWith("popup:"))
			{
				string id = action.Substring(6);
				page.Run(this, ClientID + "_" + id, Columns.First(c => c.ID == id).PopupMethod);
			}
			else if (action.StartsWith("view:"))
				page.Run(Owner, ClientID, a => Portal.Portal.Open(Viewer, state.Rows[int.Parse(action.Substring(5))].Key));
		}

		string Link(string action, string text)
		{
			return " <a href=\"" + HttpUtility.HtmlAttributeEncode(Page.ClientScript.GetPostBackClientHyperlink(this, action)) + "\">" + text + "</a>";
		}

		static string Show(object value)
		{
			if (value is DateTime) return (DateTime)value == NullDefault.DateTimeDefault ? "" : ((DateTime)value).ToShortDateString();
			return HttpUtility.HtmlEncode(Convert.ToString(value));
		}

		protected override void Render(HtmlTextWriter writer)
		{
			GridState state = State;
			if (Bind != null) state.Show(Owner.GetComponentProperty(Bind), Columns);
			writer.Write("<table id=\"" + ClientID + "\" border=\"1\"><tr><th></th>");
			foreach (GridColumn column in Columns) writer.Write("<th>" + column.HeaderText + "</th>");
			writer.Write("</tr>");
			for (int i = 0; i < state.Rows.Count; i++)
			{
				writer.Write("<tr><td><input type=\"checkbox\" name=\"" + UniqueID + "$s\" value=\"" + i + "\"" + (state.SelectedRows.Contains(state.Rows[i]) ? " checked" : "") + " /></td>");
				foreach (GridState.GridCell cell in state.Rows[i].Cells) writer.Write("<td>" + Show(cell.Value) + "</td>");
				writer.Write((Viewer != null ? "<td>" + Link("view:" + i, "View") + "</td>" : "") + "</tr>");
			}
			if (AddRow)
			{
				writer.Write("<tr><td></td>");
				foreach (GridColumn column in Columns)
					writer.Write("<td><input name=\"" + UniqueID + "$" + column.ID + "\" value=\"" + Show(Owner.VContext.ControlValues[CellName(column)]) + "\" />"
						+ (column.PopupMethod != null ? Link("popup:" + column.ID, "...") : "") + "</td>");
				writer.Write("</tr>");
			}
			writer.Write("</table>" + (AddRow || AddMethod != null ? Link("add", "Add") : "") + (Bind != null ? Link("delete", "Delete") : ""));
			((Page)Page).RenderValidation(writer, this);
		}
	}

	/// <summary>A grid's rows and what the user did with them on the last request.</summary>
	public class GridState
	{
		public string Bind { get; internal set; }
		internal string KeyBind;
		internal List<GridRow> Rows = new List<GridRow>();
		public List<GridRow> SelectedRows { get; internal set; } = new List<GridRow>();
		public List<GridRow> AddedRows { get; internal set; } = new List<GridRow>();
		/// <summary>The key column's values of the rows marked for deletion.</summary>
		public ArrayList DeletedKeys { get; internal set; } = new ArrayList();

		/// <summary>Rows are shown afresh from their source at each render; this drops the marks.</summary>
		public void Refresh(bool reload) { SelectedRows.Clear(); }

		/// <summary>Rows from query results (fields named by the Binds' last part) or from components.</summary>
		internal void Show(object source, IEnumerable<GridColumn> columns)
		{
			Rows = new List<GridRow>();
			SelectedRows.Clear();
			var table = source as DataTable;
			foreach (object item in table != null ? table.Rows : (IEnumerable)source ?? new object[0])
			{
				Func<string, object> value = bind => table != null
					? ((DataRow)item)[bind.Substring(bind.IndexOf('.') + 1)] is DBNull ? null : ((DataRow)item)[bind.Substring(bind.IndexOf('.') + 1)]
					: ((BusinessComponent)item).GetProperty(bind);
				var row = new GridRow { Key = KeyBind == null ? null : value(KeyBind) };
				foreach (GridColumn column in columns) row.Cells.Add(new GridCell { Column = column, Value = value(column.Bind) });
				Rows.Add(row);
			}
		}

		public class GridRow
		{
			public CellList Cells { get; } = new CellList();
			internal object Key;
		}

		public class GridCell
		{
			public GridColumn Column { get; internal set; }
			public object Value { get; internal set; }
		}

		public class CellList : List<GridCell>
		{
			/// <summary>A cell by its column's ID or Bind.</summary>
			public GridCell this[string name] { get { return Find(c => c.Column.ID == name || c.Column.Bind == name); } }
		}
	}
}
