/*
 * Drives the menu scenes (stage select, the item and picture albums, the ending and the title)
 * through the Play helpers, then checks the objects, prefs and engine log they leave behind. Each
 * test seeds PlayerPrefs through Start, which resets the static engine, loads the scene and runs
 * one step. Do then runs text commands such as tap, wait and scene in order. Saw and NotSaw search
 * the whole log, so the order of checks after an action does not matter. Settings such as the
 * language or network reachability are often changed after Start and followed by a scene command
 * that reloads the scene under them.
 */
using System;
using System.IO;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[Collection("Engine")]
public class MenuTests : Play
{
    [Fact]
    public void Stage_select_unlocks_by_clear_opens_on_the_next_page_and_loads_a_stage()
    {
        // CLEAR 7 means seven stages are cleared. With 24 buttons over 4 pages, six a page, the
        // next stage, 8, sits on page 2, which is where the select opens.
        Start("StageSelect", ("CLEAR", 7));
        Assert.Equal("2 / 4", Commands.Named("pageNoText").GetComponent<Text>().text);
        Assert.True(Shown("leftBtn"));
        // Only buttons up to one past the clear count can be tapped, while the OK mark shows only
        // on cleared stages: with CLEAR 7 that is 1 to 8 and 1 to 7.
        for (int n = 1; n <= 24; n++)
        {
            GameObject button = Commands.Named("StageBtn" + n);
            Assert.Equal(n <= 8, button.GetComponent<UnityEngine.EventSystems.EventTrigger>().enabled);
            Assert.Equal(n <= 7, button.transform.Find("OK").gameObject.activeSelf);
        }
        Saw("ad banner 320x50 banner_And shown");

        // The wait lets the page slide finish before its position is read.
        Do("tap TapRightBtn", "wait 0.3");
        Assert.Equal("3 / 4", Commands.Named("pageNoText").GetComponent<Text>().text);
        // Compared as formatted strings rather than as exact float vectors.
        Assert.Equal(new Vector3(-360, 0, 0).ToString(), Commands.Named("stageBtnPanel").transform.localPosition.ToString());

        // Stage 9 is past the unlocked range, so the tap leaves the scene unchanged.
        Do("tap StageBtn9");
        Assert.Equal("StageSelect", Engine.SceneName);
        Do("tap StageBtn3");
        Assert.Equal("Stage3", Engine.SceneName);
        // The short wait gives the reloaded scene a step to set up before the tap; the same
        // pattern follows other scene commands.
        Do("scene StageSelect", "wait 0.02", "tap TapOpeningBtn");
        Assert.Equal("Opening", Engine.SceneName);
    }

    [Fact]
    public void Footer_toggles_sound_opens_panels_and_links_and_the_albums_clear_their_new_marks()
    {
        // Both new flags set to 1 make the new marks show until the matching album is opened.
        Start("StageSelect", ("PIC_NEW", 1), ("ITEM_NEW", 1));
        Assert.True(Shown("picNew"));
        // The sound button toggles the static AudioManager.pause: the first tap pauses, swaps the
        // sprite and stops the music, and the second tap undoes it.
        Do("tap TapSoundBtn");
        Assert.True(AudioManager.pause);
        Saw("sprite soundBtn = soundOff");
        Saw("music stop");
        Do("tap TapSoundBtn");
        Assert.False(AudioManager.pause);
        Saw("sprite soundBtn = soundOn");

        // The wait lets the apps panel fetch its icons before the third icon is tapped to open its
        // link.
        Do("tap TapAppsBtn", "wait 0.02", "tap TapIcon3obj");
        Saw("text bossSerif = \"enText\"");
        Saw("texture icon1_img = 1x1");
        Saw("url https://apps.example.com/icon3");
        Do("tap TapFooterCancelBtn");
        Assert.False(Shown("appsPanel"));
        Do("tap TapSettingBtn", "tap TapFooterCancelBtn");
        Assert.False(Shown("settingPanel"));
        Do("tap TapFollowBtn", "tap TapReviewBtn", "tap TapInfoBtn");
        Saw("url https://twitter.com/FENSATIX_Games?lang=ja");
        Saw("url https://zennelio.co.jp/");

        // Opening an album resets its new flag to 0.
        Do("tap TapItemLibraryBtn");
        Assert.Equal(0, Pref("ITEM_NEW"));
        Assert.Equal("ItemLibrary", Engine.SceneName);
        Do("tap TapReturnBtn", "tap TapPictureLibraryBtn");
        Assert.Equal(0, Pref("PIC_NEW"));
        Assert.Equal("PictureLibrary", Engine.SceneName);
    }

