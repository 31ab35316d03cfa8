// Stand-in for the Welririx platform's applets: the controllers that the portal keeps in memory,
// whose public methods are the rules that the buttons of their view pages run.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Web;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.UI.Web.Controls;

namespace Welririx.UI.Web
{
	public delegate Result EventDelegate(params object[] args);

	/// <summary>A child applet embedded in a page by a UserControlContainer.</summary>
	public class VisualDelegate
	{
		public string Moniker { get; internal set; }
		public string Bind { get; internal set; }
		internal VisualApplet Applet;
	}

	public class PageContext
	{
		/// <summary>The file name, without path, of the page now showing the applet.</summary>
		public string ViewPage { get; internal set; }
		internal Controls.Page Current;
	}

	public class ViewContext
	{
		public string InstanceId { get; internal set; }
		/// <summary>The value of each platform control, by decorated name; kept across requests.</summary>
		public Hashtable ControlValues { get; } = new Hashtable();
		/// <summary>The decorated name of the control that fired the running rule.</summary>
		public string SourceID { get; internal set; }
		public PageContext Page { get; } = new PageContext();
	}

	public class UserContext
	{
		/// <summary>The user the stand-in runs as; there is no sign-in service.</summary>
		public string CurrentUser { get { return Environment.UserName; } }
	}

	public class ComponentList : IEnumerable
	{
		readonly Dictionary<string, IBusinessComponent> m_Components = new Dictionary<string, IBusinessComponent>();

		public void Add(object component, string id) { m_Components[id] = (IBusinessComponent)component; }
		public IBusinessComponent GetByID(string id) { IBusinessComponent c; m_Components.TryGetValue(id, out c); return c; }
		public void Clear() { m_Components.Clear(); }
		public IEnumerator GetEnumerator() { return m_Components.Values.GetEnumerator(); }
	}

	public class VisualApplet
	{
		readonly Hashtable m_State = new Hashtable();
		internal readonly Stack<string> Returns = new Stack<string>();
		internal VisualApplet Parent;
		internal EventDelegate Closed;
		/// <summary>The view (page URL) showing the applet, and the .ascx a search page or container holds.</summary>
		internal string ViewUrl, Ascx, Title;
		/// <summary>Set when a view is opened, until its first page has run InitialLoad.</summary>
		internal bool Opened;

		public ViewContext VContext { get; } = new ViewContext();
		public UserContext Context { get; } = new UserContext();
		public ComponentList CompList { get; } = new ComponentList();
		public List<VisualDelegate> ChildDelegates { get; } = new List<VisualDelegate>();
		public string PagePath { get { return "~/Resources"; } }

		#region Opening and state
		/// <summary>Opens the applet as the portal does: defaults, then the InitView that takes args.</summary>
		internal Result Open(object[] args)
		{
			Result result = SetDefaultValues();
			MethodInfo init = GetType().GetMethods().First(m => m.Name == "InitView" && m.GetParameters().Length == args.Length
				&& m.GetParameters().Select((p, i) => args[i] == null ? !p.ParameterType.IsValueType : p.ParameterType.IsInstanceOfType(args[i])).All(b => b));
			return result + (Result)init.Invoke(this, args);
		}

		protected virtual Result SetDefaultValues() { return Result.Success; }
		public virtual Result InitView() { return Result.Success; }
		protected internal virtual Result InitialLoad() { return Result.Success; }
		protected internal virtual Result CheckContinue() { return Result.Success; }
		protected internal virtual Result RetrieveStateSettings() { return Result.Success; }
		protected internal virtual void SaveStateSettings(bool final) { }
		protected virtual void CleanUpStateSettings() { m_State.Clear(); }

		public object GetStateValue(string name) { return m_State[name]; }
		public void SaveStateValue(string name, object value) { m_State[name] = value; }
		public void ClearStateValue(string name) { m_State.Remove(name); }

		/// <summary>Runs a rule by name; a method with params object[] gets args.</summary>
		internal void RunRule(string name, object[] args)
		{
			MethodInfo rule = GetType().GetMethods().Where(m => m.Name == name)
				.OrderBy(m => m.GetParameters().Length == 0 ? (args.Length == 0 ? 0 : 2) : 1).First();
			try
			{
				rule.Invoke(this, rule.GetParameters().Length == 0 ? new object[0] : new object[] { args });
			}
			catch (TargetInvocationException ex)
			{
				OpenErrorBox(ex.InnerException);
			}
		}

		public string LoadLocalString(string key) { return ServerApplication.Strings.LoadLocalString(key, this); }
		#endregion

		#region Components
		public IBusinessComponent NewComponent(string moniker) { return NewComponent(moniker, Context.CurrentUser); }

		public IBusinessComponent NewComponent(string moniker, object user)
		{
			var component = (BusinessComponent)Activator.CreateInstance(Portal.Portal.FindType(moniker));
			component.User = user;
			return component;
		}

		/// <summary>A path is the CompList id, then properties: "Manufacturer.Code".</summary>
		public object GetComponentProperty(string path)
		{
			string[] parts = path.Split(new[] { '.' }, 2);
			var component = (BusinessComponent)CompList.GetByID(parts[0]);
			return parts.Length == 1 || component == null ? component : component.GetProperty(parts[1]);
		}

