/*
 * Runs the footer of a menu scene: it opens panels, loads the library scenes, toggles sound
 * through AudioManager's static state, opens external pages and logs an analytics event for most
 * taps. Start makes the sound button match AudioManager.pause and shows "new" badges from the
 * PlayerPrefs flags PIC_NEW and ITEM_NEW, which the two library buttons reset. When the device
 * reports reachability, opening the apps panel fetches three icon images from NCMB. A successful
 * image fetch then triggers a record fetch that stores that icon's link URL, and either failure
 * hides the icon object. Icon taps open the stored URL once it has arrived.
 */
using System.Collections.Generic;
using UnityEngine;
using NCMB;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Analytics;

public class FooterAreaManager : MonoBehaviour
{
    public GameObject appsPanel;

    /// <summary>
    /// TapAppsBtn sets this text from one of the five strings below based on the system language;
    /// the Chinese and Korean branches also swap the font and set the size to 50.
    /// </summary>
    public Text bossSerif;
    [Multiline]
    public string jpText, enText, cnText, twText, koText;

    public GameObject settingPanel;
    public Image soundBtn;
    public Sprite soundOn, soundOff;

    public GameObject loadPanel;

    public GameObject picNew, itemNew;

    public GameObject icon1obj, icon2obj, icon3obj;
    public RawImage icon1_img, icon2_img, icon3_img;

    /// <summary>
    /// Set asynchronously by the GetIconNData callbacks and null until then, which is what the icon
    /// tap handlers check.
    /// </summary>
    private string icon1URL, icon2URL, icon3URL;

    /// <summary>
    /// Set in TapAppsBtn: 0 Japanese, 1 English or any unlisted language, 2 Simplified Chinese, 3
    /// Traditional Chinese, 4 Korean.
    /// </summary>
    private int languageNo;
    public Font zhFont, koFont;

    // Start is called before the first frame update
    void Start()
    {
        //サウンド設定
        if(AudioManager.pause == false)
        {
            // AudioManager.pause is read through the class, so it is shared state and the sprite
            // reflects whatever sound setting earlier scenes left.
            soundBtn.GetComponent<Image>().sprite = soundOn;
        }
        else if(AudioManager.pause == true)
        {
            soundBtn.GetComponent<Image>().sprite = soundOff;
        }

        //New表記
        if(PlayerPrefs.GetInt("PIC_NEW", 0) == 1)
        {
            picNew.SetActive(true);
        }
        if(PlayerPrefs.GetInt("ITEM_NEW", 0) == 1)
        {
            itemNew.SetActive(true);
        }
    }


    public void TapPictureLibraryBtn()
    {
        // The loading panel is activated before the scene load is requested.
        loadPanel.SetActive(true);
        SceneManager.LoadScene("PictureLibrary");
        AudioManager.instance.SoundSE("s_OK");

        if(picNew == enabled)
        {
            // Resetting the stored flag to 0 keeps the badge hidden the next time Start runs.
            PlayerPrefs.SetInt("PIC_NEW", 0);
            picNew.SetActive(false);
        }

        // The footer taps that log share the event name "scelectAction", and the "Footer" key
        // names the button that was tapped.
        AnalyticsEvent.Custom("scelectAction", new Dictionary<string, object>
        {
            {"Footer", "Album"}
        });
    }


    public void TapItemLibraryBtn()
    {
        loadPanel.SetActive(true);
        SceneManager.LoadScene("ItemLibrary");
        AudioManager.instance.SoundSE("s_OK");

        if(itemNew == enabled)
        {
            PlayerPrefs.SetInt("ITEM_NEW", 0);
            itemNew.SetActive(false);
        }

        AnalyticsEvent.Custom("scelectAction", new Dictionary<string, object>
        {
            {"Footer", "Item"}
        });
    }


    public void TapAppsBtn()
    {
        //ネット接続状態ならアイコンファイルを取得
        if(Application.internetReachability != NetworkReachability.NotReachable)
        {
            GetIconFile();
        }

        appsPanel.SetActive(true);
        AudioManager.instance.SoundSE("s_OK");

        //言語判定
        if (Application.systemLanguage == SystemLanguage.Japanese)
        {
            bossSerif.text = jpText;
            languageNo = 0;
        }
        else if (Application.systemLanguage == SystemLanguage.English)
        {
            bossSerif.text = enText;
            languageNo = 1;
        }
        else if (Application.systemLanguage == SystemLanguage.ChineseSimplified)
        {
            bossSerif.text = cnText;
            bossSerif.font = zhFont;
            bossSerif.fontSize = 50;
            languageNo = 2;
        }
        else if (Application.systemLanguage == SystemLanguage.ChineseTraditional)
        {
            bossSerif.text = twText;
            bossSerif.font = zhFont;
            bossSerif.fontSize = 50;
            languageNo = 3;
        }
        else if (Application.systemLanguage == SystemLanguage.Korean)
        {
            bossSerif.text = koText;
            bossSerif.font = koFont;
            bossSerif.fontSize = 50;
            languageNo = 4;
        }
        else
        {
            bossSerif.text = enText;
            languageNo = 1;
        }

        AnalyticsEvent.Custom("scelectAction", new Dictionary<string, object>
        {
            {"Footer", "Apps"}
        });
    }


    public void TapFollowBtn()
    {
        Application.OpenURL("https://twitter.com/FENSATIX_Games?lang=ja");

        AnalyticsEvent.Custom("scelectAction", new Dictionary<string, object>
        {
            {"Footer", "FollowMe"}
        });
    }


