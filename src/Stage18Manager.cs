/*
 * Runs stage 18. Taps toggle the lockers and pick up the hammer, taps on the cracks start walks,
 * and hammer drops from the drag script play timed break scenes. TapCrack2 walks otsu1 150 steps
 * and swaps boss48 for boss4, and after ChangeBoss the boss walk reaches Clear. TapCrack1_L walks
 * 70 steps and ends in OutFlow's stage-out. HummerToCrack_R plays Out and ends the stage, while
 * HummerToCrack_L plays BreakCrack_L and then restores boss2 and lowers the panel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;
public class Stage18Manager : MonoBehaviour
{
    private GameObject prefabs; //PrefabのCanvas保存用
    private GameObject blockPanel; //プレイ不能にするパネル保存用
    private UIManager uiManager; //UIManager保存用
    public GameObject boss2; //中ボス2画像保存用
    public GameObject boss4; //ボス1画像保存用
    public GameObject boss14; //副ボス1.4画像保存用
    public GameObject boss42; //ボス1.6画像保存用
    public GameObject boss48; //ボス1.8画像保存用
    public GameObject boss61; //ボス2.3画像保存用
    public GameObject boss62; //ボス2.4画像保存用
    public GameObject otsu1; //おつかれ太郎保存用
    public GameObject otsu2; //おつかれ太郎そ保存用
    public GameObject locker1_R; //右ロッカー保存用
    public GameObject locker1_L; //左ロッカー保存用
    public GameObject hummer; //ハンマー保存用
    public GameObject crack1_R; //右ひび保存用
    public GameObject crack1_L; //左ひび保存用
    public GameObject crack2; //左ひびそ保存用
    public GameObject crack3; //右ひびそ保存用
    public GameObject crack4; //割れたひび保存用
    private bool otsuAway; //太郎が歩いているか
    /// <summary>
    /// Drives the shorter walk that ends in OutFlow, and shares otsuMoveValue with the otsuAway
    /// walk.
    /// </summary>
    private bool otsuStop; //太郎が歩いているか
    private bool bossAway; //ボス1が歩いているか
    private float otsuMoveValue; //太郎移動用
    private float bossMoveValue; //ボス移動用
    private int thisStageNo = 18;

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
        // Moves otsu1 10 units per step for 150 steps, 1500 units in all. It then swaps boss48 for
        // boss4 once and schedules ChangeBoss.
        if (otsuAway == true && otsuMoveValue < 150f)
        {
            otsu1.transform.localPosition += new Vector3(10, 0, 0);
            otsuMoveValue += 1f;
        }
        else if (otsuAway == true && otsuMoveValue >= 150f)
        {
            otsuAway = false;
            boss48.SetActive(false);
            boss4.SetActive(true);
            AudioManager.instance.SoundSE("boss4");
            // ChangeBoss is called by name after 1 second, so renaming it breaks the boss walk
            // without a compile error.
            Invoke("ChangeBoss", 1.0f);
        }
        // This walk stops at 70 steps, 700 units, and starts OutFlow once, since its else branch
        // clears otsuStop.
        if (otsuStop == true && otsuMoveValue < 70f)
        {
            otsu1.transform.localPosition += new Vector3(10, 0, 0);
            otsuMoveValue += 1f;
        }
        else if (otsuStop == true && otsuMoveValue >= 70f)
        {
            otsuStop = false;
            StartCoroutine(OutFlow());
        }
        // boss4 moves 13 units left per step for 50 steps, 650 units, and Clear runs once.
        if (bossAway == true && bossMoveValue < 50f)
        {
            boss4.transform.localPosition += new Vector3(-13f , 0 ,0);
            bossMoveValue += 1f;
        }
        else if (bossAway == true && bossMoveValue >= 50f)
        {
            bossAway = false;
            Clear();
        }
    }
    //クリア処理
    private void Clear()
    {
        uiManager.StageClear("cl,go/cl1");
        AudioManager.instance.SoundSE("CL_a");
        // PICTURE27 is set only on this clear. CLEAR is only raised: for example, 17 becomes 18
        // but 20 stays 20.
        PlayerPrefs.SetInt("PICTURE27", 1);
        SendAnalytics("CL");
        if (PlayerPrefs.GetInt("CLEAR") < thisStageNo)
        {
            PlayerPrefs.SetInt("CLEAR", thisStageNo);
        }
    }
    /*---------------------イベント----------------------------------*/
    //ボス二代目（ボス1）を歩かせる
    private void ChangeBoss()
    {
        bossAway = true;
        AudioManager.instance.SoundSE("bossAway");
    }
    //太郎そ切り替え
    private IEnumerator OutFlow()
    {
        // otsu1 is swapped for otsu2 half a second after the walk stops, and the go1 stage-out
        // follows a second later.
        yield return new WaitForSeconds(0.5f);
        otsu1.SetActive(false);
        otsu2.SetActive(true);
        AudioManager.instance.SoundSE("question");
        yield return new WaitForSeconds(1f);
        uiManager.StageOut("cl,go/go1");
        AudioManager.instance.SoundSE("GO_a");
        SendAnalytics("GO");
    }
 
    //ロッカー右をボス2に切り替え
    public void TapLocker1_R()
    {
        // The right-locker pair only hides and shows locker1_R, and the left pair does the same
        // for locker1_L, so repeated taps just toggle them.
        locker1_R.SetActive(false);
        AudioManager.instance.SoundSE("locker");
    }
    //ロッカー右をボス1に切り替え
    public void TapLocker2_R()
    {
        locker1_R.SetActive(true);
        AudioManager.instance.SoundSE("locker");
    }
    //ロッカー左をボス2に切り替え
    public void TapLocker1_L()
    {
        locker1_L.SetActive(false);
        AudioManager.instance.SoundSE("locker");
    }
    //ロッカー左をボス1に切り替え
    public void TapLocker2_L()
    {
        locker1_L.SetActive(true);
        AudioManager.instance.SoundSE("locker");
    }
    //ハンマーを取る
    public void TapHummer()
    {
        Destroy(hummer);
        uiManager.OpenDialog("Item/m88_hummer_pop");
        uiManager.NumberCheck(1);
        PlayerPrefs.SetInt("ITEM20", 1);
    }
    /*------------ひび割れ-----------------*/
    //左ひび
    public void TapCrack1_L()
    {
        // Left crack: this blocks input, swaps boss2 for boss42 and starts the 70-step otsuStop
        // walk that ends in a stage-out.
        blockPanel.SetActive(true);
        uiManager.BtnsFalse();
        boss2.SetActive(false);
        boss42.SetActive(true);
        otsu1.SetActive(true);
        otsuStop = true;
        AudioManager.instance.SoundSE("set");
    }
    //右ひび
    public void TapCrack2()
    {
        // Right crack: this swaps boss2 for boss48 and starts the 150-step otsuAway walk, the path
        // that leads to Clear.
        blockPanel.SetActive(true);
        uiManager.BtnsFalse();
        boss2.SetActive(false);
        boss48.SetActive(true);
        otsu1.SetActive(true);
        otsuAway = true;
        AudioManager.instance.SoundSE("set");
    }
    /*---------------------アイテム操作----------------------------------*/
    //ハンマーを右ひびに重ねた
    public void HummerToCrack_R()
    {
        blockPanel.SetActive(true);
        uiManager.BtnsFalse();
        boss2.SetActive(false);
        boss61.SetActive(true);
        // boss61 and boss62 are shared with the left-crack scene, so each scene sets their
        // positions itself: here (604, 157), and in Out (573, 163).
        boss61.transform.localPosition = new Vector3(604, 157f,0);
        StartCoroutine(Out());
    }
    private IEnumerator Out()
    {
        // Out runs in three timed steps. After 1 s, boss62 replaces boss61 and crack3 replaces
        // crack1_R. After 1.5 s more, crack4 and boss14 appear. After 1 s more, the stage-out
        // shows and PICTURE26 is set.
        yield return new WaitForSeconds(1f);
        boss61.SetActive(false);
        boss62.SetActive(true);
        boss62.transform.localPosition = new Vector3(573, 163, 0);
        crack1_R.SetActive(false);
        crack3.SetActive(true);
        AudioManager.instance.SoundSE("otoshi");
        yield return new WaitForSeconds(1.5f);
        crack3.SetActive(false);
        crack4.SetActive(true);
        boss62.SetActive(false);
        boss14.SetActive(true);
        AudioManager.instance.SoundSE("ex");
        yield return new WaitForSeconds(1f);
        uiManager.StageOut("cl,go/go1");
        AudioManager.instance.SoundSE("GO_a");
        PlayerPrefs.SetInt("PICTURE26", 1);
        SendAnalytics("GO");
    }
    //ハンマーを左ひびに重ねた
    public void HummerToCrack_L()
    {
        blockPanel.SetActive(true);
        boss2.SetActive(false);
        boss61.SetActive(true);
        // This is the left-crack version of the hammer scene, at (-239, 217), and it does not end
        // the stage.
        boss61.transform.localPosition = new Vector3(-239, 217, 0);
        StartCoroutine(BreakCrack_L());
    }
    private IEnumerator BreakCrack_L()
    {
        yield return new WaitForSeconds(1f);
        boss61.SetActive(false);
        boss62.SetActive(true);
        boss62.transform.localPosition = new Vector3(-270, 223, 0);
        crack1_L.SetActive(false);
        crack2.SetActive(true);
        AudioManager.instance.SoundSE("otoshi");
        yield return new WaitForSeconds(1.5f);
        boss62.SetActive(false);
        // Restores boss2 and lowers blockPanel, while crack2 stays shown in place of crack1_L.
        boss2.SetActive(true);
        blockPanel.SetActive(false);
    }
    private void SendAnalytics(string action)
    {
        // The event name is shared with the other stage managers, and the action goes in the
        // "Stage" parameter.
        string eventName = "ST17-24";
        Dictionary<string, object> parameters = new Dictionary<string, object>()
        {
            { "Stage", action }
        };
        AnalyticsEvent.Custom(eventName, parameters);
    }
}
