/*
 * Checks the edit page reached by posting pid, password and Edit. The right password shows the
 * profile in the form, and a wrong user or password gives Message 11100. A save only changes the
 * homepage when it comes in a session that logged in first. Login builds the form that every post
 * here starts from.
 */
using System.Collections.Specialized;
using System.Net;
using Xunit;

namespace HttpMathSciHandler.Tests
{
	[Collection("site")]
	public class EditTests
	{
		private readonly SiteFixture site;

		public EditTests(SiteFixture site)
		{
			this.site = site;
		}

		[Fact]
		public void EditPageShowsTheProfileInTheForm()
		{
			string page = site.Post("", Login("jdoe", "jdoe-pw"));
			foreach (string shown in new[] { "id=username class=custom value=\"Jane Doe\"", "id=email class=custom value=\"jdoe@college.edu\"",
					"id=extension class=custom value=\"4321\"", "id=office class=custom value=\"B-204\"", "class=custom>PhD Mathematics</textarea>",
					"<table id=tbl_officeHours>", "editCell(this);\">&nbsp;9-10am</td>" })
				Assert.Contains(shown, page);
			Assert.Contains("Message 11100", site.Post("", Login("nobody", "")));
			// Another user's password must fail, so the password is checked against the row of the
			// pid given.
			Assert.Contains("Message 11100", site.Post("", Login("jdoe", "msmith-pw")));
		}

		[Fact]
		public void SaveChangesTheHomepageOnlyAfterLogin()
		{
			// The password is empty, so this first save has no logged-in session behind it and the
			// homepage must stay as it was.
			NameValueCollection form = Login("msmith", "");
			form["save"] = "1";
			form["username"] = "Mark \"Doc\" Smith";
			form["email"] = "masmith@college.edu";
			form["extension"] = "5678";
			form["office"] = "D-300";
			form["education"] = "PhD Physics & Chemistry";
			form["selOffice"] = "8-9am#%,#%,#%,#%,#%,#%,";
			site.Post("", form);
			Assert.DoesNotContain("masmith@college.edu", site.Get("?pid=msmith"));

			// The shared CookieContainer carries the session from the login post into the save
			// post. The save form still has an empty password, so it is accepted only because of
			// that session.
			CookieContainer browser = new CookieContainer();
			site.Post("", Login("msmith", "msmith-pw"), browser);
			site.Post("", form, browser);
			string page = site.Get("?pid=msmith");
			// The quotes and the ampersand saved above must appear HTML-encoded on the homepage.
			foreach (string shown in new[] { "Mark &quot;Doc&quot; Smith", "masmith@college.edu", "5678", "D-300", "PhD Physics &amp; Chemistry" })
				Assert.Contains(shown, page);
			Assert.Contains("id=username class=custom value=\"Mark &quot;Doc&quot; Smith\"", site.Post("", Login("msmith", "msmith-pw")));
		}

		private static NameValueCollection Login(string pid, string password)
		{
			NameValueCollection form = new NameValueCollection();
			form["pid"] = pid;
			form["password"] = password;
			form["Edit"] = "1";
			return form;
		}
	}
}
