/*
 * Tests the Home message board, built under BoardStoryControl with a fading panel, an icon sprite
 * and a label. Each test drives experience through Gain and steps one frame after each gain. Lines
 * appear at gain thresholds, and closing a line stores a flag per round and line in PlayerPrefs.
 */
using BoardStory;
using UnityEngine;
using Xunit;

/// <summary>The message board on Home.</summary>
public class BoardTests : ExpScene
{
    readonly TweenAlpha alpha;
    readonly UILabel text;
    readonly BoardStoryControl board;

    public BoardTests()
    {
        board = Make<BoardStoryControl>();
        alpha = Make<TweenAlpha>("Alpha", board.transform);
        alpha.gameObject.AddComponent<BoxCollider>();
        Set(board, "BoardAlpha", alpha);
        Set(board, "characterIcon", alpha.gameObject.AddComponent<UISprite>());
        Set(board, "Lines", text = Make<UILabel>(null, alpha.transform));
        alpha.gameObject.SetActive(false);
    }

    void Add(int n) { Gain(n); EngineHost.Step(); }

    [Fact]
    public void FirstGainStartsLinesAtThresholdCloseRemembers()
    {
        EngineHost.Run(1);
        Assert.False(alpha.gameObject.activeSelf);
        // The first gain shows the round's opening line with the hero icon.
        Add(1);
        Assert.Equal(("Stage 1, round 1: the day starts.", "board_icon_hero"), (text.text, alpha.GetComponent<UISprite>().spriteName));
        EngineHost.Run(1.1f);
        Add(5);
        Linker.Get<LaurelButton>().enabled = false;
        board.BoardStoryOff();
        // Closing turns LaurelButton back on and stores "false" under the flag of the line shown.
        Assert.Equal((true, "false"), (Linker.Get<LaurelButton>().enabled, PlayerPrefs.GetString("Round_1_1_1")));
        EngineHost.Run(1.1f);
        // After the fade the panel is inactive and its collider is off.
        Assert.False(alpha.gameObject.activeSelf || alpha.collider.enabled);
        Add(1);
        Assert.Equal("Stage 1, round 1: halfway there.", text.text);
    }

    [Fact]
    public void NewRoundClearsOldFlagsShownSkippedFadeInCloseIgnored()
    {
        PlayerPrefs.SetInt("RoundCount", 1);
        PlayerPrefs.SetInt("NowRound", 1);
        PlayerPrefs.SetString("Round_1_1_7", "false");
        PlayerPrefs.SetString("Round_2_1_1", "false");
        EngineHost.Run(2);
        // Starting round 2 advances NowRound and clears round 1 flags. The stored round 2 flag for
        // the first line keeps that line from showing again.
        Assert.Equal(("", 2), (PlayerPrefs.GetString("Round_1_1_7"), PlayerPrefs.GetInt("NowRound")));
        Add(1);
        Assert.False(alpha.gameObject.activeSelf);
        Add(6);
        Assert.Equal("Stage 1, round 2: halfway there.", text.text);
        // Closing right after the line appears, with no time run, leaves this line's flag unset.
        board.BoardStoryOff();
        Assert.Equal("", PlayerPrefs.GetString("Round_2_1_7"));
    }
}
