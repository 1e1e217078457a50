/*
 * Tests drive scenes with scripted Run commands that load, wait or send a message, then check the
 * resulting objects and text through Find, All and Text. Each test starts by loading its own
 * scene.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PartsTests : GameTest
{
    [Fact]
    public void NewBlockStacksAndCountsWithACatOnTheSecondTap()
    {
        // After the first tap, no cat clone exists yet.
        Run("load prototype", "wait 0.1", "send NewBlock OnMouseDown");
        Assert.Null(Find("cat(Clone)"));
        Run("send NewBlock OnMouseDown");
        Assert.Equal("Count blocks: 2", Text("txt"));
        Assert.Equal(2, All("blocks(Clone)").Count);
        // The first block clone sits lowest, at y -2.5.
        Assert.Equal(-2.5f, All("blocks(Clone)")[0].transform.position.y);
        Assert.NotNull(Find("cat(Clone)"));
    }

    [Fact]
    public void NewBlockAnimationTurnsAtTenWidths()
    {
        Run("load prototype", "wait 1.9");
        // The target is at 5 after 1.9 seconds and has flipped to -5 after 0.2 more.
        Assert.Equal(5f, NewBlockAnimation.targetPosition.x);
        Run("wait 0.2");
        Assert.Equal(-5f, NewBlockAnimation.targetPosition.x);
        Assert.True(Find("addBlock").transform.position.x < 5f);
    }

    [Fact]
    public void RepeatImageFillsTheHeightWithCopies()
    {
        Run("load mainscene");
        Transform[] parts = Find("background").GetComponentsInChildren<Transform>(true);
        // The first entry is the background itself, because GetComponentsInChildren includes the
        // root. Rounding to three decimals absorbs float error in the 4.4 spacing.
        Assert.Equal(new[] { 0f, 4.4f, 8.8f, 13.2f, 0f }, System.Array.ConvertAll(parts, p => (float)System.Math.Round(p.position.y, 3)));
        Assert.False(Find("background").GetComponent<SpriteRenderer>().enabled);
    }

    [Fact]
    public void SFunHelpersFindCutMoveAndMeasure()
    {
        Run("load mainscene");
        Assert.NotNull(SFun.getChildGameObject(Find("cat1"), "cat_body"));
        Assert.Null(SFun.getChildGameObject(Find("cat1"), "cat_tail"));

        Texture2D texture = new Texture2D(4, 2);
        // This sprite uses 2 of the texture's 4 pixel columns, so a 2-wide texture is expected. A
        // full-rect sprite yields the same instance.
        Sprite narrow = Sprite.Create(texture, new Rect(1f, 0f, 2f, 2f), new Vector2(0.5f, 0.5f));
        Assert.Equal(2, SFun.textureFromSprite(narrow).width);
        Assert.Same(texture, SFun.textureFromSprite(Sprite.Create(texture, new Rect(0f, 0f, 4f, 2f), new Vector2(0.5f, 0.5f))));

        GameObject more = SFun.getChildGameObject(Find("mainMenu"), "more");
        SFun.moveInHierarchy(-2, more);
        Assert.Equal(0, more.transform.GetSiblingIndex());

        RectTransform rect = more.AddComponent<RectTransform>();
        rect.anchorMin = new Vector2(0.25f, 0.5f);
        rect.anchorMax = new Vector2(0.75f, 1f);
        // The anchors span half the width and half the height, so 540 and 960 are half of 1080 and
        // 1920.
        Vector2 size = SFun.getSizeGameObject(more);
        Assert.Equal(540f, size.x);
        Assert.Equal(960f, size.y);
    }
}
