/*
 * Drives the game through Session.Play, which restarts the host, runs text commands and returns
 * the last screen line. Each test checks one stage: the menu, the opening fade, mouse look and
 * walking, each step from the medical records to the door, the dark and final-minute timers, the
 * win screen, pause and game over. Later tests build on the shared Session prefixes.
 */
using System.Linq;
using Xunit;
using static Session;

public class JobTests
{
    [Fact]
    public void MenuPlaysQuitsAndHighlightsButtons()
    {
        // Hovering tints the Play button, and leaving it sets it back to white.
        Assert.Contains("Play=(0.545,0.075,0.059)", Play("hover Play"));
        Assert.Contains("Play=(1.000,1.000,1.000)", Play("hover Play", "leave Play"));
        Assert.StartsWith("scene=1 ", Play("click Play"));
        Assert.Equal("quit", Play("click Quit"));
    }

    [Fact]
    public void GameStartsWithDialogueLockedCursorAndFadeOut()
    {
        string screen = Play("click Play", "key X");
        Assert.Contains("audio=dialogo1", screen);
        Assert.Contains("cursor=Locked", screen);
        Assert.Contains("fade=0.99,", screen);
        Assert.Contains("fade=gone,", Play("click Play", "wait 1.1"));
    }

    [Fact]
    public void MouseTurnsAndTiltsUnlessPageShownOrPaused()
    {
        // Mouse x of 30 turns yaw to 30 and mouse y of 20 tilts pitch to -20, so upward motion
        // gives negative pitch. A shown page (key E) or the pause (key P) keeps both at 0.
        Assert.Contains("yaw=30 pitch=-20", Play("click Play", "mouse 30 20"));
        Assert.Contains("yaw=0 pitch=0", Play("click Play", "key E", "mouse 30 20"));
        Assert.Contains("yaw=0 pitch=0", Play("click Play", "key P", "mouse 30 20"));
    }

    [Fact]
    public void PlayerWalksAndRunsTheWayItFaces()
    {
        // Walking forward for 100 reaches z=1.00 and running right for 100 reaches x=2.50, so
        // running covers 2.5 times the distance. After a 90 degree turn, forward walking moves
        // along +x instead.
        Assert.Contains("pos=(2.50,0.00,1.00)", Play("click Play", "walk 0 1 100", "run 1 0 100"));
        Assert.Contains("pos=(1.00,0.00,0.00)", Play("click Play", "mouse 90 0", "walk 0 1 100"));
    }

    [Fact]
    public void PromptShowsForReachedStepsOnly()
    {
        Assert.Contains("label=\"Press E to pick up medical records\"", Play("click Play", "key X"));
        Assert.Contains("label=-", Play("click Play", "key X", "mouse -90 0"));
        Assert.Contains("label=-", Play("click Play", "mouse 90 0"));
    }

    [Fact]
    public void MedicalRecordsShowThenDialogueAndFlickerOnClose()
    {
        string shown = Play("click Play", "key E");
        Assert.Contains("page=medicalRecords", shown);
        Assert.Contains("cursor=Confined", shown);
        Assert.Contains("audio=dialogo2", Play("click Play", "key E", "key Escape"));
        // The records step is only recorded after the flicker: at 1.9 s after Escape no step is
        // listed, and at 2.1 s the lights are on and the step is listed.
        string during = Play("click Play", "key E", "key Escape", "wait 1.9");
        Assert.Contains("steps=-", during);
        string after = Play("click Play", "key E", "key Escape", "wait 2.1");
        Assert.Contains("lights=on", after);
        Assert.Contains("steps=records", after);
    }

    [Fact]
    public void TorchTakenThenDarknessAndGameOver()
    {
        Assert.Contains("label=\"Press C to use the torch\"", Play(StepOne[..6]));
        string dark = Play(StepOne);
        // After StepOne's 2.1 s wait the lights are off, the red lights and stains are on, and
        // miServeUnaLuce plays. C toggles the torch, and breath plays 5 s later.
        Assert.Contains("label=- page=- audio=miServeUnaLuce lights=off red=on stains=on", dark);
        Assert.Contains("torch=on", Play(StepOne, "key C"));
        Assert.Contains("torch=off", Play(StepOne, "key C", "key C"));
        Assert.Contains("audio=breath", Play(StepOne, "wait 5"));
        // StepOne ends 0.1 s into the dark; game over comes 16 s after the lights go off.
        Assert.StartsWith("scene=1 ", Play(StepOne, "wait 15.8"));
        // 15.8 s stays in scene 1 and 16 s loads scene 2, the game-over scene that the Retry and
        // Menu test uses.
        Assert.StartsWith("scene=2 ", Play(StepOne, "wait 16"));
    }

