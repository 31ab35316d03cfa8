namespace Welririx.Resources
{
	using Welririx.Core.Business;

	/// <summary>A vendor, found by its Code; the purchasing module of the larger program keeps the rows.</summary>
	public class Vendor : BusinessComponent
	{
		public int VendorKey { get; set; }
		public string Code { get; set; }
		public string Name { get; set; }
	}
}
