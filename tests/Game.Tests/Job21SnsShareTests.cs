using UnityEngine;
using Xunit;

public class Job21SnsShareTests : ShopScene
{
    readonly SNSButton button;
    readonly DebuSNSButtonModifier modifier;

    public Job21SnsShareTests()
    {
        Make<SocialNetworks>();
        button = Make<BoxCollider>("Share").gameObject.AddComponent<SNSButton>();
        modifier = button.gameObject.AddComponent<DebuSNSButtonModifier>();
        modifier.shareType = DebuSNSButtonModifier.ShareType.DiscoverEnemy;
        DebuSNSButtonModifier.currentMetadata = Resources.Load<EnemyMetadata>("Metadatas/Enemy Metadatas/Student");
    }

    GameObject Reward(bool parent, bool dialog)
    {
        var panel = Make<UIPanel>("Scroll");
        Set(modifier, "parentGameObject", parent ? panel.gameObject : null);
        Set(modifier, "dialog", dialog ? Prefab("Reward Dialog", go => go.AddComponent<UIPanel>()) : null);
        EngineHost.Step();
        button.gameObject.SendMessage("OnClick");
        EngineHost.Step();
        return panel.gameObject;
    }

    [Fact]
    public void A_discover_share_posts_message_and_image_and_gives_one_booster_with_the_reward_dialog()
    {
        var parent = Reward(true, true);

        Assert.Contains("1年生", button.message);
        Assert.Contains(Constants.Sns.applicationUrl, button.message);
        Assert.NotNull(button.texture);
        Assert.Contains("SNS post: " + button.message + " (with image)", EngineHost.log);
        Assert.True(button.collider.enabled);
        Assert.Equal(0f, parent.GetComponent<UIPanel>().alpha);
        Assert.Equal(100002, dialogs.transform.GetChild(0).GetComponent<UIPanel>().depth);
        Assert.Equal(1, inventory.enemyBooster.count);
    }

    [Fact]
    public void The_message_follows_the_share_type()
    {
        PlayerPrefs.SetInt("StageNumber", 2);
        modifier.shareType = DebuSNSButtonModifier.ShareType.CollectionDetail;
        Reward(false, false);
        Assert.Contains("陸上部", button.message);

        modifier.shareType = DebuSNSButtonModifier.ShareType.CollectionStaff;
        DebuSNSButtonModifier.currentMetadata = Resources.Load<StaffMetadata>("Metadatas/Staff Metadatas/Maid");
        button.gameObject.SendMessage("OnClick");
        Assert.Contains("メイド", button.message);
        Assert.Null(button.texture);
    }

    [Fact]
    public void No_booster_without_both_the_scroll_part_and_the_dialog()
    {
        Reward(true, false);
        Reward(false, true);
        Assert.Equal(0, inventory.enemyBooster.count);
        Assert.Equal(0, dialogs.dialogCount);
        Assert.True(button.collider.enabled);
    }

    [Fact]
    public void The_reward_waits_until_at_most_one_dialog_is_open()
    {
        Make<UIPanel>("Open", dialogs.transform);
        var second = Make<UIPanel>("Open", dialogs.transform);
        Reward(true, true);
        Assert.Equal(0, inventory.enemyBooster.count);

        Object.Destroy(second.gameObject);
        EngineHost.Run(0.1f);
        Assert.Equal(1, inventory.enemyBooster.count);
        Assert.Equal(2, dialogs.dialogCount);
    }
}
