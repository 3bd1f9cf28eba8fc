/*
 * Builds the stage-select screen from the saved CLEAR value. Awake unlocks buttons up to the next
 * unplayed stage, marks cleared stages with an OK child, and opens the page holding the latest
 * progress. Arrow taps set a flag, and FixedUpdate slides the button panel one page over ten
 * ticks. The page index is then updated, and BtnManager and RefreshPageNo redraw the arrows and
 * label. Choosing a stage loads the scene "Stage" plus its number.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using GoogleMobileAds.Api;

public class StageSelectManager : MonoBehaviour
{
    public GameObject rightBtn, leftBtn;
    public GameObject stageBtnPanel;
    public Text pageNoText;
    public GameObject blockPanel, loadPanel;

    /// <summary>
    /// Button index i is stage i+1. Awake reads indices 0 to 23, so the array needs at least 24
    /// buttons, each with an EventTrigger and an "OK" child.
    /// </summary>
    public Image[] stageBtns; //0番が1ステージのボタン

    bool rightBtnTapped, leftBtnTapped;
    float moveValue;

    int viewNo = 1;
    int clearStageNo, openOK;

    void Awake()
    {
        clearStageNo = PlayerPrefs.GetInt("CLEAR", 0);
        openOK = clearStageNo - 1;

        // A button is enabled when i <= clearStageNo. With CLEAR 3, buttons 0 to 3 (stages 1 to 4)
        // work. With CLEAR 0, only stage 1 works.
        for (int i = 0; i <= 23; i++)
        {
            bool logic;
            if (clearStageNo < i) { logic = false; }
            else { logic = true; stageBtns[i].color = new Color(255, 255, 255, 255); }
            stageBtns[i].GetComponent<EventTrigger>().enabled = logic;
        }

        // The OK marker is shown when i <= clearStageNo - 1, which is exactly the cleared stages.
        // With CLEAR 3, stages 1 to 3 show it.
        for (int i = 0; i <= 23; i++)
        {
            bool logic;
            if (openOK < i) { logic = false; }
            else { logic = true; }
            GameObject textOK = stageBtns[i].transform.Find("OK").gameObject;
            textOK.SetActive(logic);
        }

        viewNoCheck();
    }
    void Start()
    {
        // Opens the banner only if it isn't already shown.
        if (!AdManager.instance.bannerShow)
        {
            AdManager.instance.OpenBanner(true);
        }
    }
    /// <summary>
    /// Pages are 720 units apart, running from x 1080 for page 1 to x -1080 for page 4. A CLEAR
    /// above 24 matches no branch, so viewNo stays 1 and the panel keeps its scene position.
    /// </summary>
    void viewNoCheck()
    {
        if (clearStageNo < 6) //クリアステージが5以下なら1ページ目へ移動
        {
            viewNo = 1;
            stageBtnPanel.transform.localPosition = new Vector3(1080, 0, 0);
        }
        else if (6 <= clearStageNo && clearStageNo < 12)
        {
            viewNo = 2;
            stageBtnPanel.transform.localPosition = new Vector3(360, 0, 0);
        }
        else if (12 <= clearStageNo && clearStageNo < 18)
        {
            viewNo = 3;
            stageBtnPanel.transform.localPosition = new Vector3(-360, 0, 0);
        }
        else if (18 <= clearStageNo && clearStageNo <= 24)
        {
            viewNo = 4;
            stageBtnPanel.transform.localPosition = new Vector3(-1080, 0, 0);
        }

        BtnManager();
        RefreshPageNo();
    }

    void FixedUpdate()
    {
        // 10 ticks × 72 = 720 units, one page. blockPanel stays on during the slide, and
        // BtnManager turns it off at the end.
        if (rightBtnTapped && moveValue < 10) //ステージボタン右移動
        {
            stageBtnPanel.transform.localPosition += new Vector3(-72, 0, 0);
            moveValue++;
            blockPanel.SetActive(true);
        }
        else if (rightBtnTapped && moveValue >= 10)
        {
            rightBtnTapped = false;
            moveValue = 0;
            viewNo++; //viewNo増やしてボタンの表示非表示を切り替え
            BtnManager();
            RefreshPageNo();
        }

        if (leftBtnTapped && moveValue < 10) //ステージボタン左移動
        {
            stageBtnPanel.transform.localPosition += new Vector3(72, 0, 0);
            moveValue++;
            blockPanel.SetActive(true);
        }
        else if (leftBtnTapped && moveValue >= 10)
        {
            leftBtnTapped = false;
            moveValue = 0;
            viewNo--; //viewNo減らしてボタンの表示非表示を切り替え
            BtnManager();
            RefreshPageNo();
        }
    }
    /// <summary>
    /// The left arrow is hidden on page 1 and the right arrow on page 4, which keeps viewNo between
    /// 1 and 4.
    /// </summary>
    void BtnManager()
    {
        blockPanel.SetActive(false);

        if (viewNo == 1)
        {
            rightBtn.SetActive(true);
            leftBtn.SetActive(false);
        }
        else if (viewNo == 4)
        {
            rightBtn.SetActive(false);
            leftBtn.SetActive(true);
        }
        else
        {
            rightBtn.SetActive(true);
            leftBtn.SetActive(true);
        }
    }
    void RefreshPageNo()
    {
        pageNoText.text = viewNo + " / 4";
    }

    public void TapRightBtn()
    {
        rightBtnTapped = true;
    }
    public void TapLeftBtn()
    {
        leftBtnTapped = true;
    }

    /// <summary>
    /// The scene is named from the number, so stage 10 loads "Stage10".
    /// </summary>
    public void TapSelectNo(int stageNo)
    {
        loadPanel.SetActive(true);
        SceneManager.LoadScene("Stage" + stageNo);
    }

    public void TapOpeningBtn()
    {
        SceneManager.LoadScene("Opening");
        AudioManager.instance.SoundSE("s_OK");
    }
}
