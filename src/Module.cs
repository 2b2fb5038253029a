using System;
using System.Globalization;
using System.Runtime.InteropServices;

internal partial class Module
{
	[System.Runtime.InteropServices.DllImport("arapi")]
	[System.Security.SuppressUnmanagedCodeSecurityAttribute]
	public static extern unsafe int ARTermination(ARControlStruct* p0, ARStatusList* p1);

	[System.Runtime.InteropServices.DllImport("libc")]
	[System.Security.SuppressUnmanagedCodeSecurityAttribute]
	public static extern unsafe sbyte* strcat(sbyte* p0, sbyte* p1);

	[System.Runtime.InteropServices.DllImport("libc")]
	[System.Security.SuppressUnmanagedCodeSecurityAttribute]
	public static extern unsafe uint strlen(sbyte* p0);

	[System.Runtime.InteropServices.DllImport("libc")]
	[System.Security.SuppressUnmanagedCodeSecurityAttribute]
	public static extern unsafe void free(void* p0);

	[System.Runtime.InteropServices.DllImport("arapi")]
	[System.Security.SuppressUnmanagedCodeSecurityAttribute]
	public static extern unsafe void FreeARValueListList(ARValueListList* p0, byte p1);

	[System.Runtime.InteropServices.DllImport("arapi")]
	[System.Security.SuppressUnmanagedCodeSecurityAttribute]
	public static extern unsafe void FreeARFieldValueListList(ARFieldValueListList* p0, byte p1);

	[System.Runtime.InteropServices.DllImport("arapi")]
	[System.Security.SuppressUnmanagedCodeSecurityAttribute]
	public static extern unsafe void FreeAREntryListList(AREntryListList* p0, byte p1);

	[System.Runtime.InteropServices.DllImport("arapi")]
	[System.Security.SuppressUnmanagedCodeSecurityAttribute]
	public static extern unsafe void FreeARBooleanList(ARBooleanList* p0, byte p1);

	[System.Runtime.InteropServices.DllImport("arapi")]
	[System.Security.SuppressUnmanagedCodeSecurityAttribute]
	public static extern unsafe void FreeARInternalIdList(ARInternalIdList* p0, byte p1);

	[System.Runtime.InteropServices.DllImport("arapi")]
	[System.Security.SuppressUnmanagedCodeSecurityAttribute]
	public static extern unsafe void FreeARUnsignedIntList(ARUnsignedIntList* p0, byte p1);

	[System.Runtime.InteropServices.DllImport("arapi")]
	[System.Security.SuppressUnmanagedCodeSecurityAttribute]
	public static extern unsafe void FreeARNameList(ARNameList* p0, byte p1);

	[System.Runtime.InteropServices.DllImport("arapi")]
	[System.Security.SuppressUnmanagedCodeSecurityAttribute]
	public static extern unsafe int ARGetListSchema(ARControlStruct* p0, int p1, uint p2, sbyte* p3, ARInternalIdList* p4, ARNameList* p5, ARStatusList* p6);

	[System.Runtime.InteropServices.DllImport("arapi")]
	[System.Security.SuppressUnmanagedCodeSecurityAttribute]
	public static extern unsafe void FreeARDisplayInstanceListList(ARDisplayInstanceListList* p0, byte p1);

	[System.Runtime.InteropServices.DllImport("libc")]
	[System.Security.SuppressUnmanagedCodeSecurityAttribute]
	public static extern unsafe void* calloc(uint p0, uint p1);

	[System.Runtime.InteropServices.DllImport("arapi")]
	[System.Security.SuppressUnmanagedCodeSecurityAttribute]
	public static extern unsafe int ARGetMultipleFields(ARControlStruct* p0, sbyte* p1, ARInternalIdList* p2, ARBooleanList* p3, ARInternalIdList* p4, ARNameList* p5, ARFieldMappingList* p6, ARUnsignedIntList* p7,
	                                                    ARUnsignedIntList* p8, ARUnsignedIntList* p9, ARValueList* p10, ARPermissionListList* p11, ARFieldLimitList* p12, ARDisplayInstanceListList* p13,
	                                                    ARTextStringList* p14, ARTimestampList* p15, ARAccessNameList* p16, ARAccessNameList* p17, ARTextStringList* p18, ARStatusList* p19);

	[System.Runtime.InteropServices.DllImport("arapi")]
	[System.Security.SuppressUnmanagedCodeSecurityAttribute]
	public static extern unsafe int ARGetListField(ARControlStruct* p0, sbyte* p1, uint p2, int p3, ARInternalIdList* p4, ARStatusList* p5);

	[System.Runtime.InteropServices.DllImport("arapi")]
	[System.Security.SuppressUnmanagedCodeSecurityAttribute]
	public static extern unsafe int ARGetMultipleEntries(ARControlStruct* p0, sbyte* p1, AREntryIdListList* p2, ARInternalIdList* p3, ARBooleanList* p4, ARFieldValueListList* p5, ARStatusList* p6);

	[System.Runtime.InteropServices.DllImport("arapi")]
	[System.Security.SuppressUnmanagedCodeSecurityAttribute]
	public static extern unsafe int ARCreateEntry(ARControlStruct* p0, sbyte* p1, ARFieldValueList* p2, sbyte* p3, ARStatusList* p4);

