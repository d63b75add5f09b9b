/*
 * Implements, over raw pointers into native memory, the small helpers the Module1 code needs: byte
 * comparison and character conversion for C streams, single-byte file I/O, a hardware controller's
 * packet and wait routines, and the storage rules of native strings, pointer vectors, string sets,
 * byte bitsets and buffered file streams. Every object is reached by fixed byte offsets and
 * pointers are held as 32-bit ints, so these layouts must match the native code that creates the
 * objects. Vectors share one layout of begin, end and capacity-end words at offsets 0, 4 and 8.
 * Strings keep their length at offset 16 and choose inline or heap text by the word at offset 20.
 * Construct helpers zero those fields before the matching Tidy runs, and Tidy or Destroy helpers
 * free what Construct and PushBack allocated.
 */
using System.Runtime.InteropServices;
using EiOutputPluginInterface;

internal partial class Module1
{
	/// <summary>
	/// Compares _Count bytes as unsigned values, so 0x80 sorts after 0x7F instead of before it.
	/// Returns -1 or 1 at the first differing byte, and 0 when all bytes match or _Count is 0.
	/// </summary>
	internal static unsafe int CompareChars(sbyte* _First1, sbyte* _First2, uint _Count)
	{
		for (; _Count != 0U; _Count -= 1U)
		{
			byte left = (byte)(*_First1);
			byte right = (byte)(*_First2);
			if (left < right)
			{
				return -1;
			}
			if (left > right)
			{
				return 1;
			}
			_First1++;
			_First2++;
		}
		return 0;
	}

	/// <summary>
	/// Keeps only the low byte of the int, so 0x141 becomes 0x41.
	/// </summary>
	internal static unsafe sbyte ToChar(int* _Meta)
	{
		return (sbyte)(*_Meta);
	}

