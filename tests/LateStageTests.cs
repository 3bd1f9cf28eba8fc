/*
 * Plays the late stages (0, 17, 18, 19, 22, 23 and 24) through scripted taps, drags and waits,
 * then checks the log, what is shown, the saved preferences and the scene name. Most facts restart
 * a stage several times so that one run follows the clearing route and the others try shortcuts or
 * wrong moves. Each of those runs ends with an Ended check that names a panel and a second object.
 * Some runs also check which PICTURE or ITEM preference was saved.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Engine keeps all its state in static fields, so these facts join the Engine collection, which
/// xUnit runs one test at a time instead of in parallel.
/// </summary>
[Collection("Engine")]
public class LateStageTests : Play
{
    [Fact]
    public void Stage0_plays_its_intro_and_leads_to_stage24()
    {
        Start("Stage0");
        Saw("text loadText = \"load_en\"");
        // The Text stub's fontSize starts at 14, so reading 95 proves the intro set it on the
        // loadText object.
        Assert.Equal(95, Commands.Named("loadText").GetComponent<Text>().fontSize);
        Do("wait 12");
        // Positions are compared as printed strings, so each float must print exactly as -360, 0
        // and 0; a value that drifts by a rounding step would fail even though it is nearly equal.
        Assert.Equal(new Vector3(-360, 0, 0).ToString(), Commands.Named("background").transform.localPosition.ToString());
        Do("wait 12");
        Saw("hide otsu6");
        Saw("sound doorOpen");
        // A scene change is only requested during a step and is loaded at that step's end, so the
        // name reads Stage24 only once the steps behind the second wait have run.
        Assert.Equal("Stage24", Engine.SceneName);
    }

    [Fact]
    public void Stage17_sign_and_uniform_clear_and_the_hole_fails()
    {
        Start("Stage17");
        Do("tap TapEventPoint", "tap TapSign", "drag Stage17_Item1 hole");
        Assert.True(Shown("eventPoint"));
        Do("tap TapDoll1", "drag Stage17_Item2 boss2", "tap TapEventPoint", "wait 7");
        Ended("clearPanel", "cl1");
        // After each clear, CLEAR is expected to equal the stage number: 17 here, and 18, 22 and
        // 23 in the facts below.
        Assert.Equal(17, Pref("CLEAR"));
        Assert.Equal(1, Pref("ITEM18"));
        Assert.Equal(1, Pref("ITEM19"));

        Start("Stage17");
        Do("tap TapHole", "wait 2");
        Ended("outPanel", "go9");
        // Expecting 0 on the second run relies on the restart dropping the preferences that the
        // first run saved.
        Assert.Equal(0, Pref("CLEAR"));
    }

    [Fact]
    public void Stage18_right_crack_clears_left_hammer_returns_to_play_and_the_rest_fail()
    {
        Start("Stage18");
        Do("tap TapHummer", "drag Stage18_Item1 crack_L", "wait 3");
        Assert.True(Shown("crack2"));
        Assert.True(Shown("boss2"));
        // Using the hammer on the left crack does not end the stage: play goes on with the
        // blocking panel hidden and item1 shown again, and only TapCrack2 then clears it.
        Assert.False(Shown("BlockPanel"));
        Assert.True(Shown("item1"));
        Do("tap TapCrack2", "wait 7");
        Ended("clearPanel", "cl1");
        Assert.Equal(1, Pref("PICTURE27"));
        Assert.Equal(18, Pref("CLEAR"));

        Start("Stage18");
        Do("tap TapHummer", "drag Stage18_Item1 crack_R", "wait 4");
        Assert.True(Shown("crack4"));
        Ended("outPanel", "go1");
        Assert.Equal(1, Pref("PICTURE26"));

        Start("Stage18");
        Do("tap TapCrack1_L", "wait 3");
        Ended("outPanel", "go1");
        // Tapping the left crack directly also fails, but it must not save PICTURE26; in this fact
        // only the hammer on the right crack saved it.
        Assert.Equal(0, Pref("PICTURE26"));
    }

    [Fact]
    public void Stage19_hidden_trap_clears_and_grass_bench_and_hole_fail()
    {
        Start("Stage19");
        Do("tap TapTrashBbox1", "tap TapScoop", "drag Stage19_Item2 crack_R", "tap TapGrass1_L", "drag Stage19_Item1 hole");
        Assert.True(Shown("grass2"));
        Do("tap TapBench", "wait 7");
        Ended("clearPanel", "cl1");
        Assert.Equal(1, Pref("PICTURE28"));
        Assert.Equal(1, Pref("ITEM21"));

        Start("Stage19");
        Do("tap TapGrass1_U", "wait 5");
        Ended("outPanel", "go1");
        Assert.Equal(1, Pref("PICTURE29"));

        Start("Stage19");
        Do("tap TapBench", "wait 4");
        Assert.True(Shown("otsu3"));
        Ended("outPanel", "go1");
        Assert.Equal(0, Pref("PICTURE29"));

        Start("Stage19");
        Do("tap TapHole", "wait 2");
        Ended("outPanel", "go9");
    }

    [Fact]
    public void Stage22_rod_hair_and_chair_chain_clears_and_shortcuts_fail()
    {
        Start("Stage22");
        Do("tap TapChair");
        // Tapping the chair early only shows it and ends nothing; the clearing chain needs the
        // boy, the okama drag and a later chair tap.
        Assert.True(Shown("chair"));
        Do("tap TapBoy5", "wait 1.2", "drag Stage22_Item1 okama", "wait 1.2", "tap TapChair");
        Assert.True(Shown("item1"));
        Assert.Equal(1, Pref("ITEM24"));
        Do("drag Stage22_Item3 eventPoint", "drag Stage22_Item2 boss2", "tap TapChair", "wait 4");
        Ended("clearPanel", "cl1");
        Assert.Equal(1, Pref("PICTURE31"));
        Assert.Equal(22, Pref("CLEAR"));

        Start("Stage22");
        Do("tap TapMark", "wait 3");
        Ended("outPanel", "go1");

        Start("Stage22");
        Do("tap TapBoy5", "wait 1.2", "drag Stage22_Item1 okama", "wait 1.2", "tap TapChair", "drag Stage22_Item3 eventPoint");
        Do("tap TapMark", "tap TapChair", "wait 3");
        Ended("outPanel", "go1");
        // After this shortcut fails, boss15 must rest at (-424, 188, 0), again compared as printed
        // text.
        Assert.Equal(new Vector3(-424, 188, 0).ToString(), Commands.Named("boss15").transform.localPosition.ToString());
    }

    [Fact]
    public void Stage23_pull_then_hole_clears_and_turnip_bike_and_gun_fail()
    {
        Start("Stage23");
        Do("tap TapEventPoint", "wait 5");
        Assert.True(Shown("kabu2_2"));
        // The pull must hide eventPoint and show kabu2_2 before the hole tap, and the clear then
        // ends on cl11 rather than cl1.
        Assert.False(Shown("eventPoint"));
        Do("tap TapHole7", "wait 4");
        Ended("clearPanel", "cl11");
        Assert.Equal(23, Pref("CLEAR"));

        Start("Stage23");
        Do("tap TapEventPoint", "wait 3.2", "tap TapKabu2", "wait 3");
        Ended("outPanel", "go1");
        Assert.Equal(1, Pref("PICTURE32"));

        Start("Stage23");
        Do("tap TapBike1", "wait 3");
        Ended("outPanel", "go1");

        Start("Stage23");
        Do("tap TapTrashbox1", "tap TapGun", "wait 2");
        Ended("outPanel", "go4");
    }

    [Fact]
    public void Stage24_helmet_bike_and_fades_lead_to_the_ending()
    {
        Start("Stage24");
        Do("tap TapOtsu", "wait 1");
        // After the first TapOtsu and one wait, fadePanel is expected to be hidden again.
        Assert.False(Shown("fadePanel"));
        Do("tap TapMet", "drag Stage24_Item1 eventPoint");
        Assert.Equal(1, Pref("ITEM25"));
        Assert.True(Shown("bike3"));
        Do("tap TapOtsu", "wait 5");
        Assert.False(Shown("hintBtn"));
        Assert.False(Shown("ItemList"));
        Assert.True(Shown("bike4"));
        Do("wait 10");
        Saw("sound bike");
        // Reaching End needs the load that is requested within the last wait, and that load
        // applies at the end of its step.
        Assert.Equal("End", Engine.SceneName);
    }
}
