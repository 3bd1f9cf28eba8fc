/*
 * Runs one stage's hint panel. At Start it reads the stage number and picks a language from the
 * system language, with English as the fallback. It then loads that language's semicolon-separated
 * CSV from Resources into rows, localizes labels and fonts, and replays unlocks saved in
 * PlayerPrefs. The view buttons check the network and then ask AdManager for a rewarded video.
 * AdManager answers with ReturnReward (1 hint, 2 answer) or OpenCantLoad. Unlocks are stored per
 * stage under VIEW_HINT or VIEW_ANSWER plus the stage number, and first unlocks and errors are
 * reported under "viewReward".
 */
using System.IO;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.UI;

public class HintManager : MonoBehaviour
{
    //objects
    //返すview
    public GameObject   viewHintBtn;
    public Image        viewHintBtn_img;
    public GameObject   viewAnswerBtn;
    public Image        viewAnswerBtn_img;

    //返すログ
    public GameObject   hintLog;
    public GameObject   answerLog;

    //ローカライズ項目
    public Text hintFrameCaution;
    public string hintFrameCaution_jp;
    public string hintFrameCaution_en;
    public string hintFrameCaution_cn;
    public string hintFrameCaution_tw;
    public string hintFrameCaution_ko;

    public Text hintIndex;
    public string hintIndex_jp;
    public string hintIndex_en;
    public string hintIndex_cn;
    public string hintIndex_ko;

    public Text answerIndex;
    public string answerIndex_jp;
    public string answerIndex_en;
    public string answerIndex_cn;
    public string answerIndex_ko;
    
    public GameObject   errorPanel;
    public Text         errorText;

    private string localizedCantCaution;//'通信回線が良好なところ、もしくしばらく時間を置いて挑戦してみてください'
    private string localizedCantLoad;//'広告を読み込めませんでした'
    public string[] cantCautionText;
    public string[] cantLoadText;

	/// <summary>
	/// These are resource names under Localize/ set by Localize. The answer sprite is only applied
	/// when ReturnReward(1) reveals the answer button.
	/// </summary>
	private string viewHintBtnSprite;
    private string viewAnswerBtnSprite;

    //外部参照
    [SerializeField] StageNoManager stageNoManager;

    //ローカル変数
    private int thisStageNo;  //現在の問題番号（ Start() で取得 ) 

    //CSV
    private int languageNo;//0:jp,1:en,2:cn,3:tw,4:ko
    private string rewardType;//'hint' or 'answer'
    private string fileName;
    private TextAsset csvFile;                                                                      //CSVファイルを入れておくための箱
    /// <summary>
    /// Holds one string array per CSV line. The row index is the stage number, column 1 is the hint
    /// and column 2 is the answer. For example, stage 3 reads row 3.
    /// </summary>
    private List<string[]> hintAnswerDatabase = new List<string[]>();                               //エディター上に入っている文字列を入れておく2次元配列
    private Text hintText;
    private Text answerText;



    void Start()
    {
        // The order matters. The text boxes must be found before Localize sets their fonts, and
        // CheckViewReward needs both the CSV rows and the sprite names that LoadCSV and Localize
        // provide.
        thisStageNo = stageNoManager.stageNo;
        hintText = hintLog.transform.Find("HintTextBox").GetComponent<Text>();
        answerText = answerLog.transform.Find("AnswerTextBox").GetComponent<Text>();   

        //システム言語取得
        if(Application.systemLanguage == SystemLanguage.Japanese){
            fileName = "HintAnswerDatabase_jp";
            languageNo = 0;
        }else if(Application.systemLanguage == SystemLanguage.English){
            fileName = "HintAnswerDatabase_en";
            languageNo = 1;
        }else if(Application.systemLanguage == SystemLanguage.ChineseSimplified){
            fileName = "HintAnswerDatabase_cn";
            languageNo = 2;
        }else if(Application.systemLanguage == SystemLanguage.ChineseTraditional){
            fileName = "HintAnswerDatabase_tw";
            languageNo = 3;
        }else if(Application.systemLanguage == SystemLanguage.Korean){
            fileName = "HintAnswerDatabase_ko";
            languageNo = 4;
        }else{
            fileName = "HintAnswerDatabase_en";
            languageNo = 1;
        }     

        LoadCSV();
        Localize();
        CheckViewReward();//返すテキストがあるか確認
    }

