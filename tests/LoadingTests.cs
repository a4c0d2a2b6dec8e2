// Job 22: the loading screens.
using Xunit;

public class LoadingTests : GameTest
{
    [Fact]
    public void ApproachMovesByTheAmountAndNeverPassesItsTarget()
    {
        Assert.Equal(0.4f, LoadingSceneManager.Approach(0.5f, 0.2f, 0.1f), 5);
        Assert.Equal(1f, LoadingSceneManager.Approach(0.9f, 1f, 0.25f));
        Assert.Equal(0.2f, UILoadingScene.Approach(0.5f, 0.2f, 0.4f));
        Assert.Equal(0.5f, UILoadingScene.Approach(0.2f, 1f, 0.3f), 5);
    }
}
