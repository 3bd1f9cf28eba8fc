/*
 * Runs stage 1, which has one tap-driven path to a clear. Tapping the bucket shows boss3 for a
 * second, then bucket3 appears and otsu1 walks off. When the walk ends, ClearFlow swaps in boss4,
 * and after 1.5 s boss4 slides away and Clear records progress. Each step is started by a flag
 * that FixedUpdate advances per physics tick.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Analytics;

public class Stage1Manager : MonoBehaviour
{
    GameObject prefabs, blockPanel;
    UIManager uiManager;

    public GameObject boss2, boss3, boss4;
    public GameObject bucket1, bucket3;
    public GameObject otsu1;

    bool otsuAway, ditchStart;
    float otsuMoveValue, bossMoveValue;

    int thisStageNo = 1;

    void Start()
    {
        prefabs = GameObject.Find("Prefabs");
        uiManager = GameObject.Find("UIManager").GetComponent<UIManager>();
        blockPanel = prefabs.transform.Find("BlockPanel").gameObject;

        SendAnalytics("Start");
    }

    void FixedUpdate()
    {
        // 150 ticks × 10 = 1500 units. The flag is dropped in the same tick, so ClearFlow is
        // started only once.
        if (otsuAway && otsuMoveValue < 150)
        {
            otsu1.SetActive(true);
            otsu1.transform.localPosition += new Vector3(10, 0, 0);
            otsuMoveValue++;
        }
        else if (otsuAway && otsuMoveValue >= 150)
        {
            StartCoroutine(ClearFlow());
            otsuAway = false;
        }

        // boss4 moves 50 ticks × -13 = 650 units to the left before the clear.
        if (ditchStart && bossMoveValue < 50)
        {
            boss4.transform.localPosition += new Vector3(-13, 0, 0);
            bossMoveValue++;
        }
        else if (ditchStart && bossMoveValue >= 50)
        {
            ditchStart = false;
            Clear();
        }
    }

    void Clear()
    {
        uiManager.StageClear("cl,go/cl1");
        AudioManager.instance.SoundSE("CL_a");
        PlayerPrefs.SetInt("PICTURE1", 1);

        SendAnalytics("CL");
        // Raises CLEAR to 1 only when nothing has been cleared yet; higher saved progress is left
        // alone.
        if (PlayerPrefs.GetInt("CLEAR", 0) < thisStageNo) //まっさらならクリア扱い
        {
            PlayerPrefs.SetInt("CLEAR", thisStageNo);
        }
    }
    IEnumerator ClearFlow()
    {
        bucket3.SetActive(false);
        boss4.SetActive(true);
        AudioManager.instance.SoundSE("boss4");

        yield return new WaitForSeconds(1.5f);
        ditchStart = true;
        AudioManager.instance.SoundSE("bossAway");
    }

    public void TapBucket1()
    {
        blockPanel.SetActive(true);
        uiManager.BtnsFalse();

        bucket1.SetActive(false);
        boss2.SetActive(false);
        boss3.SetActive(true);
        AudioManager.instance.SoundSE("set");

        // TapBucket1_2 is called by name after one second.
        Invoke("TapBucket1_2", 1f);
    }
    void TapBucket1_2()
    {
        boss3.SetActive(false);
        bucket3.SetActive(true);
        AudioManager.instance.SoundSE("set");

        otsuAway = true;
    }
    
    void SendAnalytics(string action)
    {
        var parameters = new Dictionary<string, object>();
        parameters.Add("Stage1", action);
        // Stages 1 to 8 share this event name, with a "Stage1" key.
        AnalyticsEvent.Custom("ST1-8", parameters);
    }
}
