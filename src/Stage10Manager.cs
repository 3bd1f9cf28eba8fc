/*
 * Runs stage 10, where taps and a dragged bear item lead to one of three outcomes, each played as
 * a short animation. Public handlers set flags (otsuAway, otsuStop, policeStop), and FixedUpdate
 * moves the matching sprite a fixed step on each physics tick. When a tick counter reaches its
 * limit, FixedUpdate calls Clear or a game-over routine. usedBear is set by BearToBoss and decides
 * which path TapToilet4 and TapEventPoint take. Each outcome is reported through SendAnalytics and
 * also saved to PlayerPrefs.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Analytics;
using UnityEngine.EventSystems;

public class Stage10Manager : MonoBehaviour
{
    /// <summary>
    /// Start fills these. blockPanel is a child of the Prefabs object, so both objects must exist
    /// in the scene before Start runs.
    /// </summary>
    GameObject prefabs, blockPanel;
    UIManager uiManager;

    public GameObject boss2, boss13, boss14, boss15, boss29;
    public GameObject otsu1, otsu2, police1;
    public GameObject boy1, boy2, mam1, mam2;
    public GameObject toilet4;
    public GameObject bear1, bear2;

    /// <summary>
    /// Each flag drives one movement in FixedUpdate. otsuMoveValue counts ticks for both the
    /// otsuAway walk and the otsuStop walk.
    /// </summary>
    bool otsuAway, otsuStop, policeStop, usedBear;
    float otsuMoveValue, policeMoveValue;

    int thisStageNo = 10;

    void Start()
    {
        prefabs = GameObject.Find("Prefabs");
        uiManager = GameObject.Find("UIManager").GetComponent<UIManager>();
        blockPanel = prefabs.transform.Find("BlockPanel").gameObject;

        SendAnalytics("Start");
    }

    void FixedUpdate()
    {
        // Escape walk: 150 ticks at 10 units moves otsu1 1500 units to the right. otsuAway is
        // cleared before Clear is called, so the stage is cleared once.
        if (otsuAway && otsuMoveValue < 150)
        {
            otsu1.SetActive(true);
            otsu1.transform.localPosition += new Vector3(10, 0, 0);
            otsuMoveValue++;
        }
        else if (otsuAway && otsuMoveValue >= 150)
        {
            otsuAway = false;
            Clear();
        }

        // Failed walk: 70 ticks × 10 = 700 units, then OutFlow plays the game-over beats.
        if (otsuStop && otsuMoveValue < 70)
        {
            otsu1.SetActive(true);
            otsu1.transform.localPosition += new Vector3(10, 0, 0);
            otsuMoveValue++;
        }
        else if (otsuStop && otsuMoveValue >= 70)
        {
            otsuStop = false;
            StartCoroutine(OutFlow());
        }

        // Police run: 42 ticks × 15 = 630 units. OutFlow2 is called by name through Invoke, so
        // renaming that method would leave the call with no target.
        if (policeStop && policeMoveValue < 42)
        {
            police1.SetActive(true);
            police1.transform.localPosition += new Vector3(15, 0, 0);
            policeMoveValue++;
        }
        else if (policeStop && policeMoveValue >= 42)
        {
            policeStop = false;
            Invoke("OutFlow2", 0.5f);
        }
    }

    void Clear()
    {
        uiManager.StageClear("cl,go/cl5");
        AudioManager.instance.SoundSE("CL_d");
        PlayerPrefs.SetInt("PICTURE14", 1);

        SendAnalytics("CL");
        // CLEAR holds the highest stage cleared and is only ever raised. With CLEAR at 12,
        // clearing stage 10 leaves it at 12.
        if (PlayerPrefs.GetInt("CLEAR", 0) < thisStageNo) //まっさらならクリア扱い
        {
            PlayerPrefs.SetInt("CLEAR", thisStageNo);
        }
    }

    /// <summary>
    /// Two half-second beats: first otsu1 is swapped for otsu2 with a sound, then the go1 game-over
    /// screen is shown.
    /// </summary>
    IEnumerator OutFlow()
    {
        yield return new WaitForSeconds(0.5f);
        otsu1.SetActive(false);
        otsu2.SetActive(true);
        AudioManager.instance.SoundSE("question");

        yield return new WaitForSeconds(0.5f);
        uiManager.StageOut("cl,go/go1");
        AudioManager.instance.SoundSE("GO_a");
        SendAnalytics("GO");
    }
    void OutFlow2()
    {
        uiManager.StageOut("cl,go/go2");
        AudioManager.instance.SoundSE("GO_b");
        PlayerPrefs.SetInt("PICTURE13", 1);
        SendAnalytics("GO");
    }

    /// <summary>
    /// The bear is destroyed so it can't be tapped twice. ITEM10 records the pickup.
    /// </summary>
    public void TapBear1()
    {
        Destroy(bear1);
        uiManager.OpenDialog("Item/m45_bear1_pop");
        uiManager.NumberCheck(1);
        PlayerPrefs.SetInt("ITEM10", 1);
    }
    /// <summary>
    /// Without the bear disguise, opening the toilet starts the police sequence. Once usedBear is
    /// set, tapping here does nothing.
    /// </summary>
    public void TapToilet4()
    {
        if (!usedBear)
        {
            blockPanel.SetActive(true);
            uiManager.BtnsFalse();

            boss2.SetActive(false);
            boss13.SetActive(true);
            StartCoroutine(TapToilet4_2());
        }
    }
    /// <summary>
    /// Each half-second beat changes the boss sprite, then policeStop hands the rest of the
    /// sequence to FixedUpdate.
    /// </summary>
    IEnumerator TapToilet4_2()
    {
        yield return new WaitForSeconds(0.5f);
        toilet4.SetActive(false);
        AudioManager.instance.SoundSE("doorOpen");
        yield return new WaitForSeconds(0.5f);

        boss13.SetActive(false);
        boss14.SetActive(true);
        policeStop = true;
        AudioManager.instance.SoundSE("policeStop");
        AudioManager.instance.SoundSE("ex");
    }
    /// <summary>
    /// usedBear picks the path. With the bear, the family sprites swap and otsu walks away to a
    /// clear. Without it, boss15 appears and otsu stops, which leads to the go1 game-over.
    /// </summary>
    public void TapEventPoint()
    {
        blockPanel.SetActive(true);
        uiManager.BtnsFalse();

        if (usedBear)
        {
            boy1.SetActive(false);
            mam1.SetActive(false);
            boss29.SetActive(false);
            boy2.SetActive(true);
            mam2.SetActive(true);
            bear2.SetActive(true);
            otsuAway = true;
            AudioManager.instance.SoundSE("camera");
        }
        else
        {
            boss2.SetActive(false);
            boss15.SetActive(true);
            otsuStop = true;
        }
        AudioManager.instance.SoundSE("set");
    }
    /// <summary>
    /// Stage10_Item1 calls this when the bear is dropped on boss2. From then on TapToilet4 does
    /// nothing and TapEventPoint takes the clear path.
    /// </summary>
    public void BearToBoss()
    {
        boss2.SetActive(false);
        boss29.SetActive(true);
        usedBear = true;
        AudioManager.instance.SoundSE("clothe");
    }

    /// <summary>
    /// Stages 9 to 16 share one custom event name; the "Stage10" parameter key tells this stage's
    /// events apart.
    /// </summary>
    void SendAnalytics(string action)
    {
        var parameters = new Dictionary<string, object>();
        parameters.Add("Stage10", action);
        AnalyticsEvent.Custom("ST9-16", parameters);
    }
}