    [Fact]
    public void SwitchTogglesLightsLampsAndStains()
    {
        Assert.Contains("label=\"Press E to Turn on the light\"", Play(StepOne, "mouse 30 0"));
        // The extra key X gives one more screen, which shows the switch label reading Turn off
        // once the lights are on. A second E turns the lights off again.
        string on = Play(StepOne, "mouse 30 0", "key E", "key X");
        Assert.Contains("label=\"Press E to Turn off the light\" page=- audio=switchClick lights=on red=off stains=off", on);
        Assert.Contains("lights=off red=on stains=on", Play(StepOne, "mouse 30 0", "key E", "key E"));
    }

    [Fact]
    public void PageShowsAndClosesWithoutFollowUp()
    {
        // Dropping PageRead's closing Escape keeps the page on screen.
        string shown = Play(PageRead[..^1]);
        Assert.Contains("page=page", shown);
        Assert.Contains("steps=records,torch,page", shown);
        Assert.Contains("page=- audio=- lights=on", Play(PageRead, "wait 2"));
        Assert.Contains("message=on", Play(StepTwoDark));
    }

    [Fact]
    public void MessageOnTheWallPlaysDisegno()
    {
        Assert.Contains("label=\"Press E to inspect the message\"", Play(StepTwoDark, "mouse 60 0"));
        string read = Play(MessageRead);
        Assert.Contains("disegno", read);
        Assert.Contains("steps=records,torch,page,message", read);
    }

    [Fact]
    public void PaintingEndsTheLightsAndStartsTheFinalMinute()
    {
        // Lights back on before the painting, so closing it turns them off.
        string[] lit = { "mouse -60 0", "key E", "mouse 90 0", "key E" };
        Assert.Contains("page=painting", Play(MessageRead, lit));
        string closed = Play(MessageRead.Concat(lit), "key Escape");
        Assert.Contains("audio=devoTrovareQuelLibro", closed);
        Assert.Contains("lights=off red=on", closed);
        // After the painting, the switch no longer brings the lights back. The final minute ends
        // in game over between 59.8 s and 60.1 s.
        Assert.Contains("lights=off", Play(PaintingClosed, "mouse -90 0", "key E"));
        Assert.Contains("audio=battito", Play(PaintingClosed));
        Assert.StartsWith("scene=1 ", Play(PaintingClosed, "wait 59.8"));
        Assert.StartsWith("scene=2 ", Play(PaintingClosed, "wait 60.1"));
    }

    [Fact]
    public void KeyOpensTheDoorToTheEnd()
    {
        string[] door = { "mouse 30 0", "key E", "mouse 30 0", "key E" };
        // The first E takes the key and the second opens the door. The end panel shows by 2.9 s
        // and scene 3 loads by 3.1 s.
        Assert.Contains("steps=records,torch,page,message,painting,key", Play(PaintingClosed, door[..2]));
        string opened = Play(PaintingClosed, door);
        Assert.Contains("audio=gameFinish lights", opened);
        Assert.Contains("steps=records,torch,page,message,painting,key,door", opened);
        Assert.Contains("end=off fade=gone,1.00,", Play(PaintingClosed.Concat(door), "wait 1.05"));
        Assert.Contains("end=on fade=gone,1.00,1.00", Play(PaintingClosed.Concat(door), "wait 2.9"));
        Assert.StartsWith("scene=3", Play(PaintingClosed.Concat(door), "wait 3.1"));
    }

    [Fact]
    public void WinScreenReturnsToMenuOnAnyKey()
    {
        Assert.StartsWith("scene=0 ", Play(PaintingClosed, "mouse 30 0", "key E", "mouse 30 0", "key E", "wait 3.1", "key X"));
    }

    [Fact]
    public void PauseStopsTimeAndResumeOrRestartRunIt()
    {
        string paused = Play("click Play", "key P");
        // While paused, time is 0 and the fade holds at 0.99 through a 5 s wait. After Resume it
        // moves on to 0.98 and the cursor locks again.
        Assert.Contains("panel=on end=off fade=0.99,0.00,0.00 time=0 cursor=Confined", paused);
        Assert.Contains("panel=off end=off fade=0.98,0.00,0.00 time=1 cursor=Locked", Play("click Play", "key P", "wait 5", "click Resume"));
        // Restart sets time back to 1 and yaw back to 0, undoing the earlier 30 degree turn.
        string restarted = Play("click Play", "mouse 30 0", "key P", "click Restart");
        Assert.Contains("time=1", restarted);
        Assert.Contains("yaw=0", restarted);
    }

    [Fact]
    public void GameOverScreenRetriesOrGoesToMenu()
    {
        Assert.StartsWith("scene=1 ", Play(StepOne, "wait 17", "click Retry"));
        Assert.StartsWith("scene=0 ", Play(StepOne, "wait 17", "click Menu"));
    }
}
