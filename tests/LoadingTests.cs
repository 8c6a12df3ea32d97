/*
 * Loading SetShow with Icon shows the root in the Icon look (Icon on, Circle off), and SetShow
 * false hides the root again.
 */
using Xunit;

public class LoadingTests : SceneTest
{
    [Fact]
    public void SetShowShowsTheRootWithTheLookAskedForThenHidesIt()
    {
        Run("Loading SetShow true Icon");
        Assert.True(scene["Loading.root"].activeSelf);
        Assert.True(scene["Loading.Icon"].activeSelf);
        Assert.False(scene["Loading.Circle"].activeSelf);

        Run("Loading SetShow false");
        Assert.False(scene["Loading.root"].activeSelf);
    }
}
