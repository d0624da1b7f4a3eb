using System.Globalization;
using System.Linq;
using Xunit;

/*each test plays a new scene through the lines that dotnet run reads, and reads the printed screen*/
public class GameTests
{
    readonly Scene m_scene = Scene.Build();

    string Play(params string[] lines)
    {
        string screen = null;
        foreach (string line in lines)
            screen = m_scene.Frame(line);
        return screen;
    }

    [Fact]
    public void MenusOpenAndCloseAndKeysDoNotMoveThePlayer()
    {
        Assert.Contains("menu=True commands=False gameover=False retry=False alert=False", Play(""));
        Assert.Contains("menu=False commands=True", Play("Commands"));
        Assert.Contains("menu=True commands=False", Play("Back"));
        Assert.Contains("x=0.00 z=0.00 speed=0.00", Play("Retry", "A", "D", "LeftArrow"));
    }
}
