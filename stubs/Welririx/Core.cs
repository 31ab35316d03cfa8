// Stand-in for the Welririx platform's core: results, dates and the modules' string tables.
using System;
using System.Resources;

namespace Welririx.Core
{
	public enum ResultSeverity { Information, Warning, Error }

	/// <summary>The outcome of a rule or a data operation; + keeps the worse of two.</summary>
	public class Result
	{
		public ResultSeverity Severity { get; private set; }
		public bool IsNoDataFound { get; private set; }
		public string Message { get; private set; }

		public static Result Success { get { return new Result(); } }
		public bool IsSuccess { get { return Severity != ResultSeverity.Error; } }

		public static Result Fail(ResultSeverity severity, string message, bool noData = false)
		{
			return new Result { Severity = severity, Message = message, IsNoDataFound = noData };
		}

		public static Result operator +(Result a, Result b)
		{
			if (a == null || b == null) return a ?? b;
			return new Result
			{
				Severity = a.Severity > b.Severity ? a.Severity : b.Severity,
				IsNoDataFound = a.IsNoDataFound || b.IsNoDataFound,
				Message = a.Message ?? b.Message,
			};
		}
	}

	public static class NullDefault
	{
		/// <summary>An empty date; stored as NULL.</summary>
		public static readonly DateTime DateTimeDefault = DateTime.MinValue;
	}

	public static class ServerApplication
	{
		public static readonly StringTable Strings = new StringTable();
		public static DateTime GetDateNow() { return DateTime.Now; }
		public static DateTime GetDateToday() { return DateTime.Today; }
	}

	/// <summary>Each module's strings: the resource Strings in the namespace of the caller's type.</summary>
	public class StringTable
	{
		public string LoadLocalString(string key, object caller)
		{
			Type type = caller.GetType();
			return new ResourceManager(type.Namespace + ".Strings", type.Assembly).GetString(key) ?? key;
		}

		public void LoadLocalString(ref string text, object caller, string key)
		{
			text = LoadLocalString(key, caller);
		}
	}
}

// Namespaces that the project's files import but where none of the types they call belongs.
namespace Welririx.Core.Xml { internal class Namespace { } }
namespace Welririx.Core.BpmCore { internal class Namespace { } }
namespace Welririx.Core.Logging { internal class Namespace { } }
namespace Welririx.Core.SqlDom { internal class Namespace { } }
namespace Welririx.Core.Utils { internal class Namespace { } }
namespace Welririx.LandManagement { internal class Namespace { } }
namespace Welririx.UI.Web.Core { internal class Namespace { } }
namespace Welririx.UI.Web.Events { internal class Namespace { } }
namespace Welririx.UI.Web.Visual { internal class Namespace { } }
