/*
 * Runs the stage's puzzle. Tap handlers collect items, and DropTire counts tires up to four.
 * TapEventPoint or TapHole1 then starts a walk that FixedUpdate moves one step per physics tick,
 * counting steps in otsuMoveValue. With four tires the walk leads through ClearFlow and the boss
 * exit to Clear. Otherwise it ends in OutFlow with a game over, which holeOut switches to the hole
 * variant. Each outcome records PlayerPrefs flags and sends an analytics event.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.SceneManagement;

public class Stage9Manager : MonoBehaviour
{
	public GameObject boss2, boss4, boss19;
	public GameObject otsu1, otsu2;
	public GameObject scoop, hole1, hole2;
	public GameObject tire1a, tire1b, tire1c, tire2_1, tire2_2, tire2_3, tire2_4;
	private GameObject prefabs, blockPanel;
	private UIManager uiManager;
	private bool otsuAway;
	private bool otsuStop;
	private bool bossAway;
	private bool holeOut;
	private float otsuMoveValue;
	private float bossMoveValue;
	/// <summary>
	/// Starts at 1, and each DropTire call raises it by one until it reaches 4, the value
	/// TapEventPoint checks for the clear route.
	/// </summary>
	private int tireCount = 1;
	private int thisStageNo = 9;

	void Start () {
		prefabs = GameObject.Find("Prefabs");
		uiManager = GameObject.Find("UIManager").GetComponent<UIManager>();
		blockPanel = prefabs.transform.Find("BlockPanel").gameObject;
		SendAnalytics("Start");
	}

	void FixedUpdate () {
		// Runs 150 steps of 10 units, moving otsu1 1500 units right. It then swaps boss19 for
		// boss4 and schedules ClearFlow one second later.
		if(otsuAway && otsuMoveValue < 150){
			otsu1.SetActive(true);
			otsu1.transform.localPosition += new Vector3(10, 0, 0);
			otsuMoveValue++;
		}else if(otsuAway && otsuMoveValue >= 150){
			otsuAway = false;
			boss19.SetActive(false);
			boss4.SetActive(true);
			AudioManager.instance.SoundSE("boss4");
			Invoke("ClearFlow", 1.0f);
		}

		// Runs 70 steps of 10 units, 700 units in all. Clearing the flag in the else branch makes
		// OutFlow start only once.
		if(otsuStop && otsuMoveValue < 70){
			otsu1.transform.localPosition += new Vector3(10, 0, 0);
			otsuMoveValue++;
		}else if(otsuStop && otsuMoveValue >= 70){
			otsuStop = false;
			StartCoroutine(OutFlow());
		}

		// Runs 59 steps of -15 units, moving boss4 885 units left, then calls Clear once because
		// the flag is cleared.
		if(bossAway && bossMoveValue < 59){
			boss4.transform.localPosition += new Vector3(-15, 0, 0);
			bossMoveValue++;
		}else if(bossAway && bossMoveValue >= 59){
			bossAway = false;
			Clear();
		}
	}

	void ClearFlow (){
		bossAway = true;
		AudioManager.instance.SoundSE("bossAway");
	}

	void Clear (){
		uiManager.StageClear("cl,go/cl1");
		AudioManager.instance.SoundSE("CL_a");
		SendAnalytics("CL");
		// Only raises the stored CLEAR stage number, so replaying an earlier stage never lowers
		// the recorded progress.
		if(PlayerPrefs.GetInt("CLEAR", 0) < thisStageNo)
        {
            PlayerPrefs.SetInt("CLEAR", thisStageNo);
        }
	}

	IEnumerator OutFlow () {
		yield return new WaitForSeconds(0.5f);
		otsu1.SetActive(false);
		otsu2.SetActive(true);
		AudioManager.instance.SoundSE("question");
		// holeOut is set only by TapHole1. It picks the go5 screen and PICTURE11, and the other
		// route gives go1 and PICTURE12.
		if(holeOut){
			otsu2.transform.localPosition += new Vector3(740, 0, 0);
			yield return new WaitForSeconds(1f);
			uiManager.StageOut("cl,go/go5");
			AudioManager.instance.SoundSE("GO_a");
			PlayerPrefs.SetInt("PICTURE11", 1);
			SendAnalytics("GO");
		}else{
			yield return new WaitForSeconds(1f);
			uiManager.StageOut("cl,go/go1");
			AudioManager.instance.SoundSE("GO_a");
			PlayerPrefs.SetInt("PICTURE12", 1);
			SendAnalytics("GO");
		}
	}

	public void TapScoop(){
		Destroy(scoop);
		uiManager.OpenDialog("Item/m40_scoop_pop");
		uiManager.NumberCheck(4);
		PlayerPrefs.SetInt("ITEM9", 1);
	}

	public void TapTire1a(){
		Destroy(tire1a);
		uiManager.OpenDialog("Item/m37_tire1_pop");
		uiManager.NumberCheck(1);
		PlayerPrefs.SetInt("ITEM8", 1);
	}

	public void TapTire1b(){
		Destroy(tire1b);
		uiManager.OpenDialog("Item/m37_tire1_pop");
		uiManager.NumberCheck(2);
	}

	public void TapTire1c(){
		Destroy(tire1c);
		uiManager.OpenDialog("Item/m37_tire1_pop");
		uiManager.NumberCheck(3);
	}

	public void TapHole1(){
		blockPanel.SetActive(true);
		uiManager.BtnsFalse();
		boss2.SetActive(false);
		hole1.SetActive(false);
		hole2.SetActive(true);
		otsu1.SetActive(true);
		AudioManager.instance.SoundSE("set");
		// The 740-unit shift plus the 700 units of the otsuStop walk moves otsu1 1440 units.
		// Setting holeOut makes OutFlow take the hole ending.
		otsu1.transform.localPosition += new Vector3(740, 0, 0);
		otsuStop = true;
		holeOut = true;
	}

	public void TapEventPoint(){
		blockPanel.SetActive(true);
		uiManager.BtnsFalse();
		boss2.SetActive(false);
		boss19.SetActive(true);
		AudioManager.instance.SoundSE("set");
		// Reaching 4 takes three DropTire calls, which show tire2_2 to tire2_4. With fewer, otsu1
		// takes the 70-step walk and ends in a game over.
		if(tireCount == 4){
			otsuAway = true;
		}else{
			otsuStop = true;
			otsu1.SetActive(true);
		}
	}

	public void DropTire(){
		// Once tireCount is 4 no branch matches, so further drops only play the sound.
		if(tireCount == 1){
			tire2_2.SetActive(true);
			tireCount += 1;
		}else if(tireCount == 2){
			tire2_3.SetActive(true);
			tireCount += 1;
		}else if(tireCount == 3){
			tire2_4.SetActive(true);
			tireCount += 1;
		}
		AudioManager.instance.SoundSE("set");
	}

	public void ScoopToSand(){
		hole1.SetActive(true);
		AudioManager.instance.SoundSE("dig");
	}

	void SendAnalytics(string action){
		// All of this stage's events share this event name, with the action stored under the
		// Stage9 key.
		string myEvent = "ST9-16";
     	Dictionary<string, object> param = new Dictionary<string,object>();
     	param.Add("Stage9", action);
     	AnalyticsEvent.Custom(myEvent, param);
	}
}
