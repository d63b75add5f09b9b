using System.Runtime.InteropServices;
using EiOutputPluginInterface;

internal partial class Module1
{
	/// <summary>
	/// Where _Built and the text is on the heap, its first _Newsize chars move inline and the block
	/// is freed. The string is then inline: capacity 15, size _Newsize, terminated.
	/// </summary>
	internal static unsafe void StringTidy(std.CharString* _this, [MarshalAs(UnmanagedType.U1)] bool _Built, uint _Newsize)
	{
		if (_Built && 16U <= (uint)(*(int*)((byte*)_this + 20)))
		{
			void* ptr = (void*)(*(int*)_this);
			if (_Newsize != 0U)
			{
				memmove(_this, ptr, _Newsize);
			}
			@delete(ptr);
		}
		*(int*)((byte*)_this + 20) = 15;
		*(int*)((byte*)_this + 16) = (int)_Newsize;
		*((sbyte*)_this + _Newsize) = 0;
	}

	internal static unsafe void BasicStringTidy(std.BasicString* _this, [MarshalAs(UnmanagedType.U1)] bool _Built, uint _Newsize)
	{
		StringTidy((std.CharString*)_this, _Built, _Newsize);
	}

	/// <summary>
	/// Makes room for _Newsize chars and returns where they go. Past the capacity the text moves to
	/// a new heap block of _Newsize + 1 bytes; what it held is not kept.
	/// </summary>
	private static unsafe sbyte* StringGrow(std.CharString* _this, uint _Newsize)
	{
		if ((uint)(*(int*)((byte*)_this + 20)) < _Newsize)
		{
			void* block = @new(_Newsize + 1U);
			StringTidy(_this, true, 0U);
			*(int*)_this = (int)block;
			*(int*)((byte*)_this + 20) = (int)_Newsize;
		}
		return StringPtr(_this);
	}

	/// <summary>
	/// The chars: on the heap (pointer at 0) from capacity 16 on, else inline.
	/// </summary>
	private static unsafe sbyte* StringPtr(std.CharString* _this)
	{
		if (16U <= (uint)(*(int*)((byte*)_this + 20)))
		{
			return (sbyte*)(*(int*)_this);
		}
		return (sbyte*)_this;
	}

	internal static unsafe std.CharString* StringAssignFill(std.CharString* _this, uint _Count, sbyte _Ch)
	{
		sbyte* ptr = StringGrow(_this, _Count);
		for (uint index = 0U; index < _Count; index += 1U)
		{
			ptr[index] = _Ch;
		}
		*(int*)((byte*)_this + 16) = (int)_Count;
		ptr[_Count] = 0;
		return _this;
	}

	/// <summary>
	/// Takes the chars of _Right from _Roff, at most _Count of them; uint.MaxValue takes all to its
	/// end, and an offset past the end takes none.
	/// </summary>
	internal static unsafe std.BasicString* BasicStringAssign(std.BasicString* _this, std.BasicString* _Right, uint _Roff, uint _Count)
	{
		uint rightSize = (uint)(*(int*)((byte*)_Right + 16));
		uint count = rightSize > _Roff ? rightSize - _Roff : 0U;
		if (_Count < count)
		{
			count = _Count;
		}
		sbyte* ptr = StringGrow((std.CharString*)_this, count);
		if (count != 0U)
		{
			memmove(ptr, StringPtr((std.CharString*)_Right) + _Roff, count);
		}
		*(int*)((byte*)_this + 16) = (int)count;
		ptr[count] = 0;
		return _this;
	}

	/// <summary>
	/// Compares this string's chars from _Off, at most _N0 of them, with _Count chars at _Ptr. Where
	/// one is a prefix of the other, the shorter sorts first.
	/// </summary>
	internal static unsafe int StringCompare(std.CharString* _this, uint _Off, uint _N0, sbyte* _Ptr, uint _Count)
	{
		uint size = (uint)(*(int*)((byte*)_this + 16));
		uint rest = size > _Off ? size - _Off : 0U;
		if (rest < _N0)
		{
			_N0 = rest;
		}
		int result = CompareChars(StringPtr(_this) + _Off, _Ptr, _N0 < _Count ? _N0 : _Count);
		if (result != 0)
		{
			return result;
		}
		if (_N0 < _Count)
		{
			return -1;
		}
		return _N0 == _Count ? 0 : 1;
	}

