/*
 * Each xUnit test builds a client on a fresh database file through Server, runs setup SQL with
 * PerformQuerySQL, and then checks return codes, field values and error text. Success is 1 for
 * most calls, and failure is 0 with GetARError holding an "ERROR (code)" message.
 */
using System;
using System.IO;
using ARSWrapper;
using Xunit;

public class ArsClientTests
{
	/// <summary>
	/// The static initializer makes one temp folder per test run, shared by every test; random file
	/// names keep their databases apart.
	/// </summary>
	static readonly string Folder = Directory.CreateTempSubdirectory("ars").FullName;

	/// A client connected to a new database file, with the SQL run on it.
	static ArsClient Server(params string[] sql)
	{
		var client = new ArsClient();
		// The path serves as the server name, and a name not yet used gives each test an empty
		// database.
		Assert.Equal(1, client.Connect(Path.Combine(Folder, Path.GetRandomFileName()), "Demo", "", 0));
		foreach (var statement in sql)
			Assert.Equal(0, client.PerformQuerySQL(statement));
		return client;
	}

	/// <summary>
	/// FormsAndFields shows how these columns map: INTEGER is data type 2, CHAR 4 and ATTACH 11,
	/// and field ids are 1-based column positions, so Priority has id 3 while GetFieldName(2) is
	/// zero-based.
	/// </summary>
	const string Tickets = "CREATE TABLE Tickets (\"Request ID\" CHAR, Status CHAR, Priority INTEGER, Cost REAL, File ATTACH)";

	[Fact]
	public void Connect()
	{
		var client = Server();
		Assert.Equal(1, client.Disconnect());
		Assert.Equal(0, client.Connect("/no/such/folder/x.db", "Demo", "", 0));
		// The message carries the code, the failing path and a trailing newline.
		Assert.Equal("ERROR (90): Cannot open the server's database; /no/such/folder/x.db\n", client.GetARError());
		client.__dtor();
	}

	[Fact]
	public void FormsAndFields()
	{
		var client = Server(Tickets, "CREATE TABLE Assets (Name CHAR)");
		// Forms come back sorted by name, so Assets is first although it was created second.
		Assert.Equal(2, client.ReadSchemas());
		Assert.Equal("Assets", client.GetSchema(0));
		Assert.Equal("Tickets", client.GetSchema(1));
		Assert.Equal(5, client.ReadFields("Tickets"));
		Assert.Equal("Priority", client.GetFieldName(2));
		Assert.Equal(3, client.GetFieldID("Priority"));
		Assert.Equal(2, client.GetFieldDataType("Priority"));
		Assert.Equal(4, client.GetFieldDataType("Status"));
		Assert.Equal(11, client.GetFieldDataType("File"));
		// An unknown field gives id -1, while an unknown form makes ReadFields return 0 with error
		// 303.
		Assert.Equal(-1, client.GetFieldID("Nothing"));
		Assert.Equal(0, client.ReadFields("Nothing"));
		Assert.Contains("ERROR (303)", client.GetARError());
	}

	[Fact]
	public void QueryEntries()
	{
		var client = Server(Tickets, "INSERT INTO Tickets VALUES ('1', 'New', 1, 2.5, NULL), ('2', 'Done', 1, 0, NULL), ('3', 'New', 2, 7.25, NULL), ('4', 'New', 5, 0, NULL)");
		// Field names go in single quotes and strings in double quotes, so rows 1 and 3 match; row
		// 2 fails on Status and row 4 on Priority.
		Assert.Equal(2, client.PerformQuery("Tickets", "'Status' = \"New\" AND 'Priority' < 3"));
		Assert.Equal("New 1 2.5", client.GetField("Status") + " " + client.GetField("Priority") + " " + client.GetField("Cost"));
		Assert.Equal(1, client.NextEntry());
		Assert.Equal("New 2 7.25", client.GetField("Status") + " " + client.GetField("Priority") + " " + client.GetField("Cost"));
		// An unknown field yields an empty string, not an error.
		Assert.Equal("", client.GetField("Nothing"));
		Assert.Equal(0, client.NextEntry());
		// With the third argument 1, only one of the four rows is counted.
		Assert.Equal(1, client.PerformQuery("Tickets", "", 1));
		Assert.Equal(0, client.PerformQuery("Tickets", "'Nothing' = 1"));
		Assert.Contains("no such column: Nothing", client.GetARError());
	}

