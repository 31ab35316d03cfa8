/*
 * Exercises the manufacturer look-up applet: code-prefix search with the effective-only check box,
 * deleting selected rows through a confirm page, and expiring selected rows on a chosen date. The
 * seeded dates are day offsets that Site turns into dates relative to today, so the filter checks
 * never depend on a fixed calendar date.
 */
using Xunit;

namespace Welririx.Resources.Tests
{
	[Collection("Site")]
	public class LookUpTests
	{
		readonly Site m_Site;

		public LookUpTests(Site site)
		{
			m_Site = site;
			// AB1 effective since last month, AB2 expired yesterday, CD1 without dates.
			m_Site.Manufacturers(new object[] { "AB1", -30, null }, new object[] { "AB2", null, -1 }, new object[] { "CD1", null, null });
		}

		static Browser OpenLookUp() { return new Browser().Open("/Default.aspx?open=ManufacturerLookUpApplet"); }

		[Fact]
		public void SearchesByCodePrefixWithEffectiveOnlyOnAndOff()
		{
			Browser lookUp = OpenLookUp();
			// With the check box posted as the page shows it, AB2, which expired yesterday, is
			// left out.
			Assert.Equal("AB1", lookUp.Click("Search", "EBCode", "AB").Column("gdSearch", 1));
			// An empty value unchecks the box, so the expired AB2 is listed too.
			Assert.Equal("AB1 AB2", lookUp.Click("Search", "EBCode", "AB", "ckEffectiveOnly", "").Column("gdSearch", 1));
			// An empty code matches every code, and CD1, which has no dates, counts as effective.
			Assert.Equal("AB1 CD1", lookUp.Click("Search", "EBCode", "", "ckEffectiveOnly", "on").Column("gdSearch", 1));
		}

		[Fact]
		public void DeletesTheSelectedManufacturersAfterTheConfirmPage()
		{
			Browser lookUp = OpenLookUp().Click("Search", "ckEffectiveOnly", "");
			Assert.Contains("Select a manufacturer first.", lookUp.Click("Delete").Text);
			// The query string is split off so that only the page path is compared.
			Assert.EndsWith("/Search.aspx", lookUp.Url.Split('?')[0]);

			// "0,2" posts two values for the selection field, picking AB1 and CD1.
			lookUp.Click("Delete", "gdSearch$s", "0,2");
			Assert.Contains("ConfirmMessage.aspx", lookUp.Url);
			Assert.Contains("The selected manufacturers were deleted.", lookUp.Click("Delete the selected manufacturers").Text);
			Assert.Equal("AB2", lookUp.Click("Search", "ckEffectiveOnly", "").Column("gdSearch", 1));
			// The grid and the database agree that only AB2 remains.
			Assert.Equal("AB2", m_Site.Codes());
		}

		[Fact]
		public void ExpiresTheSelectedOnTheDateChosenAndKeepsAnEarlierExpiry()
		{
			// These rows replace the constructor's: one with no expiry, one expiring in a year,
			// and one that expired thirty days ago.
			m_Site.Manufacturers(new object[] { "E1", null, null }, new object[] { "E2", null, 365 }, new object[] { "E3", null, -30 });
			Browser lookUp = OpenLookUp().Click("Search", "ckEffectiveOnly", "").Click("Expire", "gdSearch$s", "0,1,2");
			// The expire page proposes today, in the local short-date format.
			Assert.Equal(System.DateTime.Today.ToShortDateString(), lookUp.Value("ebExpiredDate"));
			lookUp.Click("Cancel");
			// Cancel changed nothing, so E1 still has no expire date.
			Assert.Equal("1", m_Site.Scalar("SELECT COUNT(*) FROM Manufacturer WHERE ExpireDate IS NULL"));

			lookUp.Click("Expire", "gdSearch$s", "0,1,2").Click("OK", "ebExpiredDate", "2030-01-15");
			string expired = System.DateTime.Today.AddDays(-30).ToString("yyyy-MM-dd");
			// E1 and E2 take the chosen date, while E3 keeps its earlier expiry of thirty days
			// ago.
			Assert.Equal("2030-01-15 2030-01-15 " + expired, m_Site.Scalar("SELECT group_concat(substr(ExpireDate, 1, 10), ' ') FROM Manufacturer"));
		}
	}
}