	[System.Runtime.InteropServices.DllImport("arapi")]
	[System.Security.SuppressUnmanagedCodeSecurityAttribute]
	public static extern unsafe int ARGetListSQL(ARControlStruct* p0, sbyte* p1, uint p2, ARValueListList* p3, uint* p4, ARStatusList* p5);

	[System.Runtime.InteropServices.DllImport("libc")]
	[System.Security.SuppressUnmanagedCodeSecurityAttribute]
	public static extern unsafe uint strftime(sbyte* p0, uint p1, sbyte* p2, tm* p3);

	[System.Runtime.InteropServices.DllImport("libc")]
	[System.Security.SuppressUnmanagedCodeSecurityAttribute]
	public static extern unsafe tm* localtime(int* p0);

	[System.Runtime.InteropServices.DllImport("arapi")]
	[System.Security.SuppressUnmanagedCodeSecurityAttribute]
	public static extern unsafe int ARExecuteProcess(ARControlStruct* p0, sbyte* p1, int* p2, sbyte** p3, ARStatusList* p4);

	[System.Runtime.InteropServices.DllImport("libc")]
	[System.Security.SuppressUnmanagedCodeSecurityAttribute]
	public static extern unsafe sbyte* strchr(sbyte* p0, int p1);

	[System.Runtime.InteropServices.DllImport("libc")]
	[System.Security.SuppressUnmanagedCodeSecurityAttribute]
	public static extern unsafe void* malloc(uint p0);

	[System.Runtime.InteropServices.DllImport("libc")]
	[System.Security.SuppressUnmanagedCodeSecurityAttribute]
	public static extern unsafe int strcmp(sbyte* p0, sbyte* p1);

	[System.Runtime.InteropServices.DllImport("libc", EntryPoint = "strcasecmp")]
	[System.Security.SuppressUnmanagedCodeSecurityAttribute]
	public static extern unsafe int stricmp(sbyte* p0, sbyte* p1);

	[System.Runtime.InteropServices.DllImport("libc")]
	[System.Security.SuppressUnmanagedCodeSecurityAttribute]
	public static extern unsafe sbyte* strncpy(sbyte* p0, sbyte* p1, uint p2);

	[System.Runtime.InteropServices.DllImport("libc")]
	[System.Security.SuppressUnmanagedCodeSecurityAttribute]
	public static extern unsafe int mktime(tm* p0);

	[System.Runtime.InteropServices.DllImport("libc")]
	[System.Security.SuppressUnmanagedCodeSecurityAttribute]
	public static extern unsafe int time(int* p0);

	[System.Runtime.InteropServices.DllImport("libc")]
	[System.Security.SuppressUnmanagedCodeSecurityAttribute]
	public static extern unsafe int atoi(sbyte* p0);

	[System.Runtime.InteropServices.DllImport("arapi")]
	[System.Security.SuppressUnmanagedCodeSecurityAttribute]
	public static extern unsafe int ARDateToJulianDate(ARControlStruct* p0, ARDateStruct* p1, int* p2, ARStatusList* p3);

	[System.Runtime.InteropServices.DllImport("arapi")]
	[System.Security.SuppressUnmanagedCodeSecurityAttribute]
	public static extern unsafe int ARJulianDateToDate(ARControlStruct* p0, int p1, ARDateStruct* p2, ARStatusList* p3);

	[System.Runtime.InteropServices.DllImport("arapi")]
	[System.Security.SuppressUnmanagedCodeSecurityAttribute]
	public static extern unsafe int ARSetServerPort(ARControlStruct* p0, sbyte* p1, int p2, int p3, ARStatusList* p4);

	[System.Runtime.InteropServices.DllImport("arapi")]
	[System.Security.SuppressUnmanagedCodeSecurityAttribute]
	public static extern unsafe int ARInitialization(ARControlStruct* p0, ARStatusList* p1);

	[System.Runtime.InteropServices.DllImport("arapi")]
	[System.Security.SuppressUnmanagedCodeSecurityAttribute]
	public static extern unsafe void FreeARQualifierStruct(ARQualifierStruct* p0, byte p1);

	[System.Runtime.InteropServices.DllImport("arapi")]
	[System.Security.SuppressUnmanagedCodeSecurityAttribute]
	public static extern unsafe int ARGetListEntry(ARControlStruct* p0, sbyte* p1, ARQualifierStruct* p2, AREntryListFieldList* p3, ARSortList* p4, uint p5, uint p6, AREntryListList* p7, uint* p8,
	                                               ARStatusList* p9);

	[System.Runtime.InteropServices.DllImport("arapi")]
	[System.Security.SuppressUnmanagedCodeSecurityAttribute]
	public static extern unsafe int ARLoadARQualifierStruct(ARControlStruct* p0, sbyte* p1, sbyte* p2, sbyte* p3, ARQualifierStruct* p4, ARStatusList* p5);

