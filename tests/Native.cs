/*
 * Builds and reads native strings in Module1's 24-byte layout: size at 16, capacity at 20, and the
 * chars inline until capacity reaches 16, after which they sit at the heap pointer at 0. String
 * first fills with spaces so the buffer exists, then overwrites it with ASCII bytes.
 */
using System.Text;

/// <summary>
/// Native strings for the tests, made and read as Module1 lays them out.
/// </summary>
internal static unsafe class Native
{
	internal static std.CharString* Fill(uint count, char ch)
	{
		std.CharString* text = (std.CharString*)Module1.@new((uint)sizeof(std.CharString));
		return Module1.StringConstructFill(text, count, (sbyte)ch);
	}

	internal static std.CharString* String(string value)
	{
		std.CharString* text = Fill((uint)value.Length, ' ');
		byte[] bytes = Encoding.ASCII.GetBytes(value);
		for (int i = 0; i < bytes.Length; i++)
		{
			Chars(text)[i] = (sbyte)bytes[i];
		}
		return text;
	}

	internal static sbyte* Chars(std.CharString* text)
	{
		return 16 <= *(int*)((byte*)text + 20) ? (sbyte*)(*(int*)text) : (sbyte*)text;
	}

	internal static string Text(std.CharString* text)
	{
		return new string(Chars(text), 0, *(int*)((byte*)text + 16));
	}
}