    [Fact]
    public void Footer_hides_an_icon_whose_file_or_record_is_missing_and_fetches_nothing_offline()
    {
        // A fresh temporary folder named with a new Guid, so separate runs do not share files.
        string store = Path.Combine(Path.GetTempPath(), "ncmb-" + Guid.NewGuid());
        string source = Path.Combine(AppContext.BaseDirectory, "stubs", "ncmb");
        // Copies the stub data tree with its relative paths; folders are created first because
        // File.Copy does not create missing directories.
        foreach (string file in Directory.GetFiles(source, "*", SearchOption.AllDirectories))
        {
            string copy = Path.Combine(store, Path.GetRelativePath(source, file));
            Directory.CreateDirectory(Path.GetDirectoryName(copy));
            File.Copy(file, copy);
        }
        // Removing the second icon's file and one record gives the two missing cases: icon2obj
        // must hide for the file, and icon3obj is expected hidden for the record.
        File.Delete(Path.Combine(store, "files", "icon2"));
        File.Delete(Path.Combine(store, "classes", "skipwork", "LZjJXnfXFS6C4syX.json"));
        // Set before Start so the scene reads its data from the edited copy.
        Environment.SetEnvironmentVariable("NCMB_DATA", store);
        try
        {
            Start("StageSelect");
            Do("tap TapAppsBtn", "wait 0.02");
            Assert.True(Shown("icon1obj"));
            Assert.False(Shown("icon2obj"));
            Assert.False(Shown("icon3obj"));
        }
        finally
        {
            // Runs even when an assertion fails, so later tests go back to the default stub data
            // and the temporary folder is removed.
            Environment.SetEnvironmentVariable("NCMB_DATA", null);
            Directory.Delete(store, true);
        }

        Start("StageSelect");
        // Reachability is set after Start but before the tap, so the apps panel finds the device
        // offline and loads no icon texture.
        Application.internetReachability = NetworkReachability.NotReachable;
        Do("tap TapAppsBtn");
        NotSaw("texture icon1_img = 1x1");
    }

    [Fact]
    public void Item_album_locks_items_not_obtained_and_shows_an_obtained_one()
    {
        Start("ItemLibrary", ("ITEM20", 1));
        // Item 8 is not obtained, so its thumbnail shows the noGet sprite and tapping it opens no
        // dialog.
        Assert.Equal("noGet", Commands.Named("Thumbnail8").GetComponent<Image>().sprite.name);
        Do("tap Thumbnail8");
        Assert.False(Shown("dialogPanel"));

        // ITEM20 is set, so its thumbnail opens the dialog filled from the English item table.
        Do("tap Thumbnail20");
        Assert.True(Shown("dialogPanel"));
        Saw("text itemNameText = \"Hammer\"");
        Saw("text itemStatusText = \"A heavy hammer that could break a wall.\"");
        Saw("sprite itemImage = m88_hummer");
        Do("tap TapOkBtn");
        Assert.False(Shown("dialogPanel"));
    }