	[System.Runtime.InteropServices.DllImport("arapi")]
	[System.Security.SuppressUnmanagedCodeSecurityAttribute]
	public static extern unsafe void FreeARFieldLimitStruct(ARFieldLimitStruct* p0, byte p1);

	[System.Runtime.InteropServices.DllImport("arapi")]
	[System.Security.SuppressUnmanagedCodeSecurityAttribute]
	public static extern unsafe int ARGetField(ARControlStruct* p0, sbyte* p1, uint p2, sbyte* p3, ARFieldMappingStruct* p4, uint* p5, uint* p6, uint* p7, ARValueStruct* p8, ARPermissionList* p9,
	                                           ARFieldLimitStruct* p10, ARDisplayInstanceList* p11, sbyte** p12, int* p13, sbyte* p14, sbyte* p15, sbyte** p16, ARStatusList* p17);

	[System.Runtime.InteropServices.DllImport("arapi")]
	[System.Security.SuppressUnmanagedCodeSecurityAttribute]
	public static extern unsafe int ARDecodeDiary(ARControlStruct* p0, sbyte* p1, ARDiaryList* p2, ARStatusList* p3);

	[System.Runtime.InteropServices.DllImport("arapi")]
	[System.Security.SuppressUnmanagedCodeSecurityAttribute]
	public static extern unsafe int ARGetEntryBLOB(ARControlStruct* p0, sbyte* p1, AREntryIdList* p2, uint p3, ARLocStruct* p4, ARStatusList* p5);

	[System.Runtime.InteropServices.DllImport("arapi")]
	[System.Security.SuppressUnmanagedCodeSecurityAttribute]
	public static extern unsafe int ARSetEntry(ARControlStruct* p0, sbyte* p1, AREntryIdList* p2, ARFieldValueList* p3, int p4, uint p5, ARStatusList* p6);

	[System.Runtime.InteropServices.DllImport("libc")]
	[System.Security.SuppressUnmanagedCodeSecurityAttribute]
	public static extern unsafe sbyte* strrchr(sbyte* p0, int p1);

	[System.Runtime.InteropServices.DllImport("libc")]
	[System.Security.SuppressUnmanagedCodeSecurityAttribute]
	public static extern unsafe int fclose(_iobuf* p0);

	[System.Runtime.InteropServices.DllImport("libc")]
	[System.Security.SuppressUnmanagedCodeSecurityAttribute]
	public static extern unsafe int ftell(_iobuf* p0);

	[System.Runtime.InteropServices.DllImport("libc")]
	[System.Security.SuppressUnmanagedCodeSecurityAttribute]
	public static extern unsafe int fseek(_iobuf* p0, int p1, int p2);

	[System.Runtime.InteropServices.DllImport("libc")]
	[System.Security.SuppressUnmanagedCodeSecurityAttribute]
	public static extern unsafe _iobuf* fopen(sbyte* p0, sbyte* p1);

	[System.Runtime.InteropServices.DllImport("arapi")]
	[System.Security.SuppressUnmanagedCodeSecurityAttribute]
	public static extern unsafe void FreeARValueStruct(ARValueStruct* p0, byte p1);

	[System.Runtime.InteropServices.DllImport("libc", EntryPoint = "malloc")]
	[System.Security.SuppressUnmanagedCodeSecurityAttribute]
	public static extern unsafe void* @new(uint p0);

	[System.Runtime.InteropServices.DllImport("libc", EntryPoint = "free")]
	[System.Security.SuppressUnmanagedCodeSecurityAttribute]
	public static extern unsafe void delete(void* p0);

	/// <summary>
	/// Zeroes the counters and list pointers at fixed offsets in the 1600-byte session block so
	/// that later calls and cleanup start from empty lists. Any other member the library reads must
	/// be set by its own initialization call, because only these offsets are written here. The
	/// order of the writes has no effect, since each one targets a separate 4-byte slot.
	/// </summary>
	public static unsafe ARSconnect* InitializeState(ARSconnect* session)
	{
		*(int*)((byte*)session + 436) = 0;
		*(int*)((byte*)session + 440) = 0;
		*(int*)((byte*)session + 444) = 0;
		*(int*)((byte*)session + 448) = 0;
		*(int*)((byte*)session + 452) = 0;
		*(int*)((byte*)session + 456) = 0;
		*(int*)((byte*)session + 460) = 0;
		*(int*)((byte*)session + 464) = 0;
		*(int*)((byte*)session + 484) = 0;
		*(int*)((byte*)session + 488) = 0;
		*(int*)((byte*)session + 492) = 0;
		*(int*)((byte*)session + 496) = 0;
		*(int*)((byte*)session + 508) = 0;
		*(int*)((byte*)session + 512) = 0;
		*(int*)((byte*)session + 472) = 0;
		*(int*)((byte*)session + 468) = 0;
		*(int*)((byte*)session + 504) = 0;
		*(int*)((byte*)session + 500) = 0;
		*(int*)((byte*)session + 432) = 0;
		*(int*)((byte*)session + 428) = 0;
		*(int*)((byte*)session + 1596) = 0;
		*(int*)((byte*)session + 816) = 0;
		return session;
	}

