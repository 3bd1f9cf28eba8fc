/*
 * Runs Stage24's finale. The player collects a helmet, drags it onto the bike, then taps the
 * character. That fades out, swaps in the new bike, fades back in and lets it ride off before the
 * End scene loads. FixedUpdate drives the fades and the ride through flags and one shared counter,
 * fadeValue, which works because the fade-out, fade-in and ride never overlap. endStart tells the
 * end of a fade-out whether to set up the bike or load End.
 */
using UnityEngine.Analytics;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Stage24Manager : MonoBehaviour
{
    GameObject      prefabs;
    GameObject      blockPanel;
    UIManager       uiManager;
    public GameObject rightBtn;
    public GameObject hintBtn;
    public GameObject menuBtn;
    public GameObject itemList;
    public GameObject stageNo;
    public GameObject otsu7;
    public GameObject otsu8;
    public GameObject met;
    public GameObject bike1;
    public GameObject bike3;
    public GameObject bike4;
    public GameObject fadePanel;
    public Image      fadePanel_image;
    
    /// <summary>
    /// Set only by MetToBike. Until then, TapOtsu does nothing.
    /// </summary>
    private bool      usedMet;
    private bool      fadeOut;
    private bool      fadeIn;
    private bool      bikeAway;
    private bool      endStart;
    private float     fadeValue;
    private float     bikeMoveValue;

    void Start()
    {
        // Transform.Find also reaches inactive children, so BlockPanel can be found under Prefabs
        // while hidden.
        prefabs = GameObject.Find("Prefabs");
        uiManager = GameObject.Find("UIManager").GetComponent<UIManager>();
        blockPanel = prefabs.transform.Find("BlockPanel").gameObject;

        SendAnalytics("Start");
        if (!AudioManager.pause)
        {
            AudioManager.instance.ChangeBGM("st25");
        }
    }

    void FixedUpdate()
    {
        // 150 ticks of 0.008 add 1.2 alpha, more than the 1 needed for full black.
        if (fadeOut && fadeValue < 150)
        {
            fadePanel_image.color += new Color(0, 0, 0, 0.008f);
            fadeValue++;
        }
        else if (fadeOut && fadeValue >= 150)
        {
            fadeOut = false;
            fadeValue = 0;

            // The first fade-out, with endStart false, clears the HUD and swaps the bike. The
            // second, set when the ride ends, loads End and sends the CL event.
            if (!endStart)
            {
                UIdelete();
                SetBike();
            }
            else if (endStart)
            {
                SceneManager.LoadScene("End");
                SendAnalytics("CL");
            }
        }

        if (fadeIn && fadeValue < 150)
        {
            fadePanel_image.color -= new Color(0, 0, 0, 0.008f);
            fadeValue++;
        }
        else if (fadeIn && fadeValue >= 150)
        {
            fadeIn = false;
            fadeValue = 0;
            // The ride starts 1.5 s after the screen has faded back in.
            Invoke("StartBike", 1.5f);
        }

        if (bikeAway && bikeMoveValue < 100)
        {
            // 100 ticks of -8 move the bike 800 units left. The ride's end sets endStart together
            // with the second fade-out.
            bike4.transform.localPosition += new Vector3(-8, 0, 0);
            bikeMoveValue++;
        }
        else if (bikeAway && bikeMoveValue >= 100)
        {
            bikeAway = false;
            fadeOut = true;
            endStart = true;
        }
    }

    //お疲れ様帰路へ
    void StartBike()
    {
        bikeAway = true;
        AudioManager.instance.SoundSE("bike");
    }

    //画面暗転前にくせのアイテム画面削除
    void UIdelete()
    {
        rightBtn.SetActive(false);
        hintBtn.SetActive(false);
        menuBtn.SetActive(false);
        itemList.SetActive(false);
        stageNo.SetActive(false);
    }

    //くせからオートバイをプレゼント
    void SetBike()
    {
        bike3.SetActive(false);
        otsu8.SetActive(false);
        bike4.SetActive(true);
        AudioManager.instance.SoundSE("set");
        fadeIn = true;
    }

    //metタップ時
    public void TapMet()
    {
        Destroy(met);
        // The helmet object is destroyed, its dialog opens and ITEM25 is saved as obtained.
        uiManager.OpenDialog("Item/m127_met_pop");
        uiManager.NumberCheck(1);
        PlayerPrefs.SetInt("ITEM25", 1);
    }

    //オートバイタップ時
    public void TapOtsu()
    {
        //メットを持っていたら
        if (usedMet)
        {
            // Shows the block panel and moves bike3 before the coroutine swaps the character and
            // starts the fade-out.
            blockPanel.SetActive(true);
            bike3.transform.localPosition = new Vector3(-153, 20, 0);
            StartCoroutine(TapOtsu_2());
        }
    }

    //メットをかぶせループ
    private IEnumerator TapOtsu_2()
    {
        yield return new WaitForSeconds(0.5f);
        otsu7.SetActive(false);
        otsu8.SetActive(true);
        AudioManager.instance.SoundSE("boss4");
        yield return new WaitForSeconds(0.5f);
        // The panel is activated before fadeOut is set, so the fade has something to show.
        fadePanel.SetActive(true);
        fadeOut = true;
    }

    //メットをバイクにセットする
    public void MetToBike()
    {
        bike1.SetActive(false);
        bike3.SetActive(true);
        usedMet = true;
        AudioManager.instance.SoundSE("set");
    }

    private void SendAnalytics(string action)
    {
        var parameters = new Dictionary<string, object>();
        // Every event uses the name ST17-24 and puts the given action under the key Stage.
        parameters.Add("Stage", action);
        AnalyticsEvent.Custom("ST17-24", parameters);
    }
}
