/*
 * Plays the opening cutscene. Awake reads the FirstOpen flag and starts the walk. FixedUpdate
 * advances three step-counted movements once per physics tick. Coroutines Anime1 and Anime2 swap
 * sprite objects and play sounds on timers. The chain runs like this: the walk ends, Anime1 runs,
 * Anime2 runs and then starts the run and boss movements, and when the boss movement ends the
 * return button appears if it was hidden. TapReturnBtn sends first-time viewers to Stage1 and
 * everyone else to StageSelect, then records FirstOpen.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class OpeningManager : MonoBehaviour
{
    public GameObject boss54, boss55, boss56, boss57, otsu9, otsu10, otsu11, otsu12, 
        bag, imagine1, imagine2, imagine3, question, sweat1, sweat2, returnBtn;

    private int opend;
    private bool otsuWalk, otsuRun, bossAway;
    private float otsuWalkValue, otsuRunValue, bossAwayValue;


    private void Awake()
    {
        // GetInt returns 0 when the key is absent, so a first launch hides the return button until
        // the cutscene ends.
        opend = PlayerPrefs.GetInt("FirstOpen");

        if (opend == 1)
        {
            returnBtn.SetActive(true);
        }
        else
        {
            returnBtn.SetActive(false);
        }

        otsuWalk = true;
    }


    /// <summary>
    /// Movement is counted in FixedUpdate ticks, not in seconds. The walk makes 100 steps of -5,
    /// moving 500 units left; the run and the boss exit each make 50 steps of -20, moving 1000
    /// units left.
    /// </summary>
    void FixedUpdate()
    {
        if(otsuWalk && otsuWalkValue < 100)
        {
            otsu9.transform.localPosition += new Vector3(-5, 0, 0);
            otsuWalkValue += 1;
        }
        else if(otsuWalk && otsuWalkValue >= 100)
        {
            // otsuWalk is cleared before the coroutine starts, so the else branch runs once and
            // Anime1 starts only once.
            otsuWalk = false;
            StartCoroutine(Anime1());
        }


        if (otsuRun && otsuRunValue < 50)
        {
            otsu12.transform.localPosition += new Vector3(-20, 0,0);
            otsuRunValue += 1;
        }
        else if(otsuRun && otsuRunValue >= 50)
        {
            otsuRun = false;
        }

        if(bossAway && bossAwayValue < 50)
        {
            boss57.transform.localPosition += new Vector3(-20, 0, 0);
            bossAwayValue += 1;
        }
        else if (bossAway && bossAwayValue >= 50)
        {
            bossAway = false;
            // The button is already active when FirstOpen was 1, so it and its sound appear here
            // only on a first viewing.
            if (!returnBtn.activeSelf)
            {
                returnBtn.SetActive(true);
                AudioManager.instance.SoundSE("s_OK");
            }
        }
    }


    IEnumerator Anime1()
    {
        yield return new WaitForSeconds(0.5f);

        otsu9.SetActive(false);
        otsu10.SetActive(true);

        yield return new WaitForSeconds(1);

        question.SetActive(true);
        AudioManager.instance.SoundSE("question");

        yield return new WaitForSeconds(0.5f);
        imagine1.SetActive(true);
        AudioManager.instance.SoundSE("imagine");

        yield return new WaitForSeconds(0.5f);
        imagine2.SetActive(true);
        AudioManager.instance.SoundSE("imagine");

        yield return new WaitForSeconds(0.5f);
        imagine3.SetActive(true);
        AudioManager.instance.SoundSE("imagine");
        AudioManager.instance.SoundSE("typing");

        // The loop runs for i = 0, 1 and 2, giving three sweat flickers of 0.6 s each, 1.8 s in
        // total.
        for (int i = 0; i <= 2; i++)
        {
            sweat1.SetActive(true);
            sweat2.SetActive(false);
            yield return new WaitForSeconds(0.3f);

            sweat1.SetActive(false);
            sweat2.SetActive(true);
            yield return new WaitForSeconds(0.3f);
        }

        sweat2.SetActive(false);
        imagine1.SetActive(false);
        imagine2.SetActive(false);
        imagine3.SetActive(false);

        StartCoroutine(Anime2());
    }


    IEnumerator Anime2()
    {
        yield return new WaitForSeconds(1.5f);

        question.SetActive(false);
        boss54.SetActive(false);
        boss55.SetActive(true);
        AudioManager.instance.SoundSE("imagine");

        yield return new WaitForSeconds(1f);

        otsu10.SetActive(false);
        otsu11.SetActive(true);
        bag.SetActive(true);
        AudioManager.instance.SoundSE("fire");

        yield return new WaitForSeconds(0.5f);

        boss55.SetActive(false);
        boss56.SetActive(true);
        AudioManager.instance.SoundSE("bossAwake");

        yield return new WaitForSeconds(1.5f);

        boss56.SetActive(false);
        boss57.SetActive(true);
        otsu11.SetActive(false);
        otsu12.SetActive(true);
        AudioManager.instance.SoundSE("drop");

        yield return new WaitForSeconds(1);

        // Setting these flags hands control back to FixedUpdate, which moves both figures off to
        // the left.
        bossAway = true;
        otsuRun = true;
        AudioManager.instance.SoundSE("opEnd");
    }


    public void TapReturnBtn()
    {
        if(opend == 0)
        {
            SceneManager.LoadScene("Stage1");
        }
        else
        {
            SceneManager.LoadScene("StageSelect");
        }

        AudioManager.instance.SoundSE("s_OK");
        // opend was captured in Awake, so the scene choice above uses the value from the start of
        // the scene, even though the flag is written after it.
        PlayerPrefs.SetInt("FirstOpen", 1);
    }
}