	/// <summary>
	/// This body is empty, so Destroy frees only the session block itself and not any list it
	/// points to.
	/// </summary>
	public static unsafe void Release(ARSconnect* session)
	{
	}

	/// <summary>
	/// Returns 1 when ARTermination reports status 0 or 1 and 0 for anything higher. Status details
	/// are written into the status list at offset 412 of the session.
	/// </summary>
	public static unsafe int TerminateSession(ARSconnect* session)
	{
		int result;
		
		// The session pointer is passed as the control struct, so the control struct must sit at
		// offset 0 of the session block.
		if ((int)ARTermination((ARControlStruct*)session, (ARStatusList*)((byte*)session + 412)) <= 1)
		{
			result = 1;
		}
		else
		{
			result = 0;
		}
		return result;
	}

	/// <summary>
	/// Returns the number of form names the server lists, or 0 on failure. A return of 0 cannot
	/// distinguish a failed call from a server with no forms, so callers should check the error
	/// text.
	/// </summary>
	public static unsafe int CountSchemas(ARSconnect* session)
	{
		ARNameList* schemaList;
		
		// The name list at offset 772 stays in the session block, so GetSchemaName can index it
		// after this call returns. Each call overwrites it.
		schemaList = (ARNameList*)((byte*)session + 772);
		// The arguments 0, 1024u and the null pointers are passed to the library unchanged. The
		// only outputs taken are the name list and the status list.
		if (ARGetListSchema((ARControlStruct*)session, 0, 1024u, null, null, schemaList, (ARStatusList*)((byte*)session + 412)) > 1)
		{
			return 0;
		}
		
		// The first int of a name list is its element count.
		return *(int*)((byte*)schemaList + 0);
	}

	/// <summary>
	/// This overload passes 0 as maxRetrieve, so the query uses whatever limit the library applies
	/// to 0.
	/// </summary>
	public static unsafe int RunQuery(ARSconnect* session, string schema, string qualifier)
	{
		return RunQuery(session, schema, qualifier, 0);
	}

	/// <summary>
	/// Searches the field-name table by linear scan and returns the index of the first exact,
	/// case-sensitive match. Returns -1 when there is no match, including when the table is empty.
	/// </summary>
	public static unsafe int FindFieldIndex(ARSconnect* session, sbyte* fieldname)
	{
		uint index;
		sbyte* name;
		uint count;
		
		index = 0u;
		// Offset 428 holds the field count and offset 432 holds a pointer to fixed-width names.
		count = (uint)(*(int*)((byte*)session + 428));
		if (0u < count)
		{
			name = *(sbyte**)((byte*)session + 432);
			do
			{
				// strcmp needs both strings NUL-terminated inside their 255-byte slots.
				if (strcmp(fieldname, name) == 0)
				{
					return (int)index;
				}
				
				index++;
				// The names are stored back to back in 255-byte slots, so the name at index 3
				// starts 765 bytes past the base pointer.
				name = name + 255;
			} while (index < count);
		}
		
		return -1;
	}

	/// <summary>
	/// Bit 0 of flags decides whether the block is freed. Either way the same pointer is returned,
	/// and with the bit set it is dangling.
	/// </summary>
	public static unsafe void* Destroy(ARSconnect* session, uint flags)
	{
		Release(session);
		if ((flags & 1u) != 0u)
		{
			delete((void*)session);
		}
		return (void*)session;
	}

	/// <summary>
	/// Copies a string into native memory as ANSI text, which Free releases.
	/// </summary>
	private static unsafe sbyte* Ansi(string text)
	{
		return (sbyte*)Marshal.StringToHGlobalAnsi(text);
	}

	private static unsafe void Free(sbyte* text)
	{
		Marshal.FreeHGlobal((IntPtr)text);
	}

	/// <summary>
	/// Copies text into the size bytes at target, cut to fit and NUL-terminated.
	/// </summary>
	private static unsafe void CopyName(sbyte* target, string text, uint size)
	{
		sbyte* source = Ansi(text);
		strncpy(target, source, size - 1u);
		target[size - 1u] = 0;
		Free(source);
	}

	/// <summary>
	/// Reads a whole number from text as atoi does.
	/// </summary>
	private static unsafe int ToInt(string text)
	{
		sbyte* source = Ansi(text);
		int number = atoi(source);
		Free(source);
		return number;
	}

	/// <summary>
	/// The status list of the last call, at offset 412 of the session.
	/// </summary>
	private static unsafe ARStatusList* Status(ARSconnect* session)
	{
		return (ARStatusList*)((byte*)session + 412);
	}

	/// <summary>
	/// Writes user, password and server into the control struct at offset 0, with no language,
	/// then initializes the API and sets the server's port. Returns 1 on success and 0 on failure.
	/// </summary>
	public static unsafe int Connect(ARSconnect* session, string server, string user, string password, int port)
	{
		*(int*)((byte*)session + 0) = 0;
		*(int*)((byte*)session + 4) = 0;
		CopyName((sbyte*)session + 8, user, 31u);
		CopyName((sbyte*)session + 39, password, 31u);
		*((sbyte*)session + 70) = 0;
		CopyName((sbyte*)session + 86, server, 65u);
		if (ARInitialization((ARControlStruct*)session, Status(session)) > 1)
		{
			return 0;
		}
		return ARSetServerPort((ARControlStruct*)session, (sbyte*)session + 86, port, 0, Status(session)) > 1 ? 0 : 1;
	}