    void Localize()
    {

        if(languageNo == 0){
            //jp
            viewHintBtnSprite = "viewHint_jp";
            viewAnswerBtnSprite = "viewAnswer_jp";
            hintFrameCaution.text = hintFrameCaution_jp;
            hintIndex.text = hintIndex_jp;
            answerIndex.text = answerIndex_jp;

            //send words
            localizedCantCaution = cantCautionText[0];
            localizedCantLoad = cantLoadText[0];

        }else if(languageNo == 1){
            //en
            viewHintBtnSprite = "viewHint_en";
            viewAnswerBtnSprite = "viewAnswer_en";
            hintFrameCaution.text = hintFrameCaution_en;
            hintIndex.text = hintIndex_en;
            answerIndex.text = answerIndex_en;

            //send words
            localizedCantCaution = cantCautionText[1];
            localizedCantLoad = cantLoadText[1];

        }else if(languageNo == 2){
            //cn
            viewHintBtnSprite = "viewHint_cn";
            viewAnswerBtnSprite = "viewAnswer_cn";
            // Chinese and Korean raise the caution to size 40 and the hint and answer text to 50,
            // and switch to fonts held by stageNoManager. Japanese and English keep the inspector
            // sizes and fonts.
            hintFrameCaution.fontSize = 40;
            hintFrameCaution.text = hintFrameCaution_cn;
            hintIndex.text = hintIndex_cn;
            answerIndex.text = answerIndex_cn;
            hintText.fontSize=50;
            answerText.fontSize=50;

            //send words
            localizedCantCaution = cantCautionText[2];
            localizedCantLoad = cantLoadText[2];

            hintFrameCaution.font = stageNoManager.zhFont;
            hintIndex.font = stageNoManager.zhFont;
            answerIndex.font = stageNoManager.zhFont;
            hintText.font = stageNoManager.zhFont;
            answerText.font = stageNoManager.zhFont;
            errorText.font = stageNoManager.zhFont;


        }else if(languageNo == 3){
            //tw
            viewHintBtnSprite = "viewHint_cn";
            viewAnswerBtnSprite = "viewAnswer_cn";

            hintFrameCaution.fontSize = 40;
            hintFrameCaution.text = hintFrameCaution_tw;
            hintIndex.text = hintIndex_cn;
            answerIndex.text = answerIndex_cn;
            hintText.fontSize=50;
            answerText.fontSize=50;

            //send words
            localizedCantCaution = cantCautionText[3];
            localizedCantLoad = cantLoadText[3];

            hintFrameCaution.font = stageNoManager.zhFont;
            hintIndex.font = stageNoManager.zhFont;
            answerIndex.font = stageNoManager.zhFont;
            hintText.font = stageNoManager.zhFont;
            answerText.font = stageNoManager.zhFont;
            errorText.font = stageNoManager.zhFont;

        }else if(languageNo == 4){
            //ko
            viewHintBtnSprite = "viewHint_ko";
            viewAnswerBtnSprite = "viewAnswer_ko";

            hintFrameCaution.fontSize = 40;
            hintFrameCaution.text = hintFrameCaution_ko;
            hintIndex.text = hintIndex_ko;
            answerIndex.text = answerIndex_ko;
            hintText.fontSize=50;
            answerText.fontSize=50;

            //send words
            localizedCantCaution = cantCautionText[4];
            localizedCantLoad = cantLoadText[4];

            hintFrameCaution.font = stageNoManager.koFont;
            hintIndex.font = stageNoManager.koFont;
            answerIndex.font = stageNoManager.koFont;
            hintText.font = stageNoManager.koFont;
            answerText.font = stageNoManager.koFont;
            errorText.font = stageNoManager.koFont;

        }

       // Only the hint button sprite is set here. The answer sprite is set when the hint is
       // unlocked.
       viewHintBtn_img.sprite = Resources.Load<Sprite>("Localize/"+viewHintBtnSprite);

    }

