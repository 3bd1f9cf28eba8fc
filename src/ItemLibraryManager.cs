/*
 * Builds the item collection screen. Start picks a per-language CSV name, header text and fonts,
 * and hides the ad when offline. LoadCSV then reads the CSV from Resources into rows split on ';'
 * and calls RefreshThumbnail. That method locks the thumbnails of items whose PlayerPrefs key
 * "ITEMn" is still 0. Tapping an unlocked thumbnail fills the dialog from the CSV row whose index
 * equals the item ID.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ItemLibraryManager : MonoBehaviour
{
    public GameObject ad;

    public Text headerText;
    public string headerText_jp, headerText_en,  headerText_cn, headerText_tw, headerText_ko;

    public GameObject dialogPanel;
    public Text itemNameText, itemStatusText;
    public Image itemImage;

    public Image[] thumbnails;
    public Sprite noGet;

    private string fileName;
    private TextAsset csvFile;
    private List<string[]> itemDatabase = new List<string[]>();

    public Font zhFont, koFont;


    void Start()
    {
        //言語判定
        if (Application.systemLanguage == SystemLanguage.Japanese)
        {
            fileName = "ItemDatabase_jp";
            headerText.text = headerText_jp;
        }
        else if (Application.systemLanguage == SystemLanguage.English)
        {
            fileName = "ItemDatabase_en";
            headerText.text = headerText_en;
        }
        else if (Application.systemLanguage == SystemLanguage.ChineseSimplified)
        {
            fileName = "ItemDatabase_cn";
            headerText.text = headerText_cn;
            headerText.font = zhFont;
            itemNameText.font = zhFont;
            itemStatusText.font = zhFont;
        }
        else if (Application.systemLanguage == SystemLanguage.ChineseTraditional)
        {
            fileName = "ItemDatabase_tw";
            headerText.text = headerText_tw;
            headerText.font = zhFont;
            itemNameText.font = zhFont;
            itemStatusText.font = zhFont;
        }
        else if (Application.systemLanguage == SystemLanguage.Korean)
        {
            fileName = "ItemDatabase_ko";
            headerText.text = headerText_ko;
            headerText.font = koFont;
            itemNameText.font = koFont;
            itemStatusText.font = koFont;
        }
        else
        {
            fileName = "ItemDatabase_en";
            headerText.text = headerText_en;
        }

        //オフラインならバナー非表示
        if(Application.internetReachability == NetworkReachability.NotReachable)
        {
            ad.SetActive(false);
        }

        //CSVファイル読み込みメソッド実行
        LoadCSV();
    }


    //CSV読み込み
    void LoadCSV()
    {
        // The asset must exist as Resources/CSV/<fileName>; otherwise the as-cast yields null and
        // reading .text on the next line throws.
        csvFile = Resources.Load("CSV/" + fileName) as TextAsset;
        StringReader reader = new StringReader(csvFile.text);

        // Peek returns -1 only at the end of the text, so every line is stored. The row index
        // therefore equals the line index in the file.
        while (reader.Peek() > -1)
        {
            string line = reader.ReadLine();
            string[] values= line.Split(';');
            itemDatabase.Add(values);
        }

        RefreshThumbnail();
    }


    void RefreshThumbnail()
    {
        // The size is 27 so that item numbers 1 to 26 can be used directly as indices; index 0 is
        // never read.
        int[] itemNumber = new int[27];

        for(int i=1; i<=26; i++)
        {
            // For example, item 5 reads key "ITEM5", and the default of 0 means the item has not
            // been obtained.
            itemNumber[i] = PlayerPrefs.GetInt("ITEM" + i, 0);
    
            if(itemNumber[i] == 0)
            {
                // Disabling the EventTrigger stops locked thumbnails from calling TapThumbnail.
                // The thumbnails array needs at least 27 entries, and entry 0 is skipped.
                thumbnails[i].GetComponent<UnityEngine.EventSystems.EventTrigger>().enabled = false;
                thumbnails[i].sprite = noGet;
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


    public void TapThumbnail(int itemID)
    {
        dialogPanel.SetActive(true);

        // itemID selects the row directly, so itemID 5 reads the sixth line. Column 1 is the name,
        // column 2 the status text and column 3 the image number, and column 0 is not read.
        string nameText = itemDatabase[itemID][1];
        string statusText = itemDatabase[itemID][2];
        string imageNo = itemDatabase[itemID][3];
        OpenItem(nameText, statusText, imageNo);
        AudioManager.instance.SoundSE("s_get");
    }


    void OpenItem(string nameText, string statusText,string imageNo)
    {
        itemNameText.text = nameText;
        itemStatusText.text = statusText;
        // The image number is a file name under Resources/Item.
        itemImage.sprite = Resources.Load<Sprite>("Item/" + imageNo);
    }
}
