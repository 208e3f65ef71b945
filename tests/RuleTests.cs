/*
 * Checks the rules around the steps: objects ignore E before their step, the door needs the key,
 * turning the lights on restarts the dark countdown, pause holds off game over, and pitch stays
 * within 90 degrees either way.
 */
using System.Linq;
using Xunit;
using static Session;

public class RuleTests
{
    [Fact]
    public void ObjectsDoNothingBeforeTheirStep()
    {
        Assert.Contains("label=- page=- audio=dialogo1 lights=on red=off stains=off message=off torch=off panel=off end=off fade=0.98,0.00,0.00 time=1 cursor=Locked steps=-", Play("click Play", "mouse 30 0", "key E"));
        Assert.Contains("page=-", Play("click Play", "mouse 90 0", "key E"));
        string key = Play(MessageRead, "mouse 60 0", "key E");
        Assert.Contains("label=-", key);
        Assert.DoesNotContain(",key", key);
    }

    [Fact]
    public void DoorStaysShutWithoutTheKey()
    {
        Assert.Contains("label=\"Press E to open the door\"", Play("click Play", "mouse 210 0"));
        string tried = Play("click Play", "mouse 210 0", "key E", "key X");
        Assert.Contains("label=\"You need the key\"", tried);
        Assert.Contains("steps=-", tried);
    }

    [Fact]
    public void LightsOnResetsTheDarknessCountdown()
    {
        // These commands end with the lights off again, so game over comes 16 s from then: at 15.9
        // s the game is still in scene 1, and at 16.1 s it is in scene 2.
        string[] again = { "mouse 30 0", "wait 10", "key E", "key E" };
        Assert.StartsWith("scene=1 ", Play(StepOne.Concat(again), "wait 15.9"));
        Assert.StartsWith("scene=2 ", Play(StepOne.Concat(again), "wait 16.1"));
    }

    [Fact]
    public void NoGameOverWhilePaused()
    {
        Assert.Contains("time=0", Play(StepOne, "key P", "wait 100"));
    }

    [Fact]
    public void TiltHeldWithinNinetyDegrees()
    {
        Assert.Contains("pitch=-90", Play("click Play", "mouse 0 200"));
        // 200 down holds pitch at -90, and 400 up from there stops at 90.
        Assert.Contains("pitch=90", Play("click Play", "mouse 0 200", "mouse 0 -400"));
    }
}
