/*
 * Exercises Module1's native library pieces directly on allocated blocks: char traits, strings,
 * word vectors, the string set, the bitset, the file buffer and stream, and stat. Results are read
 * back through the same byte offsets Module1 uses, so a layout change there must change here too.
 */
using System.IO;
using EiOutputPluginInterface;
using Xunit;

public unsafe class StandardLibraryTests
{
	[Fact]
	public void CharTraitsCompareUnsignedAndKeepEofApart()
	{
		sbyte high = unchecked((sbyte)0x80);
		sbyte low = 0x7F;
		// Chars compare as unsigned, so 0x80 sorts after 0x7F. NotEof turns -1 into 0, and
		// ToIntType widens char -1 to 255 so it stays apart from eof.
		Assert.Equal(1, Module1.CompareChars(&high, &low, 1U));
		int eof = -1;
		Assert.Equal(0, Module1.NotEof(&eof));
		sbyte all = -1;
		Assert.Equal(255, Module1.ToIntType(&all));
	}

	[Fact]
	public void MoveTakesInlineTextByCopyAndHeapTextByPointer()
	{
		std.CharString* inline = Native.Fill(5U, 'a');
		std.CharString* moved = (std.CharString*)Module1.@new((uint)sizeof(std.CharString));
		// Five chars are inline, so they are copied and the source is left empty.
		Module1.StringMoveConstruct(moved, inline);
		Assert.Equal("aaaaa", Native.Text(moved));
		Assert.Equal("", Native.Text(inline));

		std.CharString* heap = Native.Fill(20U, 'b');
		int block = *(int*)heap;
		// Twenty chars are on the heap, so the block pointer itself moves and the source returns
		// to inline capacity 15.
		Module1.StringMoveAssign(moved, heap);
		Assert.Equal(block, *(int*)moved);
		Assert.Equal(new string('b', 20), Native.Text(moved));
		Assert.Equal("", Native.Text(heap));
		Assert.Equal(15, *(int*)((byte*)heap + 20));
	}

	[Fact]
	public void FillPastFifteenCharsMovesToTheHeap()
	{
		std.CharString* text = Native.Fill(20U, 'x');
		Assert.True(*(int*)((byte*)text + 20) >= 20);
		Assert.Equal(new string('x', 20), Native.Text(text));
		// Growing from capacity 20 to 40 takes a new block without keeping the old text; the fill
		// then rewrites every char and puts the terminator at 40.
		Module1.StringAssignFill(text, 40U, (sbyte)'y');
		Assert.Equal(new string('y', 40), Native.Text(text));
		Assert.Equal(0, Native.Chars(text)[40]);
	}

	[Fact]
	public void CompareSortsAPrefixFirst()
	{
		Assert.True(Module1.StringCompare(Native.String("abc"), Native.String("abcd")) < 0);
		Assert.True(Module1.StringCompare(Native.String("abcd"), Native.String("abc")) > 0);
		// The first differing char decides, so abd follows abcd even though it is shorter.
		Assert.True(Module1.StringCompare(Native.String("abd"), Native.String("abcd")) > 0);
		Assert.Equal(0, Module1.StringCompare(Native.String("abc"), Native.String("abc")));
	}

	[Fact]
	public void PushBackGrowsAndRereadsItsOwnElementAfterMoving()
	{
		std.IntVector* vector = Module1.IntVectorConstruct((std.IntVector*)Module1.@new((uint)sizeof(std.IntVector)));
		int* value = (int*)Module1.@new(sizeof(int));
		// Pushes until there are at least 10 elements and end (4) equals capacity end (8), so the
		// next push must reallocate.
		for (*value = 0; *value < 10 || *(int*)((byte*)vector + 4) != *(int*)((byte*)vector + 8); *value += 1)
		{
			Module1.IntVectorPushBack(vector, value);
		}
		uint size = Module1.IntVectorSize(vector);
		int block = *(int*)vector;
		// The argument points into the block being replaced; the new last element must still be 3.
		Module1.IntVectorPushBack(vector, Module1.IntVectorAt(vector, 3U));
		Assert.NotEqual(block, *(int*)vector);
		Assert.Equal(size + 1U, Module1.IntVectorSize(vector));
		for (uint i = 0U; i < size; i++)
		{
			Assert.Equal((int)i, *Module1.IntVectorAt(vector, i));
		}
		Assert.Equal(3, *Module1.IntVectorAt(vector, size));
	}

	[Fact]
	public void ClearKeepsTheBuffer()
	{
		std.OutputPointerVector* vector = Module1.OutputPointerVectorConstruct((std.OutputPointerVector*)Module1.@new((uint)sizeof(std.OutputPointerVector)));
		Output** output = (Output**)Module1.@new(8U);
		Module1.OutputPointerVectorPushBack(vector, output);
		Module1.OutputPointerVectorPushBack(vector, output);
		int block = *(int*)vector;
		int end = *(int*)((byte*)vector + 8);
		// Clear resets the size but keeps the start (0) and capacity end (8), so the block is
		// reused.
		Module1.OutputPointerVectorClear(vector);
		Assert.Equal(0U, Module1.OutputPointerVectorSize(vector));
		Assert.Equal(block, *(int*)vector);
		Assert.Equal(end, *(int*)((byte*)vector + 8));
	}