	/// <summary>
	/// Serves every vector of 4-byte elements. Where fewer than _Count slots are free, the elements
	/// move to a new block of max(size + _Count, capacity * 1.5) slots and the old block is freed.
	/// </summary>
	private static unsafe void WordVectorReserve(std._Container_base0* _this, uint _Count)
	{
		uint size = (uint)((*(int*)((byte*)_this + 4) - *(int*)_this) >> 2);
		uint capacity = (uint)((*(int*)((byte*)_this + 8) - *(int*)_this) >> 2);
		if (capacity - size >= _Count)
		{
			return;
		}
		uint newCapacity = capacity + capacity / 2U;
		if (newCapacity < size + _Count)
		{
			newCapacity = size + _Count;
		}
		int block = (int)@new(newCapacity * 4U);
		if (size != 0U)
		{
			memmove((void*)block, (void*)(*(int*)_this), size * 4U);
		}
		OrphanAll(_this);
		@delete((void*)(*(int*)_this));
		*(int*)_this = block;
		*(int*)((byte*)_this + 4) = block + (int)(size * 4U);
		*(int*)((byte*)_this + 8) = block + (int)(newCapacity * 4U);
	}

	internal static unsafe void OutputPointerVectorReserve(std.OutputPointerVector* _this, uint _Count)
	{
		WordVectorReserve((std._Container_base0*)_this, _Count);
	}

	internal static unsafe void IntVectorReserve(std.IntVector* _this, uint _Count)
	{
		WordVectorReserve((std._Container_base0*)_this, _Count);
	}

	internal static unsafe void UIntVectorReserve(std.UIntVector* _this, uint _Count)
	{
		WordVectorReserve((std._Container_base0*)_this, _Count);
	}

	internal static unsafe void StringVectorDestroyElements(std.StringVector* _this, std.CharString* _First, std.CharString* _Last)
	{
		for (; _First != _Last; _First++)
		{
			StringTidy(_First, true, 0U);
		}
	}

	/// <summary>
	/// This build keeps no checked iterators, so no iterator is registered and nothing is orphaned.
	/// </summary>
	internal static unsafe void OrphanAll(std._Container_base0* _this)
	{
	}

	internal static unsafe std.StringTreeNode* NilNodeHint => null;

	/// <summary>
	/// A node's links are at 0 (left), 4 (parent) and 8 (right), its colour at byte 12 (1 is black)
	/// and is-nil at byte 13. The head's links start out pointing at itself.
	/// </summary>
	internal static unsafe std.StringTreeNode* StringTreeBuyHeadNode(std.StringTreeBase* _this)
	{
		std.StringTreeNode* node = (std.StringTreeNode*)@new((uint)sizeof(std.StringTreeNode));
		*(int*)node = (int)node;
		*(int*)((byte*)node + 4) = (int)node;
		*(int*)((byte*)node + 8) = (int)node;
		*((byte*)node + 12) = 1;
		*((byte*)node + 13) = 1;
		return node;
	}

	/// <summary>
	/// Walks down from the root (the head's parent) and hangs a new node holding a copy of _Val
	/// where the walk ends, keeping the head's leftmost (at 0) and rightmost (at 8) and the count.
	/// An equal string found on the way is the result instead, with false. No node is ever handed
	/// in here, and _Leftish only orders equal strings, which a set never holds. The tree is not
	/// rebalanced.
	/// </summary>
	internal static unsafe std.StringSetInsertResult* StringTreeInsertNoHint(std.StringTree* _this, std.StringSetInsertResult* _Result, [MarshalAs(UnmanagedType.U1)] bool _Leftish, std.CharString* _Val, std.StringTreeNode* _Newnode)
	{
		int head = *(int*)_this;
		int wherenode = head;
		bool addLeft = true;
		for (int trynode = *(int*)(head + 4); *(byte*)(trynode + 13) == 0; trynode = addLeft ? *(int*)trynode : *(int*)(trynode + 8))
		{
			int order = StringCompare(_Val, (std.CharString*)(trynode + 16));
			if (order == 0)
			{
				*(int*)_Result = trynode;
				*((byte*)_Result + 4) = 0;
				return _Result;
			}
			wherenode = trynode;
			addLeft = order < 0;
		}
		int node = (int)@new((uint)sizeof(std.StringTreeNode));
		*(int*)node = head;
		*(int*)(node + 4) = wherenode;
		*(int*)(node + 8) = head;
		BasicStringConstruct((std.BasicString*)(node + 16), (std.BasicString*)_Val);
		*(int*)((byte*)_this + 4) = *(int*)((byte*)_this + 4) + 1;
		if (wherenode == head)
		{
			*(int*)head = node;
			*(int*)(head + 4) = node;
			*(int*)(head + 8) = node;
		}
		else if (addLeft)
		{
			*(int*)wherenode = node;
			if (*(int*)head == wherenode)
			{
				*(int*)head = node;
			}
		}
		else
		{
			*(int*)(wherenode + 8) = node;
			if (*(int*)(head + 8) == wherenode)
			{
				*(int*)(head + 8) = node;
			}
		}
		*(int*)_Result = node;
		*((byte*)_Result + 4) = 1;
		return _Result;
	}

