/*
 * Covers the title and opening scenes along with the shared ad and audio managers. The tests check
 * what the title fetches online and offline, where start and return lead before and after
 * FirstOpen is set, and how ads retry and pause music. Some tests call Engine.Reset and
 * Scenes.Start directly, so that a setting such as noFill or the platform is already in place when
 * the scene first loads.
 */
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
        // The load panel shows at first and is gone by 0.4 seconds, with the English logo and
        // promo image in place.
        Assert.True(Shown("loadPanel"));
        Do("wait 0.4");
        Assert.False(Shown("loadPanel"));
        Saw("sprite logo = logo_en");
        Assert.True(Shown("awakeAdObj"));
        Saw("texture awakeAdImg = 2x1");

        Do("tap TapAwakeAd", "tap TapAdCloseBtn");
        Saw("url https://apps.example.com/promo");
        // After the promo is closed, no active object by that name remains.
        Assert.Null(GameObject.Find("awakeAdObj"));
        // Without FirstOpen, the start button goes to the opening.
        Do("tap TapStartBtn");
        Assert.Equal("Opening", Engine.SceneName);

        Engine.Reset();
        Application.platform = RuntimePlatform.IPhonePlayer;
        Scenes.Start("Title");
        Do("wait 0.4", "tap TapAwakeAd");
        Saw("url https://apps.example.com/promo_ios");
    }

    [Fact]
    public void Title_offline_fetches_nothing_and_later_starts_the_stage_select_delete_clears()
    {
        Start("Title", ("FirstOpen", 1), ("CLEAR", 3));
        Application.internetReachability = NetworkReachability.NotReachable;
        // Reloaded offline, the title shows neither the promo nor the load panel, even after a
        // second.
        Do("scene Title", "wait 1");
        Assert.False(Shown("awakeAdObj"));
        Assert.False(Shown("loadPanel"));

        // With FirstOpen set, start skips to stage select, and delete resets CLEAR and FirstOpen
        // to 0.
        Do("tap TapStartBtn");
        Assert.Equal("StageSelect", Engine.SceneName);
        Do("scene Title", "tap TapDelete");
        Assert.Equal(0, Pref("CLEAR"));
        Assert.Equal(0, Pref("FirstOpen"));
    }

    [Fact]
    public void Opening_played_through_shows_return_which_goes_to_stage1_first_then_stage_select()
    {
        Start("Opening");
        Assert.False(Shown("returnBtn"));
        // The return button appears between 13 and 15 seconds, along with the final frames and the
        // end sound.
        Do("wait 13");
        Assert.False(Shown("returnBtn"));
        Do("wait 2");
        Assert.True(Shown("returnBtn"));
        Assert.True(Shown("boss57"));
        Assert.True(Shown("otsu12"));
        Saw("sound opEnd");

        // The first return goes to Stage1 and sets FirstOpen.
        Do("tap TapReturnBtn");
        Assert.Equal("Stage1", Engine.SceneName);
        Assert.Equal(1, Pref("FirstOpen"));

        // Once FirstOpen is set, the return button shows at once. Leaving after 3 seconds means
        // the end sound never plays, even though 15 seconds pass in total.
        Do("scene Opening", "wait 0.02");
        Assert.True(Shown("returnBtn"));
        Engine.Log.Clear();
        Do("wait 3", "tap TapReturnBtn", "wait 12");
        Assert.Equal("StageSelect", Engine.SceneName);
        NotSaw("sound opEnd");
    }

    [Fact]
    public void Ads_retry_a_failed_load_after_ten_seconds_and_pause_music_while_open()
    {
        Engine.Reset();
        // noFill is set before the first load, so the rectangles hide and both loads report
        // failure.
        MobileAds.noFill = true;
        Scenes.Start("Title");
        Saw("ad banner 300x250 rectangle_CL_And hidden");
        Saw("ad banner 300x250 rectangle_GO_And hidden");
        Saw("analytics adManager {Reward: Fail to Load}");
        Saw("analytics adManager {Inter: Faild to Load}");
        Engine.Log.Clear();
        // The retry fires at ten seconds: nothing is requested at 9.9, and both requests are in by
        // 10.1.
        Do("wait 9.9");
        NotSaw("analytics adManager {Reward: Request}");
        Do("wait 0.2");
        Saw("analytics adManager {Reward: Request}");
        Saw("analytics adManager {Inter: Request}");

        MobileAds.noFill = false;
        // After another ten seconds the retried load fills, and showing the interstitial pauses
        // and then resumes the music.
        Do("wait 10", "tap OpenInter");
        Saw("ad InterstitialAd inter_And shown");
        Saw("music pause");
        Saw("music resume");

        Engine.Reset();
        Application.platform = RuntimePlatform.IPhonePlayer;
        Scenes.Start("Title");
        // On iPhone the iOS ad units are used, and the banner is hidden while the interstitial
        // shows.
        Do("tap OpenInter");
        Saw("ad banner 320x50 banner_iOS hidden");
        Saw("ad InterstitialAd inter_iOS shown");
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
        // The name passed to ChangeBGM is logged as BGM_end.
        AudioManager.instance.ChangeBGM("end");
        Saw("music BGM_end");

        // The first scene loaded again brings a second AudioManager, which destroys itself.
        Scenes.Start("Title");
        // The first AudioManager's audio source still exists after the duplicate is gone.
        Assert.True(AudioManager.audioSource);
    }
}
