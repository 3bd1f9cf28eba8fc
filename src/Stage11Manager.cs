/*
 * Runs stage 11. Trash bins reveal a stick and a gun, and the stick can be dropped on a drum or a
 * taiko. The drum path plays a band scene ending in a clear; the taiko, gun and girl paths end in
 * game-overs. Handlers set flags, and FixedUpdate advances each animation by fixed steps per
 * physics tick. When a step count reaches its limit, FixedUpdate chains into the next flag, Clear
 * or a game-over routine. Music is switched in StickToDrum and restored in Clear, in both cases
 * only when AudioManager.pause is false.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Analytics;
using UnityEngine.EventSystems;

public class Stage11Manager : MonoBehaviour
{
    GameObject prefabs, blockPanel;
    UIManager uiManager;

    public GameObject boss2, boss14, boss30, boss31, boss32;
    public GameObject otsu1, otsu2, police1;
    public GameObject jimi1, jimi2, girl1, ota2, audience1, audience2;
    public GameObject taiko, stick, gun, trashbox1_R, trashbox1_L, trashbox2_R, trashbox2_L, item2;

    /// <summary>
    /// Each flag runs one animation in FixedUpdate. moveOta, rightOta and leftOta are the entrance
    /// and pacing phases of ota2, and they share otaMoveValue.
    /// </summary>
    bool policeStop, otsuAway, otsuStop, moveAudience, moveOta, rightOta, leftOta;
    bool getGun;
    float policeMoveValue, otsuMoveValue, audienceMoveValue, otaMoveValue;

    int thisStageNo = 11;

    void Start()
    {
        prefabs = GameObject.Find("Prefabs");
        uiManager = GameObject.Find("UIManager").GetComponent<UIManager>();
        blockPanel = prefabs.transform.Find("BlockPanel").gameObject;

        SendAnalytics("Start");
    }

    void FixedUpdate()
    {
        // Escape walk: 200 ticks × 10 = 2000 units. Both pacing flags are cleared at the end, so
        // ota2 stops when the stage clears.
        if (otsuAway && otsuMoveValue < 200)
        {
            otsu1.SetActive(true);
            otsu1.transform.localPosition += new Vector3(10, 0, 0);
            otsuMoveValue++;
        }
        else if (otsuAway && otsuMoveValue >= 200)
        {
            otsuAway = false;
            rightOta = false; leftOta = false;
            Clear();
        }

        // Does not activate otsu1 itself; StickToTaiko already did. Starting at x -384, 70 ticks ×
        // 10 takes otsu1 to x 316.
        if (otsuStop && otsuMoveValue < 70)
        {
            otsu1.transform.localPosition += new Vector3(10, 0, 0);
            otsuMoveValue++;
        }
        else if (otsuStop && otsuMoveValue >= 70)
        {
            otsuStop = false;
            StartCoroutine(OutFlow1());
        }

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

        // The crowd rises 15 ticks × 7 = 105 units, then the escape walk starts.
        if (moveAudience && audienceMoveValue < 15)
        {
            audience2.transform.localPosition += new Vector3(0, 7, 0);
            audienceMoveValue++;
        }
        else if (moveAudience && audienceMoveValue >= 15)
        {
            moveAudience = false;
            otsuAway = true;
        }

        // This is one else-if chain, so exactly one ota phase runs per tick. The entrance covers
        // 42 × -15 = -630 units. After it, ota2 paces 17 × 12 = 204 units right (mirrored) and
        // back, repeating until the escape ends.
        if (moveOta && otaMoveValue < 42)
        {
            ota2.transform.localPosition += new Vector3(-15, 0, 0);
            otaMoveValue++;
        }
        else if (moveOta && otaMoveValue >= 42)
        {
            moveOta = false;
            otaMoveValue = 0;
            rightOta = true;
        }
        else if (rightOta && otaMoveValue < 17)
        {
            ota2.transform.localPosition += new Vector3(12, 0, 0);
            ota2.transform.localScale = new Vector3(-1, 1, 1);
            otaMoveValue++;
            // Setting otsuAway while it is already true changes nothing. The escape is started by
            // whichever comes first, this step or the end of the crowd rise.
            otsuAway = true; //楽団消す
        }
        else if (rightOta && otaMoveValue >= 17)
        {
            rightOta = false;
            otaMoveValue = 0;
            leftOta = true;
        }
        else if (leftOta && otaMoveValue < 17)
        {
            ota2.transform.localPosition += new Vector3(-12, 0, 0);
            ota2.transform.localScale = new Vector3(1, 1, 1);
            otaMoveValue++;
        }
        else if (leftOta && otaMoveValue >= 17)
        {
            leftOta = false;
            otaMoveValue = 0;
            rightOta = true;
        }

        // The gun path fires here once item2 is active after the gun was taken. getGun is reset so
        // the block runs only once. Police start at (-405,130) and end at x 225 after 630 units.
        if (item2.activeSelf && getGun)
        {
            blockPanel.SetActive(true);
            uiManager.BtnsFalse();

            boss14.SetActive(true);
            police1.SetActive(true);
            police1.transform.localPosition = new Vector3(-405, 130, 0);
            policeStop = true;

            getGun = false;
            AudioManager.instance.SoundSE("policeStop");
            AudioManager.instance.SoundSE("ex");
        }
    }

    void Clear()
    {
        // Restores the BGM that StickToDrum switched off.
        if (!AudioManager.pause)
        {
            AudioManager.instance.ChangeBGM("normal");
        }

        uiManager.StageClear("cl,go/cl6");
        AudioManager.instance.SoundSE("CL_a");
        PlayerPrefs.SetInt("PICTURE16", 1);

        SendAnalytics("CL");
        if (PlayerPrefs.GetInt("CLEAR", 0) < thisStageNo) //まっさらならクリア扱い
        {
            PlayerPrefs.SetInt("CLEAR", thisStageNo);
        }
    }

    /// <summary>
    /// Same beats as the stage-10 failure, but the second wait is 1 s.
    /// </summary>
    IEnumerator OutFlow1()
    {
        yield return new WaitForSeconds(0.5f);
        otsu1.SetActive(false);
        otsu2.SetActive(true);
        AudioManager.instance.SoundSE("question");

        yield return new WaitForSeconds(1f);
        uiManager.StageOut("cl,go/go1");
        AudioManager.instance.SoundSE("GO_a");
        SendAnalytics("GO");
    }
    /// <summary>
    /// Shared end for the gun and girl paths: shows the go6 screen and records PICTURE15.
    /// </summary>
    void OutFlow2()
    {
        uiManager.StageOut("cl,go/go6");
        AudioManager.instance.SoundSE("GO_b");
        PlayerPrefs.SetInt("PICTURE15", 1);
        SendAnalytics("GO");
    }

    /// <summary>
    /// Each bin can be opened once; its closed sprite is swapped for the open one. The right bin
    /// reveals the stick and the left bin the gun.
    /// </summary>
    public void TapTrash_R()
    {
        trashbox1_R.SetActive(false);
        trashbox2_R.SetActive(true);
        stick.SetActive(true);
        AudioManager.instance.SoundSE("trash");
    }
    public void TapTrash_L()
    {
        trashbox1_L.SetActive(false);
        trashbox2_L.SetActive(true);
        gun.SetActive(true);
        AudioManager.instance.SoundSE("trash");
    }
    /// <summary>
    /// Taking the gun only sets getGun. The police scene starts later, in FixedUpdate.
    /// </summary>
    public void TapGun()
    {
        boss2.SetActive(false);
        Destroy(gun);
        uiManager.OpenDialog("Item/m132_gun_pop");
        uiManager.NumberCheck(2);
        getGun = true;
    }
    public void TapStick()
    {
        Destroy(stick);
        uiManager.OpenDialog("Item/m48_stick_pop");
        uiManager.NumberCheck(1);
        PlayerPrefs.SetInt("ITEM11", 1);
    }
    /// <summary>
    /// Direct failure path, with no item needed.
    /// </summary>
    public void TapGirl1()
    {
        blockPanel.SetActive(true);
        uiManager.BtnsFalse();

        boss2.SetActive(false);
        boss32.SetActive(true);
        AudioManager.instance.SoundSE("set");

        policeStop = true;
        AudioManager.instance.SoundSE("policeStop");
        AudioManager.instance.SoundSE("ex");
    }
    /// <summary>
    /// Drum path toward the clear. After one second, SetAudience starts the crowd and ota2
    /// movements.
    /// </summary>
    public void StickToDrum()
    {
        blockPanel.SetActive(true);
        uiManager.BtnsFalse();

        boss2.SetActive(false);
        jimi1.SetActive(false);
        boss30.SetActive(true);
        jimi2.SetActive(true);

        Invoke("SetAudience", 1f);
        if (!AudioManager.pause)
        {
            AudioManager.instance.ChangeBGM("no");
            AudioManager.instance.SoundSE("band");
        }
    }
    void SetAudience()
    {
        audience1.SetActive(false);
        audience2.SetActive(true);
        ota2.SetActive(true);

        moveAudience = true;
        moveOta = true;
    }
    /// <summary>
    /// Taiko path toward failure. Placing otsu1 sets the start point of its 700-unit walk.
    /// </summary>
    public void StickToTaiko()
    {
        blockPanel.SetActive(true);
        uiManager.BtnsFalse();

        boss2.SetActive(false);
        boss31.SetActive(true);
        otsuStop = true;
        otsu1.SetActive(true);
        AudioManager.instance.SoundSE("taiko");
        otsu1.transform.localPosition = new Vector3(-384, -168, 0);
    }

    /// <summary>
    /// Uses the same event name as stage 10 with a "Stage11" key.
    /// </summary>
    void SendAnalytics(string action)
    {
        var parameters = new Dictionary<string, object>();
        parameters.Add("Stage11", action);
        AnalyticsEvent.Custom("ST9-16", parameters);
    }
}