	internal static unsafe std.StringTree* StringTreeConstruct(std.StringTree* _this, std.StringTree* _Right)
	{
		StringTreeConstruct(_this, null, null);
		std.StringSetInsertResult result;
		std.StringSetIterator iterator;
		std.StringSetIterator end;
		StringSetIteratorConstruct(&iterator, *StringTreeLeftmost(_Right), null);
		StringTreeEnd(_Right, &end);
		while (StringSetIteratorNotEqual(&iterator, &end))
		{
			StringTreeInsert(_this, &result, StringSetIteratorValue(&iterator));
			StringSetIteratorIncrement(&iterator);
		}
		return _this;
	}

	/// <summary>
	/// On to the leftmost node of the right subtree, or else up to the first parent reached from
	/// its left; after the last string that is the head, the end. The end stays where it is.
	/// </summary>
	internal static unsafe void StringTreeIteratorIncrement(std.StringTreeIteratorBase* _this)
	{
		int node = *(int*)_this;
		if (*(byte*)(node + 13) != 0)
		{
			return;
		}
		int next = *(int*)(node + 8);
		if (*(byte*)(next + 13) == 0)
		{
			while (*(byte*)(*(int*)next + 13) == 0)
			{
				next = *(int*)next;
			}
		}
		else
		{
			for (next = *(int*)(node + 4); *(byte*)(next + 13) == 0 && node == *(int*)(next + 8); next = *(int*)(next + 4))
			{
				node = next;
			}
		}
		*(int*)_this = next;
	}

	internal static unsafe std.ByteBitset* ByteBitsetSet(std.ByteBitset* _this, uint _Pos, [MarshalAs(UnmanagedType.U1)] bool _Val)
	{
		if (_Val)
		{
			*(int*)_this = *(int*)_this | (1 << (int)_Pos);
		}
		else
		{
			*(int*)_this = *(int*)_this & ~(1 << (int)_Pos);
		}
		return _this;
	}

	/// <summary>
	/// The stream buffer keeps its get area at 4 (eback), 8 (gptr) and 12 (egptr) and its put area
	/// at 16 (pbase), 20 (pptr) and 24 (epptr); its locale sits at 60.
	/// </summary>
	internal static unsafe void StreamBufferInit(std.StreamBuffer* _this)
	{
		for (int offset = 4; offset <= 24; offset += 4)
		{
			*(int*)((byte*)_this + offset) = 0;
		}
	}

	internal static unsafe sbyte* StreamBufferGPtr(std.StreamBuffer* _this)
	{
		return (sbyte*)(*(int*)((byte*)_this + 8));
	}

	internal static unsafe sbyte* StreamBufferEBack(std.StreamBuffer* _this)
	{
		return (sbyte*)(*(int*)((byte*)_this + 4));
	}

	internal static unsafe void StreamBufferGBackUp(std.StreamBuffer* _this)
	{
		*(int*)((byte*)_this + 8) = *(int*)((byte*)_this + 8) - 1;
	}

	/// <summary>
	/// The one-byte put-back slot at 68 becomes the get area, so its byte is the next one read.
	/// </summary>
	internal static unsafe void FileBufferResetBack(std.FileBuffer* _this)
	{
		int slot = (int)((byte*)_this + 68);
		*(int*)((byte*)_this + 4) = slot;
		*(int*)((byte*)_this + 8) = slot;
		*(int*)((byte*)_this + 12) = slot + 1;
	}

