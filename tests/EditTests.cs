using System.Collections.Specialized;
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
			string page = site.Post("", Login("jdoe"));
			foreach (string shown in new[] { "id=username class=custom value=\"Jane Doe\"", "id=email class=custom value=\"jdoe@college.edu\"",
					"id=extension class=custom value=\"4321\"", "id=office class=custom value=\"B-204\"", "class=custom>PhD Mathematics</textarea>",
					"<table id=tbl_officeHours>", "editCell(this);\">&nbsp;9-10am</td>" })
				Assert.Contains(shown, page);
			Assert.Contains("Message 11100", site.Post("", Login("nobody")));
		}

		[Fact]
		public void SaveChangesTheHomepage()
		{
			NameValueCollection form = Login("msmith");
			form["save"] = "1";
			form["username"] = "Mark A. Smith";
			form["email"] = "masmith@college.edu";
			form["extension"] = "5678";
			form["office"] = "D-300";
			form["education"] = "PhD Physics";
			form["selOffice"] = "8-9am#%,#%,#%,#%,#%,#%,";
			site.Post("", form);
			string page = site.Get("?pid=msmith");
			foreach (string shown in new[] { "Mark A. Smith", "masmith@college.edu", "5678", "D-300", "PhD Physics" })
				Assert.Contains(shown, page);
		}

		private static NameValueCollection Login(string pid)
		{
			NameValueCollection form = new NameValueCollection();
			form["pid"] = pid;
			form["Edit"] = "1";
			return form;
		}
	}
}
