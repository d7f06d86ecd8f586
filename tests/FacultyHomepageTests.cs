/*
 * Checks the faculty homepage on the shared site. It covers a request with no pid, a person's
 * details and links, an unknown pid, a person whose image is NULL, many requests at once, and a
 * missing database file.
 */
using System.IO;
using System.Threading.Tasks;
using Xunit;

namespace HttpMathSciHandler.Tests
{
	[Collection("site")]
	public class FacultyHomepageTests
	{
		private readonly SiteFixture site;

		public FacultyHomepageTests(SiteFixture site)
		{
			this.site = site;
		}

		[Fact]
		public void NoPidAnswersMessage00000()
		{
			Assert.Contains("Message 00000", site.Get(""));
		}

		[Fact]
		public void HomepageShowsThePerson()
		{
			string page = site.Get("?pid=jdoe");
			foreach (string shown in new[] { "Jane Doe", "jdoe@college.edu", "4321", "B-204", "&nbsp;9-10am", "&nbsp;1-2pm", "PhD Mathematics", "href=\"http://club.college.edu/\"", ">Math Club</a>" })
				Assert.Contains(shown, page);
			Assert.Contains("Message 10000", site.Get("?pid=nobody"));
			// msmith's imagelocation is NULL in the fixture rows, so the placeholder image is
			// expected.
			Assert.Contains("<img src=\"mathscience/images/noimage.gif\"", site.Get("?pid=msmith"));
		}

		[Fact]
		public void ConcurrentRequestsEachGetTheirOwnPage()
		{
			string[] pages = new string[40];
			// Sends 40 requests with at most 8 at a time, alternating jdoe and msmith. Each page
			// must hold only its own person, which shows up any state shared between requests.
			Parallel.For(0, pages.Length, new ParallelOptions { MaxDegreeOfParallelism = 8 }, i => pages[i] = site.Get(i % 2 == 0 ? "?pid=jdoe" : "?pid=msmith"));
			for (int i = 0; i < pages.Length; i++) {
				Assert.Contains(i % 2 == 0 ? "Jane Doe" : "Smith</div>", pages[i]);
				Assert.DoesNotContain(i % 2 == 0 ? "Smith</div>" : "Jane Doe", pages[i]);
			}
		}

		[Fact]
		public void NoDatabaseAnswersMessage100()
		{
			string database = Path.Combine(site.Site, "Info", "data.mdb");
			// The database is renamed so that opening it fails. The finally block puts it back, so
			// later tests on the same server still find it.
			File.Move(database, database + ".away");
			try {
				Assert.Contains("Message 100:", site.Get("?pid=jdoe"));
			} finally {
				File.Move(database + ".away", database);
			}
		}
	}
}
