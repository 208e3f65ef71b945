using System.Collections.Generic;
using System.Linq;
using Xunit;

// The engine's state is static, as in Unity, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Plays the game through the example's own commands, from the program's start.
internal static class Session
{
    // Records read, torch taken, lights gone off; looking at where the torch was.
    public static readonly string[] StepOne = { "click Play", "key E", "key Escape", "wait 3", "mouse 30 0", "key E", "wait 2.1" };

    // Lights back on at the switch and the page read; looking at where the page was.
    public static readonly string[] PageRead = StepOne.Concat(new[] { "mouse 30 0", "key E", "mouse 30 0", "key E", "key Escape" }).ToArray();

    // Lights off again, so the message shows; looking at the switch.
    public static readonly string[] StepTwoDark = PageRead.Concat(new[] { "mouse -30 0", "key E" }).ToArray();

    public static readonly string[] MessageRead = StepTwoDark.Concat(new[] { "mouse 60 0", "key E" }).ToArray();

    // The painting closed and its clip over, so the heartbeat plays; looking at the painting.
    public static readonly string[] PaintingClosed = MessageRead.Concat(new[] { "mouse 30 0", "key E", "key Escape", "wait 2.1" }).ToArray();

    // Returns the screen after the last command.
    public static string Play(IEnumerable<string> before, params string[] commands)
    {
        Host.Start();
        string screen = null;
        foreach (string command in before.Concat(commands))
        {
            screen = Host.Run(command);
        }
        return screen;
    }

    public static string Play(params string[] commands)
    {
        return Play(new string[0], commands);
    }
}
