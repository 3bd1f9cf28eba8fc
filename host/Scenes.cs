// The scenes, one short builder each, in the engine's place: the objects the scripts find by name,
// the components they get, array sizes, the values the code needs, the tagged drop targets and
// the shared objects. Every other serialized field is filled with a placeholder by Fill.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Scenes
{
    // The Android and iOS promo records and their localized files in the NCMB store (stubs/ncmb).
    const string PromoId = "promoPanel01", PromoIosId = "promoPanel02";
    static readonly string[] PromoFiles = { "promo_jp.png", "promo_en.png", "promo_cn.png", "promo_tw.png", "promo_ko.png" };

    /// <summary>A fresh start of the game at the scene.</summary>
    public static void Boot(string scene)
    {
        Engine.Reset();
        Start(scene);
    }

    /// <summary>
    /// The persistent objects of Unity's first scene, a step, then the scene; the engine keeps its
    /// preferences and settings.
    /// </summary>
    public static void Start(string scene)
    {
        AudioManager.pause = false;
        foreach (MethodInfo m in typeof(Scenes).GetMethods(BindingFlags.Static | BindingFlags.NonPublic)
            .Where(m => m.GetCustomAttribute<SceneAttribute>() != null))
        {
            Engine.Scenes[m.Name] = (Action)Delegate.CreateDelegate(typeof(Action), m);
        }
        Engine.Build(() =>
        {
            GameObject audio = Obj("AudioManager");
            audio.AddComponent<AudioSource>();
            Fill(audio.AddComponent<AudioManager>());
            Fill(Obj("AdManager").AddComponent<AdManager>());
        });
        Engine.Step();
        SceneManager.LoadScene(scene);
        Engine.Step();
    }

    [AttributeUsage(AttributeTargets.Method)]
    class SceneAttribute : Attribute { }

    [Scene]
    static void Title()
    {
        TitleManager m = Obj("TitleManager").AddComponent<TitleManager>();
        m.objID_and = PromoId;
        m.objID_ios = PromoIosId;
        m.file_localize = PromoFiles;
        Fill(m, "loadPanel awakeAdObj");
    }

    [Scene]
    static void Opening()
    {
        Fill(Obj("OpeningManager").AddComponent<OpeningManager>(),
            "boss55 boss56 boss57 otsu10 otsu11 otsu12 bag imagine1 imagine2 imagine3 question sweat1 sweat2");
    }

    [Scene]
    static void StageSelect()
    {
        StageSelectManager s = Obj("StageSelectManager").AddComponent<StageSelectManager>();
        s.stageBtns = Buttons(24, i => "StageBtn" + (i + 1), (i, b) =>
        {
            b.color = new Color(0.5f, 0.5f, 0.5f, 1);
            Obj("OK", b.gameObject);
            return () => s.TapSelectNo(i + 1);
        });
        Fill(s, "blockPanel loadPanel");

        FooterAreaManager f = Obj("FooterAreaManager").AddComponent<FooterAreaManager>();
        f.loadPanel = s.loadPanel;
        f.appsPanel = Obj("appsPanel");
        f.settingPanel = Obj("settingPanel");
        Obj("FooterCancelBtn", f.appsPanel);
        Obj("FooterCancelBtn", f.settingPanel);
        Fill(f, "appsPanel settingPanel picNew itemNew");
    }

    [Scene]
    static void ItemLibrary()
    {
        ItemLibraryManager m = Obj("ItemLibraryManager").AddComponent<ItemLibraryManager>();
        m.thumbnails = Buttons(27, i => "Thumbnail" + i, (i, b) => () => m.TapThumbnail(i));
        Fill(m, "dialogPanel");
    }

    [Scene]
    static void PictureLibrary()
    {
        PictureLibraryManager m = Obj("Manager").AddComponent<PictureLibraryManager>();
        m.thumbnails = Buttons(33, i => "Thumbnail" + i, (i, b) =>
        {
            // Two pictures share each of the 16 hint keys.
            GameObject key = Obj("HintKey", b.gameObject, false);
            key.AddComponent<EventTrigger>().onTap = () => m.TapHintKey(Math.Max(i - 1, 0) / 2);
            return () => m.TapThumbnail(i);
        });
        Fill(m, "dialogPanel hintPanel errorPanel");
    }

    [Scene]
    static void End()
    {
        EndingManager m = Obj("EndingManager").AddComponent<EndingManager>();
        m.objID_and = PromoId;
        m.objID_ios = PromoIosId;
        m.file_localize = PromoFiles;
        m.fadePanel = Obj("fadePanel");
        m.fadePanel_image = m.fadePanel.AddComponent<Image>();
        m.fadePanel_image.color = new Color(0, 0, 0, 1);
        Fill(m, "bossSerif endAppsPanel endReviewPanel toBeBtn nextBtn awakeAdObj");

        EndingLocalize l = Obj("EndingLocalize").AddComponent<EndingLocalize>();
        l.serifText = m.bossSerif.AddComponent<Text>();
        Fill(l);
    }

    [Scene]
    static void Stage0()
    {
        Stage0Manager m = Stage<Stage0Manager>(0, out _);
        m.fadePanel = Obj("fadePanel");
        m.fadePanel.AddComponent<Image>().color = new Color(0, 0, 0, 0);
        Fill(m, "sweat1 sweat2 door2");
    }

    [Scene]
    static void Stage1()
    {
        Fill(Stage<Stage1Manager>(1, out _), "boss3 boss4 bucket3 otsu1");
    }

    [Scene]
    static void Stage3()
    {
        Stage3Manager m = Fill(Stage<Stage3Manager>(3, out UIManager ui, typeof(Stage3_Item1)), "man1_book");
        m.man1.tag = "man1";
        // The book is picked up before the part of the stage that this code holds.
        ui.NumberCheck(1);
    }

    [Scene]
    static void Stage9()
    {
        Type tire = typeof(Stage9_Item1);
        Stage9Manager m = Fill(Stage<Stage9Manager>(9, out _, tire, tire, tire, typeof(Stage9_Item4)),
            "boss4 boss19 otsu1 otsu2 hole1 hole2 tire2_2 tire2_3 tire2_4");
        m.tire2_1.tag = "tire";
        Obj("sand").tag = "sand";
    }

    [Scene]
    static void Stage10()
    {
        Stage10Manager m = Fill(Stage<Stage10Manager>(10, out _, typeof(Stage10_Item1)),
            "boss13 boss14 boss15 boss29 otsu1 otsu2 police1 boy2 mam2 bear2");
        m.boss2.tag = "boss2";
    }

    [Scene]
    static void Stage11()
    {
        Stage11Manager m = Stage<Stage11Manager>(11, out UIManager ui, typeof(Stage11_Item1), null);
        m.item2 = ui.items[1];
        Fill(m, "boss14 boss30 boss31 boss32 otsu1 otsu2 police1 jimi2 ota2 audience2 stick gun trashbox2_R trashbox2_L");
        m.taiko.tag = "taiko";
        Obj("drum").tag = "drum";
    }

    [Scene]
    static void Stage17()
    {
        Stage17Manager m = Fill(Stage<Stage17Manager>(17, out _, typeof(Stage17_Item1), typeof(Stage17_Item2)),
            "boss4 boss45 boss46 boss47 otsu1 doll2 eventPoint");
        m.hole3.tag = "hole";
        m.boss2.tag = "boss2";
    }

    [Scene]
    static void Stage18()
    {
        Stage18Manager m = Fill(Stage<Stage18Manager>(18, out _, typeof(Stage18_Item1)),
            "boss4 boss14 boss42 boss48 boss61 boss62 otsu1 otsu2 crack2 crack3 crack4");
        m.crack1_R.tag = "crack_R";
        m.crack1_L.tag = "crack_L";
    }

    [Scene]
    static void Stage19()
    {
        Stage19Manager m = Fill(Stage<Stage19Manager>(19, out _, typeof(Stage19_Item1), typeof(Stage19_Item2)),
            "boss4 boss13 boss14 boss43 boss45 otsu1 otsu2 otsu3 otsu4 buka2 buka8 hole3 trashbox2 scoop grass2");
        m.hole3.tag = "hole";
        m.crack5.tag = "crack_R";
    }

    [Scene]
    static void Stage22()
    {
        Stage22Manager m = Fill(Stage<Stage22Manager>(22, out _, typeof(Stage22_Item1), typeof(Stage22_Item2), typeof(Stage22_Item3)),
            "boss13 boss15 boss36 boss40 boss53 otsu1 otsu2 boy3 boy4 okama9 rod1 rod2");
        m.okama10.tag = "okama";
        m.boss2.tag = "boss2";
        Obj("eventPoint").tag = "eventPoint";
    }

    [Scene]
    static void Stage23()
    {
        Stage23Manager m = Stage<Stage23Manager>(23, out UIManager ui, (Type)null);
        m.item1 = ui.items[0];
        Fill(m, "boss14 boss64 boss65 otsu1 otsu2 police1 yanA6 yanA7 yanB8 yanB9 kabu2 kabu2_2 kabu3 hole7 hole8 trashbox2 gun bike2");
    }

    [Scene]
    static void Stage24()
    {
        Stage24Manager m = Stage<Stage24Manager>(24, out UIManager ui, typeof(Stage24_Item1));
        m.hintBtn = ui.hintBtn;
        m.menuBtn = ui.menuBtn;
        m.itemList = ui.spaces[0].transform.parent.gameObject;
        m.fadePanel = Obj("fadePanel");
        m.fadePanel_image = m.fadePanel.AddComponent<Image>();
        m.fadePanel_image.color = new Color(0, 0, 0, 0);
        Fill(m, "otsu8 bike3 bike4 fadePanel");
        m.bike1.tag = "eventPoint";
    }

    /// <summary>
    /// The frame every stage shares: Prefabs/BlockPanel, the UIManager with its panels, buttons,
    /// item list and the stage's items (hidden, each with its script), the hint panel with the
    /// stage number, and the StageManager object carrying the stage's manager, returned unfilled.
    /// </summary>
    static T Stage<T>(int stageNo, out UIManager ui, params Type[] items) where T : MonoBehaviour
    {
        Obj("BlockPanel", Obj("Prefabs"), false);

        GameObject uiObj = Obj("UIManager");
        ui = uiObj.AddComponent<UIManager>();
        uiObj.AddComponent<ItemlistManager>();
        GameObject list = Obj("ItemList", uiObj);
        ui.spaces = Enumerable.Range(1, 4).Select(k =>
        {
            GameObject space = Obj("space" + k, list);
            space.transform.localPosition = new Vector3(-270 + 180 * (k - 1), -560, 0);
            return space;
        }).ToArray();
        ui.items = items.Select((script, k) =>
        {
            GameObject item = Obj("item" + (k + 1), list, false);
            if (script != null) { item.AddComponent(script); }
            return item;
        }).ToArray();
        Fill(ui, "clearPanel outPanel dialogPanel");

        GameObject hintPanel = Obj("HintPanel");
        StageNoManager no = Fill(hintPanel.AddComponent<StageNoManager>());
        no.stageNo = stageNo;
        HintManager hint = hintPanel.AddComponent<HintManager>();
        typeof(HintManager).GetField("stageNoManager", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(hint, no);
        hint.hintLog = Obj("HintLog", hintPanel);
        hint.answerLog = Obj("AnswerLog", hintPanel);
        Obj("HintTextBox", hint.hintLog).AddComponent<Text>();
        Obj("AnswerTextBox", hint.answerLog).AddComponent<Text>();
        Fill(hint, "viewAnswerBtn hintLog answerLog errorPanel");
        hintPanel.SetActive(false);

        return Obj("StageManager").AddComponent<T>();
    }

    /// <summary>An array of buttons, each with an Image and an EventTrigger wired to a tap.</summary>
    static Image[] Buttons(int count, Func<int, string> name, Func<int, Image, Action> tap)
    {
        return Enumerable.Range(0, count).Select(i =>
        {
            Image b = Obj(name(i)).AddComponent<Image>();
            b.gameObject.AddComponent<EventTrigger>().onTap = tap(i, b);
            return b;
        }).ToArray();
    }

    static GameObject Obj(string name, GameObject parent = null, bool active = true)
    {
        GameObject go = new GameObject(name);
        if (parent != null) { go.transform.parent = parent.transform; }
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// Fills every serialized field left empty with a placeholder for the scene's art and text: a
    /// blank object named after the field (with the component the field asks for), a sprite, font
    /// or clip of that name, the name itself for a string, and five such entries (jp, en, cn, tw,
    /// ko) for a string array. The fields named in hidden start hidden.
    /// </summary>
    public static T Fill<T>(T c, string hidden = "") where T : Component
    {
        foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
        {
            if ((!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) || f.GetValue(c) != null) { continue; }
            Type t = f.FieldType;
            object value = null;
            if (t == typeof(GameObject)) { value = Obj(f.Name); }
            else if (typeof(Component).IsAssignableFrom(t)) { value = Obj(f.Name).AddComponent(t); }
            else if (t == typeof(Sprite)) { value = new Sprite(f.Name); }
            else if (t == typeof(Font)) { value = new Font(f.Name); }
            else if (t == typeof(AudioClip)) { value = new AudioClip(f.Name); }
            else if (t == typeof(string)) { value = f.Name; }
            else if (t == typeof(string[])) { value = new[] { "jp", "en", "cn", "tw", "ko" }.Select(l => f.Name + "_" + l).ToArray(); }
            f.SetValue(c, value);
        }
        foreach (string name in hidden.Split(' ', StringSplitOptions.RemoveEmptyEntries))
        {
            object value = c.GetType().GetField(name).GetValue(c);
            (value as GameObject ?? ((Component)value).gameObject).SetActive(false);
        }
        return c;
    }
}