	/// <summary>
	/// An empty buffer with no converter (64) on _File (80). Byte 76 keeps whether this buffer
	/// opened the file.
	/// </summary>
	internal static unsafe void FileBufferInit(std.FileBuffer* _this, _iobuf* _File, std.FileBuffer._Initfl _Which)
	{
		StreamBufferInit((std.StreamBuffer*)_this);
		*(int*)((byte*)_this + 64) = 0;
		*((byte*)_this + 76) = (byte)(_Which == std.FileBuffer._Initfl._Openfl ? 1 : 0);
		*(int*)((byte*)_this + 80) = (int)_File;
	}

	internal static unsafe std.CharConverter* GetCodecvtFacet(std.locale* _Loc)
	{
		std.locale.facet* facet = null;
		_Getcat(&facet, _Loc);
		return (std.CharConverter*)facet;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool CodecvtAlwaysNoconv(std.codecvt_base* _this)
	{
		return always_noconv(_this);
	}

	/// <summary>
	/// Opens the file buffer at 4 on _Filename for output. Where it is open already or the file
	/// won't open, failbit (2) is set in the ios part's state word (112 + 8) instead.
	/// </summary>
	internal static unsafe void OutputFileStreamOpen(std.OutputFileStream* _this, sbyte* _Filename, int _Mode, int _Prot)
	{
		std.FileBuffer* buffer = (std.FileBuffer*)((byte*)_this + 4);
		if (*(int*)((byte*)buffer + 80) == 0)
		{
			_iobuf* file = _Fiopen(_Filename, _Mode | 2, _Prot);
			if (file != null)
			{
				FileBufferInit(buffer, file, std.FileBuffer._Initfl._Openfl);
				FileBufferInitConverter(buffer, (std.locale*)((byte*)buffer + 60));
				return;
			}
		}
		*(int*)((byte*)_this + 120) = *(int*)((byte*)_this + 120) | 2;
	}

	/// <summary>
	/// basic_ios holds nothing of its own to free.
	/// </summary>
	internal static unsafe void IosDestroy(std.OutputFileStream* _this)
	{
	}

	/// <summary>
	/// Frees the word array (28) and the callback array (32).
	/// </summary>
	internal static unsafe void IosBaseDestroy(std.IosBase* _this)
	{
		IosArrayDestroy((std.IosArray*)((byte*)_this + 28));
		FnArrayDestroy((std.FnArray*)((byte*)_this + 32));
	}

	/// <summary>
	/// Opens the first Mark I and keeps its handle at 104; where none is attached, the handle is 0.
	/// </summary>
	internal static unsafe PluginError MarkIControllerOpen(MarkIController* _this)
	{
		hid_device_* device = hid_open(MarkIController.VendorId, MarkIController.ProductId, null);
		*(int*)((byte*)_this + 104) = (int)device;
		if (device == null)
		{
			return PluginError.DEVICE_NOT_FOUND;
		}
		return PluginError.SUCCESS;
	}

	/// <summary>
	/// Writes the low size bytes of value, little-endian, at byte offset of the 65-byte output
	/// report at 108. Where they would run past the report, nothing is written.
	/// </summary>
	internal static unsafe PluginError MarkIControllerWriteValue(MarkIController* _this, ushort offset, uint value, int size)
	{
		if (offset + size > 65)
		{
			return PluginError.REPORT_OVERFLOW;
		}
		byte* report = (byte*)_this + 108;
		for (int index = 0; index < size; index++)
		{
			report[offset + index] = (byte)value;
			value >>= 8;
		}
		return PluginError.SUCCESS;
	}

	/// <summary>
	/// One packet from the host (src 0) to dest (-1 is 255, every board) after report number 0,
	/// then the whole report is sent.
	/// </summary>
	internal static unsafe PluginError MarkIControllerSendCommand(MarkIController* _this, MarkIController.Command cmd, int dest, uint data)
	{
		byte* report = (byte*)_this + 108;
		for (int index = 0; index < 65; index++)
		{
			report[index] = 0;
		}
		int offset = 1;
		PluginError result = MarkIControllerWritePacket(_this, &offset, (byte)cmd, 0, (byte)dest, data);
		if (result != PluginError.SUCCESS)
		{
			return result;
		}
		if (MarkIControllerWrite(_this, (sbyte*)report, 65) != 65)
		{
			return PluginError.DEVICE_WRITE_FAILED;
		}
		return PluginError.SUCCESS;
	}

	internal static unsafe void MarkIControllerReportProgress(MarkIController* _this, Progress* progress)
	{
		*(int*)progress = *(int*)progress + 1;
	}
}
