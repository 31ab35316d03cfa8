/*
 * Opens the manufacturer pick popup through Default.aspx with pick=1 and a code in the query
 * string. The tests check that the code searches at once, that a single selected row is returned
 * as the pick, and that a typed search or Clear stops using that code.
 */
using Xunit;

namespace Welririx.Resources.Tests
{
	[Collection("Site")]
	public class PopupTests
	{
		public PopupTests(Site site)
		{
			site.Manufacturers(new object[] { "AB1", null, null }, new object[] { "AB2", null, -1 }, new object[] { "AB3", -1, 30 }, new object[] { "CD1", null, null });
		}

		[Fact]
		public void OpenedWithACodeFindsItAtOnceAndReturnsTheOneRowSelected()
		{
			Browser popup = new Browser().Open("/Default.aspx?pick=1&code=AB");
			Assert.Equal("AB", popup.Value("EBCode"));
			// AB2 expired yesterday and is left out, while AB3, effective since yesterday, is
			// listed.
			Assert.Equal("AB1 AB3", popup.Column("gdSearch", 1));

			// Two selected rows pick nothing, and the popup stays open with the same grid.
			Assert.Equal("AB1 AB3", popup.Click("Select", "gdSearch$s", "0,1").Column("gdSearch", 1));
			Assert.Contains("ManufacturerPopup.aspx", popup.Url);
			Assert.Contains("Picked manufacturer: AB1", popup.Click("Select", "gdSearch$s", "0").Text);
		}

		[Fact]
		public void ATypedCodeOrClearDropsTheCodeItWasOpenedWith()
		{
			Browser popup = new Browser().Open("/Default.aspx?pick=1&code=AB");
			Assert.Equal("CD1", popup.Click("Search", "EBCode", "CD").Column("gdSearch", 1));

			popup = new Browser().Open("/Default.aspx?pick=1&code=AB").Click("Clear");
			Assert.Equal("", popup.Value("EBCode"));
			// After Clear, an empty search lists every effective manufacturer.
			Assert.Equal("AB1 AB3 CD1", popup.Click("Search").Column("gdSearch", 1));
		}
	}
}