	[Fact]
	public void SetKeepsStringsInOrderRefusesADuplicateAndCopies()
	{
		std.StringSet* set = Module1.StringSetConstruct((std.StringSet*)Module1.@new((uint)sizeof(std.StringSet)));
		std.StringSetInsertResult* result = (std.StringSetInsertResult*)Module1.@new((uint)sizeof(std.StringSetInsertResult));
		foreach (string text in new[] { "c", "a", "b" })
		{
			Module1.StringSetInsert(set, result, Native.String(text));
			Assert.Equal(1, *((byte*)result + 4));
		}
		// A duplicate gives 0 at byte 4, and the node at 0 is the existing a; the count at 4 stays
		// 3.
		Module1.StringSetInsert(set, result, Native.String("a"));
		Assert.Equal(0, *((byte*)result + 4));
		Assert.Equal("a", Native.Text(Module1.StringSetIteratorValue((std.StringSetIterator*)result)));
		Assert.Equal(3, *(int*)((byte*)set + 4));

		// The copy inserts the source's strings in order, so both sets list a b c.
		std.StringSet* copy = Module1.StringSetConstruct((std.StringSet*)Module1.@new((uint)sizeof(std.StringSet)), set);
		Assert.Equal("a b c", Join(set));
		Assert.Equal("a b c", Join(copy));
	}

	private static string Join(std.StringSet* set)
	{
		// One 8-byte block holds two iterators, the leftmost node and the end.
		std.StringSetIterator* iterator = (std.StringSetIterator*)Module1.@new(8U);
		std.StringSetIterator* end = iterator + 1;
		Module1.StringSetIteratorConstruct(iterator, *Module1.StringTreeLeftmost((std.StringTree*)set), null);
		Module1.StringTreeEnd((std.StringTree*)set, end);
		string joined = "";
		for (; Module1.StringSetIteratorNotEqual(iterator, end); Module1.StringSetIteratorIncrement(iterator))
		{
			joined += (joined.Length == 0 ? "" : " ") + Native.Text(Module1.StringSetIteratorValue(iterator));
		}
		return joined;
	}

	[Fact]
	public void BitsetKeepsTheLowEightBitsAndAssignsThroughAReference()
	{
		// Only the low 8 bits of 0x105 are kept, leaving 5.
		std.ByteBitset* bits = Module1.ByteBitsetConstruct((std.ByteBitset*)Module1.@new((uint)sizeof(std.ByteBitset)), 0x105UL);
		Assert.Equal(5UL, Module1.ByteBitsetToULong(bits));
		std.ByteBitset.reference* reference = (std.ByteBitset.reference*)Module1.@new((uint)sizeof(std.ByteBitset.reference));
		*(int*)reference = (int)bits;
		*(int*)((byte*)reference + 4) = 1;
		// The reference holds the bitset at 0 and the position at 4: setting bit 1 gives 7, and
		// clearing bit 0 gives 6.
		Module1.ByteBitsetReferenceAssign(reference, true);
		Assert.Equal(7UL, Module1.ByteBitsetToULong(bits));
		*(int*)((byte*)reference + 4) = 0;
		Module1.ByteBitsetReferenceAssign(reference, false);
		Assert.Equal(6UL, Module1.ByteBitsetToULong(bits));
	}

	/// <summary>
	/// With no converter, the get area spans get's two chars, with the read pointer on the second,
	/// so x sits behind it.
	/// </summary>
	private static std.FileBuffer* Buffer(_iobuf* file, sbyte* get)
	{
		std.FileBuffer* buffer = (std.FileBuffer*)Module1.@new((uint)sizeof(std.FileBuffer));
		Module1.FileBufferInit(buffer, file, std.FileBuffer._Initfl._Newfl);
		*(int*)((byte*)buffer + 4) = (int)get;
		*(int*)((byte*)buffer + 8) = (int)(get + 1);
		*(int*)((byte*)buffer + 12) = (int)(get + 2);
		return buffer;
	}

	[Fact]
	public void PutBackBacksUpOverTheByteBeforeTheReadPointer()
	{
		sbyte* get = Native.Chars(Native.String("xy"));
		std.FileBuffer* buffer = Buffer(null, get);
		// Putting back the char behind the read pointer, or eof (which returns 0), just steps the
		// pointer back. A different char, z, returns -1.
		Assert.Equal('x', Module1.FileBufferPutBack(buffer, 'x'));
		Assert.Equal((int)get, *(int*)((byte*)buffer + 8));

		buffer = Buffer(null, get);
		Assert.Equal(0, Module1.FileBufferPutBack(buffer, -1));
		Assert.Equal((int)get, *(int*)((byte*)buffer + 8));

		buffer = Buffer(null, get);
		Assert.Equal(-1, Module1.FileBufferPutBack(buffer, 'z'));
	}

