/*
 * Runs the picture album screen. Start picks a language number and CSV name, hides the ad when
 * offline, then calls LoadCSV and Localize. LoadCSV splits the CSV into picture rows and hint
 * rows, and RefreshThumbnail locks each picture whose PlayerPrefs key "PICTUREn" is 0 and shows
 * its HintKey child. Tapping a hint key shows that hint's text in a panel. The view-hint button
 * asks AdManager for a rewarded ad when online and shows a localized error when offline.
 * ReturnReward and OpenCantLoad handle results from outside this class, and both error paths log
 * analytics.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Analytics;

public class PictureLibraryManager : MonoBehaviour
{
    public GameObject ad;

    public Text headerText;
    public string headerText_jp, headerText_en, headerText_cn, headerText_tw, headerText_ko;

    public GameObject dialogPanel;
    public Image pictureImage;
    public Text pictureStatusText;

    public Image[] thumbnails;
    public Sprite noGet;

    public GameObject hintPanel;
    public Text hintLogText;

    public GameObject viewHintBtn;
    public Image viewHintBtn_image;
    public Sprite viewHint_jp, viewHint_en, viewHint_cn, viewHint_ko;
    public Text hintPanelFrameText;
    public string[] hintPanelFrame;

    public GameObject errorPanel;
    public Text errorText;
    private string localizedCantCaution, localizedCantLoad;
    /// <summary>
    /// Localize indexes these arrays by languageNo from 0 to 4, so each needs at least five
    /// entries; hintPanelFrame has the same requirement.
    /// </summary>
    public string[] cantCautionText, cantLoadText;

    public Font zhFont, koFont;

    private string statusFileName;
    private TextAsset csvFile;
    private int languageNo;
    private List<string[]> pictureDatabase = new List<string[]>();
    private List<string[]> hintKeyDatabase = new List<string[]>();


    private void Start()
    {
        //言語判定
        if (Application.systemLanguage == SystemLanguage.Japanese)
        {
            languageNo = 0;
            statusFileName = "PictureDatabase_jp";
        }
        else if (Application.systemLanguage == SystemLanguage.English)
        {
            languageNo = 1;
            statusFileName = "PictureDatabase_en";
        }
        else if (Application.systemLanguage == SystemLanguage.ChineseSimplified)
        {
            languageNo = 2;
            statusFileName = "PictureDatabase_cn";
        }
        else if (Application.systemLanguage == SystemLanguage.ChineseTraditional)
        {
            languageNo = 3;
            statusFileName = "PictureDatabase_tw";
        }
        else if (Application.systemLanguage == SystemLanguage.Korean)
        {
            languageNo = 4;
            statusFileName = "PictureDatabase_ko";
        }
        else
        {
            languageNo = 1;
            statusFileName = "PictureDatabase_en";
        }

        //オフラインならバナー非表示
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            ad.SetActive(false);
        }

        LoadCSV();
        Localize();
    }


    /// <summary>
    /// Start sets languageNo to a value from 0 to 4, so exactly one branch runs. Traditional
    /// Chinese reuses the Simplified Chinese hint button sprite.
    /// </summary>
    void Localize()
    {
        if(languageNo == 0)
        {
            headerText.text = headerText_jp;
            viewHintBtn_image.sprite = viewHint_jp;
            hintPanelFrameText.text = hintPanelFrame[0];
            localizedCantCaution = cantCautionText[0];
            localizedCantLoad = cantLoadText[0];
        }
        else if(languageNo == 1)
        {
            headerText.text = headerText_en;
            viewHintBtn_image.sprite = viewHint_en;
            hintPanelFrameText.text = hintPanelFrame[1];
            localizedCantCaution = cantCautionText[1];
            localizedCantLoad = cantLoadText[1];
        }
        else if (languageNo == 2)
        {
            headerText.text = headerText_cn;
            headerText.font = zhFont;
            viewHintBtn_image.sprite = viewHint_cn;
            hintPanelFrameText.text = hintPanelFrame[2];
            hintPanelFrameText.font = zhFont;
            localizedCantCaution = cantCautionText[2];
            localizedCantLoad = cantLoadText[2];
            errorText.font = zhFont;
            pictureStatusText.font = zhFont;
            hintLogText.font = zhFont;
        }
        else if (languageNo == 3)
        {
            headerText.text = headerText_tw;
            headerText.font = zhFont;
            viewHintBtn_image.sprite = viewHint_cn;
            hintPanelFrameText.text = hintPanelFrame[3];
            hintPanelFrameText.font = zhFont;
            localizedCantCaution = cantCautionText[3];
            localizedCantLoad = cantLoadText[3];
            errorText.font = zhFont;
            pictureStatusText.font = zhFont;
            hintLogText.font = zhFont;
        }
        else if (languageNo == 4)
        {
            headerText.text = headerText_ko;
            headerText.font = koFont;
            viewHintBtn_image.sprite = viewHint_ko;
            hintPanelFrameText.text = hintPanelFrame[4];
            hintPanelFrameText.font = koFont;
            localizedCantCaution = cantCautionText[4];
            localizedCantLoad = cantLoadText[4];
            errorText.font = koFont;
            pictureStatusText.font = koFont;
            hintLogText.font = koFont;
        }
    }


    //CSV読み込み
    void LoadCSV()
    {
        csvFile = Resources.Load("CSV/" + statusFileName) as TextAsset;
        StringReader reader = new StringReader(csvFile.text);

        for (int i = 0; i <= 32; i++)
        {
            string line = reader.ReadLine();
            string[] values = line.Split(';');
            pictureDatabase.Add(values);
        }

        for(int i = 33; i <= 48; i++){
            string line = reader.ReadLine();
            string[] values = line.Split(';');
            hintKeyDatabase.Add(values);
        }

        RefreshThumbnail();
    }


    void RefreshThumbnail()
    {
        // The size is 33 so that picture numbers 1 to 32 index directly; index 0 is unused.
        int[] pictureNumber = new int[33];

        for (int i = 1; i <= 32; i++)
        {
            pictureNumber[i] = PlayerPrefs.GetInt("PICTURE" + i, 0);

            if (pictureNumber[i] == 0)
            {
                thumbnails[i].GetComponent<UnityEngine.EventSystems.EventTrigger>().enabled = false;
                thumbnails[i].sprite = noGet;
                // Transform.Find looks for a direct child named "HintKey". Each locked thumbnail
                // needs one, or .gameObject throws.
                GameObject hintKey = thumbnails[i].transform.Find("HintKey").gameObject;
                hintKey.SetActive(true);
            }
        }
    }


    public void TapReturnBtn()
    {
        SceneManager.LoadScene("StageSelect");
        AudioManager.instance.SoundSE("s_OK");
    }


    public void TapOkBtn()
    {
        dialogPanel.SetActive(false);
        AudioManager.instance.SoundSE("s_OK");
    }


    public void TapThumbnail(int pictureID)
    {
        dialogPanel.SetActive(true);

        string statusText = pictureDatabase[pictureID][1];
        string imageNo = pictureDatabase[pictureID][2];
        OpenItem(statusText, imageNo);
        AudioManager.instance.SoundSE("s_get");
    }


    public void TapHintKey(int keyID)
    {
        hintPanel.SetActive(true);
        // The button is re-shown each time a hint panel opens, after ReturnReward may have hidden
        // it for an earlier hint.
        if (!viewHintBtn.activeSelf)
        {
            viewHintBtn.SetActive(true);
        }

        // keyID indexes hintKeyDatabase, and column 1 holds the hint text.
        string viewText = hintKeyDatabase[keyID][1];
        hintLogText.text = viewText;
        AudioManager.instance.SoundSE("s_OK");
    }


    public void TapViewHintBtn()
    {
        //ネット接続
        if(Application.internetReachability == NetworkReachability.NotReachable)
        {
            errorPanel.SetActive(true);
            errorText.text = localizedCantCaution;

            Error_SendAnalytics(1);
        }
        else
        {
            // "picture" is passed to AdManager.OpenReward to identify this request.
            AdManager.instance.OpenReward("picture");
        }
    }


    public void ReturnReward(int returnNo)
    {
        // Only returnNo 3 hides the button and logs the view; any other value does nothing here.
        if(returnNo == 3)
        {
            viewHintBtn.SetActive(false);

            AnalyticsEvent.Custom("viewReward", new Dictionary<string, object>
            {
                {"Album", "HintView"}
            });
        }
    }


    public void TapCancelBtn()
    {
        hintPanel.SetActive(false);
        AudioManager.instance.SoundSE("s_OK");
    }


    public void OpenCantLoad()
    {
        errorPanel.SetActive(true);
        errorText.text = localizedCantLoad;

        Error_SendAnalytics(2);
    }


    public void TapErrorPanelOK()
    {
        errorPanel.SetActive(false);
        AudioManager.instance.SoundSE("s_OK");
    }


    void OpenItem(string statusText, string imageNo)
    {
        pictureStatusText.text = statusText;
        pictureImage.sprite = Resources.Load<Sprite>("Picture/" + imageNo);
    }


    /// <summary>
    /// Code 1 is the offline case from TapViewHintBtn and code 2 comes from OpenCantLoad. Both are
    /// logged under the "viewReward" event, and the "Error" key tells them apart.
    /// </summary>
    private void Error_SendAnalytics(int errorNo)
    {
        if(errorNo == 1)
        {
            AnalyticsEvent.Custom("viewReward", new Dictionary<string, object>
            {
                {"Error", "NetworkError"}
            });
        }
        else if(errorNo == 2)
        {
            AnalyticsEvent.Custom("viewReward", new Dictionary<string, object>
            {
                {"Error", "AdLoadingError"}
            });
        }
    }
}
