namespace Welririx.Resources
{
	using Welririx.Core.Business;

	/// <summary>A contact person; the contacts module of the larger program keeps the rows.</summary>
	public class Contact : BusinessComponent
	{
		public int ContactKey { get; set; }
		public string Name { get; set; }
	}
}
