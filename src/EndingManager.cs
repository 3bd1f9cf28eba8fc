/*
 * Runs the ending scene. A black panel fades out while two background strips scroll right in a
 * loop. After three strip resets, a boss line shows, a character walks left and a button appears.
 * FixedUpdate drives every movement with per-tick counters and hands timed steps to coroutines.
 * Tapping the button saves clear progress, stops the scrolling and opens a chain of panels that
 * ends in a review prompt. Meanwhile, when online, Start fetches three promo icons and a localized
 * panel ad from NCMB. The ad appears between the review prompt and StageSelect only if its image
 * has finished loading.
 */
using UnityEngine.Analytics;
using NCMB;
using Random = UnityEngine.Random;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class EndingManager : MonoBehaviour
{
    public GameObject fadePanel;
    public Image      fadePanel_image;
    public GameObject back1;
    public GameObject back2;
    public GameObject otte;
    public GameObject bossSerif;
    public GameObject endAppsPanel;
    public GameObject endReviewPanel;
    public GameObject toBeBtn;
    public GameObject nextBtn;

    /// <summary>
    /// Counts background resets made by Refresh. FixedUpdate starts the boss line when this reaches
    /// 3 and then bumps it to 4, so the coroutine starts only once.
    /// </summary>
    private int   refreshCount;
    private int   languageNo;
    private float back1Value;
    private float back2Value;
    private float fadeValue;
    private float otteValue;
    private bool  fadeIn;
    private bool  firstView;
    private bool  stopMove;
    private bool  otteMove;
    /// <summary>
    /// Becomes true only after the localized ad image has loaded. The review buttons read it to
    /// choose between showing the ad and going straight to StageSelect.
    /// </summary>
    private bool  getPanelAd;

    //icon
    public GameObject icon1obj;
    public GameObject icon2obj;
    public GameObject icon3obj;
    public RawImage   icon1_img;
    public RawImage   icon2_img;
    public RawImage   icon3_img;
    /// <summary>
    /// Filled by GetIcon1Data, GetIcon2Data and GetIcon3Data from a record's URL field, and only
    /// after that icon's image has loaded.
    /// </summary>
    private string    icon1URL;
    private string    icon2URL;
    private string    icon3URL;

    //awake
    public GameObject awakeAdObj;
    public RawImage   awakeAdImg;
    private string    awakeAdURL;
    /// <summary>
    /// Start reads indices 0 to 4 for Japanese, English, Simplified Chinese, Traditional Chinese
    /// and Korean, so this array needs at least five entries. Index 1 also serves every other
    /// language.
    /// </summary>
    public  string[]  file_localize;
    /// <summary>
    /// NCMB object ids for the panel ad record. GetPanelAdData picks one of the pair by platform.
    /// </summary>
    public  string    objID_and;
    public  string    objID_ios;
    /// <summary>
    /// Set in Start from file_localize and read by GetPanelAdFile. That fetch chain begins in Start
    /// after this value is assigned.
    /// </summary>
    private string    fileName;

    void Awake()
    {
        // The panel is active and fadeIn is set here, so the very first FixedUpdate begins fading
        // it out.
        fadePanel.SetActive(true);
        fadeIn = true;
    }

    void Start()
    {
        if (Application.systemLanguage == SystemLanguage.Japanese)
        {
            languageNo = 0;
            fileName   = file_localize[0];
        }
        else if (Application.systemLanguage == SystemLanguage.English)
        {
            languageNo = 1;
            fileName   = file_localize[1];
        }
        else if (Application.systemLanguage == SystemLanguage.ChineseSimplified)
        {
            languageNo = 2;
            fileName   = file_localize[2];
        }
        else if (Application.systemLanguage == SystemLanguage.ChineseTraditional)
        {
            languageNo = 3;
            fileName   = file_localize[3];
        }
        else if (Application.systemLanguage == SystemLanguage.Korean)
        {
            languageNo = 4;
            fileName   = file_localize[4];
        }
        else
        {
            languageNo = 1;
            fileName   = file_localize[1];
        }

        if (!AudioManager.pause)
        {
            AudioManager.instance.ChangeBGM("end");
        }

        // Icons and the ad are fetched only when some network is reachable. Offline, the icon URLs
        // stay null and getPanelAd stays false, so the review buttons go straight to StageSelect.
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            GetIconFile();
            GetPanelAdData();
        }
    }


    //キャラ走らせ・暗転
    void FixedUpdate()
    {
        // Each fixed tick lowers alpha by 0.008. Over 200 ticks that removes 1.6, enough to clear
        // a fully opaque panel, taking about 4 seconds at Unity's default 0.02 s fixed step.
        if (fadeIn && fadeValue < 200)
        {
            fadePanel_image.color += new Color(0, 0, 0, -0.008f);
            fadeValue++;
        }
        else if (fadeIn && fadeValue >= 200)
        {
            fadeIn    = false;
            fadeValue = 0;
        }

        // back1's first pass is 200 ticks of 7.2 units (1440 units). After the reset to x -2160,
        // every pass is 400 ticks (2880 units) and ends at x 720.
        if (!firstView)
        {
            if (!stopMove && back1Value < 200)
            {
                back1.transform.localPosition += new Vector3(7.2f, 0, 0);
                back1Value++;
            }
            else if (!stopMove && back1Value >= 200)
            {
                back1Value  = 0;
                firstView = true;
                Refresh("back1");
            }
        }
        else if (firstView)
        {
            if (!stopMove && back1Value < 400)
            {
                back1.transform.localPosition += new Vector3(7.2f, 0, 0);
                back1Value++;
            }
            else if (!stopMove && back1Value >= 400)
            {
                back1Value = 0;
                Refresh("back1");
            }
        }

        // back2 always runs full 400-tick passes. Tracing both strips: back1 resets at tick 201,
        // back2 at tick 401 and back1 again at tick 602, which is the third reset.
        if (!stopMove && back2Value < 400)
        {
            back2.transform.localPosition += new Vector3(7.2f, 0, 0);
            back2Value++;
        }
        else if (!stopMove && back2Value >= 400)
        {
            back2Value = 0;
            Refresh("back2");
        }

        // Only the value 3 triggers this. Later resets keep incrementing the counter past 4, so
        // the boss line never restarts.
        if (refreshCount == 3)
        {
            refreshCount++;
            StartCoroutine(BossSerif());
        }

        // The character walks 100 ticks of -3, or 300 units left. Clearing otteMove stops this
        // branch before FinishEnd could be started twice.
        if (otteMove && otteValue < 100)
        {
            otte.transform.localPosition += new Vector3(-3, 0, 0);
            otteValue++;
        }
        else if (otteMove && otteValue >= 100)
        {
            otteMove = false;
            StartCoroutine(FinishEnd());
        }
    }

    //背景動き直し
    void Refresh(string movedBack)
    {
        // Sends the named strip back to x -2160 for another pass. refreshCount rises on every
        // call, even for a name other than back1 or back2.
        if (movedBack == "back1")
        {
            back1.transform.localPosition = new Vector3(-2160, 0, 0);
        }
        else if (movedBack == "back2")
        {
            back2.transform.localPosition = new Vector3(-2160, 0, 0);
        }

        refreshCount++;
    }

    //ボスのセリフ
    private IEnumerator BossSerif()
    {
        // The boss line stays up for 3 s. After 2 s more, otteMove lets FixedUpdate start the
        // walk.
        bossSerif.SetActive(true);
        yield return new WaitForSeconds(3);
        bossSerif.SetActive(false);
        yield return new WaitForSeconds(2);
        otteMove = true;
    }

    //エンディングクリア
    private IEnumerator FinishEnd()
    {
        // FinishEnd waits 2 s after the walk before showing the button.
        yield return new WaitForSeconds(2);
        toBeBtn.SetActive(true);
        AudioManager.instance.SoundSE("s_OK");
    }

    //TO BE
    public void TapToBeBtn()
    {
        //クリア初回
        if (PlayerPrefs.GetInt("CLEAR", 0) < 24)
        {
            // CLEAR is only raised, never lowered, so a saved value of 24 or more is left alone.
            // ITEM_NEW is set only when CLEAR actually rises.
            PlayerPrefs.SetInt("CLEAR",    24);
            PlayerPrefs.SetInt("ITEM_NEW", 1);
        }

        // ITEM26 is set on every tap. stopMove freezes both strips, because every branch that
        // moves them checks it.
        PlayerPrefs.SetInt("ITEM26", 1);
        stopMove = true;
        endAppsPanel.SetActive(true);
        // The next button appears 3 s after the apps panel opens.
        Invoke("OpenNext", 3f);
        AudioManager.instance.SoundSE("s_OK");
    }

    //NEXT表示
    void OpenNext()
    {
        nextBtn.SetActive(true);
    }

    //完成度上げる！->NEXT
    public void TapAppsNext()
    {
        endAppsPanel.SetActive(false);
        endReviewPanel.SetActive(true);
        AudioManager.instance.SoundSE("GO_a");
    }

    //ReviewYes
    public void TapReviewYes()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.ZenneLio.skipwork");

        // The ad panel is offered only if its image finished loading. Otherwise the scene switches
        // to StageSelect, with normal music unless audio is paused.
        if (getPanelAd)
        {
            endReviewPanel.SetActive(false);
            awakeAdObj.SetActive(true);
            AudioManager.instance.SoundSE("s_get");
        }
        else
        {
            SceneManager.LoadScene("StageSelect");
            if (!AudioManager.pause)
            {
                AudioManager.instance.ChangeBGM("normal");
            }
        }

        // The analytics event is sent after either branch, including after LoadScene has been
        // requested.
        var parameters = new Dictionary<string, object>();
        parameters.Add("Review", "Yes");
        AnalyticsEvent.Custom("inGameAction", parameters);
    }

    //ReviewNo
    public void TapReviewNo()
    {
        // Follows the same branching as TapReviewYes but opens no store page, and only the
        // analytics value differs.
        if (getPanelAd)
        {
            endReviewPanel.SetActive(false);
            awakeAdObj.SetActive(true);
            AudioManager.instance.SoundSE("s_get");
        }
        else
        {
            SceneManager.LoadScene("StageSelect");
            if (!AudioManager.pause)
            {
                AudioManager.instance.ChangeBGM("normal");
            }
        }

        var parameters = new Dictionary<string, object>();
        parameters.Add("Review", "No");
        AnalyticsEvent.Custom("inGameAction", parameters);
    }

    private void GetIconFile()
    {
        NCMBFile icon1 = new NCMBFile("icon1");
        // The three fetches run independently. An icon is hidden if either its image fetch or its
        // URL fetch fails. Between the two fetches it shows its image, but taps do nothing because
        // its URL is still null.
        icon1.FetchAsync((byte[] fileData, NCMBException error) =>
        {
            if (error != null)
            {
                //画像取得に失敗した時の処理
                icon1obj.SetActive(false);
            }
            else
            {
                //画像取得に成功した時の処理
                Texture2D texture1 = new Texture2D(0, 0);
                // LoadImage resizes the 0x0 texture to the decoded image's size.
                texture1.LoadImage(fileData);

                icon1_img.texture = texture1;
                icon1_img.color   = new Color(255, 255, 255, 255);
                GetIcon1Data();
            }
        });

        NCMBFile icon2 = new NCMBFile("icon2");
        icon2.FetchAsync((byte[] fileData, NCMBException error) =>
        {
            if (error != null)
            {
                //画像取得に失敗した時の処理
                icon2obj.SetActive(false);
            }
            else
            {
                //画像取得に成功した時の処理
                Texture2D texture2 = new Texture2D(0, 0);
                texture2.LoadImage(fileData);

                icon2_img.texture = texture2;
                icon2_img.color   = new Color(255, 255, 255, 255);
                GetIcon2Data();
            }
        });

        NCMBFile icon3 = new NCMBFile("icon3");
        icon3.FetchAsync((byte[] fileData, NCMBException error) =>
        {
            if (error != null)
            {
                //画像取得に失敗した時の処理
                icon3obj.SetActive(false);
            }
            else
            {
                //画像取得に成功した時の処理
                Texture2D texture3 = new Texture2D(0, 0);
                texture3.LoadImage(fileData);

                icon3_img.texture = texture3;
                icon3_img.color   = new Color(255, 255, 255, 255);
                GetIcon3Data();
            }
        });
    }

    private void GetIcon1Data()
    {
        //NCMBから、IconURLを撮ってくる
        NCMBObject icon1data = new NCMBObject("skipwork");
        icon1data.ObjectId = "RKISmaUAEctANxi9";
        // A failed record fetch hides icon1 even though its image already loaded. On success, the
        // URL field is cast to string.
        icon1data.FetchAsync((NCMBException e) =>
        {
            if (e != null)
            {
                //取得失敗時の処理
                icon1obj.SetActive(false);
            }
            else
            {
                //取得成功時の処理
                icon1URL = (string) icon1data["URL"];
            }
        });
    }

    private void GetIcon2Data()
    {
        //NCMBから、IconURLを撮ってくる
        NCMBObject icon2data = new NCMBObject("skipwork");
        icon2data.ObjectId = "ljkvEKLwvSlQIrPT";
        // Same as GetIcon1Data, for icon2 and icon2URL.
        icon2data.FetchAsync((NCMBException e) =>
        {
            if (e != null)
            {
                //取得失敗時の処理
                icon2obj.SetActive(false);
            }
            else
            {
                //取得成功時の処理
                icon2URL = (string) icon2data["URL"];
            }
        });
    }

    private void GetIcon3Data()
    {
        //NCMBから、IconURLを撮ってくる
        NCMBObject icon3data = new NCMBObject("skipwork");
        icon3data.ObjectId = "LZjJXnfXFS6C4syX";
        // Same as GetIcon1Data, for icon3 and icon3URL.
        icon3data.FetchAsync((NCMBException e) =>
        {
            if (e != null)
            {
                //取得失敗時の処理
                icon3obj.SetActive(false);
            }
            else
            {
                //取得成功時の処理
                icon3URL = (string) icon3data["URL"];
            }
        });
    }

    public void TapIcon1obj()
    {
        // icon1URL stays null until GetIcon1Data succeeds, and a tap before that does nothing.
        if (icon1URL == null) { return; }
        Application.OpenURL(icon1URL);

        // The analytics event fires only when a URL was present and opened.
        var parameters = new Dictionary<string, object>();
        parameters.Add("Ending", "Icon1");
        AnalyticsEvent.Custom("iconLink", parameters);
    }

    public void TapIcon2obj()
    {
        if (icon2URL == null) { return; }
        Application.OpenURL(icon2URL);

        var parameters = new Dictionary<string, object>();
        parameters.Add("Ending", "Icon2");
        AnalyticsEvent.Custom("iconLink", parameters);
    }

    public void TapIcon3obj()
    {
        if (icon3URL == null) { return; }
        Application.OpenURL(icon3URL);

        var parameters = new Dictionary<string, object>();
        parameters.Add("Ending", "Icon3");
        AnalyticsEvent.Custom("iconLink", parameters);
    }


    //Awake
    private void GetPanelAdData()
    {
        NCMBObject awakeAdData = new NCMBObject("skipwork");
        // objID_ios on an iPhone, objID_and elsewhere.
        awakeAdData.ObjectId = Application.platform == RuntimePlatform.IPhonePlayer ? objID_ios : objID_and;
        // Failure is silently ignored here, so getPanelAd stays false and the review buttons skip
        // the ad.
        awakeAdData.FetchAsync((NCMBException e) =>
        {
            if (e == null)
            {
                //取得成功時の処理
                awakeAdURL = (string) awakeAdData["URL"];
                // The image is requested only after the URL arrives, so by the time getPanelAd
                // becomes true, awakeAdURL is already set.
                GetPanelAdFile();
            }
        });
    }

    private void GetPanelAdFile()
    {
        // Uses the language-specific name chosen in Start.
        NCMBFile awake = new NCMBFile(fileName);
        awake.FetchAsync((byte[] fileData, NCMBException error) =>
        {
            if (error == null)
            {
                //画像取得に成功した時の処理
                Texture2D texture = new Texture2D(0, 0);
                texture.LoadImage(fileData);

                awakeAdImg.texture = texture;
                awakeAdImg.color   = new Color(255, 255, 255, 255);
                // Setting this flag is the only way the review buttons will show the ad panel.
                getPanelAd         = true;
            }
        });
    }

    public void TapAdCloseBtn()
    {
        awakeAdObj.SetActive(false);
        // Closing the ad ends the ending scene, with the same StageSelect switch the review
        // buttons use.
        SceneManager.LoadScene("StageSelect");
        if (!AudioManager.pause)
        {
            AudioManager.instance.ChangeBGM("normal");
        }

        AudioManager.instance.SoundSE("s_OK");
    }

    public void TapAwakeAd()
    {
        // The ad panel only opens once getPanelAd is true, which happens after GetPanelAdData has
        // read this URL.
        Application.OpenURL(awakeAdURL);

        var parameters = new Dictionary<string, object>();
        parameters.Add("Ending", "PanelAd");
        AnalyticsEvent.Custom("iconLink", parameters);
    }
}
