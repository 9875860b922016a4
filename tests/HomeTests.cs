using System.Linq;
using Xunit;

public class HomeTests : SceneTest
{
    [Fact]
    public void HomeOpensTheEditScene()
    {
        Start("0");
        Run("frames 5");
        Assert.Contains("[android] setSceneIndex(0)", lines);
        Run("send openUtilSp openCamera 1", "frames 30");
        Assert.Contains("[android] whenChangeScene(true)", lines);
        Assert.Contains("[android] screenConfig()", lines);
        Assert.True(Saw("widget set over"));
        Assert.NotNull(Find("PhotoContainer"));
        Assert.DoesNotContain(lines, l => l.StartsWith("[error]"));
    }

    [Fact]
    public void EditSceneLoadsACharacter()
    {
        StartEdit();
        AddCharacter("c1");
        Assert.Equal("c1", Run("send PlantformInteractions GetAllCharacterList").Last(l => l.StartsWith("[return]")).Substring(9));
    }
}
