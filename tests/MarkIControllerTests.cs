/*
 * Checks the controller's output-report handling on freshly allocated controller blocks. The
 * report is 65 bytes at offset 108. The tests cover the packet layout, the stop at the first field
 * that won't fit, StopAll's single report to an opened board, and Wait's step count and timing.
 * The StopAll bytes are read back from the file named by MARKI_DEVICE_LOG.
 */
using System;
using System.Diagnostics;
using System.IO;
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
		// Report number 0 is at index 0, then command 7, source 0, destination 255 and the data
		// 0x04030201 little-endian. The offset runs 1 + 3 + 4 = 8, and byte 8 stays clear.
		Assert.Equal(new byte[] { 0, 7, 0, 255, 1, 2, 3, 4, 0 }, new[] { report[0], report[1], report[2], report[3], report[4], report[5], report[6], report[7], report[8] });
		Assert.Equal(8, offset);
	}

	[Fact]
	public void WritePacketStopsAtTheFirstFieldPastTheReport()
	{
		MarkIController* controller = Controller();
		int offset = 62;
		// From 62, the three one-byte fields fill bytes 62 to 64 and the offset reaches 65. The
		// 4-byte data no longer fits, so the result is an overflow and byte 65 stays 0.
		Assert.Equal(PluginError.REPORT_OVERFLOW, Module1.MarkIControllerWritePacket(controller, &offset, 7, 1, 2, 0xFFFFFFFFU));
		Assert.Equal(65, offset);
		byte* report = (byte*)controller + 108;
		Assert.Equal(new byte[] { 7, 1, 2, 0 }, new[] { report[62], report[63], report[64], report[65] });
	}

	[Fact]
	public void StopAllReachesTheOpenedBoardAsOneReport()
	{
		string log = Path.GetTempFileName();
		Environment.SetEnvironmentVariable("MARKI_DEVICE_LOG", log);
		MarkIController* controller = Controller();
		Assert.Equal(PluginError.SUCCESS, Module1.MarkIControllerOpen(controller));
		Assert.Equal(PluginError.SUCCESS, Module1.MarkIControllerStopAll(controller));
		string[] report = File.ReadAllText(log).TrimEnd('\n').Split(' ');
		Assert.Equal(65, report.Length);
		// Only the destination byte is non-zero: 255, meaning every board.
		Assert.Equal("ff", report[3]);
		report[3] = "00";
		Assert.All(report, value => Assert.Equal("00", value));
	}

	[Fact]
	public void StopAllFailsWithoutAnOpenedBoard()
	{
		// An unopened controller has no handle, so sending the report fails.
		Assert.Equal(PluginError.DEVICE_WRITE_FAILED, Module1.MarkIControllerStopAll(Controller()));
	}

	[Fact]
	public void WaitCountsStepsAndReportsThemOnlyWhenNotCalculating()
	{
		MarkIController* controller = Controller();
		Progress* progress = (Progress*)Module1.@new((uint)sizeof(Progress));
		Stopwatch watch = Stopwatch.StartNew();
		// With calculating true, the 3 steps of a 2500 ms wait come back in well under a second
		// and progress is untouched. With false, the call takes the full time and adds all 3.
		Assert.Equal(3, Module1.MarkIControllerWait(controller, 2500, progress, true));
		Assert.Equal(0, *(int*)progress);
		Assert.True(watch.ElapsedMilliseconds < 1000);
		Assert.Equal(3, Module1.MarkIControllerWait(controller, 2500, progress, false));
		Assert.Equal(3, *(int*)progress);
		Assert.True(watch.ElapsedMilliseconds >= 2500);
	}
}
