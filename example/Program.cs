using System;
using EiOutputPluginInterface;

// Does what the host program does with the plug-in, and no more.
internal static class Example
{
	private static unsafe void Main()
	{
		MarkIController* controller = (MarkIController*)Module1.@new((uint)sizeof(MarkIController));
		Progress* progress = (Progress*)Module1.@new((uint)sizeof(Progress));
		Console.WriteLine("Open: " + Module1.MarkIControllerOpen(controller));
		Console.WriteLine("GetMaxDataSize: " + Module1.MarkIControllerGetMaxDataSize(controller));
		// Both audio paths are empty strings, built with a fill count of 0.
		std.CharString* ambientAudioPath = Module1.StringConstructFill((std.CharString*)Module1.@new((uint)sizeof(std.CharString)), 0U, 0);
		std.CharString* scareAudioPath = Module1.StringConstructFill((std.CharString*)Module1.@new((uint)sizeof(std.CharString)), 0U, 0);
		Console.WriteLine("LoadAudio: " + Module1.MarkIControllerLoadAudio(controller, ambientAudioPath, scareAudioPath, 1000, progress));
		// With false, the wait also adds each step to the progress count, which is read from
		// offset 0 below.
		int steps = Module1.MarkIControllerWait(controller, 2500, progress, false);
		Console.WriteLine("Wait: " + steps + " steps, progress " + *(int*)progress);
		Console.WriteLine("StopAll: " + Module1.MarkIControllerStopAll(controller));
		Console.WriteLine("Finish: " + Module1.MarkIControllerFinish(controller));
		Module1.DestroyMarkIController(controller);
	}
}