		public void SetComponentProperty(string path, object value)
		{
			string[] parts = path.Split(new[] { '.' }, 2);
			((BusinessComponent)CompList.GetByID(parts[0])).SetProperty(parts[1], value);
		}
		#endregion

		#region Controls
		public object GetControlValue(string name) { return VContext.ControlValues[name]; }

		public string GetDecoratedName(string name)
		{
			return VContext.ControlValues.Keys.Cast<string>().FirstOrDefault(k => k.EndsWith(name));
		}

		public object GetControlValueContaining(string part)
		{
			string key = VContext.ControlValues.Keys.Cast<string>().FirstOrDefault(k => k.Contains(part));
			return key == null ? null : VContext.ControlValues[key];
		}

		public Result SetControlValueContaining(string part, object value)
		{
			foreach (string key in VContext.ControlValues.Keys.Cast<string>().Where(k => k.Contains(part)).ToList())
				VContext.ControlValues[key] = value;
			return Result.Success;
		}

		/// <summary>A control of the current page, by decorated name or ID.</summary>
		public System.Web.UI.Control FindControl(string name)
		{
			return VContext.Page.Current == null ? null : Controls.Page.Descendants(VContext.Page.Current).FirstOrDefault(c => c.ClientID == name || c.ID == name);
		}

		internal IEnumerable<T> OwnControls<T>()
		{
			Controls.Page page = VContext.Page.Current;
			return page == null ? Enumerable.Empty<T>() : Controls.Page.Descendants(page).OfType<T>().Where(c => page.AppletFor((System.Web.UI.Control)(object)c) == this);
		}

		/// <summary>A required EditBox must be filled and a date one must hold a date.</summary>
		public bool ValidatePageControls()
		{
			bool valid = true;
			foreach (EditBox box in OwnControls<EditBox>())
			{
				string message = box.Required && box.Text.Trim().Length == 0 ? "A value is required."
					: box.Date && box.Text.Trim().Length > 0 && !(box.Value is DateTime) ? "This is not a date." : null;
				if (message != null)
				{
					SetValidationMessage(box.ClientID, message);
					valid = false;
				}
			}
			return valid;
		}

		public Result ValidateChildApplets()
		{
			Result result = Result.Success;
			foreach (VisualDelegate child in ChildDelegates)
				if (!child.Applet.ValidatePageControls())
					result += Result.Fail(ResultSeverity.Warning, child.Moniker + " is not valid.");
			return result;
		}
		#endregion

		#region Messages
		public void OpenMessageBox(string message) { Portal.Portal.Messages.Add(new KeyValuePair<string, string>(null, message)); }
		public void OpenErrorBox(Exception ex) { OpenMessageBox("Error: " + ex.Message); }
		public void SetValidationMessage(string control, string message) { Portal.Portal.Messages.Add(new KeyValuePair<string, string>(control, message)); }
		#endregion

		#region Views
		public Result SetViewPage(string url)
		{
			ViewUrl = url;
			Opened = true;
			Portal.Portal.Show(this);
			return Result.Success;
		}

		public Result OpenWindow(string url, int width, int height) { return SetViewPage(url); }

		/// <summary>Shows url until CloseModalView or CloseWindow returns to the view before it.</summary>
		public Result OpenModalWindow(string url, int width, int height, string title)
		{
			if (ViewUrl != null) Returns.Push(ViewUrl);
			Title = title;
			return SetViewPage(url);
		}

		public Result CloseModalView() { return CloseModalView(false); }

		/// <summary>
		/// Returns from a window the applet opened itself, running the rule that a first string
		/// argument names; or closes a child applet and hands args to its caller.
		/// </summary>
		public Result CloseModalView(bool refresh, params object[] args)
		{
			if (Returns.Count > 0)
			{
				CloseWindow();
				if (args.Length > 0 && args[0] is string) RunRule((string)args[0], new object[0]);
				return Result.Success;
			}
			Portal.Portal.Close(this);
			if (Parent == null) return Result.Success;
			Portal.Portal.Show(Parent);
			return Closed == null ? Result.Success : Closed(args);
		}

		public Result CloseWindow()
		{
			if (Returns.Count > 0) ViewUrl = Returns.Pop();
			Title = null;
			Portal.Portal.Show(this);
			return Result.Success;
		}

		public void ReturnToHomePage()
		{
			CleanUpStateSettings();
			Portal.Portal.Close(this);
			Portal.Portal.Show(null);
		}
		#endregion

		#region Child applets
		public Result CallChildApplet(string moniker, EventDelegate closed) { return CallChildApplet(moniker, closed, new object[0]); }

		public Result CallChildApplet(string moniker, EventDelegate closed, object[] args)
		{
			VisualApplet child = Portal.Portal.Create(moniker);
			child.Parent = this;
			child.Closed = closed;
			return child.Open(args);
		}

		public VisualDelegate FindChild(string moniker) { return ChildDelegates.FirstOrDefault(d => d.Moniker == moniker); }

