namespace Welririx.Resources
{
	using Welririx.Core.Business;

	/// <summary>Links a manufacturer to a vendor that sells its products.</summary>
	public interface IVendorManufacturer : IBusinessComponent
	{
		Vendor Vendor { get; }
		IManufacturer Manufacturer { get; }
	}

	public class VendorManufacturer : BusinessComponent, IVendorManufacturer
	{
		public int VendorManufacturerKey { get; set; }
		public Vendor Vendor { get; set; } = new Vendor();
		public IManufacturer Manufacturer { get; set; } = new Manufacturer();
	}
}