	/// <summary>
	/// Returns a line "ERROR (number): text; appended text" for each item of the status list at
	/// offset 412; the items are 24 bytes apart.
	/// </summary>
	public static unsafe string GetError(ARSconnect* session)
	{
		string text = "";
		byte* item = *(byte**)((byte*)session + 416);
		for (uint index = 0u; index < *(uint*)((byte*)session + 412); index++, item += 24)
		{
			string appended = new string(*(sbyte**)(item + 16));
			text += "ERROR (" + *(int*)(item + 4) + "): " + new string(*(sbyte**)(item + 8)) + (appended.Length > 0 ? "; " + appended : "") + "\n";
		}
		return text;
	}

	private static unsafe void FreeFieldLists(ARSconnect* session)
	{
		FreeARNameList((ARNameList*)((byte*)session + 428), 0);
		FreeARInternalIdList((ARInternalIdList*)((byte*)session + 440), 0);
		FreeARUnsignedIntList((ARUnsignedIntList*)((byte*)session + 452), 0);
	}

	/// <summary>
	/// Frees the values set since BeginNewEntry: the text of character values and the items at 500.
	/// </summary>
	private static unsafe void FreeNewEntry(ARSconnect* session)
	{
		byte* item = *(byte**)((byte*)session + 500);
		for (uint index = 0u; index < *(uint*)((byte*)session + 496); index++)
		{
			if (*(int*)(item + 16 * index + 4) == 4)
			{
				Free(*(sbyte**)(item + 16 * index + 8));
			}
		}
		free(item);
	}

	/// <summary>
	/// Frees the lists at offsets 428 to 496, then zeroes them with the cursor and the row count.
	/// </summary>
	public static unsafe void CleanUp(ARSconnect* session)
	{
		FreeFieldLists(session);
		FreeARFieldValueListList((ARFieldValueListList*)((byte*)session + 464), 0);
		FreeARValueListList((ARValueListList*)((byte*)session + 484), 0);
		FreeNewEntry(session);
		InitializeState(session);
	}

	/// <summary>
	/// Returns the name at index in the name list at list (255-byte slots), or "" out of range.
	/// </summary>
	private static unsafe string NameAt(byte* list, int index)
	{
		return (uint)index < *(uint*)list ? new string(*(sbyte**)(list + 4) + 255 * index) : "";
	}

	public static unsafe string GetSchemaName(ARSconnect* session, int index)
	{
		return NameAt((byte*)session + 772, index);
	}

	/// <summary>
	/// Keeps the form's name at offset 516 and reads the ids, names and data types of all its
	/// fields into the lists at 440, 428 and 452. Returns the number of fields, or 0 on failure.
	/// </summary>
	public static unsafe int ReadFields(ARSconnect* session, string form)
	{
		FreeFieldLists(session);
		CopyName((sbyte*)session + 516, form, 255u);
		if (ARGetMultipleFields((ARControlStruct*)session, (sbyte*)session + 516, null, null, (ARInternalIdList*)((byte*)session + 440), (ARNameList*)((byte*)session + 428), null,
		                        (ARUnsignedIntList*)((byte*)session + 452), null, null, null, null, null, null, null, null, null, null, null, Status(session)) > 1)
		{
			return 0;
		}
		return *(int*)((byte*)session + 428);
	}

	public static unsafe string GetFieldName(ARSconnect* session, int index)
	{
		return NameAt((byte*)session + 428, index);
	}

	/// <summary>
	/// FindFieldIndex for a .NET string: the field's index in the lists of ReadFields, or -1.
	/// </summary>
	private static unsafe int FieldIndex(ARSconnect* session, string fieldName)
	{
		sbyte* name = Ansi(fieldName);
		int index = FindFieldIndex(session, name);
		Free(name);
		return index;
	}

	/// <summary>
	/// Returns the item at the field's index in the list whose items start at the pointer at
	/// offset, or -1 when the name is not among the fields read.
	/// </summary>
	private static unsafe int FieldListItem(ARSconnect* session, string fieldName, int offset)
	{
		int index = FieldIndex(session, fieldName);
		return index < 0 ? -1 : (*(int**)((byte*)session + offset))[index];
	}

	public static unsafe int GetFieldDataType(ARSconnect* session, string fieldName)
	{
		return FieldListItem(session, fieldName, 456);
	}

	public static unsafe int GetFieldId(ARSconnect* session, string fieldName)
	{
		return FieldListItem(session, fieldName, 444);
	}

	/// <summary>
	/// Puts the cursor on the first row of the result list at offset and keeps its number of
	/// rows at 1596. Returns that number, or 0 when the call that filled it failed.
	/// </summary>
	private static unsafe int FirstRow(ARSconnect* session, int offset, int result)
	{
		*(int*)((byte*)session + 816) = 0;
		*(int*)((byte*)session + 1596) = *(int*)((byte*)session + offset);
		return result > 1 ? 0 : *(int*)((byte*)session + offset);
	}