	/// <summary>
	/// Zero-extends the byte, so a char holding 0xFF becomes 255 and cannot be mistaken for the -1
	/// that Eof returns.
	/// </summary>
	internal static unsafe int ToIntType(sbyte* _Ch)
	{
		return (byte)(*_Ch);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool EqualIntType(int* _Left, int* _Right)
	{
		return *_Left == *_Right;
	}

	/// <summary>
	/// Maps the end marker -1 to 0 and passes any other value through, so the result never equals
	/// Eof.
	/// </summary>
	internal static unsafe int NotEof(int* _Meta)
	{
		int meta = *_Meta;
		if (meta == -1)
		{
			return 0;
		}
		return meta;
	}

	internal static int Eof()
	{
		return -1;
	}

	/// <summary>
	/// fgetc returns -1 on end of file or error; in that case false is returned and *_Byte is left
	/// unchanged.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool ReadCharFromFile(sbyte* _Byte, _iobuf* _File)
	{
		int ch = fgetc(_File);
		if (ch == -1)
		{
			return false;
		}
		*_Byte = (sbyte)ch;
		return true;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool WriteCharToFile(sbyte _Byte, _iobuf* _File)
	{
		return fputc(_Byte, _File) != -1;
	}

	/// <summary>
	/// The byte cast keeps a negative char from reaching ungetc as -1, which ungetc treats as the
	/// end marker; true means the byte was pushed back.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool UngetCharToFile(sbyte* _Byte, _iobuf* _File)
	{
		return ungetc((byte)(*_Byte), _File) != -1;
	}

	/// <summary>
	/// Forwards to _stat64i32, reading the caller's stat buffer as that struct's layout, and passes
	/// its return value through.
	/// </summary>
	internal static unsafe int StatFile(sbyte* _Filename, stat* _Stat)
	{
		return _stat64i32(_Filename, (_stat64i32*)_Stat);
	}

	/// <summary>
	/// Writes the side as an int at offset 0 and the offset at byte 4, then returns the same
	/// pointer so the call can sit inside an expression.
	/// </summary>
	internal static unsafe Pinout* ConstructPinout(Pinout* _this, Pinout.Side sideIn, int offsetIn)
	{
		*(int*)_this = (int)sideIn;
		*(int*)((byte*)_this + 4) = offsetIn;
		return _this;
	}

	internal static unsafe void DestroyMarkIController(MarkIController* _this)
	{
	}

	/// <summary>
	/// Returns SUCCESS without reading any argument or reporting progress.
	/// </summary>
	internal static unsafe PluginError MarkIControllerLoadAudio(MarkIController* _this, std.CharString* ambientAudioPath, std.CharString* scareAudioPath, int triggerDelay, Progress* progress)
	{
		return PluginError.SUCCESS;
	}

	internal static unsafe PluginError MarkIControllerFinish(MarkIController* _this)
	{
		return PluginError.SUCCESS;
	}

	internal static unsafe PluginError MarkIControllerStopAll(MarkIController* _this)
	{
		// Delegates to MarkIControllerSendCommand with STOP_ALL and the arguments -1 and 0,
		// returning that call's error code.
		return MarkIControllerSendCommand(_this, MarkIController.Command.STOP_ALL, -1, 0);
	}

	internal static unsafe uint MarkIControllerGetMaxDataSize(MarkIController* _this)
	{
		// The same fixed byte limit is returned for every controller; _this is not read.
		return 7680000U;
	}

	internal static unsafe void OutputFileStreamDestroyIos(std.OutputFileStream* _this)
	{
		// The stream's ios part lives 112 bytes into the object; it is torn down before its
		// IosBase part, the same order as derived-then-base destruction.
		std.OutputFileStream* ios = (std.OutputFileStream*)((byte*)_this + 112);
		IosDestroy(ios);
		IosBaseDestroy((std.IosBase*)ios);
	}

	/// <summary>
	/// Writes one packet as cmd, src and dest of one byte each, then four bytes of data, advancing
	/// *offset after each field, so a full packet starting at 10 leaves *offset at 17. If a write
	/// fails its error is returned at once and *offset still points at the failed field, while
	/// earlier fields stay written. The offset is cut to ushort for each write.
	/// </summary>
	internal static unsafe PluginError MarkIControllerWritePacket(MarkIController* _this, int* offset, byte cmd, byte src, byte dest, uint data)
	{
		PluginError result = MarkIControllerWriteValue(_this, (ushort)(*offset), cmd, 1);
		if (result != PluginError.SUCCESS)
		{
			return result;
		}
		*offset = *offset + 1;
		result = MarkIControllerWriteValue(_this, (ushort)(*offset), src, 1);
		if (result != PluginError.SUCCESS)
		{
			return result;
		}
		*offset = *offset + 1;
		result = MarkIControllerWriteValue(_this, (ushort)(*offset), dest, 1);
		if (result != PluginError.SUCCESS)
		{
			return result;
		}
		*offset = *offset + 1;
		result = MarkIControllerWriteValue(_this, (ushort)(*offset), data, 4);
		if (result != PluginError.SUCCESS)
		{
			return result;
		}
		*offset = *offset + 4;
		return PluginError.SUCCESS;
	}

	/// <summary>
	/// Splits ms into chunks of at most 1000 and returns how many there were: 2500 gives 1000, 1000
	/// and 500, so 3. With calcProgress true nothing sleeps or reports and only the count is
	/// returned; ms of 0 or less returns 0.
	/// </summary>
	internal static unsafe int MarkIControllerWait(MarkIController* _this, int ms, Progress* progress, [MarshalAs(UnmanagedType.U1)] bool calcProgress)
	{
		int steps = 0;
		while (ms > 0)
		{
			int step;
			if (ms >= 1000)
			{
				step = 1000;
			}
			else
			{
				step = ms;
			}
			ms -= step;
			if (!calcProgress)
			{
				Sleep((uint)step);
				if (progress != null)
				{
					// Progress is reported after each chunk, so a long wait updates it about once
					// per second.
					MarkIControllerReportProgress(_this, progress);
				}
			}
			steps++;
		}
		return steps;
	}

	internal static unsafe int MarkIControllerWrite(MarkIController* _this, sbyte* buf, int size)
	{
		// The HID device handle is stored as an int at offset 104 of the controller; hid_write's
		// result is returned unchanged.
		return hid_write((hid_device_*)(*(int*)((byte*)_this + 104)), (byte*)buf, (uint)size);
	}

	internal static unsafe void MarkIControllerLog(MarkIController* _this, sbyte* log)
	{
	}

	/// <summary>
	/// Sets the length word at 16 and the word at 20 to zero so StringTidy starts from an empty
	/// string, then takes over _Right's contents through StringMoveAssign.
	/// </summary>
	internal static unsafe std.CharString* StringMoveConstruct(std.CharString* _this, std.CharString* _Right)
	{
		*(int*)((byte*)_this + 16) = 0;
		*(int*)((byte*)_this + 20) = 0;
		StringTidy(_this, false, 0U);
		StringMoveAssign(_this, _Right);
		return _this;
	}

	/// <summary>
	/// Finds _Right's text: when its word at offset 20 is 16 or more the characters are reached
	/// through the pointer at offset 0, otherwise they start at the object itself. The whole of
	/// this string, from 0 to its length at offset 16, is then compared with _Right's length
	/// through the five-argument StringCompare.
	/// </summary>
	internal static unsafe int StringCompare(std.CharString* _this, std.CharString* _Right)
	{
		uint rightSize = (uint)(*(int*)((byte*)_Right + 16));
		sbyte* right;
		if (16U <= (uint)(*(int*)((byte*)_Right + 20)))
		{
			right = (sbyte*)(*(int*)_Right);
		}
		else
		{
			right = (sbyte*)_Right;
		}
		return StringCompare(_this, 0U, (uint)(*(int*)((byte*)_this + 16)), right, rightSize);
	}

	/// <summary>
	/// Starts from an empty string as the move constructor does, then copies _Right from position 0
	/// with uint.MaxValue as the count.
	/// </summary>
	internal static unsafe std.BasicString* BasicStringConstruct(std.BasicString* _this, std.BasicString* _Right)
	{
		*(int*)((byte*)_this + 16) = 0;
		*(int*)((byte*)_this + 20) = 0;
		BasicStringTidy(_this, false, 0U);
		BasicStringAssign(_this, _Right, 0U, uint.MaxValue);
		return _this;
	}

	internal static unsafe std.BasicString* BasicStringConstruct(std.BasicString* _this)
	{
		*(int*)((byte*)_this + 16) = 0;
		*(int*)((byte*)_this + 20) = 0;
		BasicStringTidy(_this, false, 0U);
		return _this;
	}

	internal static unsafe void BasicStringDestroy(std.BasicString* _this)
	{
		BasicStringTidy(_this, true, 0U);
	}

	/// <summary>
	/// Size is the byte distance from the begin word at offset 0 to the end word at offset 4
	/// divided by 4, the width of one stored pointer; begin 0x1000 and end 0x100C give 3.
	/// </summary>
	internal static unsafe uint TransitionVectorSize(std.TransitionVector* _this)
	{
		return (uint)((*(int*)((byte*)_this + 4) - *(int*)_this) >> 2);
	}

	/// <summary>
	/// Returns begin plus _Pos times 4 with no bounds check, so _Pos 3 yields begin + 12; valid
	/// only for _Pos below TransitionVectorSize.
	/// </summary>
	internal static unsafe Transition** TransitionVectorAt(std.TransitionVector* _this, uint _Pos)
	{
		return (Transition**)((int)(_Pos * 4U) + *(int*)_this);
	}

	/// <summary>
	/// Zero begin, end and capacity-end is the empty state every Tidy helper checks for, so nothing
	/// is freed for a vector that never grew.
	/// </summary>
	internal static unsafe std.OutputPointerVector* OutputPointerVectorConstruct(std.OutputPointerVector* _this)
	{
		*(int*)_this = 0;
		*(int*)((byte*)_this + 4) = 0;
		*(int*)((byte*)_this + 8) = 0;
		return _this;
	}

	internal static unsafe void OutputPointerVectorDestroy(std.OutputPointerVector* _this)
	{
		OutputPointerVectorTidy(_this);
	}

	internal static unsafe uint OutputPointerVectorSize(std.OutputPointerVector* _this)
	{
		return (uint)((*(int*)((byte*)_this + 4) - *(int*)_this) >> 2);
	}

	internal static unsafe Output** OutputPointerVectorAt(std.OutputPointerVector* _this, uint _Pos)
	{
		return (Output**)((int)(_Pos * 4U) + *(int*)_this);
	}

	internal static unsafe Output** OutputPointerVectorIndex(std.OutputPointerVector* _this, uint _Pos)
	{
		return (Output**)((int)(_Pos * 4U) + *(int*)_this);
	}

	/// <summary>
	/// When _Val points into this vector's own storage, its index is taken before
	/// OutputPointerVectorReserve runs, because reserving may move the elements and leave _Val
	/// dangling; the value is then read again from the new block. In both branches storage grows
	/// only when end equals the capacity-end word at offset 8, and end then moves forward by 4.
	/// </summary>
	internal static unsafe void OutputPointerVectorPushBack(std.OutputPointerVector* _this, Output** _Val)
	{
		uint last = (uint)(*(int*)((byte*)_this + 4));
		if ((uint)_Val < last && (uint)(*(int*)_this) <= (uint)_Val)
		{
			int index = ((int)_Val - *(int*)_this) >> 2;
			if ((int)last == *(int*)((byte*)_this + 8))
			{
				OutputPointerVectorReserve(_this, 1U);
			}
			int* source = (int*)(index * 4 + *(int*)_this);
			int* target = (int*)(*(int*)((byte*)_this + 4));
			if (target != null)
			{
				*target = *source;
			}
			*(int*)((byte*)_this + 4) = *(int*)((byte*)_this + 4) + 4;
		}
		else
		{
			if ((int)last == *(int*)((byte*)_this + 8))
			{
				OutputPointerVectorReserve(_this, 1U);
			}
			int* target = (int*)(*(int*)((byte*)_this + 4));
			if (target != null)
			{
				*target = *(int*)_Val;
			}
			*(int*)((byte*)_this + 4) = *(int*)((byte*)_this + 4) + 4;
		}
	}

	internal static unsafe void OutputPointerVectorClear(std.OutputPointerVector* _this)
	{
		// After OrphanAll, end is set back to begin; the size becomes 0 while the allocated block
		// stays for reuse.
		OrphanAll((std._Container_base0*)_this);
		*(int*)((byte*)_this + 4) = *(int*)_this;
	}

	internal static unsafe uint TimelineVectorSize(std.TimelineVector* _this)
	{
		return (uint)((*(int*)((byte*)_this + 4) - *(int*)_this) >> 2);
	}

	internal static unsafe Timeline** TimelineVectorAt(std.TimelineVector* _this, uint _Pos)
	{
		return (Timeline**)((int)(_Pos * 4U) + *(int*)_this);
	}

	internal static unsafe std.IntVector* IntVectorConstruct(std.IntVector* _this)
	{
		*(int*)_this = 0;
		*(int*)((byte*)_this + 4) = 0;
		*(int*)((byte*)_this + 8) = 0;
		return _this;
	}

	internal static unsafe void IntVectorDestroy(std.IntVector* _this)
	{
		IntVectorTidy(_this);
	}

	internal static unsafe uint IntVectorSize(std.IntVector* _this)
	{
		return (uint)((*(int*)((byte*)_this + 4) - *(int*)_this) >> 2);
	}

	internal static unsafe int* IntVectorAt(std.IntVector* _this, uint _Pos)
	{
		return (int*)((int)(_Pos * 4U) + *(int*)_this);
	}

	/// <summary>
	/// Follows the same self-reference rule as OutputPointerVectorPushBack: pushing one of this
	/// vector's own elements keeps the index, not the pointer, across IntVectorReserve.
	/// </summary>
	internal static unsafe void IntVectorPushBack(std.IntVector* _this, int* _Val)
	{
		uint last = (uint)(*(int*)((byte*)_this + 4));
		if ((uint)_Val < last && (uint)(*(int*)_this) <= (uint)_Val)
		{
			int index = ((int)_Val - *(int*)_this) >> 2;
			if ((int)last == *(int*)((byte*)_this + 8))
			{
				IntVectorReserve(_this, 1U);
			}
			int* source = (int*)(index * 4 + *(int*)_this);
			int* target = (int*)(*(int*)((byte*)_this + 4));
			if (target != null)
			{
				*target = *source;
			}
			*(int*)((byte*)_this + 4) = *(int*)((byte*)_this + 4) + 4;
		}
		else
		{
			if ((int)last == *(int*)((byte*)_this + 8))
			{
				IntVectorReserve(_this, 1U);
			}
			int* target = (int*)(*(int*)((byte*)_this + 4));
			if (target != null)
			{
				*target = *_Val;
			}
			*(int*)((byte*)_this + 4) = *(int*)((byte*)_this + 4) + 4;
		}
	}

	internal static unsafe std.StringVector* StringVectorConstruct(std.StringVector* _this)
	{
		*(int*)_this = 0;
		*(int*)((byte*)_this + 4) = 0;
		*(int*)((byte*)_this + 8) = 0;
		return _this;
	}

	internal static unsafe void StringVectorDestroy(std.StringVector* _this)
	{
		StringVectorTidy(_this);
	}

	internal static unsafe uint StringVectorSize(std.StringVector* _this)
	{
		// Elements are 24 bytes each, so a 72-byte span between begin and end holds 3 strings.
		return (uint)((*(int*)((byte*)_this + 4) - *(int*)_this) / 24);
	}

	internal static unsafe std.CharString* StringVectorAt(std.StringVector* _this, uint _Pos)
	{
		// Returns begin plus _Pos times 24 with no bounds check.
		return (std.CharString*)((int)(_Pos * 24U) + *(int*)_this);
	}

	internal static unsafe std.CharString* StringVectorIndex(std.StringVector* _this, uint _Pos)
	{
		return (std.CharString*)((int)(_Pos * 24U) + *(int*)_this);
	}

	/// <summary>
	/// Clears the words at offsets 0 and 4 before StringTreeBuyHeadNode, then stores the new head
	/// node at offset 0; every set therefore owns one head node even when empty, and
	/// StringTreeBaseDestroy frees it.
	/// </summary>
	internal static unsafe std.StringSet* StringSetConstruct(std.StringSet* _this)
	{
		*(int*)_this = 0;
		*(int*)((byte*)_this + 4) = 0;
		*(int*)_this = (int)StringTreeBuyHeadNode((std.StringTreeBase*)_this);
		return _this;
	}

	internal static unsafe std.StringSet* StringSetConstruct(std.StringSet* _this, std.StringSet* _Right)
	{
		StringTreeConstruct((std.StringTree*)_this, (std.StringTree*)_Right);
		return _this;
	}

	internal static unsafe std.StringSetInsertResult* StringSetInsert(std.StringSet* _this, std.StringSetInsertResult* _Result, std.CharString* _Val)
	{
		StringTreeInsertNoHint((std.StringTree*)_this, _Result, false, _Val, NilNodeHint);
		return _Result;
	}

	/// <summary>
	/// The end iterator holds the head node itself, so a walk stops when an incremented iterator
	/// compares equal to it through StringSetIteratorEqual or StringSetIteratorNotEqual.
	/// </summary>
	internal static unsafe std.StringSetIterator* StringTreeEnd(std.StringTree* _this, std.StringSetIterator* _Wherenode)
	{
		*(int*)_Wherenode = *(int*)_this;
		return _Wherenode;
	}

	internal static unsafe std.CharString* StringSetIteratorValue(std.StringSetIterator* _this)
	{
		// The stored string sits 16 bytes into each node, the same place StringTreeNodeValue uses.
		return (std.CharString*)(*(int*)_this + 16);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool StringSetIteratorNotEqual(std.StringSetIterator* _this, std.StringSetIterator* _Right)
	{
		return *(int*)_this != *(int*)_Right;
	}

	internal static unsafe std.UIntVector* UIntVectorConstruct(std.UIntVector* _this)
	{
		*(int*)_this = 0;
		*(int*)((byte*)_this + 4) = 0;
		*(int*)((byte*)_this + 8) = 0;
		return _this;
	}

	/// <summary>
	/// Same body and self-reference rule as IntVectorPushBack, growing through UIntVectorReserve.
	/// </summary>
	internal static unsafe void UIntVectorPushBack(std.UIntVector* _this, uint* _Val)
	{
		uint last = (uint)(*(int*)((byte*)_this + 4));
		if ((uint)_Val < last && (uint)(*(int*)_this) <= (uint)_Val)
		{
			int index = ((int)_Val - *(int*)_this) >> 2;
			if ((int)last == *(int*)((byte*)_this + 8))
			{
				UIntVectorReserve(_this, 1U);
			}
			int* source = (int*)(index * 4 + *(int*)_this);
			int* target = (int*)(*(int*)((byte*)_this + 4));
			if (target != null)
			{
				*target = *source;
			}
			*(int*)((byte*)_this + 4) = *(int*)((byte*)_this + 4) + 4;
		}
		else
		{
			if ((int)last == *(int*)((byte*)_this + 8))
			{
				UIntVectorReserve(_this, 1U);
			}
			int* target = (int*)(*(int*)((byte*)_this + 4));
			if (target != null)
			{
				*target = *(int*)_Val;
			}
			*(int*)((byte*)_this + 4) = *(int*)((byte*)_this + 4) + 4;
		}
	}

	internal static unsafe void UIntVectorDestroy(std.UIntVector* _this)
	{
		UIntVectorTidy(_this);
	}

	internal static unsafe uint UIntVectorSize(std.UIntVector* _this)
	{
		return (uint)((*(int*)((byte*)_this + 4) - *(int*)_this) >> 2);
	}

	internal static unsafe uint* UIntVectorAt(std.UIntVector* _this, uint _Pos)
	{
		return (uint*)((int)(_Pos * 4U) + *(int*)_this);
	}

	/// <summary>
	/// Has the same body as UIntVectorPushBack, copying the value into the slot at end and keeping
	/// the index across UIntVectorReserve.
	/// </summary>
	internal static unsafe void UIntVectorEmplaceBack(std.UIntVector* _this, uint* _Val)
	{
		uint last = (uint)(*(int*)((byte*)_this + 4));
		if ((uint)_Val < last && (uint)(*(int*)_this) <= (uint)_Val)
		{
			int index = ((int)_Val - *(int*)_this) >> 2;
			if ((int)last == *(int*)((byte*)_this + 8))
			{
				UIntVectorReserve(_this, 1U);
			}
			int* source = (int*)(index * 4 + *(int*)_this);
			int* target = (int*)(*(int*)((byte*)_this + 4));
			if (target != null)
			{
				*target = *source;
			}
			*(int*)((byte*)_this + 4) = *(int*)((byte*)_this + 4) + 4;
		}
		else
		{
			if ((int)last == *(int*)((byte*)_this + 8))
			{
				UIntVectorReserve(_this, 1U);
			}
			int* target = (int*)(*(int*)((byte*)_this + 4));
			if (target != null)
			{
				*target = *(int*)_Val;
			}
			*(int*)((byte*)_this + 4) = *(int*)((byte*)_this + 4) + 4;
		}
	}

	/// <summary>
	/// Clears every bit, then walks the low bits of _Val, setting bit pos for each 1; the loop ends
	/// after 8 bits or once _Val runs out. For 0x105 bits 0 and 2 are set and bit 8 is dropped.
	/// </summary>
	internal static unsafe std.ByteBitset* ByteBitsetConstruct(std.ByteBitset* _this, ulong _Val)
	{
		ByteBitsetTidy(_this, 0U);
		for (uint pos = 0U; _Val != 0UL && pos < 8U; pos += 1U)
		{
			if ((_Val & 1UL) != 0UL)
			{
				ByteBitsetSet(_this, pos, true);
			}
			_Val >>= 1;
		}
		return _this;
	}

	internal static unsafe void ByteBitsetReferenceDestroy(std.ByteBitset.reference* _this)
	{
	}

	/// <summary>
	/// A reference holds the bitset pointer at offset 0 and the bit position at offset 4;
	/// assignment writes _Val to that bit and returns the reference for chaining.
	/// </summary>
	internal static unsafe std.ByteBitset.reference* ByteBitsetReferenceAssign(std.ByteBitset.reference* _this, [MarshalAs(UnmanagedType.U1)] bool _Val)
	{
		ByteBitsetSet((std.ByteBitset*)(*(int*)_this), (uint)(*(int*)((byte*)_this + 4)), _Val);
		return _this;
	}

	/// <summary>
	/// Picks inline or heap text by the same offset-20 test as StringCompare and opens the file by
	/// that name through the char-pointer overload.
	/// </summary>
	internal static unsafe void OutputFileStreamOpen(std.OutputFileStream* _this, std.CharString* _Str, int _Mode, int _Prot)
	{
		sbyte* name;
		if (16U <= (uint)(*(int*)((byte*)_Str + 20)))
		{
			name = (sbyte*)(*(int*)_Str);
		}
		else
		{
			name = (sbyte*)_Str;
		}
		OutputFileStreamOpen(_this, name, _Mode, _Prot);
	}

	internal static unsafe void FileBufferLock(std.FileBuffer* _this)
	{
		// The C FILE pointer lives at offset 80; lock and unlock do nothing while no file is
		// attached.
		uint file = (uint)(*(int*)((byte*)_this + 80));
		if (file != 0U)
		{
			_lock_file((_iobuf*)file);
		}
	}

	internal static unsafe void FileBufferUnlock(std.FileBuffer* _this)
	{
		uint file = (uint)(*(int*)((byte*)_this + 80));
		if (file != 0U)
		{
			_unlock_file((_iobuf*)file);
		}
	}

	/// <summary>
	/// Tries three ways to put _Meta back. First, when the get area has a character before the
	/// current position and _Meta is -1 or equals that character, the position steps back; -1 then
	/// returns 0 so success is never reported as end of file. Next, with a file open and a real
	/// character, ungetc is used only when no converter is set at offset 64; otherwise the
	/// character goes into the one-byte slot at offset 68 unless the get position already points
	/// there. Any other case returns -1.
	/// </summary>
	internal static unsafe int FileBufferPutBack(std.FileBuffer* _this, int _Meta)
	{
		if (StreamBufferGPtr((std.StreamBuffer*)_this) != null
			&& (uint)StreamBufferEBack((std.StreamBuffer*)_this) < (uint)StreamBufferGPtr((std.StreamBuffer*)_this)
			&& (_Meta == -1 || (byte)(*(StreamBufferGPtr((std.StreamBuffer*)_this) - 1)) == _Meta))
		{
			StreamBufferGBackUp((std.StreamBuffer*)_this);
			if (_Meta == -1)
			{
				return 0;
			}
			return _Meta;
		}
		uint file = (uint)(*(int*)((byte*)_this + 80));
		if (file != 0U && _Meta != -1)
		{
			if (*(int*)((byte*)_this + 64) == 0 && ungetc((byte)_Meta, (_iobuf*)file) != -1)
			{
				return _Meta;
			}
			sbyte* putBack = (sbyte*)((byte*)_this + 68);
			if (StreamBufferGPtr((std.StreamBuffer*)_this) != putBack)
			{
				*putBack = (sbyte)_Meta;
				FileBufferResetBack(_this);
				return _Meta;
			}
		}
		return -1;
	}

	/// <summary>
	/// A null buffer with zero count selects setvbuf mode 4, any other pair mode 0. Only when
	/// setvbuf returns 0 is the buffer initialised again from the same file and this object
	/// returned; with no file or a failed call, null comes back.
	/// </summary>
	internal static unsafe std.StreamBuffer* FileBufferSetBuffer(std.FileBuffer* _this, sbyte* _Buffer, long _Count)
	{
		uint file = (uint)(*(int*)((byte*)_this + 80));
		if (file != 0U)
		{
			int mode;
			if (_Buffer == null && _Count == 0L)
			{
				mode = 4;
			}
			else
			{
				mode = 0;
			}
			if (setvbuf((_iobuf*)file, _Buffer, mode, (uint)_Count) == 0)
			{
				FileBufferInit(_this, (_iobuf*)(*(int*)((byte*)_this + 80)), std.FileBuffer._Initfl._Openfl);
				return (std.StreamBuffer*)_this;
			}
		}
		return null;
	}

	/// <summary>
	/// Stores 0 at offset 64 when the locale's codecvt facet never converts, which lets
	/// FileBufferPutBack use ungetc directly; otherwise keeps the facet pointer there and calls
	/// StreamBufferInit.
	/// </summary>
	internal static unsafe void FileBufferInitConverter(std.FileBuffer* _this, std.locale* _Loc)
	{
		std.CharConverter* converter = GetCodecvtFacet(_Loc);
		if (CodecvtAlwaysNoconv((std.codecvt_base*)converter))
		{
			*(int*)((byte*)_this + 64) = 0;
		}
		else
		{
			*(int*)((byte*)_this + 64) = (int)converter;
			StreamBufferInit((std.StreamBuffer*)_this);
		}
	}

	internal static unsafe void IosArrayDestroy(std.IosArray* _this)
	{
		// Frees only the block whose address is held at offset 0.
		@delete((void*)(*(int*)_this));
	}

	internal static unsafe void FnArrayDestroy(std.FnArray* _this)
	{
		@delete((void*)(*(int*)_this));
	}

	/// <summary>
	/// Starts from an empty string, then fills it with _Count copies of _Ch through
	/// StringAssignFill.
	/// </summary>
	internal static unsafe std.CharString* StringConstructFill(std.CharString* _this, uint _Count, sbyte _Ch)
	{
		*(int*)((byte*)_this + 16) = 0;
		*(int*)((byte*)_this + 20) = 0;
		StringTidy(_this, false, 0U);
		StringAssignFill(_this, _Count, _Ch);
		return _this;
	}

	internal static unsafe void StringMoveAssign(std.CharString* _this, std.CharString* _Right)
	{
		// Below 16 the text is inline, so length plus one bytes are copied, which includes the
		// terminator; a 5-character string copies 6 bytes.
		if ((uint)(*(int*)((byte*)_Right + 20)) < 16U)
		{
			uint count = (uint)(*(int*)((byte*)_Right + 16) + 1);
			if (count != 0U)
			{
				memmove(_this, _Right, count);
			}
		}
		else
		{
			// The heap pointer is taken over and _Right's pointer cleared, so the block has one
			// owner.
			if (_this != null)
			{
				*(int*)_this = *(int*)_Right;
			}
			*(int*)_Right = 0;
		}
		*(int*)((byte*)_this + 16) = *(int*)((byte*)_Right + 16);
		*(int*)((byte*)_this + 20) = *(int*)((byte*)_Right + 20);
		// After length and the offset-20 word are copied, StringTidy leaves _Right as an empty
		// string.
		StringTidy(_Right, false, 0U);
	}

	/// <summary>
	/// The result iterator holds the address of the first character, inline or on the heap by the
	/// same offset-20 test.
	/// </summary>
	internal static unsafe std.StringConstIterator* StringBegin(std.CharString* _this, std.StringConstIterator* _Result)
	{
		sbyte* pcstr;
		if (16U <= (uint)(*(int*)((byte*)_this + 20)))
		{
			pcstr = (sbyte*)(*(int*)_this);
		}
		else
		{
			pcstr = (sbyte*)_this;
		}
		*(int*)_Result = (int)pcstr;
		return _Result;
	}

	internal static unsafe uint BasicStringSize(std.BasicString* _this)
	{
		// Returns the length word at offset 16.
		return (uint)(*(int*)((byte*)_this + 16));
	}

	internal static unsafe std.CharAllocator* CharAllocatorConstruct(std.CharAllocator* _this)
	{
		return _this;
	}

	/// <summary>
	/// Zeroes only the two words at 16 and 20; the allocator argument is not stored.
	/// </summary>
	internal static unsafe std.StringStorage* StringStorageConstruct(std.StringStorage* _this, std.CharAllocator* _Al)
	{
		*(int*)((byte*)_this + 16) = 0;
		*(int*)((byte*)_this + 20) = 0;
		return _this;
	}

	internal static unsafe std.CharAllocatorProxy* StringStorageGetAllocator(std.StringStorage* _this, std.CharAllocatorProxy* _Result)
	{
		return _Result;
	}

	internal static unsafe std.CharAllocatorProxy* CharAllocatorProxyCopy(std.CharAllocatorProxy* _this, std.CharAllocatorProxy* _Result)
	{
		return _Result;
	}

	internal static unsafe void OutputPointerVectorDestroyRange(std.OutputPointerVector* _this, Output** _First, Output** _Last)
	{
	}

	/// <summary>
	/// The range is half-open: a pointer equal to begin is inside, one equal to end is not.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool OutputPointerVectorInside(std.OutputPointerVector* _this, Output** _Ptr)
	{
		return (uint)_Ptr < (uint)(*(int*)((byte*)_this + 4)) && (uint)(*(int*)_this) <= (uint)_Ptr;
	}

	/// <summary>
	/// Does nothing when begin is 0, so a second call or a never-filled vector frees nothing;
	/// otherwise calls OrphanAll, frees the block and zeroes all three words, restoring the
	/// constructed state.
	/// </summary>
	internal static unsafe void OutputPointerVectorTidy(std.OutputPointerVector* _this)
	{
		if (*(int*)_this != 0)
		{
			OrphanAll((std._Container_base0*)_this);
			@delete((void*)(*(int*)_this));
			*(int*)_this = 0;
			*(int*)((byte*)_this + 4) = 0;
			*(int*)((byte*)_this + 8) = 0;
		}
	}

	internal static unsafe void OutputPointerVectorOrphanRange(std.OutputPointerVector* _this, Output** _First, Output** _Last)
	{
	}

	internal static unsafe std.OutputPointerAllocator* OutputPointerAllocatorConstruct(std.OutputPointerAllocator* _this)
	{
		return _this;
	}

	internal static unsafe std.OutputPointerVectorStorage* OutputPointerVectorStorageConstruct(std.OutputPointerVectorStorage* _this, std.OutputPointerAllocator* _Al)
	{
		*(int*)_this = 0;
		*(int*)((byte*)_this + 4) = 0;
		*(int*)((byte*)_this + 8) = 0;
		return _this;
	}

	internal static unsafe std.OutputPointerAllocatorProxy* OutputPointerVectorStorageGetAllocator(std.OutputPointerVectorStorage* _this, std.OutputPointerAllocatorProxy* _Result)
	{
		return _Result;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool TriggerVectorInside(std.TriggerVector* _this, Trigger* _Ptr)
	{
		return (uint)_Ptr < (uint)(*(int*)((byte*)_this + 4)) && (uint)(*(int*)_this) <= (uint)_Ptr;
	}

	internal static unsafe void TriggerVectorOrphanRange(std.TriggerVector* _this, Trigger* _First, Trigger* _Last)
	{
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool OutputVectorInside(std.OutputVector* _this, Output* _Ptr)
	{
		return (uint)_Ptr < (uint)(*(int*)((byte*)_this + 4)) && (uint)(*(int*)_this) <= (uint)_Ptr;
	}

	internal static unsafe void OutputVectorOrphanRange(std.OutputVector* _this, Output* _First, Output* _Last)
	{
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool IntVectorInside(std.IntVector* _this, int* _Ptr)
	{
		return (uint)_Ptr < (uint)(*(int*)((byte*)_this + 4)) && (uint)(*(int*)_this) <= (uint)_Ptr;
	}

	internal static unsafe void IntVectorTidy(std.IntVector* _this)
	{
		if (*(int*)_this != 0)
		{
			OrphanAll((std._Container_base0*)_this);
			@delete((void*)(*(int*)_this));
			*(int*)_this = 0;
			*(int*)((byte*)_this + 4) = 0;
			*(int*)((byte*)_this + 8) = 0;
		}
	}

	internal static unsafe void IntVectorOrphanRange(std.IntVector* _this, int* _First, int* _Last)
	{
	}

	internal static unsafe std.IntAllocator* IntAllocatorConstruct(std.IntAllocator* _this)
	{
		return _this;
	}

	internal static unsafe std.IntVectorStorage* IntVectorStorageConstruct(std.IntVectorStorage* _this, std.IntAllocator* _Al)
	{
		*(int*)_this = 0;
		*(int*)((byte*)_this + 4) = 0;
		*(int*)((byte*)_this + 8) = 0;
		return _this;
	}

	internal static unsafe std.IntAllocatorProxy* IntVectorStorageGetAllocator(std.IntVectorStorage* _this, std.IntAllocatorProxy* _Result)
	{
		return _Result;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool StringVectorInside(std.StringVector* _this, std.CharString* _Ptr)
	{
		return (uint)_Ptr < (uint)(*(int*)((byte*)_this + 4)) && (uint)(*(int*)_this) <= (uint)_Ptr;
	}

	/// <summary>
	/// Element destructors run over begin to end before the block holding them is freed, since the
	/// strings live inside it and may own heap text of their own.
	/// </summary>
	internal static unsafe void StringVectorTidy(std.StringVector* _this)
	{
		if (*(int*)_this != 0)
		{
			OrphanAll((std._Container_base0*)_this);
			StringVectorDestroyElements(_this, (std.CharString*)(*(int*)_this), (std.CharString*)(*(int*)((byte*)_this + 4)));
			@delete((void*)(*(int*)_this));
			*(int*)_this = 0;
			*(int*)((byte*)_this + 4) = 0;
			*(int*)((byte*)_this + 8) = 0;
		}
	}

	internal static unsafe void StringVectorOrphanRange(std.StringVector* _this, std.CharString* _First, std.CharString* _Last)
	{
	}

	internal static unsafe std.StringAllocator* StringAllocatorConstruct(std.StringAllocator* _this)
	{
		return _this;
	}

	internal static unsafe std.StringVectorStorage* StringVectorStorageConstruct(std.StringVectorStorage* _this, std.StringAllocator* _Al)
	{
		*(int*)_this = 0;
		*(int*)((byte*)_this + 4) = 0;
		*(int*)((byte*)_this + 8) = 0;
		return _this;
	}

	internal static unsafe std.StringAllocatorProxy* StringVectorStorageGetAllocator(std.StringVectorStorage* _this, std.StringAllocatorProxy* _Result)
	{
		return _Result;
	}

	/// <summary>
	/// Builds the same empty tree with a head node as StringSetConstruct; the comparer and
	/// allocator arguments are not read.
	/// </summary>
	internal static unsafe std.StringTree* StringTreeConstruct(std.StringTree* _this, std.StringLess* _Parg, std.StringAllocator* _Al)
	{
		*(int*)_this = 0;
		*(int*)((byte*)_this + 4) = 0;
		*(int*)_this = (int)StringTreeBuyHeadNode((std.StringTreeBase*)_this);
		return _this;
	}

	/// <summary>
	/// Inserts with no position hint by passing NilNodeHint; _Result is filled by
	/// StringTreeInsertNoHint.
	/// </summary>
	internal static unsafe std.StringSetInsertResult* StringTreeInsert(std.StringTree* _this, std.StringSetInsertResult* _Result, std.CharString* _Val)
	{
		StringTreeInsertNoHint(_this, _Result, false, _Val, NilNodeHint);
		return _Result;
	}

	internal static unsafe std.StringTreeNode** StringTreeLeftmost(std.StringTree* _this)
	{
		// Returns the head word at offset 0 read as a node pointer.
		return (std.StringTreeNode**)(*(int*)_this);
	}

	internal static unsafe void StringTreeBaseDestroy(std.StringTreeBase* _this)
	{
		@delete((void*)(*(int*)_this));
	}

	internal static unsafe std.CharString* StringTreeNodeValue(std.StringTreeNode* _Pnode)
	{
		return (std.CharString*)((byte*)_Pnode + 16);
	}

	/// <summary>
	/// Only the node is stored; the container argument is not read.
	/// </summary>
	internal static unsafe std.StringSetIterator* StringSetIteratorConstruct(std.StringSetIterator* _this, std.StringTreeNode* _Pnode, std.StringTreeContainer* _Plist)
	{
		*(int*)_this = (int)_Pnode;
		return _this;
	}

	internal static unsafe std.StringSetIterator* StringSetIteratorIncrement(std.StringSetIterator* _this)
	{
		StringTreeIteratorIncrement((std.StringTreeIteratorBase*)_this);
		return _this;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool StringSetIteratorEqual(std.StringSetIterator* _this, std.StringSetIterator* _Right)
	{
		return *(int*)_this == *(int*)_Right;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool UIntVectorInside(std.UIntVector* _this, uint* _Ptr)
	{
		return (uint)_Ptr < (uint)(*(int*)((byte*)_this + 4)) && (uint)(*(int*)_this) <= (uint)_Ptr;
	}

	internal static unsafe void UIntVectorTidy(std.UIntVector* _this)
	{
		if (*(int*)_this != 0)
		{
			OrphanAll((std._Container_base0*)_this);
			@delete((void*)(*(int*)_this));
			*(int*)_this = 0;
			*(int*)((byte*)_this + 4) = 0;
			*(int*)((byte*)_this + 8) = 0;
		}
	}

	internal static unsafe void UIntVectorOrphanRange(std.UIntVector* _this, uint* _First, uint* _Last)
	{
	}

	internal static unsafe std.UIntAllocator* UIntAllocatorConstruct(std.UIntAllocator* _this)
	{
		return _this;
	}

	internal static unsafe std.UIntVectorStorage* UIntVectorStorageConstruct(std.UIntVectorStorage* _this, std.UIntAllocator* _Al)
	{
		*(int*)_this = 0;
		*(int*)((byte*)_this + 4) = 0;
		*(int*)((byte*)_this + 8) = 0;
		return _this;
	}

	internal static unsafe std.UIntAllocatorProxy* UIntVectorStorageGetAllocator(std.UIntVectorStorage* _this, std.UIntAllocatorProxy* _Result)
	{
		return _Result;
	}

	internal static unsafe ulong ByteBitsetToULong(std.ByteBitset* _this)
	{
		// Returns the stored word zero-extended, so no bit above the low 32 is ever set.
		return (uint)(*(int*)_this);
	}

	/// <summary>
	/// Stores _Wordval, then masks a nonzero word to its low 8 bits; 0x1FF becomes 0xFF.
	/// </summary>
	internal static unsafe void ByteBitsetTidy(std.ByteBitset* _this, uint _Wordval)
	{
		*(int*)_this = (int)_Wordval;
		if (_Wordval != 0U)
		{
			*(int*)_this = *(int*)_this & 255;
		}
	}
}