    /// <summary>
    /// Lines are split on ';' with no quoting, so a hint or answer cannot contain a semicolon. For
    /// example, "3;Look up;Door" becomes three columns, and an empty line becomes a one-element
    /// row. Peek returns -1 at the end of the text, which ends the loop.
    /// </summary>
    void LoadCSV(){

        csvFile = Resources.Load("CSV/"+fileName) as TextAsset;                                  //CSVファイルを読み込んでcsvFileに保持しておく
        StringReader reader = new StringReader(csvFile.text);                                   //csvFileを一行ずつ読んでreaderに保持する
        while (reader.Peek() > -1)                                                              //文字列が続く限りループ
        {
            string line = reader.ReadLine();                                                    //1行ずつ読み込んで
            string[] data = line.Split(';');                                                    //読み込んだ1行を「;」（セミコロン）で分割して
            hintAnswerDatabase.Add(data);                                                           //listに入れていく
        }                                                            //CSVの要素を取り出す時は[行][列]で指定して取り出す　例'item = table[0][0];'

    }
    
    /// <summary>
    /// Replays saved unlocks when the panel starts; ReturnReward then writes the same PlayerPrefs
    /// keys again but sends the analytics events only for a new unlock.
    /// </summary>
    void CheckViewReward(){
        //hintあるか確認
        if(PlayerPrefs.GetInt("VIEW_HINT"+thisStageNo)==1){//view_hintがストアされていた場合の処理
            // Hint first, then answer. ReturnReward(1) turns the answer button on, and
            // ReturnReward(2) turns it off again when the answer was also unlocked.
            ReturnReward(1);
        }

        //answerあるか確認
        if(PlayerPrefs.GetInt("VIEW_ANSWER"+thisStageNo)==1){//view_answerがストアされていた場合の処理
            ReturnReward(2);
        }
    }


    public void TapHintCanselBtn()
    {
        this.gameObject.SetActive(false);
        AudioManager.instance.SoundSE("s_OK");
    }

    /// <summary>
    /// Checking reachability first shows the network caution instead of asking AdManager. When the
    /// device is online but no video has loaded, AdManager calls OpenCantLoad, which shows the
    /// other message.
    /// </summary>
    public void TapViweHintBtn(){

        if(Application.internetReachability == NetworkReachability.NotReachable)
        {
            errorPanel.SetActive(true);
            errorText.text = localizedCantCaution;

            Error_SendAnalytics(1);

            return;
        }
        AdManager.instance.OpenReward("hint");        
    }

    public void TapViweAnswerBtn(){

        if(Application.internetReachability == NetworkReachability.NotReachable)
        {
            errorPanel.SetActive(true);
            errorText.text = localizedCantCaution;

            Error_SendAnalytics(1);

            return;
        }
        AdManager.instance.OpenReward("answer");
    }

    /// <summary>
    /// Takes column 1 of the row for this stage number.
    /// </summary>
    public void SearchHint(){
        string hintTextString = hintAnswerDatabase[thisStageNo][1];
        hintText.text = hintTextString;
    }

    public void SearchAnswer(){
        string answerTextString = hintAnswerDatabase[thisStageNo][2];
        answerText.text = answerTextString;
    }

