using GoogleMobileAds.Api;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class TitleOpeningTests : Play
{
    [Fact]
    public void Title_online_fetches_the_promo_and_starts_the_opening_the_first_time()
    {
        Start("Title");
        Assert.True(Shown("loadPanel"));
        Do("wait 0.4");
        Assert.False(Shown("loadPanel"));
        Saw("sprite logo = logo_en");
        Assert.True(Shown("awakeAdObj"));
        Saw("texture awakeAdImg = 2x1");

        Do("tap TapAwakeAd", "tap TapStartBtn");
        Saw("url https://apps.example.com/promo");
        Assert.Equal("Opening", Engine.SceneName);
    }

    [Fact]
    public void Title_offline_fetches_nothing_and_later_starts_the_stage_select_delete_clears()
    {
        Start("Title", ("FirstOpen", 1), ("CLEAR", 3));
        Application.internetReachability = NetworkReachability.NotReachable;
        Do("scene Title", "wait 1");
        Assert.False(Shown("awakeAdObj"));
        Assert.False(Shown("loadPanel"));

        Do("tap TapDelete");
        Assert.False(PlayerPrefs.HasKey("CLEAR"));
        Do("tap TapAdCloseBtn");
        Saw("sound s_OK");
        PlayerPrefs.SetInt("FirstOpen", 1);
        Do("tap TapStartBtn");
        Assert.Equal("StageSelect", Engine.SceneName);
    }

    [Fact]
    public void Opening_played_through_shows_return_which_goes_to_stage1_first_then_stage_select()
    {
        Start("Opening");
        Assert.False(Shown("returnBtn"));
        Do("wait 13");
        Assert.False(Shown("returnBtn"));
        Do("wait 2");
        Assert.True(Shown("returnBtn"));
        Assert.True(Shown("boss57"));
        Assert.True(Shown("otsu12"));
        Saw("sound opEnd");

        Do("tap TapReturnBtn");
        Assert.Equal("Stage1", Engine.SceneName);
        Assert.Equal(1, Pref("FirstOpen"));

        Do("scene Opening", "wait 0.02");
        Assert.True(Shown("returnBtn"));
        Do("tap TapReturnBtn");
        Assert.Equal("StageSelect", Engine.SceneName);
    }

    [Fact]
    public void An_ad_that_fails_to_load_is_asked_for_again_after_ten_seconds()
    {
        Engine.Reset();
        MobileAds.noFill = true;
        Scenes.Start("Title");
        Saw("analytics adManager {Reward: Fail to Load}");
        Saw("analytics adManager {Inter: Faild to Load}");
        Engine.Log.Clear();
        Do("wait 9.9");
        NotSaw("analytics adManager {Reward: Request}");
        Do("wait 0.2");
        Saw("analytics adManager {Reward: Request}");
        Saw("analytics adManager {Inter: Request}");
    }

    [Fact]
    public void Sound_effects_are_silent_while_paused_and_music_switches_by_name()
    {
        Start("Title");
        AudioManager.pause = true;
        AudioManager.instance.SoundSE("s_OK");
        NotSaw("sound s_OK");
        AudioManager.pause = false;
        AudioManager.instance.SoundSE("s_OK");
        Saw("sound s_OK");
        AudioManager.instance.ChangeBGM("end");
        Saw("music BGM_end");
    }
}
