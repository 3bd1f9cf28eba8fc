/*
 * Runs one puzzle stage as a small state machine driven by taps and item drops. Public methods are
 * called from buttons and from the drag scripts; they toggle which scene objects are active and
 * set flags. FixedUpdate then slides otsu1 to the right while otsuStop or otsuAway is set, and
 * when the run ends it starts either OutFlow with its StageOut or Clear. The clear path runs like
 * this: RodToOkama and GetHair set usedRod, TapChair then takes the chair as an item, ChairToMark
 * and HairToBoss set usedChair and usedHair, and a final TapChair with both set starts the
 * otsuAway run.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;

public class Stage22Manager : MonoBehaviour
{
    GameObject prefabs;
    GameObject blockPanel;
    UIManager uiManager;

    public GameObject boss2;
    public GameObject boss13;
    public GameObject boss15;
    public GameObject boss36;
    public GameObject boss40;
    public GameObject boss53;
    public GameObject otsu1;
    public GameObject otsu2;
    public GameObject boy3;
    public GameObject boy4;
    public GameObject boy5;
    public GameObject okama9;
    public GameObject okama10;
    public GameObject chair;
    public GameObject rod1;
    public GameObject rod2;

    /// <summary>
    /// usedRod is set when GetHair finishes and cleared when TapChair picks up the chair. usedChair
    /// and usedHair are set by the drop callbacks and never cleared here, so together they decide
    /// which branch TapChair and TapMark take.
    /// </summary>
    bool otsuStop;
    bool otsuAway;
    bool usedRod;
    bool usedChair;
    bool usedHair;
    /// <summary>
    /// Step counter shared by both runs and never reset here. Each step adds 1 and moves otsu1 10
    /// units, so from zero an otsuStop run ends after 70 steps (700 units) and an otsuAway run
    /// after 150 steps (1500 units).
    /// </summary>
    float otsuMoveValue;

    int thisStageNo = 22;

    void Start()
    {
        prefabs = GameObject.Find("Prefabs");
        uiManager = GameObject.Find("UIManager").GetComponent<UIManager>();
        blockPanel = prefabs.transform.Find("BlockPanel").gameObject;

        SendAnalytics("Start");
    }

    void FixedUpdate()
    {
        if (otsuAway && otsuMoveValue < 150)
        {
            otsu1.transform.localPosition += new Vector3(10, 0, 0);
            otsuMoveValue++;
        }
        else if (otsuAway && otsuMoveValue >= 150)
        {
            otsuAway = false;
            // otsuAway is cleared before Clear so that Clear runs once instead of on every later
            // fixed step.
            Clear();
        }

        if (otsuStop && otsuMoveValue < 70)
        {
            otsu1.transform.localPosition += new Vector3(10, 0, 0);
            otsuMoveValue++;
        }
        else if (otsuStop && otsuMoveValue >= 70)
        {
            otsuStop = false;
            StartCoroutine(OutFlow());
        }
    }

    void Clear()
    {
        uiManager.StageClear("cl,go/cl1");
        AudioManager.instance.SoundSE("CL_a");

        PlayerPrefs.SetInt("PICTURE31", 1);

        SendAnalytics("CL");

        // Keeps the highest stage cleared: a saved 20 becomes 22, while a saved 25 stays 25.
        if (PlayerPrefs.GetInt("CLEAR", 0) < thisStageNo)
        {
            PlayerPrefs.SetInt("CLEAR", thisStageNo);
        }
    }

    IEnumerator OutFlow()
    {
        yield return new WaitForSeconds(0.5f);

        otsu1.SetActive(false);
        otsu2.SetActive(true);
        AudioManager.instance.SoundSE("question");

        yield return new WaitForSeconds(1);

        uiManager.StageOut("cl,go/go1");
        AudioManager.instance.SoundSE("GO_a");

        SendAnalytics("GO");
    }

    //////////////////////
    /// 詳細
    //////////////////////
    public void TapBoy5()
    {
        blockPanel.SetActive(true);

        boy5.SetActive(false);
        boy3.SetActive(true);
        boss2.SetActive(false);
        boss40.SetActive(true);
        rod1.SetActive(true);
        // Invoke finds the method by its name string, so renaming GetRod breaks this step without
        // a compile error. The block panel stays up for the 1 second delay until GetRod lowers it.
        Invoke("GetRod", 1f);
        AudioManager.instance.SoundSE("balloon");
    }

    void GetRod()
    {
        blockPanel.SetActive(false);
        uiManager.OpenDialog("Item/m52_rod1_pop");
        uiManager.NumberCheck(1);
        boss40.SetActive(false);
        rod1.SetActive(false);
        boss2.SetActive(true);

        boy3.SetActive(false);
        boy4.SetActive(true);
    }

    public void TapMark()
    {
        //他には何も使ってないときにOK
        if (!usedChair && !usedHair)
        {
            blockPanel.SetActive(true);
            uiManager.BtnsFalse();
            boss2.SetActive(false);
            boss15.SetActive(true);
            otsu1.SetActive(true);
            otsuStop = true;
            AudioManager.instance.SoundSE("set");
        }
    }

    /// <summary>
    /// Three cases are checked in order. With usedRod set, the chair is picked up as an item,
    /// ITEM24 is saved and usedRod is cleared. With the chair placed but no hair used, the same
    /// stopping run as TapMark starts, with boss15 moved to (-424, 188). With both used, otsu1 runs
    /// the otsuAway path that ends in Clear. In every other state the tap does nothing.
    /// </summary>
    public void TapChair()
    {
        //釣竿に使う
        if (usedRod)
        {
            chair.SetActive(false);
            uiManager.OpenDialog("Item/m111_chair_pop");
            uiManager.NumberCheck(3);
            PlayerPrefs.SetInt("ITEM24", 1);
            usedRod = false;
        }
        else if (usedChair && !usedHair)
        {
            blockPanel.SetActive(true);
            uiManager.BtnsFalse();
            boss2.SetActive(false);
            boss15.SetActive(true);
            boss15.transform.localPosition = new Vector3(-424f, 188.0f, 0.0f);
            otsu1.SetActive(true);
            otsuStop = true;
            AudioManager.instance.SoundSE("set");
        }
        else if (usedChair && usedHair)
        {
            blockPanel.SetActive(true);
            uiManager.BtnsFalse();
            boss36.SetActive(false);
            boss53.SetActive(true);
            otsu1.SetActive(true);
            otsuAway = true;
            AudioManager.instance.SoundSE("set");
        }
    }

    public void RodToOkama()
    {
        blockPanel.SetActive(true);
        boss2.SetActive(false);
        boss13.SetActive(true);
        rod2.SetActive(true);
        AudioManager.instance.SoundSE("rod");
        Invoke("GetHair", 1f);
    }

    void GetHair()
    {
        blockPanel.SetActive(false);
        uiManager.OpenDialog("Item/m54_hair_pop");
        uiManager.NumberCheck(2);
        boss13.SetActive(false);
        rod2.SetActive(false);
        okama10.SetActive(false);
        okama9.SetActive(true);
        boss2.SetActive(true);
        // This flag enables TapChair's first branch, which turns the chair into an item.
        usedRod = true;
    }

    public void ChairToMark()
    {
        chair.SetActive(true);
        chair.transform.localPosition = new Vector3(-426f, -9f, 0f);
        usedChair = true;
        AudioManager.instance.SoundSE("set");
    }

    public void HairToBoss()
    {
        boss2.SetActive(false);
        boss36.SetActive(true);
        usedHair = true;
        AudioManager.instance.SoundSE("clothe");
    }

    void SendAnalytics(string action)
    {
        // Stage23Manager sends under this same event name, and the only parameter is the action
        // ("Start", "CL" or "GO").
        string eventName = "ST17-24";

        var parameters = new Dictionary<string, object>();
        parameters.Add("Stage", action);

        AnalyticsEvent.Custom(eventName, parameters);
    }
}