    //AdManagerから返ってくるReward情報
    public void ReturnReward(int returnNo){

        if(returnNo == 1){
            viewHintBtn.SetActive(false);
            hintLog.SetActive(true);
            SearchHint();
            viewAnswerBtn.SetActive(true);
            viewAnswerBtn_img.sprite = Resources.Load<Sprite>("Localize/"+viewAnswerBtnSprite);
        
            if(PlayerPrefs.GetInt("VIEW_HINT"+thisStageNo)!=1){ Hint_SendAnalytics(); }
            PlayerPrefs.SetInt("VIEW_HINT"+thisStageNo, 1);

        }else if(returnNo == 2){
            viewAnswerBtn.SetActive(false);
            answerLog.SetActive(true);
            SearchAnswer();

            if(PlayerPrefs.GetInt("VIEW_ANSWER"+thisStageNo)!=1){ Answer_SendAnalytics(); }
            PlayerPrefs.SetInt("VIEW_ANSWER"+thisStageNo, 1);
        }
    }

    /// <summary>
    /// Called by AdManager.OpenReward when no rewarded video is loaded.
    /// </summary>
    public void OpenCantLoad(){
        errorPanel.SetActive(true);
        errorText.text = localizedCantLoad;

        Error_SendAnalytics(2);
    }

    public void TapErrorPanelOK(){
        errorPanel.SetActive(false);
        AudioManager.instance.SoundSE("s_OK");
    }

    //Analytics送信
    void Hint_SendAnalytics(){
		// Stages are grouped into 1 to 8, 9 to 16 and 17 to 24 under separate keys, with the stage
		// number as the value. For example, stage 12 sends "Hint_9-16" with 12. Stages at or below
		// 8 fall into the first group, and stages above 24 send nothing.
		if(thisStageNo <= 8){

			var myLabel = "viewReward";
			var myParameters = new Dictionary<string, object>();
			myParameters.Add("Hint_1-8", thisStageNo);
			AnalyticsEvent.Custom(myLabel, myParameters);

		}else if(thisStageNo > 8 && thisStageNo <= 16){

			var myLabel = "viewReward";
			var myParameters = new Dictionary<string, object>();
			myParameters.Add("Hint_9-16", thisStageNo);
			AnalyticsEvent.Custom(myLabel, myParameters);

		}else if(thisStageNo > 16 && thisStageNo <= 24){

			var myLabel = "viewReward";
			var myParameters = new Dictionary<string, object>();
			myParameters.Add("Hint_17-24", thisStageNo);
			AnalyticsEvent.Custom(myLabel, myParameters);

		}
    }

    /// <summary>
    /// Uses the same grouping as Hint_SendAnalytics, with Answer keys.
    /// </summary>
    void Answer_SendAnalytics(){
		if(thisStageNo <= 8){

			var myLabel = "viewReward";
			var myParameters = new Dictionary<string, object>();
			myParameters.Add("Answer_1-8", thisStageNo);
			AnalyticsEvent.Custom(myLabel, myParameters);

		}else if(thisStageNo > 8 && thisStageNo <= 16){

			var myLabel = "viewReward";
			var myParameters = new Dictionary<string, object>();
			myParameters.Add("Answer_9-16", thisStageNo);
			AnalyticsEvent.Custom(myLabel, myParameters);

		}else if(thisStageNo > 16 && thisStageNo <= 24){

			var myLabel = "viewReward";
			var myParameters = new Dictionary<string, object>();
			myParameters.Add("Answer_17-24", thisStageNo);
			AnalyticsEvent.Custom(myLabel, myParameters);

		}
    }

    /// <summary>
    /// 1 means no network when a view button is tapped and 2 means no ad was loaded. Any other
    /// number sends nothing.
    /// </summary>
    void Error_SendAnalytics(int errorNo){
        if(errorNo == 1){
			
			var myLabel = "viewReward";
			var myParameters = new Dictionary<string, object>();
			myParameters.Add("Error", "NetworkError");
			AnalyticsEvent.Custom(myLabel, myParameters);

        }else if(errorNo == 2){
			
			var myLabel = "viewReward";
			var myParameters = new Dictionary<string, object>();
			myParameters.Add("Error", "AdLoadingError");
			AnalyticsEvent.Custom(myLabel, myParameters);

        }
    }

}
