/*
 * Holds a manufacturer's columns and two link collections, its contacts and its vendors, each
 * created with this manufacturer as owner. DeleteManufacturer deletes every link held in those
 * collections and then the manufacturer. UpdateManufacturer writes the manufacturer. Both open a
 * transaction first and pass the gathered result to EndTransaction, which commits when it is a
 * success and rolls back otherwise.
 */
namespace Welririx.Resources
{
	using System;
	using Welririx.Core;
	using Welririx.Core.Business;

	/// <summary>
	/// A manufacturer of resources, found by its Code, with its contacts and the vendors that
	/// sell its products.
	/// </summary>
	public interface IManufacturer : IBusinessComponent
	{
		int ManufacturerKey { get; set; }
		string Code { get; set; }
		DateTime EffectiveDate { get; set; }
		DateTime ExpireDate { get; set; }
		ComponentCollection ManufacturerContact { get; }
		ComponentCollection VendorManufacturers { get; }
		Result DeleteManufacturer();
		Result UpdateManufacturer();
	}

	public class Manufacturer : BusinessComponent, IManufacturer
	{
		public Manufacturer()
		{
			ManufacturerContact = new ComponentCollection(this, typeof(Welririx.Resources.ManufacturerContact));
			VendorManufacturers = new ComponentCollection(this, typeof(VendorManufacturer));
		}

		public int ManufacturerKey { get; set; }
		public string Code { get; set; }
		public DateTime EffectiveDate { get; set; }
		public DateTime ExpireDate { get; set; }
		public ComponentCollection ManufacturerContact { get; private set; }
		public ComponentCollection VendorManufacturers { get; private set; }

		/// <summary>
		/// Deletes the manufacturer's contact and vendor links, then the manufacturer, in one
		/// transaction.
		/// </summary>
		public Result DeleteManufacturer()
		{
			Result result = Result.Success;

			// If BeginTransaction fails, no write runs and its result is returned as it is,
			// replacing the Success set above.
			result = BeginTransaction();

			if (result.IsSuccess)
			{
				// Only the links in the collections at this moment are deleted. A failed delete
				// does not stop the loops; its result is added in, and EndTransaction decides from
				// the sum.
				foreach (IManufacturerContact aMfgContact in ManufacturerContact)
					result += aMfgContact.Delete();
				foreach (IVendorManufacturer aVendorMfg in VendorManufacturers)
					result += aVendorMfg.Delete();
				result += Delete();
				result += EndTransaction(result);
			}

			return result;
		}

		public Result UpdateManufacturer()
		{
			Result result = Result.Success;

			result = BeginTransaction();

			if (result.IsSuccess)
			{
				result += Update();
				result += EndTransaction(result);
			}

			return result;
		}

		private Result EndTransaction(Result result)
		{
			return result.IsSuccess ? CommitTransaction() : RollBackTransaction();
		}
	}
}
