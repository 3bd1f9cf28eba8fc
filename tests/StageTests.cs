/*
 * Plays single stages through to a clear or a game over, then checks the panels, prefs and sounds
 * each ending leaves. Taps pick items up into slots tagged space1 and space2. Drag commands drop
 * an item on a target or on nowhere, and waits let timed events run out before the ending is
 * checked. Cleared and Out wrap Play.Ended with the extra checks each ending needs. Each Start
 * resets the engine, so every run of a stage begins fresh.
 */
using GoogleMobileAds.Api;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class StageTests : Play
{
    /// <summary>
    /// A clear must also record the stage number in CLEAR and hide the hint button.
    /// </summary>
    static void Cleared(string sprite, int stage)
    {
        Ended("clearPanel", sprite);
        Assert.Equal(stage, Pref("CLEAR"));
        Assert.False(Shown("hintBtn"));
    }

    /// <summary>
    /// A game over must leave the clear panel hidden, so a run cannot end both ways.
    /// </summary>
    static void Out(string sprite)
    {
        Ended("outPanel", sprite);
        Assert.False(Shown("clearPanel"));
    }

    [Fact]
    public void Stage1_bucket_clears_and_never_lowers_clear()
    {
        Start("Stage1");
        Do("tap TapBucket1", "wait 7");
        Cleared("cl1", 1);
        Assert.Equal(1, Pref("PICTURE1"));

        // CLEAR 5 stays 5 after clearing stage 1, so the stored value only moves up.
        Start("Stage1", ("CLEAR", 5));
        Do("tap TapBucket1", "wait 7");
        Assert.True(Shown("clearPanel"));
        Assert.Equal(5, Pref("CLEAR"));
    }

    [Fact]
    public void Stage3_book_snaps_back_off_target_and_is_handed_to_man1()
    {
        Start("Stage3");
        // The book starts in slot space1.
        Assert.Equal("space1", Commands.Named("item1").tag);
        // Dropped off any target, the item stays shown and snaps back to its slot position.
        Do("drag Stage3_Item1 nowhere");
        Assert.True(Shown("item1"));
        Assert.Equal(new Vector3(-270, -560, 0).ToString(), Commands.Named("item1").transform.localPosition.ToString());

        // Given to man1, the book swaps man1 for man1_book, frees space1 in ItemlistManager and
        // plays the set sound.
        Do("drag Stage3_Item1 man1");
        Assert.False(Shown("man1"));
        Assert.True(Shown("man1_book"));
        Assert.False(Commands.Named("UIManager").GetComponent<ItemlistManager>().space1);
        Saw("sound set");
    }

    [Fact]
    public void Stage9_clears_only_with_all_three_tires_and_fails_in_the_hole()
    {
        Start("Stage9");
        // Picking up a tire and the scoop fills both slots and records items 8 and 9 as obtained.
        Do("tap TapTire1a", "tap TapScoop");
        Assert.Equal("space1", Commands.Named("item1").tag);
        Assert.Equal("space2", Commands.Named("item4").tag);
        Assert.Equal(1, Pref("ITEM8"));
        Assert.Equal(1, Pref("ITEM9"));
        // Once the first tire is placed, the next tire lands in the freed space1.
        Do("drag Stage9_Item1 tire", "tap TapTire1b");
        Assert.Equal("space1", Commands.Named("item2").tag);
        // Two tires are not enough: the event point then ends in game over go1, unlocks picture 12
        // and leaves CLEAR at 0.
        Do("drag Stage9_Item1 tire", "tap TapEventPoint", "wait 3");
        Out("go1");
        Assert.Equal(1, Pref("PICTURE12"));
        Assert.Equal(0, Pref("CLEAR"));

        Start("Stage9");
        Do("tap TapTire1a", "tap TapTire1b", "tap TapTire1c");
        // With all three tires placed, tire2_4 shows and the event point clears the stage.
        Do("drag Stage9_Item1 tire", "drag Stage9_Item1 tire", "drag Stage9_Item1 tire");
        Assert.True(Shown("tire2_4"));
        Do("tap TapEventPoint", "wait 8");
        Cleared("cl1", 9);

        Start("Stage9");
        // The scoop used on the sand opens hole1, and tapping the hole is a second way to a game
        // over.
        Do("tap TapScoop", "drag Stage9_Item4 sand");
        Assert.True(Shown("hole1"));
        Do("tap TapHole1", "wait 3");
        Out("go5");
        Assert.Equal(1, Pref("PICTURE11"));
    }

    [Fact]
    public void Stage10_bear_clears_the_toilet_and_the_bare_event_point_fail()
    {
        Start("Stage10");
        // The bear dropped on boss2 before the event point clears with cl5 and unlocks picture 14
        // and item 10.
        Do("tap TapBear1", "drag Stage10_Item1 boss2", "tap TapEventPoint", "wait 4");
        Cleared("cl5", 10);
        Assert.Equal(1, Pref("PICTURE14"));
        Assert.Equal(1, Pref("ITEM10"));

        Start("Stage10");
        Do("tap TapToilet4", "wait 3");
        Out("go2");
        Assert.Equal(1, Pref("PICTURE13"));

        Start("Stage10");
        // A bear dropped nowhere returns to its slot, so the event point fails as if nothing had
        // been placed.
        Do("tap TapBear1", "drag Stage10_Item1 nowhere", "tap TapEventPoint", "wait 3");
        Assert.True(Shown("item1"));
        Out("go1");
    }

    [Fact]
    public void Stage11_drum_clears_taiko_fails_and_the_gun_or_girl_bring_the_police()
    {
        Start("Stage11");
        Do("tap TapTrash_R", "tap TapStick", "drag Stage11_Item1 drum", "wait 7");
        Cleared("cl6", 11);
        Assert.Equal(1, Pref("PICTURE16"));
        Assert.Equal(1, Pref("ITEM11"));
        // Assert.Single checks that the clear music and the band sound are each logged exactly
        // once.
        Assert.Single(Engine.Log, l => l == "music BGM_no");
        Assert.Single(Engine.Log, l => l == "sound band");

        Start("Stage11");
        // With sound paused, the same clear plays no music.
        AudioManager.pause = true;
        Do("tap TapTrash_R", "tap TapStick", "drag Stage11_Item1 drum");
        NotSaw("music BGM_no");

        Start("Stage11");
        Do("tap TapTrash_R", "tap TapStick", "drag Stage11_Item1 taiko", "wait 3");
        Out("go1");

        Start("Stage11");
        Do("tap TapTrash_L", "tap TapGun", "wait 3");
        Assert.True(Shown("item2"));
        Out("go6");
        Assert.Equal(1, Pref("PICTURE15"));

        Start("Stage11");
        Do("tap TapGirl1", "wait 3");
        Out("go6");
    }

    [Fact]
    public void Hint_panel_pays_hint_and_answer_through_ads_keeps_them_and_reports_errors()
    {
        Start("Stage10");
        // Viewing the hint reveals the answer button with its English sprite.
        Do("show HintPanel", "wait 0.02", "tap TapViweHintBtn");
        Saw("text HintTextBox = \"Children love stuffed toys.\"");
        Assert.True(Shown("viewAnswerBtn"));
        Saw("sprite viewAnswerBtn_img = viewAnswer_en");
        Do("tap TapViweAnswerBtn");
        Saw("text AnswerTextBox = \"Take the teddy bear, drop it on the boss, then tap the spot.\"");
        Do("tap TapHintCanselBtn");
        Assert.False(Shown("HintPanel"));

        // After Stage10 reloads, both logs are shown and the view hint button is hidden, so the
        // viewed hint and answer outlast the scene.
        Do("scene Stage10", "show HintPanel", "wait 0.02");
        Assert.True(Shown("HintLog"));
        Assert.True(Shown("AnswerLog"));
        Assert.False(Shown("viewHintBtn"));

        Start("Stage11");
        // With noFill set, viewing the hint ends in the load error, and offline in the caution
        // error; VIEW_ANSWER11 stays 0 throughout.
        MobileAds.noFill = true;
        Do("show HintPanel", "wait 0.02", "tap TapViweHintBtn", "tap TapViweHintBtn");
        Saw("text errorText = \"cantLoadText_en\"");
        Do("tap TapErrorPanelOK");
        Application.internetReachability = NetworkReachability.NotReachable;
        Do("tap TapViweHintBtn");
        Saw("text errorText = \"cantCautionText_en\"");
        Assert.Equal(0, Pref("VIEW_ANSWER11"));
    }
}