	/// <summary>
	/// Reads the form's fields, lists the entries that the qualification matches (at most
	/// maxRetrieve; 0 is no limit) and gets all their fields into the list at offset 464.
	/// </summary>
	public static unsafe int RunQuery(ARSconnect* session, string schema, string qualifier, int maxRetrieve)
	{
		ARQualifierStruct qualification;
		AREntryListList entries;
		AREntryIdListList entryIds;
		if (ReadFields(session, schema) == 0)
		{
			return 0;
		}
		sbyte* text = Ansi(qualifier);
		int result = ARLoadARQualifierStruct((ARControlStruct*)session, (sbyte*)session + 516, null, text, &qualification, Status(session));
		Free(text);
		if (result > 1)
		{
			return 0;
		}
		result = ARGetListEntry((ARControlStruct*)session, (sbyte*)session + 516, &qualification, null, null, 0u, (uint)maxRetrieve, &entries, null, Status(session));
		FreeARQualifierStruct(&qualification, 0);
		if (result > 1)
		{
			return 0;
		}
		// Each item of the entry list (20 bytes) starts with the entry's id list (12 bytes).
		uint count = *(uint*)&entries;
		byte* idLists = (byte*)malloc(count * 12u);
		for (uint index = 0u; index < count; index++)
		{
			*(AREntryIdList*)(idLists + 12 * index) = *(AREntryIdList*)(*(byte**)((byte*)&entries + 4) + 20 * index);
		}
		*(uint*)&entryIds = count;
		*(byte**)((byte*)&entryIds + 4) = idLists;
		FreeARFieldValueListList((ARFieldValueListList*)((byte*)session + 464), 0);
		result = ARGetMultipleEntries((ARControlStruct*)session, (sbyte*)session + 516, &entryIds, null, null, (ARFieldValueListList*)((byte*)session + 464), Status(session));
		free(idLists);
		FreeAREntryListList(&entries, 0);
		return FirstRow(session, 464, result);
	}

	/// <summary>
	/// Moves the cursor at offset 816; returns 1 while it is on a row of the last result.
	/// </summary>
	public static unsafe int NextEntry(ARSconnect* session)
	{
		*(int*)((byte*)session + 816) += 1;
		return *(int*)((byte*)session + 816) < *(int*)((byte*)session + 1596) ? 1 : 0;
	}

	/// <summary>
	/// Writes an ARValueStruct as text: integers, enums, times and dates as whole numbers, reals
	/// in the invariant culture, characters as they are, anything else as "".
	/// </summary>
	private static unsafe string ValueText(byte* value)
	{
		switch (*(int*)value)
		{
			case 2:
			case 6:
			case 7:
			case 13:
				return (*(int*)(value + 4)).ToString(CultureInfo.InvariantCulture);
			case 3:
				return (*(double*)(value + 4)).ToString(CultureInfo.InvariantCulture);
			case 4:
				return new string(*(sbyte**)(value + 4));
			default:
				return "";
		}
	}

	/// <summary>
	/// Returns the row at the cursor (a list of 12 bytes) of the result list at offset, or null
	/// when the cursor is past its end.
	/// </summary>
	private static unsafe byte* CurrentRow(ARSconnect* session, int offset)
	{
		uint row = *(uint*)((byte*)session + 816);
		return row < *(uint*)((byte*)session + offset) ? *(byte**)((byte*)session + offset + 4) + 12 * row : null;
	}

	/// <summary>
	/// Returns the value of the named field in the current row of the last query, or "".
	/// </summary>
	public static unsafe string GetFieldValue(ARSconnect* session, string fieldName)
	{
		int id = GetFieldId(session, fieldName);
		byte* list = CurrentRow(session, 464);
		if (id < 0 || list == null)
		{
			return "";
		}
		// A row is a field value list; each field value is its id and a value, 16 bytes.
		byte* item = *(byte**)(list + 4);
		for (uint index = 0u; index < *(uint*)list; index++, item += 16)
		{
			if (*(int*)item == id)
			{
				return ValueText(item + 4);
			}
		}
		return "";
	}

	/// <summary>
	/// Runs the SQL on the server into the value lists at offset 484 and puts the cursor on the
	/// first row. Returns the number of rows, or 0 on failure.
	/// </summary>
	public static unsafe int RunSqlQuery(ARSconnect* session, string command)
	{
		sbyte* sql = Ansi(command);
		FreeARValueListList((ARValueListList*)((byte*)session + 484), 0);
		int result = ARGetListSQL((ARControlStruct*)session, sql, 0u, (ARValueListList*)((byte*)session + 484), null, Status(session));
		Free(sql);
		return FirstRow(session, 484, result);
	}

	/// <summary>
	/// Returns the value in the column of the current row of the last SQL query, or "".
	/// </summary>
	public static unsafe string GetSqlColumn(ARSconnect* session, int column)
	{
		byte* list = CurrentRow(session, 484);
		return list != null && (uint)column < *(uint*)list ? ValueText(*(byte**)(list + 4) + 12 * column) : "";
	}