    [Fact]
    public void Picture_album_shows_hints_pays_the_view_through_an_ad_and_reports_errors()
    {
        Start("PictureLibrary", ("PICTURE14", 1));
        // A hint key shows only on pictures not yet obtained: 14 is set, 13 is not.
        Assert.False(Commands.Named("Thumbnail14").transform.Find("HintKey").gameObject.activeSelf);
        Assert.True(Commands.Named("Thumbnail13").transform.Find("HintKey").gameObject.activeSelf);
        Do("tap Thumbnail14");
        Saw("text pictureStatusText = \"A souvenir photo with the bear.\"");
        Saw("sprite pictureImage = pic14");

        // noFill is set after Start. The first hint view still shows the reward ad, and the later
        // view at key 6 is expected to fail to load.
        MobileAds.noFill = true;
        Do("tap HintKey", "tap TapViewHintBtn");
        Saw("text hintLogText = \"Clear stage 1.\"");
        Saw("ad RewardBasedVideoAd reward_And shown");
        // A viewed hint hides its view button; a key that has not been viewed shows the button
        // again.
        Assert.False(Shown("viewHintBtn"));

        Do("tap TapCancelBtn", "tap TapHintKey 6");
        Assert.True(Shown("viewHintBtn"));
        Do("tap TapViewHintBtn");
        Saw("text errorText = \"cantLoadText_en\"");
        Do("tap TapErrorPanelOK");
        // Offline, the same tap reports a different error text and leaves the button shown.
        Application.internetReachability = NetworkReachability.NotReachable;
        Do("tap TapViewHintBtn");
        Saw("text errorText = \"cantCautionText_en\"");
        Assert.True(Shown("viewHintBtn"));
    }

    [Fact]
    public void Ending_plays_through_to_be_unlocks_and_the_panel_ad_leads_back_to_stage_select()
    {
        // CLEAR 23 is one short of all 24 stages. The to-be button raises it to 24 and grants item
        // 26 along with its new flag.
        Start("End", ("CLEAR", 23));
        // The waits add up: the boss line is up after 15 seconds, and the to-be button after 25.
        Do("wait 15");
        Assert.True(Shown("bossSerif"));
        Saw("text bossSerif = \"serif_en\"");
        Do("wait 10");
        Assert.True(Shown("toBeBtn"));
        Do("tap TapToBeBtn");
        Assert.Equal(24, Pref("CLEAR"));
        Assert.Equal(1, Pref("ITEM26"));
        Assert.Equal(1, Pref("ITEM_NEW"));
        Assert.True(Shown("endAppsPanel"));
        Saw("texture icon2_img = 1x1");

        // Declining the review leads to the full-screen promo, and closing it returns to stage
        // select.
        Do("tap TapAppsNext", "tap TapReviewNo");
        Assert.True(Shown("awakeAdObj"));
        Do("tap TapAdCloseBtn");
        Assert.Equal("StageSelect", Engine.SceneName);

        Start("End");
        Application.internetReachability = NetworkReachability.NotReachable;
        // Offline, the review prompt still opens the store page and then returns to stage select.
        Do("scene End", "wait 0.02", "tap TapReviewYes");
        Saw("url https://play.google.com/store/apps/details?id=com.ZenneLio.skipwork");
        Assert.Equal("StageSelect", Engine.SceneName);

        // Reset runs first and the platform is set after it. Scenes.Start is then called directly,
        // because the Start helper would run Reset between the two.
        Engine.Reset();
        Application.platform = RuntimePlatform.IPhonePlayer;
        Scenes.Start("End");
        Do("wait 0.02", "tap TapAwakeAd");
        Saw("url https://apps.example.com/promo_ios");
    }

    [Fact]
    public void Japanese_reads_the_japanese_item_table_and_localizes_the_title()
    {
        Start("ItemLibrary", ("ITEM25", 1));
        // The language is set after Start and the scene is reloaded, so the header and item name
        // come from the Japanese tables.
        Application.systemLanguage = SystemLanguage.Japanese;
        Do("scene ItemLibrary", "wait 0.02", "tap Thumbnail25");
        Saw("text headerText = \"headerText_jp\"");
        Saw("text itemNameText = \"ヘルメット\"");

        // The title reloads under the same language and picks the Japanese logo.
        Do("scene Title", "wait 0.02");
        Saw("sprite logo = logo_jp");
        Saw("texture awakeAdImg = 2x1");
    }
}
