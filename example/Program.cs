// Lists the forms of a server, the fields of each form and its entries.
// Usage: dotnet run --project example -- <server>
using System;
using ARSWrapper;

// Connects to the server named on the command line, then prints each form's fields with their ids
// and data types, followed by every entry's values, and finally disconnects and frees the client.
var client = new ArsClient();
// Short-circuit || skips Connect when the argument count is wrong, and the message below picks
// usage text or the server error to match; Connect returning 0 means failure.
if (args.Length != 1 || client.Connect(args[0], "Demo", "", 0) == 0)
{
	Console.WriteLine(args.Length == 1 ? client.GetARError() : "Usage: Example <server>");
	return 1;
}

int forms = client.ReadSchemas();
for (int form = 0; form < forms; form++)
{
	string name = client.GetSchema(form);
	Console.WriteLine("Form " + name);
	int fields = client.ReadFields(name);
	var names = new string[fields];
	for (int field = 0; field < fields; field++)
	{
		names[field] = client.GetFieldName(field);
		Console.WriteLine("  Field " + names[field] + ": id " + client.GetFieldID(names[field]) + ", data type " + client.GetFieldDataType(names[field]));
	}
	// An empty qualification matches every entry, and the do-while prints the current first entry
	// before NextEntry advances.
	if (client.PerformQuery(name, "") > 0)
	{
		do
		{
			Console.Write("  Entry");
			foreach (string field in names)
				Console.Write(" | " + field + " = " + client.GetField(field));
			Console.WriteLine();
		} while (client.NextEntry() == 1);
	}
}

client.Disconnect();
client.CleanUp();
return 0;
