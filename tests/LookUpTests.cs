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
			Assert.Equal("AB1", lookUp.Click("Search", "EBCode", "AB").Column("gdSearch", 1));
			Assert.Equal("AB1 AB2", lookUp.Click("Search", "EBCode", "AB", "ckEffectiveOnly", "").Column("gdSearch", 1));
			Assert.Equal("AB1 CD1", lookUp.Click("Search", "EBCode", "", "ckEffectiveOnly", "on").Column("gdSearch", 1));
		}
	}
}
