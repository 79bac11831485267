using UnityEngine.SceneManagement;
using Xunit;

public class MenuTests
{
    [Fact]
    public void MainMenuOffersANewGameAndLeadsToTheMap()
    {
        Play.NewUser();
        Assert.Equal("New Game", Play.Shown("UI Root/Menu/btnNewGame/Label"));
        Assert.Null(Play.Shown("UI Root/Menu/btnContinue/Label"));

        Play.Type("click UI Root/Menu/btnMap");

        Assert.Equal("New Bellona", SceneManager.GetActiveScene().name);
        Assert.Equal("", Play.Errors());
    }
}
