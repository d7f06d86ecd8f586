/*
 * Serves the headerfooter example's Web.config and Default.aspx on a server of their own. The
 * example page's text must come after the header div and before the footer div.
 */
using System.IO;
using Xunit;

namespace HttpMathSciHandler.Tests
{
	public class HeaderFooterExampleTests
	{
		[Fact]
		public void ExamplePageComesBetweenTheModulesHeaderAndFooter()
		{
			string site = Server.TemporaryFolder();
			foreach (string file in new[] { "Web.config", "Default.aspx" })
				File.Copy(Path.Combine(Server.Repo, "examples", "headerfooter", file), Path.Combine(site, file));
			using (Server example = new Server(site, "Default.aspx")) {
				string page = example.Get("");
				int header = page.IndexOf("<div id=divHeader>");
				int text = page.IndexOf("the example page's own text");
				int footer = page.IndexOf("<div id=divFooter>Copyright &#9426; 2006 Riverbend Institute");
				// If any IndexOf returns -1, these ranges cannot hold. For example, a missing text
				// gives a range of 0 to -2, so the test fails.
				Assert.InRange(header, 0, text - 1);
				Assert.InRange(footer, text + 1, page.Length);
			}
		}
	}
}
