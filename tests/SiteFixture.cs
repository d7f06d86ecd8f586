/*
 * Server runs start.sh on two free loopback ports, polls until the site answers, and then offers
 * Get and Post against Url. Dispose kills the process and deletes the site folder. SiteFixture
 * builds the temporary site first: Web.config, an SQLite file named data.mdb built from data.sql
 * plus test rows, and course folders under users/jdoe. SiteCollection makes every class in the
 * "site" collection share one SiteFixture, so they share one server and one database, and changes
 * made by one test remain for the others.
 */
using System;
using System.Collections.Specialized;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Xunit;

namespace HttpMathSciHandler.Tests
{
	// Serves a site folder with the README's start command on free ports; stops it and deletes the folder at the end.
	public class Server : IDisposable
	{
		/// <summary>
		/// Found by walking up from the test assembly's folder to the first folder that holds
		/// start.sh.
		/// </summary>
		public static readonly string Repo = FindRepo();
		public readonly string Site;
		public readonly string Url;
		private readonly Process server;

		public Server(string site, string page)
		{
			Site = site;
			// FreePort releases each port before returning it, so another process could still take
			// it before the server binds it.
			int port = FreePort(), fastcgi = FreePort();
			// Queries are appended straight onto Url, so callers pass "" or a string starting with
			// "?".
			Url = "http://127.0.0.1:" + port + "/mathsci/" + page;
			// The arguments are the script path, the site folder, the HTTP port and the FastCGI
			// port. The two paths are quoted so that spaces survive the shell.
			ProcessStartInfo start = new ProcessStartInfo("sh", string.Join(" ", Quote(Path.Combine(Repo, "start.sh")), Quote(Site), port, fastcgi));
			start.UseShellExecute = false;
			start.EnvironmentVariables["NO_BUILD"] = "1";
			server = Process.Start(start);
			// Polls every 500 ms, for at most 121 attempts (about a minute). It rethrows the last
			// WebException when the attempts run out or as soon as the server process has exited.
			for (int i = 0; ; i++) {
				try {
					Get("");
					break;
				} catch (WebException) {
					if (i == 120 || server.HasExited)
						throw;
					Thread.Sleep(500);
				}
			}
		}

		public string Get(string query)
		{
			using (WebClient client = new WebClient())
				return client.DownloadString(Url + query);
		}

		// With cookies, the posts share one session on the site, as a browser's do.
		public string Post(string query, NameValueCollection form, CookieContainer cookies = null)
		{
			// With no container given, the request's CookieContainer is null, so each such post
			// starts without a session.
			using (WebClient client = new CookieClient(cookies))
				return Encoding.UTF8.GetString(client.UploadValues(Url + query, form));
		}

		private class CookieClient : WebClient
		{
			private readonly CookieContainer cookies;

			public CookieClient(CookieContainer cookies)
			{
				this.cookies = cookies;
			}

			protected override WebRequest GetWebRequest(Uri address)
			{
				HttpWebRequest request = (HttpWebRequest)base.GetWebRequest(address);
				request.CookieContainer = cookies;
				return request;
			}
		}

		public static string TemporaryFolder()
		{
			// The "N" format gives 32 hex digits with no dashes, so each call gets a new folder.
			string folder = Path.Combine(Path.GetTempPath(), "mathsci-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(folder);
			return folder;
		}

		public static void MakeDatabase(string file, string rows)
		{
			// sqlite3 reads the schema from src/Info/data.sql and then the given rows from
			// standard input. Closing input ends the session, and a nonzero exit fails the calling
			// test.
			ProcessStartInfo start = new ProcessStartInfo("sqlite3", Quote(file));
			start.UseShellExecute = false;
			start.RedirectStandardInput = true;
			using (Process sqlite = Process.Start(start)) {
				sqlite.StandardInput.Write(File.ReadAllText(Path.Combine(Repo, "src", "Info", "data.sql")) + rows);
				sqlite.StandardInput.Close();
				sqlite.WaitForExit();
				Assert.Equal(0, sqlite.ExitCode);
			}
		}

		public void Dispose()
		{
			// The server is stopped before its folder is deleted, with up to 10 s allowed for it
			// to exit.
			Process.Start("sh", "-c \"kill " + server.Id + "\"").WaitForExit();
			server.WaitForExit(10000);
			Directory.Delete(Site, true);
		}

		private static string Quote(string path)
		{
			return "\"" + path + "\"";
		}

		private static int FreePort()
		{
			TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			int port = ((IPEndPoint)listener.LocalEndpoint).Port;
			listener.Stop();
			return port;
		}

		private static string FindRepo()
		{
			string dir = AppDomain.CurrentDomain.BaseDirectory;
			while (!File.Exists(Path.Combine(dir, "start.sh")))
				dir = Path.GetDirectoryName(dir.TrimEnd(Path.DirectorySeparatorChar));
			return dir;
		}
	}

	// The site on a temporary copy, with its own rows and course folders.
	public class SiteFixture : Server
	{
		public SiteFixture() : base(MakeSite(), "mssolano.course")
		{
		}

		private static string MakeSite()
		{
			string site = TemporaryFolder();
			Directory.CreateDirectory(Path.Combine(site, "Info"));
			File.Copy(Path.Combine(Repo, "src", "Web.config"), Path.Combine(site, "Web.config"));
			// Only jdoe has page links, office hours and a course (MATH101). msmith's image is
			// NULL and jdoe's is an empty string.
			MakeDatabase(Path.Combine(site, "Info", "data.mdb"),
				"INSERT INTO users (userpk, userid, fullname, email, extension, location, education, imagelocation, password) VALUES" +
				" (1, 'jdoe', 'Jane Doe', 'jdoe@college.edu', '4321', 'B-204', 'PhD Mathematics', '', 'jdoe-pw')," +
				" (2, 'msmith', 'Mark Smith', 'msmith@college.edu', '1234', 'C-101', 'MS Physics', NULL, 'msmith-pw');" +
				"INSERT INTO pagelinks (userpk, Description, Link) VALUES (1, 'Math Club', 'http://club.college.edu/');" +
				"INSERT INTO OfficeHours (userid, Monday, Wednesday) VALUES ('jdoe', '9-10am', '1-2pm');" +
				"INSERT INTO courses (coursePK, courseID, coursetitle, location, philosophy, MeetingDateTime, userid)" +
				" VALUES (1, 'MATH101', 'Calculus I', 'R-12', 'Practice every day.', 'MWF 9:00-9:50', 'jdoe');" +
				"INSERT INTO courselinks (coursepk, Description, Link) VALUES (1, 'Notes', 'http://notes.college.edu/');");
			// STAT200 gets a folder but no courses row. Handouts/h1.pdf holds "handout 1", which
			// CourseTests downloads and compares.
			string courses = Path.Combine(site, "users", "jdoe", "Courses");
			foreach (string folder in new[] { "MATH101/Handouts", "MATH101/Homework", "MATH101/Files/week1", "STAT200" })
				Directory.CreateDirectory(Path.Combine(courses, folder));
			File.WriteAllText(Path.Combine(courses, "MATH101/Handouts/h1.pdf"), "handout 1");
			File.WriteAllText(Path.Combine(courses, "MATH101/Files/syllabus.pdf"), "");
			return site;
		}
	}

	/// <summary>
	/// Classes marked [Collection("site")] receive this one SiteFixture through their constructors,
	/// and xUnit does not run them in parallel with each other.
	/// </summary>
	[CollectionDefinition("site")]
	public class SiteCollection : ICollectionFixture<SiteFixture>
	{
	}
}
