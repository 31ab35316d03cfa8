/*
 * Opens the manufacturer viewer from a look-up search and checks its tabs, its Update, and edits
 * to its contact and vendor grids against the database. The constructor gives AB1 key 2, links it
 * through key-2 rows in both link tables, and gives CD1 key 3. Contact adds and deletes, and
 * vendor deletes, are stored as soon as they are clicked. Added vendors are stored only by Update.
 */
using Xunit;

namespace Welririx.Resources.Tests
{
	[Collection("Site")]
	public class ViewerTests
	{
		readonly Site m_Site;

		public ViewerTests(Site site)
		{
			m_Site = site;
			// AB1 (key 2) with contact C1 and vendor V1; CD1 (key 3).
			m_Site.Manufacturers(new object[] { "AB1", -30, null }, new object[] { "CD1", null, null });
			// The three values fill every column of each link table in order, so this statement
			// depends on each table's column count.
			m_Site.Sql("INSERT INTO ManufacturerContact VALUES (2, 2, 2); INSERT INTO VendorManufacturer VALUES (2, 2, 2)");
		}

		static Browser OpenViewer() { return new Browser().Open("/Default.aspx?open=ManufacturerLookUpApplet").Click("Search").Click("View"); }

		[Fact]
		public void ShowsTheManufacturerOfALookUpRowInItsTabs()
		{
			Browser viewer = OpenViewer();
			Assert.Contains("ManufacturerInfoViewer.aspx", viewer.Url);
			Assert.Equal("AB1", viewer.Value("EBCode"));
			// The effective date, thirty days ago, is shown in the local short-date format.
			Assert.Equal(System.DateTime.Today.AddDays(-30).ToShortDateString(), viewer.Value("EBEffectiveDate"));
			Assert.Contains("Update stores them", viewer.Text);
			Assert.Equal("C1 Carla Moss", viewer.Click("Contacts").Column("gdContacts", 1));
			Assert.Equal("V1", viewer.Click("Vendors").Column("gdVendors", 0));
			Assert.Contains("Attachment:", viewer.Click("Attachments").Text);
			// Update posted from the Comments tab re-renders the page with that tab still shown.
			Assert.Contains("Comments:", viewer.Click("Comments").Click("Update").Text);
		}

		[Fact]
		public void AnUnknownKeyOpensNoViewer()
		{
			Browser lookUp = new Browser().Open("/Default.aspx?open=ManufacturerLookUpApplet").Click("Search");
			// Deleting AB1 after the search leaves its row on the page, but its key no longer
			// exists.
			m_Site.Sql("DELETE FROM Manufacturer WHERE Code = 'AB1'");
			Assert.Contains("The manufacturer could not be loaded.", lookUp.Click("View").Text);
			// The failed load keeps the user on the search page.
			Assert.Contains("/Search.aspx", lookUp.Url);
		}

		[Fact]
		public void UpdatesButNotToACodeAnotherManufacturerHolds()
		{
			Browser viewer = OpenViewer().Click("Update", "EBExpireDate", "2030-03-04");
			Assert.Equal("2030-03-04", m_Site.Scalar("SELECT substr(ExpireDate, 1, 10) FROM Manufacturer WHERE Code = 'AB1'"));
			// Renaming AB1 to CD1's code is refused.
			Assert.Contains("Another manufacturer has this code.", viewer.Click("Update", "EBCode", "CD1").Text);
			// Both codes are unchanged and still in key order.
			Assert.Equal("AB1 CD1", m_Site.Codes());
		}

		[Fact]
		public void AddsAndDeletesContactsAtOnce()
		{
			Browser viewer = OpenViewer().Click("Contacts").Click("gdContacts:Add").Click("Choose", "gdContacts$s", "1");
			// Choosing popup row 1 links contact key 3 at once, with no Update.
			Assert.Equal("2,3", m_Site.Scalar("SELECT group_concat(ContactKey) FROM ManufacturerContact"));
			Assert.Contains("This contact belongs to the manufacturer already.", viewer.Click("gdContacts:Add").Click("Choose", "gdContacts$s", "1").Text);

			// Deleting row 0 removes the contact with key 2 from the grid and from the table.
			Assert.Equal("C2 Ben Ortiz", viewer.Click("gdContacts:Delete", "gdContacts$s", "0").Column("gdContacts", 1));
			Assert.Equal("3", m_Site.Scalar("SELECT group_concat(ContactKey) FROM ManufacturerContact"));
		}

		[Fact]
		public void DeletesVendorsAtOnceAndStoresAddedOnesWithTheUpdate()
		{
			Browser viewer = OpenViewer().Click("Vendors").Click("gdVendors:Delete", "gdVendors$s", "0");
			// The vendor delete is stored at once.
			Assert.Equal("0", m_Site.Scalar("SELECT COUNT(*) FROM VendorManufacturer"));

			Assert.Equal("V3", viewer.Click("gdVendors:Add", "gcVendorID", "V3").Column("gdVendors", 0));
			// An added vendor appears in the grid but is not stored yet.
			Assert.Equal("0", m_Site.Scalar("SELECT COUNT(*) FROM VendorManufacturer"));
			viewer.Click("Update");
			// Update stores the added vendor, whose key is 4.
			Assert.Equal("4", m_Site.Scalar("SELECT group_concat(VendorKey) FROM VendorManufacturer"));
		}
	}
}
