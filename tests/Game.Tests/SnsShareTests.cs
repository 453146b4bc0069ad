/*
 * Tests the SNS share button for ShopScene. The constructor builds an SNSButton with a
 * DebuSNSButtonModifier set to DiscoverEnemy and points the static currentMetadata at the Student
 * enemy. Share sets the modifier's private parent and reward dialog, steps, clicks and steps
 * again. The tests check the posted text and image, the message for each share type, and when the
 * enemy booster reward is granted.
 */
using UnityEngine;
using Xunit;

public class SnsShareTests : ShopScene
{
    readonly SNSButton button;
    readonly DebuSNSButtonModifier modifier;

    public SnsShareTests()
    {
        Make<SocialNetworks>();
        button = Make<BoxCollider>().gameObject.AddComponent<SNSButton>();
        modifier = button.gameObject.AddComponent<DebuSNSButtonModifier>();
        modifier.shareType = DebuSNSButtonModifier.ShareType.DiscoverEnemy;
        DebuSNSButtonModifier.currentMetadata = Resources.Load<CharacterMetadata>("Metadatas/Enemy Metadatas/Student");
    }

    /// <summary>
    /// Returns the parent panel so callers can check its alpha after the share.
    /// </summary>
    UIPanel Share(bool parent, bool dialog)
    {
        var panel = Make<UIPanel>();
        Set(modifier, "parentGameObject", parent ? panel.gameObject : null);
        // With dialog true, a "Reward" prefab carrying a UIPanel becomes the modifier's reward
        // dialog.
        Set(modifier, "dialog", dialog ? Prefab("Reward", go => go.AddComponent<UIPanel>()) : null);
        EngineHost.Step();
        button.SendMessage("OnClick");
        EngineHost.Step();
        return panel;
    }

    [Fact]
    public void ASharePostsTextAndImageAndRewardsABooster()
    {
        var parent = Share(true, true);
        // The log line must contain the full message plus the image marker.
        Assert.Contains("SNS post: " + button.message + " (with image)", EngineHost.log);
        Assert.Contains("1年生", button.message);
        Assert.Same(Resources.Load<Texture2D>("Sns/Discover Enemy Share Images/Enemy Student"), button.texture);
        Assert.True(button.collider.enabled);
        // The parent panel is faded to alpha 0 during the share.
        Assert.Equal(0f, parent.alpha);
        // The reward dialog must open at depth 100002 in the dialog root.
        Assert.Equal(100002, dialogs.transform.GetChild(0).GetComponent<UIPanel>().depth);
        Assert.Equal(1, inventory.enemyBooster.count);
    }

    [Fact]
    public void TheMessageFollowsTheShareType()
    {
        PlayerPrefs.SetInt("StageNumber", 2);
        modifier.shareType = DebuSNSButtonModifier.ShareType.CollectionDetail;
        Share(false, false);
        Assert.Contains("陸上部", button.message);

        modifier.shareType = DebuSNSButtonModifier.ShareType.CollectionStaff;
        DebuSNSButtonModifier.currentMetadata = Resources.Load<CharacterMetadata>("Metadatas/Staff Metadatas/Maid");
        // No engine step follows this click, so the message must be rebuilt during the click
        // itself.
        button.SendMessage("OnClick");
        Assert.Contains("メイド", button.message);
    }

    [Fact]
    public void NoBoosterWithoutParentAndDialogOrWhileTwoAreOpen()
    {
        Share(true, false);
        Share(false, true);
        // Missing either the parent or the dialog opens no reward dialog.
        Assert.Equal(0, dialogs.dialogCount);

        var open = Make<UIPanel>(null, dialogs.transform);
        Make<UIPanel>(null, dialogs.transform);
        // With two panels already open in the dialog root, this share grants no booster yet.
        Share(true, true);
        Assert.Equal(0, inventory.enemyBooster.count);
        Object.Destroy(open.gameObject);
        EngineHost.Run(0.1f);
        // Once one panel is gone and 0.1 seconds have passed, the withheld booster is granted.
        Assert.Equal(1, inventory.enemyBooster.count);
    }
}
