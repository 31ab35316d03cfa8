/*
 * Links one manufacturer to one contact. Both references start as newly created components rather
 * than null, so a fresh link can be filled through their properties.
 */
namespace Welririx.Resources
{
	using Welririx.Core.Business;

	/// <summary>Links a manufacturer to one of its contacts.</summary>
	public interface IManufacturerContact : IBusinessComponent
	{
		IManufacturer Manufacturer { get; }
		Contact Contact { get; }
	}

	public class ManufacturerContact : BusinessComponent, IManufacturerContact
	{
		public int ManufacturerContactKey { get; set; }
		public IManufacturer Manufacturer { get; set; } = new Manufacturer();
		public Contact Contact { get; set; } = new Contact();
	}
}
