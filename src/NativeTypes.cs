using System.Runtime.InteropServices;

// The native types that Module1 names, as a decompiler gives them: value types with no fields,
// read by offset (shared/NOTES.md gives the 32-bit layouts). A size is given where sizeof or
// pointer arithmetic needs it.
namespace std
{
	[StructLayout(LayoutKind.Sequential, Size = 24)]
	internal struct CharString { }

	[StructLayout(LayoutKind.Sequential, Size = 24)]
	internal struct BasicString { }

	[StructLayout(LayoutKind.Sequential, Size = 24)]
	internal struct StringStorage { }

	internal struct StringConstIterator { }
	internal struct CharAllocator { }
	internal struct CharAllocatorProxy { }

	[StructLayout(LayoutKind.Sequential, Size = 12)]
	internal struct OutputPointerVector { }

	[StructLayout(LayoutKind.Sequential, Size = 12)]
	internal struct IntVector { }

	[StructLayout(LayoutKind.Sequential, Size = 12)]
	internal struct UIntVector { }

	[StructLayout(LayoutKind.Sequential, Size = 12)]
	internal struct StringVector { }

	internal struct TriggerVector { }
	internal struct TransitionVector { }
	internal struct TimelineVector { }
	internal struct OutputVector { }
	internal struct OutputPointerVectorStorage { }
	internal struct OutputPointerAllocator { }
	internal struct OutputPointerAllocatorProxy { }
	internal struct IntVectorStorage { }
	internal struct IntAllocator { }
	internal struct IntAllocatorProxy { }
	internal struct UIntVectorStorage { }
	internal struct UIntAllocator { }
	internal struct UIntAllocatorProxy { }
	internal struct StringVectorStorage { }
	internal struct StringAllocator { }
	internal struct StringAllocatorProxy { }

	[StructLayout(LayoutKind.Sequential, Size = 8)]
	internal struct StringSet { }

	[StructLayout(LayoutKind.Sequential, Size = 8)]
	internal struct StringTree { }

	internal struct StringTreeBase { }
	internal struct StringTreeContainer { }

	[StructLayout(LayoutKind.Sequential, Size = 40)]
	internal struct StringTreeNode { }

	internal struct StringTreeIteratorBase { }

	[StructLayout(LayoutKind.Sequential, Size = 4)]
	internal struct StringSetIterator { }

	[StructLayout(LayoutKind.Sequential, Size = 8)]
	internal struct StringSetInsertResult { }

	internal struct StringLess { }

	[StructLayout(LayoutKind.Sequential, Size = 4)]
	internal struct ByteBitset
	{
		[StructLayout(LayoutKind.Sequential, Size = 8)]
		internal struct reference { }
	}

	[StructLayout(LayoutKind.Sequential, Size = 64)]
	internal struct StreamBuffer { }

	[StructLayout(LayoutKind.Sequential, Size = 84)]
	internal struct FileBuffer
	{
		internal enum _Initfl
		{
			_Newfl,
			_Openfl,
			_Closefl
		}
	}

	/// <summary>
	/// The file buffer at 4, the ios part at 112: ios_base's 40 bytes, then basic_ios's 12.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Size = 164)]
	internal struct OutputFileStream { }

	internal struct IosBase { }
	internal struct IosArray { }
	internal struct FnArray { }
	internal struct CharConverter { }
	internal struct codecvt_base { }

	internal struct locale
	{
		internal struct id { }
		internal struct facet { }
		internal struct _Locimp { }
	}

	internal struct _Container_base0 { }
	internal struct exception { }
	internal struct ios_base { }
	internal struct bad_cast { }
}

namespace b.Progress
{
	internal struct State { }
}

internal struct _iobuf { }

/// <summary>
/// StatFile reads one as the other, so both have the 48-byte Windows layout.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 48)]
internal struct stat { }

[StructLayout(LayoutKind.Sequential, Size = 48)]
internal struct _stat64i32 { }

internal struct hid_device_ { }
internal struct hid_device_info { }
internal struct _s__ThrowInfo { }
internal struct _EXCEPTION_POINTERS { }
internal struct cd { }
internal struct cl { }
internal struct cc { }
internal struct bo { }

internal struct Pinout
{
	internal enum Side { }
}

/// <summary>
/// The hid device handle at 104, then the 65-byte output report at 108. The board's USB ids are
/// this project's own choice: no published ones are known here.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 176)]
internal struct MarkIController
{
	internal const ushort VendorId = 0x4D49;
	internal const ushort ProductId = 0x0001;

	internal enum Command
	{
		STOP_ALL
	}
}
