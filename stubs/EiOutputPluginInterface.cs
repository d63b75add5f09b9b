// Stand-in for the host program's plug-in interface: the host that loads this plug-in can't be
// had here, so these are the types Module1 names from it, compiled into Program.dll as its
// header would be.
using System.Runtime.InteropServices;

namespace EiOutputPluginInterface
{
	internal enum PluginError
	{
		SUCCESS,
		REPORT_OVERFLOW,
		DEVICE_WRITE_FAILED,
		DEVICE_NOT_FOUND
	}

	/// <summary>
	/// The host's progress sink: the count of finished steps it was told of, at offset 0.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Size = 4)]
	internal struct Progress { }

	internal struct Output { }
	internal struct Trigger { }
	internal struct Timeline { }
	internal struct Transition { }
}