		public object GetDelegateProperty(VisualDelegate child, string name)
		{
			return child.Applet.GetType().GetProperty(name).GetValue(child.Applet);
		}
		#endregion

		#region Default rules
		public virtual Result DefaultSaveRule() { return DefaultUpdateRule(); }

		/// <summary>Validates the page, then writes each CompList component in one transaction.</summary>
		public virtual Result DefaultUpdateRule()
		{
			if (!ValidatePageControls()) return Result.Fail(ResultSeverity.Error, "The page is not valid.");
			Db.Begin();
			Result result = Result.Success;
			foreach (BusinessComponent component in CompList)
				result += component.Key == BusinessComponent.NewKey ? component.Add() : component.Update();
			Db.End(result.IsSuccess);
			if (!result.IsSuccess) OpenMessageBox(result.Message);
			return result;
		}

		/// <summary>A new item in the grid's bound collection for each added row.</summary>
		protected internal virtual Result BindAddedGridRows(GridState grid, out bool bContinue)
		{
			var collection = (ComponentCollection)GetComponentProperty(grid.Bind);
			foreach (GridState.GridRow row in grid.AddedRows)
			{
				BusinessComponent item = collection.NewItem();
				foreach (GridState.GridCell cell in row.Cells)
					if (cell.Column.Bind != null && cell.Value != null && cell.Value.ToString().Length > 0)
						item.SetProperty(cell.Column.Bind, cell.Value);
				collection.Add(item);
			}
			bContinue = true;
			return Result.Success;
		}

		/// <summary>Removes the items of the rows marked deleted from the grid's bound collection.</summary>
		protected internal virtual Result DeleteGridRows(GridState gs, string comp)
		{
			var collection = (ComponentCollection)GetComponentProperty(gs.Bind);
			foreach (BusinessComponent item in collection)
				if (gs.DeletedKeys.Contains(item.GetProperty(gs.KeyBind)))
					collection.Remove(item);
			return Result.Success;
		}

		#endregion
	}

	public class ChildVisualApplet : VisualApplet { }

	/// <summary>Shows one stored component in tabs.</summary>
	public class InfoViewerApplet : VisualApplet
	{
		public virtual Result InitView(object key) { return Result.Success; }

		public Result InitInfoViewer(object key, string compId)
		{
			SaveStateValue("InfoViewerKey", key);
			SaveStateValue("InfoViewerComponent", compId);
			return Result.Success;
		}

		/// <summary>Loads the .ascx into the named tab of the TabPane sourceId and shows that tab.</summary>
		public Result FillTab(string sourceId, string tabName, string path)
		{
			var pane = (TabPane)FindControl(sourceId);
			return pane.Controls.Cast<TabPage>().First(t => t.ID == tabName).LoadContent(path);
		}
	}
}

namespace Welririx.Search
{
	using Welririx.UI.Web;

	/// <summary>An applet whose view searches one table and shows the rows in its search grid.</summary>
	public class SearchApplet : VisualApplet
	{
		const string Module = "Resources";
		bool m_SearchAtOnce;

		/// <summary>The page that shows the applet: the portal's search page, holding the .ascx.</summary>
		protected virtual string PageUrl { get { return "~/Search.aspx"; } }

		public Result InitView(bool searchAtOnce, string ascxPath)
		{
			m_SearchAtOnce = searchAtOnce;
			Ascx = ascxPath;
			return SetViewPage(PageUrl);
		}

		protected internal override Result InitialLoad() { return m_SearchAtOnce ? PerformSearch() : Result.Success; }

		/// <summary>The EditBoxes with a Bind inside a SearchGridLayout, in page order.</summary>
		IEnumerable<EditBox> SearchFields { get { return OwnControls<EditBox>().Where(b => b.Bind != null && b.InSearchLayout); } }

		Grid ResultGrid { get { return OwnControls<Grid>().FirstOrDefault(g => g.Bind == null); } }

		DBOperativeCollection FieldOperatives(DBOperativeCollection wheres)
		{
			foreach (EditBox box in SearchFields)
				wheres.Add(new IDOperativeByCommonID(Module, box.Bind, ComparisonOperator.StartsWith, box.Text));
			return wheres;
		}

		public virtual Result PerformSearch() { return PerformSearch(FieldOperatives(new DBOperativeCollection()), true); }

		/// <summary>Runs the query; without substitute the search fields' operatives are added here.</summary>
		protected virtual Result PerformSearch(DBOperativeCollection wheres, bool substitute)
		{
			if (!substitute) FieldOperatives(wheres);
			Grid grid = ResultGrid;
			DataTable rows = Db.Select(grid.Columns.First().Bind.Split('.')[0], wheres);
			grid.State.Show(rows, grid.Columns);
			return Result.Success;
		}

		/// <summary>Empties the search fields and the results.</summary>
		public virtual Result ClearForm()
		{
			foreach (EditBox box in SearchFields)
				box.Text = (string)(VContext.ControlValues[box.ClientID] = "");
			if (ResultGrid != null) ResultGrid.State.Show(null, ResultGrid.Columns);
			return Result.Success;
		}
	}
}
