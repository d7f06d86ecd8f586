/*
 * Checks the course pages of the shared site for pid jdoe, whose rows and folders SiteFixture
 * creates. The homepage lists course folders and a course page shows its courses row or
 * placeholders. Posting cfolder picks which folder of MATH101 is listed.
 */
using System;
using System.Collections.Specialized;
using System.Net;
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
			// STAT200 exists only as a folder, with no courses row, so its page must show the xx
			// placeholders.
			Assert.Contains("&nbsp;&nbsp;&nbsp;xx</div>", site.Get("?pid=jdoe&cid=STAT200"));
		}

		[Fact]
		public void FolderPagesListTheirEntriesByName()
		{
			string handouts = Folder("Handouts");
			Assert.Contains(">h1.pdf</a>", handouts);
			// Takes the first href: the text after the 9 characters of `<a href="` up to the next
			// quote. It is resolved against the site Url and downloaded, and must return the text
			// the fixture wrote into h1.pdf.
			string link = handouts.Substring(handouts.IndexOf("<a href=\"") + 9).Split('"')[0];
			using (WebClient browser = new WebClient())
				Assert.Equal("handout 1", browser.DownloadString(new Uri(new Uri(site.Url), link)));
			string files = Folder("Files");
			// week1 is a subfolder, so it is listed as a link that reopens the folder view rather
			// than as a file.
			Assert.Contains("targetPg=\"week1\" isReset=0>week1</a>", files);
			Assert.Contains(">syllabus.pdf</a>", files);
			Assert.Contains("Homework 1</nobr>", Folder("Homework"));
			// The fixture never creates a Tests folder, and the page is expected to answer Message
			// 102 for it.
			Assert.Contains("Message 102", Folder("Tests"));
			NameValueCollection form = new NameValueCollection();
			form["cfolder"] = "Files";
			// The quotes in the posted path must come back HTML-encoded inside the value
			// attribute, or they would end the attribute early.
			form["path"] = "My \"Files\"";
			Assert.Contains("name=path type=text value=\"My &quot;Files&quot;\"", site.Post("?pid=jdoe&cid=MATH101", form));
		}

		private string Folder(string folder)
		{
			NameValueCollection form = new NameValueCollection();
			form["cfolder"] = folder;
			return site.Post("?pid=jdoe&cid=MATH101", form);
		}
	}
}
