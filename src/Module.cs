internal partial class Module
{
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Security.SuppressUnmanagedCodeSecurityAttribute]
	public static extern unsafe int ARTermination(ARControlStruct* p0, ARStatusList* p1);

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Security.SuppressUnmanagedCodeSecurityAttribute]
	public static extern unsafe sbyte* strcat(sbyte* p0, sbyte* p1);

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Security.SuppressUnmanagedCodeSecurityAttribute]
	public static extern unsafe uint strlen(sbyte* p0);

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Security.SuppressUnmanagedCodeSecurityAttribute]
	public static extern unsafe void free(void* p0);

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Security.SuppressUnmanagedCodeSecurityAttribute]
	public static extern unsafe void FreeARValueListList(ARValueListList* p0, byte p1);

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Security.SuppressUnmanagedCodeSecurityAttribute]
	public static extern unsafe void FreeARFieldValueListList(ARFieldValueListList* p0, byte p1);

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Security.SuppressUnmanagedCodeSecurityAttribute]
	public static extern unsafe void FreeAREntryListList(AREntryListList* p0, byte p1);

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Security.SuppressUnmanagedCodeSecurityAttribute]
	public static extern unsafe void FreeARBooleanList(ARBooleanList* p0, byte p1);

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Security.SuppressUnmanagedCodeSecurityAttribute]
	public static extern unsafe void FreeARInternalIdList(ARInternalIdList* p0, byte p1);

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Security.SuppressUnmanagedCodeSecurityAttribute]
	public static extern unsafe void FreeARUnsignedIntList(ARUnsignedIntList* p0, byte p1);

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Security.SuppressUnmanagedCodeSecurityAttribute]
	public static extern unsafe void FreeARNameList(ARNameList* p0, byte p1);

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Security.SuppressUnmanagedCodeSecurityAttribute]
	public static extern unsafe int ARGetListSchema(ARControlStruct* p0, int p1, uint p2, sbyte* p3, ARInternalIdList* p4, ARNameList* p5, ARStatusList* p6);

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Security.SuppressUnmanagedCodeSecurityAttribute]
	public static extern unsafe void FreeARDisplayInstanceListList(ARDisplayInstanceListList* p0, byte p1);

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Security.SuppressUnmanagedCodeSecurityAttribute]
	public static extern unsafe void* calloc(uint p0, uint p1);

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Security.SuppressUnmanagedCodeSecurityAttribute]
	public static extern unsafe int ARGetMultipleFields(ARControlStruct* p0, sbyte* p1, ARInternalIdList* p2, ARBooleanList* p3, ARInternalIdList* p4, ARNameList* p5, ARFieldMappingList* p6, ARUnsignedIntList* p7,
	                                                    ARUnsignedIntList* p8, ARUnsignedIntList* p9, ARValueList* p10, ARPermissionListList* p11, ARFieldLimitList* p12, ARDisplayInstanceListList* p13,
	                                                    ARTextStringList* p14, ARTimestampList* p15, ARAccessNameList* p16, ARAccessNameList* p17, ARTextStringList* p18, ARStatusList* p19);

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Security.SuppressUnmanagedCodeSecurityAttribute]
	public static extern unsafe int ARGetListField(ARControlStruct* p0, sbyte* p1, uint p2, int p3, ARInternalIdList* p4, ARStatusList* p5);

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Security.SuppressUnmanagedCodeSecurityAttribute]
	public static extern unsafe int ARGetMultipleEntries(ARControlStruct* p0, sbyte* p1, AREntryIdListList* p2, ARInternalIdList* p3, ARBooleanList* p4, ARFieldValueListList* p5, ARStatusList* p6);

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Security.SuppressUnmanagedCodeSecurityAttribute]
	public static extern unsafe int ARCreateEntry(ARControlStruct* p0, sbyte* p1, ARFieldValueList* p2, sbyte* p3, ARStatusList* p4);

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Security.SuppressUnmanagedCodeSecurityAttribute]
	public static extern unsafe int ARGetListSQL(ARControlStruct* p0, sbyte* p1, uint p2, ARValueListList* p3, uint* p4, ARStatusList* p5);

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Security.SuppressUnmanagedCodeSecurityAttribute]
	public static extern unsafe uint strftime(sbyte* p0, uint p1, sbyte* p2, tm* p3);

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Security.SuppressUnmanagedCodeSecurityAttribute]
	public static extern unsafe tm* localtime(int* p0);

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Security.SuppressUnmanagedCodeSecurityAttribute]
	public static extern unsafe int ARExecuteProcess(ARControlStruct* p0, sbyte* p1, int* p2, sbyte** p3, ARStatusList* p4);

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Security.SuppressUnmanagedCodeSecurityAttribute]
	public static extern unsafe sbyte* strchr(sbyte* p0, int p1);

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Security.SuppressUnmanagedCodeSecurityAttribute]
	public static extern unsafe void* malloc(uint p0);

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Security.SuppressUnmanagedCodeSecurityAttribute]
	public static extern unsafe int strcmp(sbyte* p0, sbyte* p1);

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Security.SuppressUnmanagedCodeSecurityAttribute]
	public static extern unsafe int stricmp(sbyte* p0, sbyte* p1);

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Security.SuppressUnmanagedCodeSecurityAttribute]
	public static extern unsafe sbyte* strncpy(sbyte* p0, sbyte* p1, uint p2);

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Security.SuppressUnmanagedCodeSecurityAttribute]
	public static extern unsafe int mktime(tm* p0);

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Security.SuppressUnmanagedCodeSecurityAttribute]
	public static extern unsafe int time(int* p0);

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Security.SuppressUnmanagedCodeSecurityAttribute]
	public static extern unsafe int atoi(sbyte* p0);

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Security.SuppressUnmanagedCodeSecurityAttribute]
	public static extern unsafe int ARDateToJulianDate(ARControlStruct* p0, ARDateStruct* p1, int* p2, ARStatusList* p3);

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Security.SuppressUnmanagedCodeSecurityAttribute]
	public static extern unsafe int ARJulianDateToDate(ARControlStruct* p0, int p1, ARDateStruct* p2, ARStatusList* p3);

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Security.SuppressUnmanagedCodeSecurityAttribute]
	public static extern unsafe int ARSetServerPort(ARControlStruct* p0, sbyte* p1, int p2, int p3, ARStatusList* p4);

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Security.SuppressUnmanagedCodeSecurityAttribute]
	public static extern unsafe int ARInitialization(ARControlStruct* p0, ARStatusList* p1);

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Security.SuppressUnmanagedCodeSecurityAttribute]
	public static extern unsafe void FreeARQualifierStruct(ARQualifierStruct* p0, byte p1);

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Security.SuppressUnmanagedCodeSecurityAttribute]
	public static extern unsafe int ARGetListEntry(ARControlStruct* p0, sbyte* p1, ARQualifierStruct* p2, AREntryListFieldList* p3, ARSortList* p4, uint p5, uint p6, AREntryListList* p7, uint* p8,
	                                               ARStatusList* p9);

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Security.SuppressUnmanagedCodeSecurityAttribute]
	public static extern unsafe int ARLoadARQualifierStruct(ARControlStruct* p0, sbyte* p1, sbyte* p2, sbyte* p3, ARQualifierStruct* p4, ARStatusList* p5);

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Security.SuppressUnmanagedCodeSecurityAttribute]
	public static extern unsafe void FreeARFieldLimitStruct(ARFieldLimitStruct* p0, byte p1);

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Security.SuppressUnmanagedCodeSecurityAttribute]
	public static extern unsafe int ARGetField(ARControlStruct* p0, sbyte* p1, uint p2, sbyte* p3, ARFieldMappingStruct* p4, uint* p5, uint* p6, uint* p7, ARValueStruct* p8, ARPermissionList* p9,
	                                           ARFieldLimitStruct* p10, ARDisplayInstanceList* p11, sbyte** p12, int* p13, sbyte* p14, sbyte* p15, sbyte** p16, ARStatusList* p17);

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Security.SuppressUnmanagedCodeSecurityAttribute]
	public static extern unsafe int ARDecodeDiary(ARControlStruct* p0, sbyte* p1, ARDiaryList* p2, ARStatusList* p3);

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Security.SuppressUnmanagedCodeSecurityAttribute]
	public static extern unsafe int ARGetEntryBLOB(ARControlStruct* p0, sbyte* p1, AREntryIdList* p2, uint p3, ARLocStruct* p4, ARStatusList* p5);

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Security.SuppressUnmanagedCodeSecurityAttribute]
	public static extern unsafe int ARSetEntry(ARControlStruct* p0, sbyte* p1, AREntryIdList* p2, ARFieldValueList* p3, int p4, uint p5, ARStatusList* p6);

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Security.SuppressUnmanagedCodeSecurityAttribute]
	public static extern unsafe sbyte* strrchr(sbyte* p0, int p1);

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Security.SuppressUnmanagedCodeSecurityAttribute]
	public static extern unsafe int fclose(_iobuf* p0);

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Security.SuppressUnmanagedCodeSecurityAttribute]
	public static extern unsafe int ftell(_iobuf* p0);

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Security.SuppressUnmanagedCodeSecurityAttribute]
	public static extern unsafe int fseek(_iobuf* p0, int p1, int p2);

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Security.SuppressUnmanagedCodeSecurityAttribute]
	public static extern unsafe _iobuf* fopen(sbyte* p0, sbyte* p1);

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Security.SuppressUnmanagedCodeSecurityAttribute]
	public static extern unsafe void FreeARValueStruct(ARValueStruct* p0, byte p1);

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Security.SuppressUnmanagedCodeSecurityAttribute]
	public static extern unsafe void* @new(uint p0);

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
	[System.Security.SuppressUnmanagedCodeSecurityAttribute]
	public static extern unsafe void delete(void* p0);

	/// <summary>
	/// Zeroes the counters and list pointers at fixed offsets in the 1600-byte session block so
	/// that later calls and cleanup start from empty lists. Any other member the library reads must
	/// be set by its own initialization call, because only these offsets are written here. The
	/// order of the writes has no effect, since each one targets a separate 4-byte slot.
	/// </summary>
	[System.Runtime.CompilerServices.SpecialName]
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
		ARSconnect* schemaList;
		
		// The name list at offset 420 stays in the session block, so GetSchemaName can index it
		// after this call returns. Each call overwrites it.
		schemaList = (ARSconnect*)((byte*)session + 420);
		// The arguments 0, 1024u and the null pointers are passed to the library unchanged. The
		// only outputs taken are the name list and the status list.
		if ((int)ARGetListSchema((ARControlStruct*)session, 0, 1024u, (sbyte*)null, (ARInternalIdList*)null, (ARNameList*)schemaList, (ARStatusList*)((byte*)session + 412)) > 1)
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
		// default arguments:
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
}