	[Fact]
	public void PutBackGoesToTheFileWithoutAConverterElseToTheSlotOnce()
	{
		string path = Path.GetTempFileName();
		File.WriteAllText(path, "ab");
		_iobuf* file = Module1._Fiopen(Native.Chars(Native.String(path)), 1, 0);
		std.FileBuffer* buffer = Buffer(file, Native.Chars(Native.String("xy")));
		// q doesn't match x and there is no converter, so the char goes back to the file and the
		// next read gives q.
		Assert.Equal('q', Module1.FileBufferPutBack(buffer, 'q'));
		sbyte read = 0;
		Assert.True(Module1.ReadCharFromFile(&read, file));
		Assert.Equal((sbyte)'q', read);

		*(int*)((byte*)buffer + 64) = 1;
		// With a converter set at 64, r goes into the one-byte slot at 68, which becomes the whole
		// get area; a further different char returns -1.
		Assert.Equal('r', Module1.FileBufferPutBack(buffer, 'r'));
		int slot = (int)((byte*)buffer + 68);
		Assert.Equal((sbyte)'r', *(sbyte*)slot);
		Assert.Equal(slot, *(int*)((byte*)buffer + 8));
		Assert.Equal(slot + 1, *(int*)((byte*)buffer + 12));
		Assert.Equal(-1, Module1.FileBufferPutBack(buffer, 's'));
	}

	[Fact]
	public void OutputStreamOpensANewFileAndUnbufferedWritesReadBack()
	{
		string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
		std.OutputFileStream* stream = (std.OutputFileStream*)Module1.@new((uint)sizeof(std.OutputFileStream));
		Module1.OutputFileStreamOpen(stream, Native.String(path), 0, 0);
		Assert.Equal(0, *(int*)((byte*)stream + 120));
		std.FileBuffer* buffer = (std.FileBuffer*)((byte*)stream + 4);
		Assert.Equal(0, *(int*)((byte*)buffer + 64));
		_iobuf* file = (_iobuf*)(*(int*)((byte*)buffer + 80));

		// A null, zero-size buffer on an open file returns the buffer itself, and the write that
		// follows reads back at once.
		Assert.True(Module1.FileBufferSetBuffer(buffer, null, 0L) == (std.StreamBuffer*)buffer);
		Assert.True(Module1.WriteCharToFile((sbyte)'A', file));
		_iobuf* reader = Module1._Fiopen(Native.Chars(Native.String(path)), 1, 0);
		sbyte read = 0;
		Assert.True(Module1.ReadCharFromFile(&read, reader));
		Assert.Equal((sbyte)'A', read);
		Assert.False(Module1.ReadCharFromFile(&read, reader));
	}

	[Fact]
	public void OutputStreamSetsFailbitWhereTheFileWontOpenOrIsOpenAlready()
	{
		std.OutputFileStream* stream = (std.OutputFileStream*)Module1.@new((uint)sizeof(std.OutputFileStream));
		Module1.OutputFileStreamOpen(stream, Native.String("/nonexistent/dir/file"), 0, 0);
		Assert.Equal(2, *(int*)((byte*)stream + 120));

		stream = (std.OutputFileStream*)Module1.@new((uint)sizeof(std.OutputFileStream));
		string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
		Module1.OutputFileStreamOpen(stream, Native.String(path), 0, 0);
		// The second open finds the file at 80 set and sets failbit.
		Module1.OutputFileStreamOpen(stream, Native.String(path), 0, 0);
		Assert.Equal(2, *(int*)((byte*)stream + 120));
	}

	[Fact]
	public void SetBufferWithoutAFileFails()
	{
		std.FileBuffer* buffer = (std.FileBuffer*)Module1.@new((uint)sizeof(std.FileBuffer));
		Module1.FileBufferInit(buffer, null, std.FileBuffer._Initfl._Newfl);
		Assert.True(Module1.FileBufferSetBuffer(buffer, null, 0L) == null);
	}

	[Fact]
	public void StatFileGivesTheSizeOrFails()
	{
		string path = Path.GetTempFileName();
		File.WriteAllBytes(path, new byte[1234]);
		stat* status = (stat*)Module1.@new((uint)sizeof(stat));
		Assert.Equal(0, Module1.StatFile(Native.Chars(Native.String(path)), status));
		// Size sits at byte 20 of the stat block; a missing file gives -1.
		Assert.Equal(1234, *(int*)((byte*)status + 20));
		Assert.Equal(-1, Module1.StatFile(Native.Chars(Native.String("/nonexistent/file")), status));
	}
}
