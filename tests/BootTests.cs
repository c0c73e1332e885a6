using Xunit;
using ZalbeTro.GameManager;

public class BootTests
{
    [Fact]
    public void NewGameStartsWithOneAnimal()
    {
        Play.Begin(nameof(NewGameStartsWithOneAnimal));
        Assert.True(Play.Shows(WindowType.MainMenu));
        Play.NewGame();
        Assert.True(Play.Shows(WindowType.Game));
        Assert.Single(Play.Game.unitObjects);
        Assert.Equal(0, Play.Money);
    }
}
