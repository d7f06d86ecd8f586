using System.Collections.Specialized;
using Xunit;

namespace HttpMathSciHandler.Tests
{
	[Collection("site")]
	public class CourseTests
	{
		private readonly SiteFixture site;

		public CourseTests(SiteFixture site)
		{
			this.site = site;
		}

		[Fact]
		public void HomepageListsCourseFoldersByName()
		{
			string page = site.Get("?pid=jdoe");
			Assert.Contains("'mssolano.course?pid=jdoe&cid=MATH101')\">MATH101</div>", page);
			Assert.Contains("'mssolano.course?pid=jdoe&cid=STAT200')\">STAT200</div>", page);
		}

		[Fact]
		public void CoursePageShowsTheCourseRowOrPlaceholders()
		{
			string page = site.Get("?pid=jdoe&cid=MATH101");
			foreach (string shown in new[] { "Calculus I", "MWF 9:00-9:50 Room R-12", "Practice every day.", ">Notes</a>", "targetPg=Handouts", "targetPg=Files" })
				Assert.Contains(shown, page);
			Assert.Contains("&nbsp;&nbsp;&nbsp;xx</div>", site.Get("?pid=jdoe&cid=STAT200"));
		}

		[Fact]
		public void FolderPagesListTheirEntriesByName()
		{
			Assert.Contains(">h1.pdf</a>", Folder("Handouts"));
			string files = Folder("Files");
			Assert.Contains("targetPg=\"week1\" isReset=0>week1</a>", files);
			Assert.Contains(">syllabus.pdf</a>", files);
			Assert.Contains("Homework 1</nobr>", Folder("Homework"));
			Assert.Contains("Message 102", Folder("Tests"));
		}

		private string Folder(string folder)
		{
			NameValueCollection form = new NameValueCollection();
			form["cfolder"] = folder;
			return site.Post("?pid=jdoe&cid=MATH101", form);
		}
	}
}
