// The struct types of the AR server's C API and of the C runtime that Module and ArsClient use,
// opaque as the decompiled code uses them: only the size of those that code allocates, on 64 bits
// (the C API packs to 4 bytes, so a list is a count and a pointer, 12 bytes).
using System.Runtime.InteropServices;

/// <summary>
/// Size pads the field-less struct to exactly 1600 bytes, so sizeof or stackalloc in unsafe code
/// reserves a block of that length for native calls to fill; managed code never reads its contents.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 1600)] public struct ARSconnect { }
/// <summary>
/// These 412 bytes are opaque too; changing the number changes every allocation made with this
/// type.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 412)] public struct ARControlStruct { }
/// <summary>
/// Each list type from here on holds only that 12-byte header, and its elements are reached through
/// the pointer, never through these structs.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 12)] public struct ARStatusList { }
[StructLayout(LayoutKind.Sequential, Size = 12)] public struct ARNameList { }
[StructLayout(LayoutKind.Sequential, Size = 12)] public struct ARInternalIdList { }
[StructLayout(LayoutKind.Sequential, Size = 12)] public struct ARUnsignedIntList { }
[StructLayout(LayoutKind.Sequential, Size = 12)] public struct ARBooleanList { }
[StructLayout(LayoutKind.Sequential, Size = 12)] public struct ARValueList { }
[StructLayout(LayoutKind.Sequential, Size = 12)] public struct ARValueListList { }
[StructLayout(LayoutKind.Sequential, Size = 12)] public struct ARFieldValueList { }
[StructLayout(LayoutKind.Sequential, Size = 12)] public struct ARFieldValueListList { }
[StructLayout(LayoutKind.Sequential, Size = 12)] public struct AREntryIdList { }
[StructLayout(LayoutKind.Sequential, Size = 12)] public struct AREntryIdListList { }
[StructLayout(LayoutKind.Sequential, Size = 12)] public struct AREntryListList { }
[StructLayout(LayoutKind.Sequential, Size = 12)] public struct AREntryListFieldList { }
[StructLayout(LayoutKind.Sequential, Size = 12)] public struct ARSortList { }
[StructLayout(LayoutKind.Sequential, Size = 12)] public struct ARFieldMappingList { }
[StructLayout(LayoutKind.Sequential, Size = 12)] public struct ARPermissionList { }
[StructLayout(LayoutKind.Sequential, Size = 12)] public struct ARPermissionListList { }
[StructLayout(LayoutKind.Sequential, Size = 12)] public struct ARFieldLimitList { }
[StructLayout(LayoutKind.Sequential, Size = 12)] public struct ARDisplayInstanceList { }
[StructLayout(LayoutKind.Sequential, Size = 12)] public struct ARDisplayInstanceListList { }
[StructLayout(LayoutKind.Sequential, Size = 12)] public struct ARTextStringList { }
[StructLayout(LayoutKind.Sequential, Size = 12)] public struct ARTimestampList { }
[StructLayout(LayoutKind.Sequential, Size = 12)] public struct ARAccessNameList { }
[StructLayout(LayoutKind.Sequential, Size = 12)] public struct ARDiaryList { }
/// <summary>
/// The value, date, location and qualifier structs are not lists, yet they keep fixed sizes (12,
/// 12, 16, 20) for the same reason: callers allocate them and pass their address.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 12)] public struct ARValueStruct { }
[StructLayout(LayoutKind.Sequential, Size = 12)] public struct ARDateStruct { }
[StructLayout(LayoutKind.Sequential, Size = 16)] public struct ARLocStruct { }
[StructLayout(LayoutKind.Sequential, Size = 20)] public struct ARQualifierStruct { }
/// <summary>
/// The C runtime's broken-down time gets 56 bytes; that size must be at least what the C library
/// writes into it.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 56)] public struct tm { }
/// <summary>
/// Without Size these three are one-byte empty structs, so they fit only where their size is not
/// used, such as behind a pointer.
/// </summary>
public struct ARFieldLimitStruct { }
public struct ARFieldMappingStruct { }
public struct _iobuf { }
