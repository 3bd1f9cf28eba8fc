/*
 * Runs stage 17 as a chain of scene swaps driven by taps, by item drops from the drag scripts and
 * by timed walks stepped in FixedUpdate. Dropping the uniform on boss2 swaps in boss46 and sets
 * usedUniform. Only after that does TapEventPoint start the otsu1 walk. When that walk ends, boss4
 * replaces boss47 and, through Change, walks off into Clear. Tapping the hole ends the stage
 * instead, through HoleDrop. Start looks up the UIManager and the BlockPanel under Prefabs, which
 * the tap handlers and HoleDrop rely on.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;
public class Stage17Manager : MonoBehaviour
{
    private GameObject prefabs; //PrefabのCanvas保存用
    private GameObject blockPanel; //プレイ不能にするパネル保存用
    private UIManager uiManager; //UIManager保存用
    public GameObject boss2; //中ボス2画像保存用
    public GameObject boss4; //ボス1画像保存用
    public GameObject boss45; //ボス1.5画像保存用
    public GameObject boss46; //ボス1.6画像保存用
    public GameObject boss47; //ボス1.7画像保存用
    public GameObject otsu1; //おつかれ太郎保存用
    public GameObject doll1; //女PG保存用
    public GameObject doll2; //女PGそ保存用
    public GameObject hole3; //穴保存用
    public GameObject sign; //立て看板保存用
    public GameObject eventPoint; //いいとこ見つけよう保存用 
    private bool otsuAway; //太郎が歩いているか
    private bool bossAway; //ボス1が歩いているか
    private bool usedUniform; //制服を使ったかどうか
    private float otsuMoveValue; //太郎移動用
    private float bossMoveValue; //ボス移動用
    /// <summary>
    /// Clear writes this stage number to the CLEAR preference, and only ever raises the stored
    /// value.
    /// </summary>
    private int thisStageNo = 17;

    // Start is called before the first frame update
    void Start()
    {
       
        prefabs = GameObject.Find("Prefabs");
        uiManager = GameObject.Find("UIManager").GetComponent<UIManager>();
        blockPanel = prefabs.transform.Find("BlockPanel").gameObject;
        SendAnalytics("Start");
    }

    private void FixedUpdate()
    {
        // Moves otsu1 10 units right per fixed step for 150 steps, 1500 units in all, which is
        // about 3 seconds at Unity's default 0.02 s step. The else branch runs once, because it
        // clears otsuAway.
        if (otsuAway == true && otsuMoveValue < 150f)
        {
            otsu1.transform.localPosition += new Vector3(10, 0, 0);
            otsuMoveValue += 1f;
        }
        else if (otsuAway == true && otsuMoveValue >= 150f)
        {
            otsuAway = false;
            boss47.SetActive(false);
            boss4.SetActive(true);
            AudioManager.instance.SoundSE("boss4");
            // Invoke finds Change by its name as a string, so renaming that method silently stops
            // the boss walk and the clear.
            Invoke("Change", 1.0f);
        }
        // The boss walk takes 50 steps of -13, moving boss4 650 units left before Clear runs once.
        if (bossAway == true && bossMoveValue < 50f)
        {
            boss4.transform.localPosition += new Vector3(-13f, 0, 0);
            bossMoveValue += 1f;
        }
        else if (bossAway == true && bossMoveValue >= 50f)
        {
            bossAway = false;
            Clear();
        }
    }
    private void Change()
    {
        bossAway = true;
        AudioManager.instance.SoundSE("bossAway");
    }

    //クリア処理
    private void Clear()
    {
        uiManager.StageClear("cl,go/cl1");
        AudioManager.instance.SoundSE("CL_a");
        SendAnalytics("CL");
        // GetInt gives 0 when CLEAR was never saved. For example, a stored 20 is kept and a stored
        // 16 becomes 17.
        if (PlayerPrefs.GetInt("CLEAR") < thisStageNo)
        {
            PlayerPrefs.SetInt("CLEAR", thisStageNo);
        }
    }
    /*---------------------イベント----------------------------------*/
    //穴タップ処理
    public void TapHole()
    {
        // Hides whichever boss image is showing: boss2 before the uniform is used, boss46 after.
        if (!usedUniform)
        {
            boss2.SetActive(false);
        }
        else if (usedUniform)
        {
            boss46.SetActive(false);
        }
        StartCoroutine(HoleDrop());
    }
    private IEnumerator HoleDrop()
    {
        // The panel and button calls come before the 1 second wait, so they are in place for the
        // whole drop before the go9 stage-out.
        blockPanel.SetActive(true);
        uiManager.BtnsFalse();
        boss45.SetActive(true);
        AudioManager.instance.SoundSE("otoshi");
        yield return new WaitForSeconds(1f);
        uiManager.StageOut("cl,go/go9");
        AudioManager.instance.SoundSE("GO_c");
        SendAnalytics("GO");
    }
    //立て看板
    public void TapSign()
    {
        // The sign is only hidden here, because SignToHole shows it again.
        sign.SetActive(false);
        uiManager.OpenDialog("Item/m78_sign_pop");
        uiManager.NumberCheck(1);
        PlayerPrefs.SetInt("ITEM18", 1);
    }
    //女性PG人形1
    public void TapDoll1()
    {
        uiManager.OpenDialog("Item/m81_uniform2_pop");
        uiManager.NumberCheck(2);
        doll1.SetActive(false);
        doll2.SetActive(true);
        PlayerPrefs.SetInt("ITEM19", 1);
    }
    //いいとこ使おうよ
    public void TapEventPoint()
    {
        //制服を使ったかどうか
        if (usedUniform)
        {
            // Nothing happens until UniformToBoss has set usedUniform. After that, this blocks
            // input, swaps boss46 for boss47 and starts the walk that FixedUpdate drives to the
            // clear.
            blockPanel.SetActive(true);
            uiManager.BtnsFalse();
            boss46.SetActive(false);
            boss47.SetActive(true);
            otsuAway = true;
            otsu1.SetActive(true);
            AudioManager.instance.SoundSE("set");
        }

    }
    /*---------------------アイテム操作----------------------------------*/
    //立て看板を穴に重ねた
    public void SignToHole()
    {
        sign.SetActive(true);
        // The position is fixed rather than taken from the drop point, so the sign always lands at
        // (-395, 45).
        sign.transform.localPosition = new Vector3(-395f, 45f, 0);
        eventPoint.SetActive(true);
        AudioManager.instance.SoundSE("set");
    }
    //制服を中ボス2に切り替え
    public void UniformToBoss()
    {
        boss2.SetActive(false);
        boss46.SetActive(true);
        // usedUniform decides both which boss TapHole hides and whether TapEventPoint does
        // anything.
        usedUniform = true;
        AudioManager.instance.SoundSE("clothe");
    }
    private void SendAnalytics(string action)
    {
        // The event name is shared by the stage managers, so "Start", "CL" or "GO" in the "Stage"
        // parameter is what tells events apart.
        string eventName = "ST17-24";
        Dictionary<string, object> parameters = new Dictionary<string, object>()
        {
            { "Stage", action }
        };
        AnalyticsEvent.Custom(eventName, parameters);
    }
}
