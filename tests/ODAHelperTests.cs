/*
 * Calls ODAHelper directly on a fresh SQLite database with two users, with no server involved. It
 * checks that UpdateUserData changes the full name of the named user only.
 */
using System.IO;
using Xunit;

namespace HttpMathSciHandler.Tests
{
	public class ODAHelperTests
	{
		[Fact]
		public void UpdateUserDataChangesTheFullName()
		{
			string database = Path.Combine(Server.TemporaryFolder(), "data.mdb");
			Server.MakeDatabase(database, "INSERT INTO users (userpk, userid, fullname) VALUES (1, 'jdoe', 'Jane Doe'), (2, 'msmith', 'Mark Smith');");
			try {
				ODAHelper helper = new ODAHelper(database);
				ItemCollections data = new ItemCollections();
				data.FullName = "Jane Q. Doe";
				helper.UpdateUserData("jdoe", data, null);
				var rdr = helper.GetUserData("userid='jdoe'");
				Assert.True(rdr.Read());
				Assert.Equal("Jane Q. Doe", rdr.GetString(2));
				rdr.Close();
				// msmith's row must keep its name, which shows the update was limited to jdoe.
				rdr = helper.GetUserData("userid='msmith'");
				rdr.Read();
				Assert.Equal("Mark Smith", rdr.GetString(2));
				rdr.Close();
			} finally {
				// Deletes the whole temporary folder made for this test, including the database.
				Directory.Delete(Path.GetDirectoryName(database), true);
			}
		}
	}
}
