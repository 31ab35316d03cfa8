/*
 * Drives the manufacturer create applet through a Browser against the shared Site, then checks
 * both the pages shown and the rows stored. The constructor runs before every test and leaves only
 * AB1, so that code is always taken. Each test chains its steps on one Browser, and each Click
 * posts the form of the page the previous step left. Nothing reaches the database until Finish.
 */
using Xunit;

namespace Welririx.Resources.Tests
{
	[Collection("Site")]
	public class CreateTests
	{
		readonly Site m_Site;

		public CreateTests(Site site)
		{
			m_Site = site;
			m_Site.Manufacturers(new object[] { "AB1", null, null });
		}

		static Browser OpenCreate() { return new Browser().Open("/Default.aspx?open=ManufacturerApplet"); }

		[Fact]
		public void CreatesAManufacturerButNotWithAnEmptyOrUsedCode()
		{
			Browser create = OpenCreate();
			// Finishing with an empty code keeps the user on the create page, so the next Click
			// posts the same form with a code added.
			Assert.Contains("A value is required.", create.Click("Finish").Text);
			Assert.Contains("A manufacturer with this code exists already.", create.Click("Finish", "EBCode", "AB1").Text);
			// The two refused Finish clicks stored nothing, so AB1 is still the only row.
			Assert.Equal("AB1", m_Site.Codes());

			create.Click("Finish", "EBCode", "NEW1", "EBEffectiveDate", "2026-01-02");
			Assert.EndsWith("/Default.aspx", create.Url);
			// Only the first ten characters, the date part, are compared.
			Assert.Equal("2026-01-02", m_Site.Scalar("SELECT substr(EffectiveDate, 1, 10) FROM Manufacturer WHERE Code = 'NEW1'"));
			// A look-up search for the prefix NEW must find the new row; column 1 of the search
			// grid holds the code.
			Assert.Equal("NEW1", create.Open("/Default.aspx?open=ManufacturerLookUpApplet").Click("Search", "EBCode", "NEW").Column("gdSearch", 1));
		}

		[Fact]
		public void AddsContactsThroughThePopupAndDeletesThem()
		{
			// "gdContacts:Add" picks the Add link whose postback target contains gdContacts, and
			// the code is typed in the same post.
			Browser create = OpenCreate().Click("gdContacts:Add", "EBCode", "NEW1");
			Assert.Contains("AssociatedContactPopup.aspx", create.Url);
			// The value "0" for the field ending in gdContacts$s selects the first popup row, and
			// Choose returns to the create page with it.
			Assert.Equal("C1 Carla Moss", create.Click("Choose", "gdContacts$s", "0").Column("gdContacts", 1));
			Assert.Contains("This contact is in the list already.", create.Click("gdContacts:Add").Click("Choose", "gdContacts$s", "0").Text);

			create.Click("gdContacts:Add").Click("Choose", "gdContacts$s", "1");
			Assert.Equal("C1 Carla Moss C2 Ben Ortiz", create.Column("gdContacts", 1));
			// Deleting row index 1 removes the second contact and keeps the first.
			Assert.Equal("C1 Carla Moss", create.Click("gdContacts:Delete", "gdContacts$s", "1").Column("gdContacts", 1));

			create.Click("Finish");
			// After Finish only the first contact is linked, and its key is 2.
			Assert.Equal("2", m_Site.Scalar("SELECT group_concat(ContactKey) FROM ManufacturerContact JOIN Manufacturer USING (ManufacturerKey) WHERE Code = 'NEW1'"));
		}

		[Fact]
		public void AddsVendorsTypedOrPickedInThePopupAndDeletesThem()
		{
			// A vendor code typed into the grid's gcVendorID cell becomes a row on Add.
			Browser create = OpenCreate().Click("gdVendors:Add", "EBCode", "NEW1", "gcVendorID", "V1");
			Assert.Equal("V1", create.Column("gdVendors", 0));

			// The "..." link opens the vendor popup and passes the typed prefix V as its search
			// code.
			create.Click("gdVendors:...", "gcVendorID", "V");
			Assert.Contains("VendorPopup.aspx", create.Url);
			Assert.Equal("V", create.Value("EBCode"));
			// Selecting popup row 1 returns V2 into the gcVendorID cell, and it is not added to
			// the grid yet.
			Assert.Equal("V2", create.Click("Select", "gdSearch$s", "1").Value("gcVendorID"));
			// Column 1 holds vendor names, so after Add both rows are shown.
			Assert.Equal("First Supply Second Supply", create.Click("gdVendors:Add").Column("gdVendors", 1));
			Assert.Equal("V2", create.Click("gdVendors:Delete", "gdVendors$s", "0").Column("gdVendors", 0));

			create.Click("Finish");
			Assert.Equal("V2", m_Site.Scalar("SELECT group_concat(Vendor.Code) FROM VendorManufacturer JOIN Vendor USING (VendorKey) JOIN Manufacturer USING (ManufacturerKey) WHERE Manufacturer.Code = 'NEW1'"));
		}
	}
}
