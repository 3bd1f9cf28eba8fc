/*
 * Sets up the title screen. Awake picks the logo sprite and a localized file name from the system
 * language. When the network is reachable, it fetches a promotional panel in two async steps:
 * first a data record holding a URL, then the image file. The panel appears only after both steps
 * succeed, and tapping it opens the fetched URL and logs an analytics event. The start button
 * chooses between the opening scene and stage select, based on a PlayerPrefs flag.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Analytics;
using NCMB;

public class TitleManager : MonoBehaviour
{
    public Image logo;
    public Sprite logo_jp, logo_en, logo_cn, logo_tw, logo_ko;
    public GameObject loadPanel, awakeAdObj;
    public RawImage awakeAdImg;
    string awakeAdURL;
    public string objID_and, objID_ios;
    string fileName;
    /// <summary>
    /// Awake indexes up to 4, so this needs five entries in the order Japanese, English, Simplified
    /// Chinese, Traditional Chinese, Korean.
    /// </summary>
    [HideInInspector] public string[] file_localize;

    void Awake()
    {
        if (Application.systemLanguage == SystemLanguage.Japanese)
        {
            logo.sprite = logo_jp;
            fileName = file_localize[0];
        }
        else if (Application.systemLanguage == SystemLanguage.English)
        {
            logo.sprite = logo_en;

            fileName = file_localize[1];
        }
        else if (Application.systemLanguage == SystemLanguage.ChineseSimplified)
        {
            logo.sprite = logo_cn;
            fileName = file_localize[2];
        }
        else if (Application.systemLanguage == SystemLanguage.ChineseTraditional)
        {
            logo.sprite = logo_tw;
            fileName = file_localize[3];
        }
        else if (Application.systemLanguage == SystemLanguage.Korean)
        {
            logo.sprite = logo_ko;
            fileName = file_localize[4];
        }
        else
        {
            // Any other language uses the English logo and file.
            logo.sprite = logo_en;
            fileName = file_localize[1];
        }

        // When offline, no fetch runs and the load panel is not shown.
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            GetAwakeAdData();

            loadPanel.SetActive(true);
            Invoke("LoadFinish", 0.3f);
        }
    }
    void LoadFinish()
    {
        loadPanel.SetActive(false);
    }

    public void TapStartBtn()
    {
        loadPanel.SetActive(true);
        AudioManager.instance.SoundSE("s_OK");

        // A missing key reads as 0, so only a saved value of 1 skips the opening.
        int firstOpen = PlayerPrefs.GetInt("FirstOpen");
        if (firstOpen == 1) { SceneManager.LoadScene("StageSelect"); }
        else { SceneManager.LoadScene("Opening"); }
    }
    public void TapDelete()
    {
        // Erases every saved key, including CLEAR progress and item and picture flags.
        PlayerPrefs.DeleteAll();
    }

    void GetAwakeAdData()
    {
        // The record's object id depends on platform: iOS uses objID_ios and every other platform
        // uses objID_and. A failed fetch leaves awakeAdURL unset and the panel hidden.
        NCMBObject awakeAdData = new NCMBObject("skipwork");
        awakeAdData.ObjectId = Application.platform == RuntimePlatform.IPhonePlayer ? objID_ios : objID_and;
        awakeAdData.FetchAsync((NCMBException e) =>
        {
            if (e == null)
            {
                awakeAdURL = (string)awakeAdData["URL"];

                GetAwakeAdFile();
            }
        });
    }
    void GetAwakeAdFile()
    {
        NCMBFile file = new NCMBFile(fileName);
        file.FetchAsync((byte[] fileData, NCMBException error) =>
        {
            if (error == null)
            {
                awakeAdObj.SetActive(true);

                // LoadImage resizes the 0×0 texture to match the decoded image.
                Texture2D tex = new Texture2D(0, 0);
                tex.LoadImage(fileData);
                awakeAdImg.texture = tex;
                awakeAdImg.color = new Color(255, 255, 255, 255);
            }
        });
    }

    public void TapAdCloseBtn()
    {
        AudioManager.instance.SoundSE("s_OK");
        Destroy(awakeAdObj);
    }
    public void TapAwakeAd()
    {
        // The panel only appears after the URL was read, so awakeAdURL is set whenever this tap is
        // possible.
        Application.OpenURL(awakeAdURL);

        var parameters = new Dictionary<string, object>();
        parameters.Add("Title", "PanelAd");
        AnalyticsEvent.Custom("iconLink", parameters);
    }
}
