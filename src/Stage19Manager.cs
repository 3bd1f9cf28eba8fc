/*
 * Runs stage 19. Taps and item drops set resultNo, and FixedUpdate plays the matching steps.
 * Tapping the upper grass sets 1 through TapGrass_2. The bench sets 2, or 3 once GrassToHole has
 * filled the hole that ScoopToCrack dug. Each of these starts the same otsu1 walk, after which
 * Flow ends the stage for 1 or starts otsu3's climb for 2 and 3. After the climb, 2 ends in Out2,
 * and 3 runs ClearFlow and the boss walk to Clear.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;
public class Stage19Manager : MonoBehaviour
{
    private GameObject prefabs; //PrefabのCanvas保存用
    private GameObject blockPanel; //プレイ不能にするパネル保存用
    private UIManager uiManager; //UIManager保存用
    public GameObject boss2; //中ボス2画像保存用
    public GameObject boss4; //ボス1画像保存用
    public GameObject boss13; //副ボス1.3画像保存用
    public GameObject boss14; //副ボス1.4画像保存用
    public GameObject boss43; //ボス1.5画像保存用
    public GameObject boss45; //ボス1.6画像保存用

    public GameObject otsu1; //おつかれ太郎保存用
    public GameObject otsu2; //おつかれ太郎そ保存用
    public GameObject otsu3; //おつかれ太郎そそ保存用
    public GameObject otsu4; //おつかれ太郎そそそ保存用
    public GameObject buka2; //ボス部下2保存用
    public GameObject buka7; //ボス部下7保存用
    public GameObject buka8; //ボス部下8保存用
    public GameObject crack5; //ひび5保存用
    public GameObject hole3; //穴3保存用
    public GameObject grass1_U; //ベンチ上の草保存用
    public GameObject grass1_L; //ベンチ下の草保存用
    public GameObject trashbox1; //ゴミ箱保存用
    public GameObject trashbox2; //ゴミ箱開けた保存用
    public GameObject scoop; //スコップ保存用
    public GameObject grass2; //ベンチ下の草をとった保存用
    /// <summary>
    /// These two flags mark the two parts of otsu3's move: the straight climb, then the part that
    /// depends on resultNo.
    /// </summary>
    private bool otsuAtack; //太郎が噛みつきするかどうか
    private bool otsuAtackFix; //太郎が噛みつきするかどうか固定
    private bool otsuStop; //太郎がイベント起こすかどうか
    private bool bossAway; //ボスが歩いていくかどうか
    private bool usedGrass; //草をつかったかどうか
    private float otsuMoveValue; //太郎移動用
    private float bossMoveValue; //ボス移動用
    /// <summary>
    /// resultNo is 0 until set: 1 from the upper grass, 2 from the bench without grass, 3 from the
    /// bench with grass.
    /// </summary>
    private int resultNo;
    private int thisStageNo = 19;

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
        // otsu1 walks 10 units per step for 70 steps, 700 units. The counter is then reset to 0 so
        // that the climb counts from zero.
        if (otsuStop == true && otsuMoveValue < 70f)
        {
            otsu1.transform.localPosition += new Vector3(10, 0, 0);
            otsuMoveValue += 1f;
        }
        else if (otsuStop == true && otsuMoveValue >= 70f)
        {
            otsuStop = false;
            otsuMoveValue = 0;
            StartCoroutine(Flow());
        }
        // The climb raises otsu3 4.8 units per step for 25 steps, 120 units, then resets the
        // counter and sets otsuAtackFix.
        if (otsuAtack == true && otsuMoveValue < 25f)
        {
            otsu3.transform.localPosition += new Vector3(0, 4.8f, 0);
            otsuMoveValue += 1f;
        }
        else if (otsuAtack == true && otsuMoveValue >= 25f)
        {
            otsuMoveValue = 0f;
            otsuAtack = false;
            otsuAtackFix = true;
        }
        // For resultNo 2, otsu3 moves (5.52, 3.92) per step for 25 more steps, (138, 98) in all,
        // and then Out2 is invoked by name after 0.5 s.
        if (otsuAtackFix == true && otsuMoveValue < 25f && resultNo == 2)
        {
            otsu3.transform.localPosition += new Vector3(5.52f, 3.92f, 0);
            otsuMoveValue += 1f;
        }
        else if (otsuAtackFix == true && otsuMoveValue >= 25f && resultNo == 2)
        {
            otsuAtackFix = false;
            Invoke("Out2", 0.5f);
        }
        // For resultNo 3 the counter is 0 on the first step after the climb, so this fires at once
        // and hands over to ClearFlow.
        if (otsuAtackFix == true && otsuMoveValue < 25f && resultNo == 3)
        {
            otsuAtackFix = false;
            StartCoroutine(ClearFlow());
        }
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
    //クリア処理
    private void Clear()
    {
        uiManager.StageClear("cl,go/cl1");
        AudioManager.instance.SoundSE("CL_a");
        // PICTURE28 is set only on this clear, while PICTURE29 is set only on the resultNo 1
        // stage-out in Flow.
        PlayerPrefs.SetInt("PICTURE28", 1);
        SendAnalytics("CL");
        if (PlayerPrefs.GetInt("CLEAR") < thisStageNo)
        {
            PlayerPrefs.SetInt("CLEAR", thisStageNo);
        }
    }
    private IEnumerator ClearFlow()
    {
        // Hides grass2 and swaps otsu3 for otsu4 at once. After 0.5 s boss4 replaces boss43, and 1
        // s later the boss walk starts.
        grass2.SetActive(false);
        otsu3.SetActive(false);
        otsu4.SetActive(true);
        AudioManager.instance.SoundSE("otoshi");
        yield return new WaitForSeconds(0.5f);
        boss43.SetActive(false);
        boss4.SetActive(true);
        AudioManager.instance.SoundSE("boss4");
        yield return new WaitForSeconds(1f);
        bossAway = true;
        AudioManager.instance.SoundSE("bossAway");
    }
    private IEnumerator Flow()
    {
        // resultNo 1 goes straight to the go1 stage-out. Any value other than 1, 2 or 3, including
        // 0, makes Flow end without doing anything.
        if (resultNo == 1)
        {
            yield return new WaitForSeconds(0.5f);
            uiManager.StageOut("cl,go/go1");
            AudioManager.instance.SoundSE("GO_a");
            PlayerPrefs.SetInt("PICTURE29", 1);
            SendAnalytics("GO");

        }
        else if (resultNo == 2 || resultNo == 3)
        {
            // For 2 and 3, otsu1 becomes otsu2, then otsu3 half a second later, and otsuAtack
            // starts the climb in FixedUpdate.
            yield return new WaitForSeconds(0.5f);
            otsu1.SetActive(false);
            otsu2.SetActive(true);
            AudioManager.instance.SoundSE("question");
            yield return new WaitForSeconds(0.5f);
            AudioManager.instance.SoundSE("ex");
            otsu2.SetActive(false);
            otsu3.SetActive(true);
            otsuAtack = true;
        }
    }
    private void Out2()
    {

        uiManager.StageOut("cl,go/go1");
        AudioManager.instance.SoundSE("GO_a");
        SendAnalytics("GO");

    }
    //ベンチの上の草をタップした
    public void TapGrass1_U()
    {
        blockPanel.SetActive(true);
        uiManager.BtnsFalse();
        // Moves grass1_U 140 units left. TapGrass_2 then swaps buka7 for buka8 and buka8 for
        // buka2, one second apart, before starting the walk.
        grass1_U.transform.localPosition += new Vector3(-140f, 0, 0);
        AudioManager.instance.SoundSE("grass");
        boss2.SetActive(false);
        boss13.SetActive(true);
        StartCoroutine(TapGrass_2());
    }
    private IEnumerator TapGrass_2()
    {
        yield return new WaitForSeconds(1f);
        buka7.SetActive(false);
        buka8.SetActive(true);
        AudioManager.instance.SoundSE("ex");
        yield return new WaitForSeconds(1f);
        buka8.SetActive(false);
        buka2.SetActive(true);
        boss13.SetActive(false);
        boss14.SetActive(true);
        otsu1.SetActive(true);
        otsuStop = true;
        // Set in the same frame as otsuStop, so it is in place by the time the walk ends and Flow
        // reads it.
        resultNo = 1;
    }
    //ベンチの下の草
    public void TapGrass1_L()
    {
        Destroy(grass1_L);
        uiManager.OpenDialog("Item/m90_grass1_pop");
        uiManager.NumberCheck(1);
        PlayerPrefs.SetInt("ITEM21", 1);
    }
    //ゴミ箱を開ける
    public void TapTrashBbox1()
    {
        trashbox1.SetActive(false);
        trashbox2.SetActive(true);
        // Opening the box also shows scoop, which TapScoop destroys and records as ITEM9.
        scoop.SetActive(true);
        AudioManager.instance.SoundSE("trash");
    }
    //スコップを取る
    public void TapScoop()
    {
        Destroy(scoop);
        uiManager.OpenDialog("Item/m40_scoop_pop");
        uiManager.NumberCheck(2);
        PlayerPrefs.SetInt("ITEM9", 1);
    }
    /*------イベントポイント--------*/
    public void TapBench()
    {
        blockPanel.SetActive(true);
        uiManager.BtnsFalse();
        AudioManager.instance.SoundSE("set");
        //草を使っているかどうかで動きを変える
        if (!usedGrass)
        {
            resultNo = 2;
        }
        else if (usedGrass)
        {
            resultNo = 3;
            
        }
        boss2.SetActive(false);
        boss43.SetActive(true);
        otsu1.SetActive(true);
        // otsu1 is placed at (-435, -163.2) before the walk, so after 700 units it stops at x 265.
        // TapGrass_2 starts the walk without this reset.
        otsu1.transform.localPosition = new Vector3(-435, -163.2f, 0);
        otsuStop = true;
      
    }
    /*-------------ひび割れ--------------------*/
    //穴      
    public void TapHole()
    {
        blockPanel.SetActive(true);
        uiManager.BtnsFalse();
        boss2.SetActive(false);
        boss45.SetActive(true);
        // TapHole_2 is invoked by name after 1 second, so renaming it breaks this stage-out
        // silently.
        Invoke("TapHole_2",1f);
        AudioManager.instance.SoundSE("otoshi");
    }
    private void TapHole_2()
    {
        uiManager.StageOut("cl,go/go9");
        AudioManager.instance.SoundSE("GO_c");
        SendAnalytics("GO");
    }
    /*---------------------アイテム操作----------------------------------*/
    //スコップをひびに重ねた
    public void ScoopToCrack()
    {
        // The scoop turns crack5 into hole3. GrassToHole later replaces hole3 with grass2 and sets
        // usedGrass, which makes TapBench choose resultNo 3.
        crack5.SetActive(false);
        hole3.SetActive(true);
        AudioManager.instance.SoundSE("dig");
        
    }
    //草を穴に重ねた
    public void GrassToHole()
    {
        hole3.SetActive(false);
        grass2.SetActive(true);
        usedGrass = true;
        AudioManager.instance.SoundSE("grass");
    }
    private void SendAnalytics(string action)
    {
        // The event name is shared across stages, and only the "Stage" parameter carries the
        // action.
        string eventName = "ST17-24";
        Dictionary<string, object> parameters = new Dictionary<string, object>()
        {
            { "Stage", action }
        };
        AnalyticsEvent.Custom(eventName, parameters);
    }
}
