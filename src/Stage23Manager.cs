/*
 * Runs another puzzle stage in which taps toggle scene objects and set flags that FixedUpdate
 * turns into step-by-step movement. Four independent tracks run there. The first is otsu1's run to
 * the right: otsuStop ends in OutFlow1 and otsuAway ends in Clear. The second is police1's run,
 * which ends in OutFlow2. The third is a one-time check that starts the police run once getGun is
 * set and item1 is active. The fourth is the slide after the pull, which ends in AfterPull. Clear
 * is reached only through TapHole7, and hole7 is enabled by PullKabu.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;

public class Stage23Manager : MonoBehaviour
{
    GameObject prefabs;
    GameObject blockPanel;
    UIManager uiManager;

    public GameObject boss2;
    public GameObject boss14;
    public GameObject boss64;
    public GameObject boss65;
    public GameObject otsu1;
    public GameObject otsu2;
    public GameObject police1;
    public GameObject yanA5;
    public GameObject yanA6;
    public GameObject yanA7;
    public GameObject yanB7;
    public GameObject yanB8;
    public GameObject yanB9;
    public GameObject kabu1;
    public GameObject kabu2;
    public GameObject kabu2_2;
    public GameObject kabu3;
    public GameObject hole7;
    public GameObject hole8;
    public GameObject trashbox1;
    public GameObject trashbox2;
    public GameObject gun;
    public GameObject bike1;
    public GameObject bike2;
    public GameObject item1;
    public GameObject eventPoint;

    bool otsuAway;
    bool otsuStop;
    bool policeStop;
    bool getGun;
    bool mansMove;
    /// <summary>
    /// Shared by both otsu1 runs and not reset here. Each step moves otsu1 10 units: 70 steps for
    /// otsuStop and 150 for otsuAway.
    /// </summary>
    float otsuMoveValue;
    float policeMoveValue;
    float mansMoveValue;
    /// <summary>
    /// Set to 2 only by TapKabu2; OutFlow1 then puts otsu2 at a fixed position instead of its scene
    /// position.
    /// </summary>
    int outNo;

    int thisStageNo = 23;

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
            Clear();
        }

        if (otsuStop && otsuMoveValue < 70)
        {
            otsu1.SetActive(true);
            otsu1.transform.localPosition += new Vector3(10, 0, 0);
            otsuMoveValue++;
        }
        else if (otsuStop && otsuMoveValue >= 70)
        {
            otsuStop = false;
            StartCoroutine(OutFlow1());
        }

        // From a zero counter, 42 steps of 15 units carry police1 630 units right. OutFlow2 is
        // then scheduled by name through Invoke, 0.5 seconds later.
        if (policeStop && policeMoveValue < 42)
        {
            police1.transform.localPosition += new Vector3(15, 0, 0);
            policeMoveValue++;
        }
        else if (policeStop && policeMoveValue >= 42)
        {
            policeStop = false;
            Invoke("OutFlow2", 0.5f);
        }

        // Checked every fixed step until getGun (set by TapGun) and an active item1 both hold.
        // Clearing getGun makes the police run start only once.
        if (item1.activeSelf && getGun)
        {
            blockPanel.SetActive(true);
            uiManager.BtnsFalse();
            boss14.SetActive(true);
            police1.SetActive(true);
            policeStop = true;
            getGun = false;
            AudioManager.instance.SoundSE("policeStop");
            AudioManager.instance.SoundSE("ex");
        }

        // Over 25 steps yanA6, yanB8 and boss65 move by (225, -25), (275, -50) and (325, -75) in
        // total, and kabu2 moves by (150, 50). The rotations are set to fixed angles, not added
        // up.
        if (mansMove && mansMoveValue < 25)
        {
            yanA6.transform.localPosition += new Vector3(9, -1, 0);
            yanA6.transform.rotation = Quaternion.Euler(0, 0, -35);
            yanB8.transform.localPosition += new Vector3(11, -2, 0);
            yanB8.transform.rotation = Quaternion.Euler(0, 0, -50);
            boss65.transform.localPosition += new Vector3(13, -3, 0);
            boss65.transform.rotation = Quaternion.Euler(0, 0, -50);

            kabu2.transform.localPosition += new Vector3(6, 2, 0);

            mansMoveValue++;
        }
        else if (mansMove && mansMoveValue >= 25)
        {
            mansMove = false;
            eventPoint.SetActive(false);
            StartCoroutine(AfterPull());
        }
    }

    void Clear()
    {
        uiManager.StageClear("cl,go/cl11");
        AudioManager.instance.SoundSE("CL_f");

        SendAnalytics("CL");

        // Keeps the highest stage cleared: a saved 22 becomes 23, while a saved 30 stays 30.
        if (PlayerPrefs.GetInt("CLEAR", 0) < thisStageNo)
        {
            PlayerPrefs.SetInt("CLEAR", thisStageNo);
        }
    }

    /// <summary>
    /// Waits 0.5 seconds, swaps otsu1 for otsu2, waits 1 more second, then calls StageOut.
    /// </summary>
    IEnumerator OutFlow1()
    {
        yield return new WaitForSeconds(0.5f);

        otsu1.SetActive(false);
        otsu2.SetActive(true);
        AudioManager.instance.SoundSE("question");

        if (outNo == 2)
        {
            otsu2.transform.localPosition = new Vector3(200f, -225.5f, 0f);
        }

        yield return new WaitForSeconds(1);

        uiManager.StageOut("cl,go/go1");
        AudioManager.instance.SoundSE("GO_a");

        SendAnalytics("GO");
    }

    void OutFlow2()
    {
        uiManager.StageOut("cl,go/go4");
        AudioManager.instance.SoundSE("GO_b");

        SendAnalytics("GO");
    }

    /// <summary>
    /// Runs after the slide. It waits 1 second, lowers the block panel, swaps the moved objects for
    /// their end-state counterparts and shows boss2 again.
    /// </summary>
    IEnumerator AfterPull()
    {
        yield return new WaitForSeconds(1f);
        blockPanel.SetActive(false);

        kabu2.SetActive(false);
        yanA6.SetActive(false);
        yanB8.SetActive(false);
        boss65.SetActive(false);
        kabu2_2.SetActive(true);
        yanA7.SetActive(true);
        yanB9.SetActive(true);
        boss2.SetActive(true);
        AudioManager.instance.SoundSE("joy");
    }

    //////////////////////
    /// 詳細
    //////////////////////
    public void TapTrashbox1()
    {
        trashbox1.SetActive(false);
        trashbox2.SetActive(true);
        gun.SetActive(true);
        AudioManager.instance.SoundSE("trash");
    }

    /// <summary>
    /// Only sets getGun; FixedUpdate starts the police run once item1 is also active, so that wait
    /// can span several steps.
    /// </summary>
    public void TapGun()
    {
        boss2.SetActive(false);
        Destroy(gun);

        uiManager.OpenDialog("Item/m132_gun_pop");
        uiManager.NumberCheck(1);

        getGun = true;
    }

    public void TapBike1()
    {
        blockPanel.SetActive(true);
        uiManager.BtnsFalse();
        boss2.SetActive(false);
        bike1.SetActive(false);
        bike2.SetActive(true);
        otsu1.SetActive(true);
        otsuStop = true;
        AudioManager.instance.SoundSE("set");
    }

    /// <summary>
    /// boss2 stays hidden and the block panel stays up through PullKabu and the slide, until
    /// AfterPull undoes both.
    /// </summary>
    public void TapEventPoint()
    {
        blockPanel.SetActive(true);
        boss2.SetActive(false);
        StartCoroutine(PullKabu());
    }

    IEnumerator PullKabu()
    {
        // i runs 0, 1, 2, so three cycles of two 0.5 second frames alternate the two sets for 3
        // seconds. The loop ends with yanA6, yanB8 and boss65 shown, the objects the mansMove
        // slide then moves.
        for (int i = 0; i <= 2; i++)
        {
            yanA5.SetActive(true);
            yanA6.SetActive(false);
            yanB7.SetActive(true);
            yanB8.SetActive(false);
            boss64.SetActive(true);
            boss65.SetActive(false);
            yield return new WaitForSeconds(0.5f);
            yanA5.SetActive(false);
            yanA6.SetActive(true);
            yanB7.SetActive(false);
            yanB8.SetActive(true);
            boss64.SetActive(false);
            boss65.SetActive(true);
            yield return new WaitForSeconds(0.5f);

        }

        kabu1.SetActive(false);
        hole7.SetActive(true);
        kabu2.SetActive(true);
        mansMove = true;
        AudioManager.instance.SoundSE("kabu");
    }

    public void TapKabu2()
    {
        blockPanel.SetActive(true);
        uiManager.BtnsFalse();
        boss2.SetActive(false);
        kabu2.SetActive(false);
        kabu3.SetActive(true);
        otsu1.SetActive(true);
        // Starting from a zero counter, the 70 step stop run takes x from -500 to 200, the x at
        // which OutFlow1 places otsu2 when outNo is 2.
        otsu1.transform.localPosition = new Vector3(-500.0f, -200.0f, 0.0f);
        otsuStop = true;
        outNo = 2;
        AudioManager.instance.SoundSE("set");

        // The picture flag is saved as soon as this tap happens, before the stage-out plays.
        PlayerPrefs.SetInt("PICTURE32", 1);
    }

    public void TapHole7()
    {
        blockPanel.SetActive(true);
        uiManager.BtnsFalse();
        boss2.SetActive(false);
        hole7.SetActive(false);
        hole8.SetActive(true);
        otsu1.SetActive(true);
        // From (-500, -200) with a zero counter, 150 steps of 10 units end at x 1000, and then
        // Clear runs.
        otsu1.transform.localPosition = new Vector3(-500.0f, -200.0f, 0.0f);
        otsuAway = true;
        AudioManager.instance.SoundSE("set");
    }

    void SendAnalytics(string action)
    {
        // Same event name as Stage22Manager; only the action parameter differs between events.
        string eventName = "ST17-24";

        var parameters = new Dictionary<string, object>();
        parameters.Add("Stage", action);

        AnalyticsEvent.Custom(eventName, parameters);
    }
}
