/*
 * Drives the game through Scene.Frame with the same text lines the console program reads, and
 * checks values taken from the printed screen. A new Scene is built for each test, because xUnit
 * creates a new instance of the class for every test. Play returns only the last screen, Idle
 * gives empty lines that hold no keys, and Get and Num pick out one key=value pair. Since Update
 * runs before the physics step, figures such as the score and the bar in one frame reflect the
 * position and speed of the previous screen.
 */
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

/*each test plays a new scene through the lines that dotnet run reads, and reads the printed screen*/
public class GameTests
{
    readonly Scene m_scene = Scene.Build();

    string Play(params string[] lines)
    {
        // Playing no lines returns null.
        string screen = null;
        foreach (string line in lines)
            screen = m_scene.Frame(line);
        return screen;
    }
    static string[] Idle(int frames) { return Enumerable.Repeat("", frames).ToArray(); }
    /// <summary>
    /// Splitting on spaces works because no printed value contains a space; a key that is absent
    /// makes First throw.
    /// </summary>
    static string Get(string screen, string key) { return screen.Split(' ').Select(p => p.Split('=')).First(p => p[0] == key)[1]; }
    static float Num(string screen, string key) { return float.Parse(Get(screen, key), CultureInfo.InvariantCulture); }

    [Fact]
    public void MenusOpenAndCloseAndKeysDoNotMoveThePlayer()
    {
        Assert.Contains("menu=True commands=False gameover=False retry=False alert=False", Play(""));
        Assert.Contains("menu=False commands=True", Play("Commands"));
        Assert.Contains("menu=True commands=False", Play("Back"));
        // Before Play is clicked, the Retry button is hidden and the click is ignored, and the
        // keys leave the player at rest.
        Assert.Contains("x=0.00 z=0.00 speed=0.00", Play("Retry", "A", "D", "LeftArrow"));
    }

    [Fact]
    public void AlternatingKeysPushForwardUpToTheSpeedLimit()
    {
        float[] speeds = new[] { "Play", "D", "A D", "D", "", "A", "D", "D" }.Select(l => Num(m_scene.Frame(l), "speed")).ToArray();
        // The seven flags compare the speeds of neighbouring frames and say whether each line
        // raised the speed.
        Assert.Equal(new[] { false, true, false, false, false, true, false }, speeds.Zip(speeds.Skip(1), (a, b) => b > a));
        // After five more alternating frames the speed must be at least 9 and no more than the
        // limit.
        Assert.InRange(Num(Play("A", "D", "A", "D", "A"), "speed"), 9f, PlayerMovement.Instance.SpeedLimit);
    }

    [Fact]
    public void APushGainsTheSameSpeedAtAHighFrameRate()
    {
        float slow = Num(Play("Play", "A"), "speed");
        // One frame of 0.01 s with D held skips Scene.Frame; the speed it adds must equal the
        // first push's gain from rest, within 0.2.
        Engine.Frame(0.01f, new[] { KeyCode.D });
        Assert.Equal(slow, PlayerMovement.Instance.PlayerSpeedZ - slow, 0.2);
    }

    [Fact]
    public void ArrowsSteerAndLeftWins()
    {
        float left = Num(Play("Play", "LeftArrow"), "x");
        float both = Num(Play("LeftArrow RightArrow"), "x");
        float right = Num(Play("RightArrow", "RightArrow", "RightArrow", "RightArrow", "RightArrow"), "x");
        // Holding both arrows must go further left than the first left step did, and five right
        // steps must bring the player back past that point.
        Assert.True(left < 0 && both < left && right > both, $"{left} {both} {right}");
    }

    [Fact]
    public void ControlsSwapAfterTheSwapTime()
    {
        // Fifty-two idle frames, 5.2 s, pass the 5 s swap time once, so the arrows now steer and
        // the alert is showing.
        string screen = Play(new[] { "Play" }.Concat(Idle(52)).ToArray());
        Assert.Contains("controls=e_ArrowsForMove", screen);
        Assert.Contains("alert=True", screen);
        screen = Play("A");
        // After the swap, A still steers left but no longer adds speed, while LeftArrow now
        // pushes.
        Assert.True(Num(screen, "x") < 0 && Num(screen, "speed") == 0, screen);
        screen = Play("LeftArrow");
        Assert.True(Num(screen, "speed") > 0, screen);
    }

