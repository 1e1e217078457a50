using UnityEngine.UI;
using Xunit;

public class LoadingTest : GameTest
{
    [Fact]
    public void LoadingFillsItsBarThenMainSceneStarts()
    {
        Run("load loading", "wait 0.06");
        Assert.Equal(0.6f, Find("loadingBar").GetComponent<Image>().fillAmount, 3);
        Assert.Null(Find("MainCamera"));
        Run("wait 0.04");
        Assert.Null(Find("SceneLoading"));
        Assert.Contains("comics int: 0", output.ToString());
    }
}