    public void TapReviewBtn()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.ZenneLio.skipwork");
    }


    public void TapFooterCancelBtn()
    {
        // GameObject.Find only returns active objects. This handler closes the parent of whichever
        // active object is named "FooterCancelBtn", and it needs one to exist, because a null
        // result would throw on the next line.
        GameObject btn = GameObject.Find("FooterCancelBtn");
        GameObject panel = btn.transform.parent.gameObject;
        panel.SetActive(false);
        AudioManager.instance.SoundSE("s_OK");
    }


    public void TapSettingBtn()
    {
        settingPanel.SetActive(true);
        AudioManager.instance.SoundSE("s_OK");

        AnalyticsEvent.Custom("scelectAction", new Dictionary<string, object>
        {
            {"Footer", "Setting"}
        });
    }


    public void TapSoundBtn()
    {
        // Pausing stops the shared AudioSource. Unpausing plays it again and asks ChangeBGM for
        // the "normal" track.
        if (AudioManager.pause == false)
        {
            AudioManager.pause = true;
            AudioManager.audioSource.Stop();
            soundBtn.sprite = soundOff;
        }

        else if (AudioManager.pause == true)
        {
            AudioManager.pause = false;
            AudioManager.audioSource.Play();
            AudioManager.instance.ChangeBGM("normal");
            soundBtn.sprite = soundOn;
        }
    }


    public void TapInfoBtn()
    {
        Application.OpenURL("https://zennelio.co.jp/");
    }


    /// <summary>
    /// The three fetches are started one after another without waiting, so their callbacks can
    /// arrive in any order. Each icon's image, URL and visibility are handled on their own.
    /// </summary>
    private void GetIconFile()
    {
        //アイコン①
        NCMBFile icon1 = new NCMBFile("icon1");
        icon1.FetchAsync((fileData, error) =>
        {
            if (error != null)
            {
                //取得失敗？
                icon1obj.SetActive(false);
            }
            else
            {
                //取得成功
                Texture2D texture = new Texture2D(0, 0);
                texture.LoadImage(fileData);
                icon1_img.texture = texture;
                icon1_img.color = new Color(255, 255, 255, 255);

                //URL取得メソッド発動
                GetIcon1Data();
            }
        });

        //アイコン②
        NCMBFile icon2 = new NCMBFile("icon2");
        icon2.FetchAsync((fileData, error) =>
        {
            if (error != null)
            {
                //取得失敗？
                icon2obj.SetActive(false);
            }
            else
            {
                //取得成功
                Texture2D texture = new Texture2D(0, 0);
                texture.LoadImage(fileData);
                icon2_img.texture = texture;
                icon2_img.color = new Color(255, 255, 255, 255);

                //URL取得メソッド発動
                GetIcon2Data();
            }
        });

        //アイコン③
        NCMBFile icon3 = new NCMBFile("icon3");
        icon3.FetchAsync((fileData, error) =>
        {
            if (error != null)
            {
                //取得失敗？
                icon3obj.SetActive(false);
            }
            else
            {
                //取得成功
                Texture2D texture = new Texture2D(0, 0);
                texture.LoadImage(fileData);
                icon3_img.texture = texture;
                icon3_img.color = new Color(255, 255, 255, 255);

                //URL取得メソッド発動
                GetIcon3Data();
            }
        });
    }


    /// <summary>
    /// Fetches one fixed record from the "skipwork" class by object ID and copies its "URL" field.
    /// On error the icon is hidden even if its image has already loaded.
    /// </summary>
    private void GetIcon1Data()
    {
        NCMBObject icon1data = new NCMBObject("skipwork");
        icon1data.ObjectId = "RKISmaUAEctANxi9";
        icon1data.FetchAsync((NCMBException e) =>
        {
            if(e != null)
            {
                //エラー
                icon1obj.SetActive(false);
            }
            else
            {
                icon1URL = (string)icon1data["URL"];
            }
        });
    }


    /// <summary>
    /// Same pattern as GetIcon1Data, with this icon's record ID, field and object.
    /// </summary>
    private void GetIcon2Data()
    {
        NCMBObject icon2data = new NCMBObject("skipwork");
        icon2data.ObjectId = "ljkvEKLwvSlQIrPT";
        icon2data.FetchAsync((NCMBException e) =>
        {
            if (e != null)
            {
                //エラー
                icon2obj.SetActive(false);
            }
            else
            {
                icon2URL = (string)icon2data["URL"];
            }
        });
    }


    private void GetIcon3Data()
    {
        NCMBObject icon3data = new NCMBObject("skipwork");
        icon3data.ObjectId = "LZjJXnfXFS6C4syX";
        icon3data.FetchAsync((NCMBException e) =>
        {
            if (e != null)
            {
                //エラー
                icon3obj.SetActive(false);
            }
            else
            {
                icon3URL = (string)icon3data["URL"];
            }
        });
    }


    public void TapIcon1obj()
    {
        // icon1URL stays null until the record fetch succeeds, and a tap before that does nothing.
        if(icon1URL == null) { return; }
        Application.OpenURL(icon1URL);

        // The analytics event is sent only after a URL has been opened, so taps made before the
        // URL arrives are not logged.
        AnalyticsEvent.Custom("iconLink", new Dictionary<string, object>
        {
            {"Scelect", "Icon1"}
        });
    }


    public void TapIcon2obj()
    {
        if(icon2URL == null) { return; }
        Application.OpenURL(icon2URL);

        AnalyticsEvent.Custom("iconLink", new Dictionary<string, object>
        {
            {"Scelect", "Icon2"}
        });
    }


    public void TapIcon3obj()
    {
        if(icon3URL == null) { return; }
        Application.OpenURL(icon3URL);

        AnalyticsEvent.Custom("iconLink", new Dictionary<string, object>
        {
            {"Scelect", "Icon3"}
        });
    }
}