    [Fact]
    public void ScoreCountsFromTheFirstPushAndTheBarShowsSpeedOverLimit()
    {
        string push = Play("Play", "A");
        Assert.Equal("0", Get(push, "score"));
        string before = Play("D", "", "A", "", "D", "", "", "", "", "");
        string screen = Play("");
        // The score printed one frame later equals the distance in whole units from the push to
        // the z shown on the screen before, because Update reads the position before that frame's
        // move.
        Assert.Equal((int)(Num(before, "z") - Num(push, "z")), int.Parse(Get(screen, "score")));
        // In the same way, the bar shows the previous screen's speed divided by the limit.
        Assert.Equal(Num(before, "speed") / PlayerMovement.Instance.SpeedLimit, Num(screen, "bar"), 0.01);
    }

    [Fact]
    public void TravelledPieceGoesBackToStorageAndANewOneLiesBeyondTheLast()
    {
        string screen = Play("");
        // Before play, two pieces lie 30 apart, at -1 and at 29.
        Assert.Contains("tracks=-1.00,29.00", screen);
        // Fifty alternating frames carry the player past the first piece, which goes back to
        // storage, and a new piece appears at 59, which is 29 plus 30.
        screen = Play(new[] { "Play" }.Concat(Enumerable.Repeat(new[] { "A", "D" }, 25).SelectMany(k => k)).ToArray());
        Assert.EndsWith("tracks=29.00,59.00", screen);
    }

    [Fact]
    public void ObstacleEndsTheGameAndOtherTagsDoNot()
    {
        string screen = Play("Play", "A", "hit Coin");
        Assert.True(screen.Contains("gameover=False retry=False") && Num(screen, "speed") > 0, screen);
        screen = Play("hit Obstacle");
        Assert.Contains("speed=0.00", screen);
        Assert.Contains("gameover=True retry=True", screen);
        // After the hit the body is asleep, so a D press followed by an idle frame leaves z where
        // it was.
        Assert.Equal(Get(screen, "z"), Get(Play("D", ""), "z"));
    }

    [Fact]
    public void SlowingDownEndsTheGameOnlyAfterTheFirstSecondOfTheStartPush()
    {
        // Twenty idle frames after Play do not end the game, because the player has not started
        // yet.
        Assert.Contains("gameover=False", Play(new[] { "Play" }.Concat(Idle(20)).ToArray()));
        string slow = Play(new[] { "A" }.Concat(Idle(8)).ToArray());
        // Nine frames after the push, the speed is already under the minimum, yet the game is
        // still on; four more idle frames end it.
        Assert.True(Num(slow, "speed") < GameManager.Instance.MinSpeed && slow.Contains("gameover=False"), slow);
        Assert.Contains("gameover=True", Play(Idle(4)));
    }

    [Fact]
    public void RetryPutsEverythingBackAtTheStart()
    {
        // Sixty-one frames of play pass both the control swap and a piece being recycled before
        // the obstacle ends the game.
        string screen = Play(new[] { "Play" }.Concat(Enumerable.Repeat(new[] { "A", "D" }, 30).SelectMany(k => k)).Append("hit Obstacle").ToArray());
        Assert.Contains("controls=e_ArrowsForMove", screen);
        Assert.DoesNotContain("tracks=-1.00,29.00", screen);
        // A single Retry frame restores every printed value to its starting state, including the
        // first two pieces.
        Assert.Contains("x=0.00 z=0.00 speed=0.00 score=0 bar=0.00 controls=e_ADforMove menu=False commands=False gameover=False retry=False alert=False tracks=-1.00,29.00", Play("Retry"));
        // Forty-five idle frames fall short of the 5 s swap, which shows that Retry reset the swap
        // timer.
        Assert.Contains("controls=e_ADforMove", Play(Idle(45)));
        Assert.True(Num(Play("A", "D"), "z") > 0);
    }
}