	/// <summary>
	/// Reads the form's fields and makes room at offset 500 for numFields values (the room at
	/// 508), freeing the values set before. Returns 1, or 0 when the fields can't be read.
	/// </summary>
	public static unsafe int BeginNewEntry(ARSconnect* session, string schema, int numFields)
	{
		if (ReadFields(session, schema) == 0)
		{
			return 0;
		}
		FreeNewEntry(session);
		*(int*)((byte*)session + 496) = 0;
		*(void**)((byte*)session + 500) = calloc((uint)numFields, 16u);
		*(int*)((byte*)session + 508) = numFields;
		return 1;
	}

	/// <summary>
	/// Adds the field's id and the value in the field's data type (reals parsed, characters
	/// copied, others as whole numbers) to the new entry's values. Returns 0 for a field not
	/// among those read or when the room given to BeginNewEntry is used up, else 1.
	/// </summary>
	public static unsafe int SetFieldValue(ARSconnect* session, string fieldName, string value)
	{
		int index = FieldIndex(session, fieldName);
		int count = *(int*)((byte*)session + 496);
		if (index < 0 || count >= *(int*)((byte*)session + 508))
		{
			return 0;
		}
		byte* item = *(byte**)((byte*)session + 500) + 16 * count;
		int type = (*(int**)((byte*)session + 456))[index];
		*(int*)item = (*(int**)((byte*)session + 444))[index];
		*(int*)(item + 4) = type;
		if (type == 3)
		{
			double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out *(double*)(item + 8));
		}
		else if (type == 4)
		{
			*(sbyte**)(item + 8) = Ansi(value);
		}
		else
		{
			*(int*)(item + 8) = ToInt(value);
		}
		*(int*)((byte*)session + 496) = count + 1;
		return 1;
	}

	/// <summary>
	/// Creates an entry of the form read last with the values set since BeginNewEntry. Returns
	/// the new entry's id, or "" on failure.
	/// </summary>
	public static unsafe string CreateEntry(ARSconnect* session)
	{
		sbyte* id = stackalloc sbyte[16];
		if (ARCreateEntry((ARControlStruct*)session, (sbyte*)session + 516, (ARFieldValueList*)((byte*)session + 496), id, Status(session)) > 1)
		{
			return "";
		}
		return new string(id);
	}

	/// <summary>
	/// Makes entryIds a list of the one entry id, copied into the 16 bytes at id.
	/// </summary>
	private static unsafe AREntryIdList* OneEntry(AREntryIdList* entryIds, sbyte* id, string entryID)
	{
		CopyName(id, entryID, 16u);
		*(uint*)entryIds = 1u;
		*(sbyte**)((byte*)entryIds + 4) = id;
		return entryIds;
	}

	/// <summary>
	/// Writes the values of the list into the entry of the form read last; 1 on success, else 0.
	/// </summary>
	private static unsafe int SetEntry(ARSconnect* session, string entryID, ARFieldValueList* values)
	{
		AREntryIdList entryIds;
		sbyte* id = stackalloc sbyte[16];
		return ARSetEntry((ARControlStruct*)session, (sbyte*)session + 516, OneEntry(&entryIds, id, entryID), values, 0, 0u, Status(session)) > 1 ? 0 : 1;
	}

	/// <summary>
	/// Writes the values set since BeginNewEntry into an existing entry.
	/// </summary>
	public static unsafe int UpdateEntry(ARSconnect* session, string entryID)
	{
		return SetEntry(session, entryID, (ARFieldValueList*)((byte*)session + 496));
	}

	/// <summary>
	/// Reads the form's fields, measures the file and stores it in the entry's field as an
	/// attachment named after the file. Returns 1 on success, else 0.
	/// </summary>
	public static unsafe int SetAttachment(ARSconnect* session, string schemaName, string requestID, string fieldName, string filename)
	{
		int fieldId;
		if (ReadFields(session, schemaName) == 0 || (fieldId = GetFieldId(session, fieldName)) < 0)
		{
			return 0;
		}
		sbyte* file = Ansi(filename);
		sbyte* mode = stackalloc sbyte[] { (sbyte)'r', (sbyte)'b', 0 };
		_iobuf* stream = fopen(file, mode);
		if (stream == null)
		{
			Free(file);
			return 0;
		}
		fseek(stream, 0, 2);
		int size = ftell(stream);
		fclose(stream);
		// The attachment: its name, original and compressed size, and its location (type 1, a file).
		byte* attachment = stackalloc byte[32];
		sbyte* slash = strrchr(file, '/');
		*(sbyte**)attachment = slash != null ? slash + 1 : file;
		*(int*)(attachment + 8) = size;
		*(int*)(attachment + 12) = size;
		*(int*)(attachment + 16) = 1;
		*(sbyte**)(attachment + 20) = file;
		// A list of one field value: the field's id, data type 11 and the attachment.
		byte* value = stackalloc byte[16];
		*(int*)value = fieldId;
		*(int*)(value + 4) = 11;
		*(byte**)(value + 8) = attachment;
		ARFieldValueList values;
		*(uint*)&values = 1u;
		*(byte**)((byte*)&values + 4) = value;
		int result = SetEntry(session, requestID, &values);
		Free(file);
		return result;
	}

	/// <summary>
	/// Writes the attachment in the named field of the entry, of the form read last, into the file.
	/// Returns 1 on success, else 0.
	/// </summary>
	public static unsafe int SaveAttachment(ARSconnect* session, string entryID, string fieldName, string fileName)
	{
		AREntryIdList entryIds;
		ARLocStruct location;
		sbyte* id = stackalloc sbyte[16];
		int fieldId = GetFieldId(session, fieldName);
		if (fieldId < 0)
		{
			return 0;
		}
		sbyte* file = Ansi(fileName);
		*(int*)&location = 1;
		*(sbyte**)((byte*)&location + 4) = file;
		int result = ARGetEntryBLOB((ARControlStruct*)session, (sbyte*)session + 516, OneEntry(&entryIds, id, entryID), (uint)fieldId, &location, Status(session));
		Free(file);
		return result > 1 ? 0 : 1;
	}

	/// <summary>
	/// Reads up to count whole numbers from text, in their order, into numbers.
	/// </summary>
	private static unsafe void ReadNumbers(string text, int* numbers, int count)
	{
		int index = -1;
		bool inNumber = false;
		foreach (char c in text)
		{
			if (c < '0' || c > '9')
			{
				inNumber = false;
				continue;
			}
			if (!inNumber && ++index == count)
			{
				return;
			}
			inNumber = true;
			numbers[index] = numbers[index] * 10 + (c - '0');
		}
	}

	/// <summary>
	/// Reads month, day, year (format 0) or day, month, year (format 1), then hour, minute and
	/// second, as local time; parts left out are 0. Returns the seconds since 1970, or 0 for
	/// another format.
	/// </summary>
	public static unsafe uint DateStringToTimestamp(ARSconnect* session, string timeStr, uint format)
	{
		tm time;
		int* parts = stackalloc int[6];
		if (format > 1u)
		{
			return 0u;
		}
		ReadNumbers(timeStr, parts, 6);
		*(int*)((byte*)&time + 0) = parts[5];
		*(int*)((byte*)&time + 4) = parts[4];
		*(int*)((byte*)&time + 8) = parts[3];
		*(int*)((byte*)&time + 12) = parts[1 - format];
		*(int*)((byte*)&time + 16) = parts[format] - 1;
		*(int*)((byte*)&time + 20) = parts[2] - 1900;
		*(int*)((byte*)&time + 32) = -1;
		return (uint)mktime(&time);
	}

	/// <summary>
	/// Writes the timestamp as local time in format 0 (month first) or 1 (day first), or ""
	/// for another format.
	/// </summary>
	public static unsafe string TimestampToDateString(ARSconnect* session, uint stamp, uint format)
	{
		long seconds = stamp;
		sbyte* text = stackalloc sbyte[64];
		if (format > 1u)
		{
			return "";
		}
		sbyte* pattern = Ansi(format == 0u ? "%m/%d/%Y %H:%M:%S" : "%d/%m/%Y %H:%M:%S");
		strftime(text, 64u, pattern, localtime((int*)&seconds));
		Free(pattern);
		return new string(text);
	}

	public static unsafe string TimestampToDateString(ARSconnect* session, string stamp, uint format)
	{
		return TimestampToDateString(session, (uint)ToInt(stamp), format);
	}

	/// <summary>
	/// Returns the Julian day of a date written MM/DD/YYYY, or 0 when the server refuses it.
	/// </summary>
	public static unsafe int DateStringToJulian(ARSconnect* session, string date)
	{
		ARDateStruct value;
		int julian;
		int* parts = stackalloc int[3];
		ReadNumbers(date, parts, 3);
		*((int*)&value + 0) = parts[2];
		*((int*)&value + 1) = parts[0];
		*((int*)&value + 2) = parts[1];
		return ARDateToJulianDate((ARControlStruct*)session, &value, &julian, Status(session)) > 1 ? 0 : julian;
	}

	/// <summary>
	/// Writes a Julian day as MM/DD/YYYY, or "" when the server refuses it.
	/// </summary>
	public static unsafe string JulianToDateString(ARSconnect* session, int julian)
	{
		ARDateStruct value;
		int* date = (int*)&value;
		if (ARJulianDateToDate((ARControlStruct*)session, julian, &value, Status(session)) > 1)
		{
			return "";
		}
		return date[1].ToString("D2") + "/" + date[2].ToString("D2") + "/" + date[0].ToString("D4");
	}

	public static unsafe string JulianToDateString(ARSconnect* session, string julian)
	{
		return JulianToDateString(session, ToInt(julian));
	}

	/// <summary>
	/// Runs the command on the server and returns what it printed, or "" when the call fails.
	/// </summary>
	public static unsafe string ProcessCommand(ARSconnect* session, string command)
	{
		int status;
		sbyte* output = null;
		sbyte* text = Ansi(command);
		int result = ARExecuteProcess((ARControlStruct*)session, text, &status, &output, Status(session));
		Free(text);
		string printed = result > 1 ? "" : new string(output);
		free(output);
		return printed;
	}
}
