using EiOutputPluginInterface;
using Xunit;

public unsafe class MarkIControllerTests
{
	private static MarkIController* Controller()
	{
		return (MarkIController*)Module1.@new((uint)sizeof(MarkIController));
	}

	[Fact]
	public void WritePacketLaysItsFieldsAfterTheOffset()
	{
		MarkIController* controller = Controller();
		int offset = 1;
		Assert.Equal(PluginError.SUCCESS, Module1.MarkIControllerWritePacket(controller, &offset, 7, 0, 255, 0x04030201U));
		byte* report = (byte*)controller + 108;
		Assert.Equal(new byte[] { 0, 7, 0, 255, 1, 2, 3, 4, 0 }, new[] { report[0], report[1], report[2], report[3], report[4], report[5], report[6], report[7], report[8] });
		Assert.Equal(8, offset);
	}

	[Fact]
	public void WritePacketStopsAtTheFirstFieldPastTheReport()
	{
		MarkIController* controller = Controller();
		int offset = 62;
		Assert.Equal(PluginError.REPORT_OVERFLOW, Module1.MarkIControllerWritePacket(controller, &offset, 7, 1, 2, 0xFFFFFFFFU));
		Assert.Equal(65, offset);
		byte* report = (byte*)controller + 108;
		Assert.Equal(new byte[] { 7, 1, 2, 0 }, new[] { report[62], report[63], report[64], report[65] });
	}
}
