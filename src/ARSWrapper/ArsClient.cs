/*
 * Wraps one native session block, a malloc'd 1600 bytes held in Cars, and forwards each call to
 * Module with that pointer, so all members share its lists, row cursor and status. Call Connect
 * first. CountSchemas, ReadFields and the queries fill lists that the matching getters read later,
 * and GetARError reports the status left by the last call. Release the block with __dtor.
 */
using System;

namespace ARSWrapper
{
	public partial class ArsClient
	{
		public unsafe ArsClient()
		{
			ARSconnect* connection;
			
			connection = (ARSconnect*)Module.@new(1600u);
			bool suppressCleanup = false;
			ARSconnect* _ref;
			try
			{
				if (connection != (ARSconnect*)null)
				{
					// InitializeState zeroes the list counts, the row cursor and the row count so
					// that later frees and lookups start empty. If it throws, the finally block
					// frees the block.
					_ref = Module.InitializeState(connection);
					suppressCleanup = true;
				}
				else
				{
					// When malloc fails, Cars stays null.
					_ref = (ARSconnect*)null;
					suppressCleanup = true;
				}
			}
			finally
			{
				if (!suppressCleanup)
				{
					Module.delete(connection);
				}
			}
			
			Cars = _ref;
		}

		public unsafe int Connect(string server, string user, string password, int port)
		{
			// Returns 1 on success and 0 when initialization or setting the port fails.
			return Module.Connect(Cars, server, user, password, port);
		}

		public unsafe int Disconnect()
		{
			// Returns 1 when ARTermination's status is at most 1, else 0.
			return Module.TerminateSession(Cars);
		}

		public unsafe string GetARError()
		{
			return Module.GetError(Cars);
		}

		public unsafe void CleanUp()
		{
			Module.CleanUp(Cars);
		}

		public unsafe int ReadSchemas()
		{
			// Returns 0 on failure. Each call overwrites the name list that GetSchema indexes.
			return Module.CountSchemas(Cars);
		}

		public unsafe string GetSchema(int index)
		{
			return Module.GetSchemaName(Cars, index);
		}

		public unsafe int ReadFields(string form)
		{
			// Fills the field lists that GetFieldName, GetFieldDataType, GetFieldID, GetField and
			// SetField look up.
			return Module.ReadFields(Cars, form);
		}

		public unsafe string GetFieldName(int index)
		{
			return Module.GetFieldName(Cars, index);
		}

		public unsafe int GetFieldDataType(string fieldName)
		{
			return Module.GetFieldDataType(Cars, fieldName);
		}

		public unsafe int GetFieldID(string fieldName)
		{
			return Module.GetFieldId(Cars, fieldName);
		}

		public unsafe int PerformQuery(string schema, string qualifier, int maxRetrieve)
		{
			return Module.RunQuery(Cars, schema, qualifier, maxRetrieve);
		}

		public unsafe int PerformQuery(string schema, string qualifier)
		{
			// A maxRetrieve of 0 means no limit.
			return Module.RunQuery(Cars, schema, qualifier);
		}

		public unsafe string GetField(string fieldName)
		{
			return Module.GetFieldValue(Cars, fieldName);
		}

		public unsafe int SaveAttachment(string entryID, string fieldName, string fileName)
		{
			return Module.SaveAttachment(Cars, entryID, fieldName, fileName);
		}

		public unsafe int SetAttachment(string schemaName, string requestID, string fieldName, string filename)
		{
			return Module.SetAttachment(Cars, schemaName, requestID, fieldName, filename);
		}

		public unsafe int NextEntry()
		{
			// The cursor starts at row 0 after a query. With 3 rows, successive calls move it to
			// 1, 2 and 3 and return 1, 1 and 0.
			return Module.NextEntry(Cars);
		}

		public unsafe int UpdateEntry(string entryID)
		{
			return Module.UpdateEntry(Cars, entryID);
		}

		public unsafe int BeginNewEntry(string schema, int numFields)
		{
			return Module.BeginNewEntry(Cars, schema, numFields);
		}

		public unsafe int SetField(string fieldName, string value)
		{
			// Returns 0 when the field was not read or when the room given to BeginNewEntry is
			// used up.
			return Module.SetFieldValue(Cars, fieldName, value);
		}

		public unsafe string CreateEntry()
		{
			return Module.CreateEntry(Cars);
		}

		public unsafe int PerformQuerySQL(string command)
		{
			return Module.RunSqlQuery(Cars, command);
		}

		public unsafe string GetFieldSQL(int column)
		{
			return Module.GetSqlColumn(Cars, column);
		}

		public unsafe uint DateStringToTimestamp(string timeStr, uint format)
		{
			// Format 0 reads month first and format 1 reads day first. Any other format returns 0.
			return Module.DateStringToTimestamp(Cars, timeStr, format);
		}

		public unsafe string TimestampToDateString(string stamp, uint format)
		{
			return Module.TimestampToDateString(Cars, stamp, format);
		}

		public unsafe string TimestampToDateString(uint stamp, uint format)
		{
			return Module.TimestampToDateString(Cars, stamp, format);
		}

		public unsafe string ProcessCommand(string command)
		{
			return Module.ProcessCommand(Cars, command);
		}

		public unsafe int DateStringToJulian(string date)
		{
			return Module.DateStringToJulian(Cars, date);
		}

		public unsafe string JulianToDateString(string julian)
		{
			// The text is read as a number by atoi.
			return Module.JulianToDateString(Cars, julian);
		}

		public unsafe string JulianToDateString(int julian)
		{
			return Module.JulianToDateString(Cars, julian);
		}

		public unsafe void __dtor()
		{
			GC.SuppressFinalize(this);
			// Frees the block, so Cars dangles afterwards and no other member may be called.
			Module.Destroy(Cars, 1u);
		}

		public unsafe ARSconnect* Cars;
	}
}