	[Fact]
	public void CreateAndUpdateEntries()
	{
		var client = Server(Tickets);
		// The count sets how many SetField calls are accepted: Status, Priority and Cost fill
		// three, so the fourth call and the unknown field both return 0.
		Assert.Equal(1, client.BeginNewEntry("Tickets", 3));
		Assert.Equal(1, client.SetField("Status", "New"));
		Assert.Equal(1, client.SetField("Priority", "2"));
		Assert.Equal(1, client.SetField("Cost", "1.5"));
		Assert.Equal(0, client.SetField("Status", "Full"));
		Assert.Equal(0, client.SetField("Nothing", "1"));
		Assert.Equal("000000000000001", client.CreateEntry());
		// A second CreateEntry without BeginNewEntry still creates an entry, with the next
		// 15-digit Request ID.
		Assert.Equal("000000000000002", client.CreateEntry());
		client.BeginNewEntry("Tickets", 1);
		client.SetField("Priority", "4");
		// Only Priority is staged, so the update changes just that field of entry 2.
		Assert.Equal(1, client.UpdateEntry("000000000000002"));
		Assert.Equal(0, client.UpdateEntry("000000000000009"));
		Assert.Contains("ERROR (302)", client.GetARError());
		Assert.Equal(2, client.PerformQuery("Tickets", ""));
		Assert.Equal("000000000000001 New 2 1.5", client.GetField("Request ID") + " " + client.GetField("Status") + " " + client.GetField("Priority") + " " + client.GetField("Cost"));
		client.NextEntry();
		Assert.Equal("000000000000002 4", client.GetField("Request ID") + " " + client.GetField("Priority"));
		// After CleanUp, field metadata is gone and a field known before reports -1.
		client.CleanUp();
		Assert.Equal(-1, client.GetFieldID("Status"));
	}

	[Fact]
	public void Attachments()
	{
		// Rows inserted through SQL still get Request IDs 000000000000001 and 000000000000002.
		var client = Server(Tickets, "INSERT INTO Tickets (Status) VALUES ('New'), ('New')");
		string file = Path.Combine(Folder, "in.bin"), copy = Path.Combine(Folder, "out.bin");
		// The bytes 0, 255 and a newline would expose any text conversion in the round trip.
		File.WriteAllBytes(file, new byte[] { 0, 1, 2, 255, 10 });
		Assert.Equal(1, client.SetAttachment("Tickets", "000000000000001", "File", file));
		Assert.Equal(1, client.SaveAttachment("000000000000001", "File", copy));
		Assert.Equal(File.ReadAllBytes(file), File.ReadAllBytes(copy));
		// Entry 2 has no attachment, so saving it fails with error 302.
		Assert.Equal(0, client.SaveAttachment("000000000000002", "File", copy));
		Assert.Contains("ERROR (302)", client.GetARError());
	}

	[Fact]
	public void Sql()
	{
		var client = Server(Tickets, "INSERT INTO Tickets (Status, Priority, Cost) VALUES ('New', 1, 2.5), ('Done', 3, 0.25)");
		Assert.Equal(2, client.PerformQuerySQL("SELECT Status, Priority, Cost FROM Tickets ORDER BY Priority"));
		Assert.Equal("New 1 2.5", client.GetFieldSQL(0) + " " + client.GetFieldSQL(1) + " " + client.GetFieldSQL(2));
		// A column index past the last one yields an empty string.
		Assert.Equal("", client.GetFieldSQL(3));
		Assert.Equal(1, client.NextEntry());
		Assert.Equal("Done 3 0.25", client.GetFieldSQL(0) + " " + client.GetFieldSQL(1) + " " + client.GetFieldSQL(2));
		Assert.Equal(0, client.NextEntry());
		Assert.Equal(0, client.PerformQuerySQL("SELEKT 1"));
		Assert.Equal("ERROR (552): SQL failure; near \"SELEKT\": syntax error\n", client.GetARError());
	}

	[Fact]
	public void Dates()
	{
		var client = Server();
		// The stamp comes from local time, so it matches the client's conversion in any time zone.
		uint stamp = (uint)new DateTimeOffset(new DateTime(2026, 12, 13, 10, 30, 0, DateTimeKind.Local)).ToUnixTimeSeconds();
		// Format 0 reads month/day/year and format 1 reads day/month/year.
		Assert.Equal(stamp, client.DateStringToTimestamp("12/13/2026 10:30:00", 0));
		Assert.Equal(stamp, client.DateStringToTimestamp("13/12/2026 10:30:00", 1));
		Assert.Equal("12/13/2026 10:30:00", client.TimestampToDateString(stamp, 0));
		Assert.Equal("13/12/2026 10:30:00", client.TimestampToDateString(stamp.ToString(), 1));
		// 2451545 is the Julian day number of 1 January 2000.
		Assert.Equal(2451545, client.DateStringToJulian("01/01/2000"));
		Assert.Equal("01/01/2000", client.JulianToDateString("2451545"));
		Assert.Equal(0, client.DateStringToJulian("13/45/2020"));
		Assert.Contains("ERROR (9000)", client.GetARError());
	}

	[Fact]
	public void ProcessCommand()
	{
		// The command's output comes back whole, including the trailing newline.
		Assert.Equal("two words\n", Server().ProcessCommand("echo two words"));
	}
}
