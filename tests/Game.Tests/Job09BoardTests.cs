using BoardStory;
using UnityEngine;
using Xunit;

/// <summary>Job 9: the message board on Home beside the exp counter of Job 8.</summary>
public class Job09BoardTests : EngineTest
{
    readonly TweenAlpha alpha;
    readonly UILabel text;
    readonly BoardStoryControl board;

    public Job09BoardTests()
    {
        Job08ExpTests.Scene();
        Fx.Set(null, "OnceSet", true, typeof(BoardStoryControl));
        board = Make<BoardStoryControl>("Board");
        board.startFlag = false;
        alpha = Make<TweenAlpha>("Alpha", board.transform);
        alpha.gameObject.AddComponent<BoxCollider>().enabled = false;
        Fx.Set(board, "BoardAlpha", alpha);
        Fx.Set(board, "characterIcon", alpha.gameObject.AddComponent<UISprite>());
        Fx.Set(board, "Lines", text = Make<UILabel>("Lines", alpha.transform));
        alpha.gameObject.SetActive(false);
    }

    public override void Dispose() { board.startFlag = false; base.Dispose(); }

    [Fact]
    public void FirstGainStartsBoardLinesShowAtThresholdAndCloseRemembers()
    {
        EngineHost.Run(1);
        Assert.False(alpha.gameObject.activeSelf);
        Job08ExpTests.Gain(1);
        EngineHost.Step();
        Assert.Equal(("Stage 1, round 1: the day starts.", "board_icon_hero"), (text.text, alpha.GetComponent<UISprite>().spriteName));
        EngineHost.Run(1.1f);
        Assert.True(alpha.collider.enabled);
        Job08ExpTests.Gain(5);
        Linker.Get<LaurelButton>().enabled = false;
        board.BoardStoryOff();
        Assert.True(Linker.Get<LaurelButton>().enabled);
        Assert.Equal("false", PlayerPrefs.GetString("Round_1_1_1"));
        EngineHost.Run(1.1f);
        Assert.False(alpha.gameObject.activeSelf || alpha.collider.enabled);
        Job08ExpTests.Gain(1);
        EngineHost.Step();
        Assert.Equal("Stage 1, round 1: halfway there.", text.text);
    }
}
