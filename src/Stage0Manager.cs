/*
 * Plays the cutscene that leads into Stage24. A localized loading panel shows for 1.5 s, two sweat
 * sprites alternate, and the screen fades to black. The view then shifts, the character walks out
 * through a door, and a second fade loads Stage24. Awake queues LoadFinish, which starts
 * SweatMove. From there, control passes through the fadeOut, fadeIn and otsuWalk flags that
 * FixedUpdate reads. The count field tells the end of each fade-out what comes next: 1 switches
 * the view, 2 loads Stage24.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Stage0Manager : MonoBehaviour
{
    public  GameObject st0loadPanel;
    public  Text       loadText;
    [Multiline] public string load_jp;
    [Multiline] public string load_en;
    [Multiline] public string load_cn;
    [Multiline] public string load_tw;
    [Multiline] public string load_ko;
    public  GameObject background;
    public  GameObject fadePanel;
    public  GameObject otsu6;
    public  GameObject sweat1;
    public  GameObject sweat2;
    public  GameObject door1;
    public  GameObject door2;
    public  Font       zhFont;
    public  Font       koFont;
    private bool       fadeIn;
    private bool       fadeOut;
    private bool       otsuWalk;
    private float      changeValue;
    private float      otsuMoveValue;
    /// <summary>
    /// Starts at 1. ViewChange sets it to 2 before the second fade-out, so that fade ends by
    /// loading Stage24.
    /// </summary>
    private int        count = 1;

    void Awake()
    {
        if (Application.systemLanguage == SystemLanguage.Japanese)
        {
            loadText.text = load_jp;
        }
        else if (Application.systemLanguage == SystemLanguage.English)
        {
            loadText.text     = load_en;
            // English and every unlisted language share load_en at font size 95.
            loadText.fontSize = 95;
        }
        else if (Application.systemLanguage == SystemLanguage.ChineseSimplified)
        {
            loadText.text = load_cn;
            loadText.font = zhFont;
        }
        else if (Application.systemLanguage == SystemLanguage.ChineseTraditional)
        {
            loadText.text = load_tw;
            loadText.font = zhFont;
        }
        else if (Application.systemLanguage == SystemLanguage.Korean)
        {
            loadText.text = load_ko;
            loadText.font = koFont;
        }
        else
        {
            loadText.text     = load_en;
            loadText.fontSize = 95;
        }

        AdManager.instance.OpenBanner(false);

        st0loadPanel.SetActive(true);
        AudioManager.instance.ChangeBGM("no");
        AudioManager.instance.SoundSE("s_stageStart");
        // LoadFinish hides the panel after 1.5 s and starts the sweat loop.
        Invoke("LoadFinish", 1.5f);
    }

    void LoadFinish()
    {
        st0loadPanel.SetActive(false);
        StartCoroutine(SweatMove());
    }

    // Start is called before the first frame update
    void Start()
    {
    }

    void FixedUpdate()
    {
        // 200 ticks of 0.008 add 1.6 alpha, enough to go from clear to full black. fadeOut and
        // fadeIn share changeValue, which works because fadeIn is set only as fadeOut ends.
        if (fadeOut && changeValue < 200)
        {
            Image fade = fadePanel.GetComponent<Image>();
            fade.color += new Color(0, 0, 0, 0.008f);
            changeValue++;
        }
        else if (fadeOut && changeValue >= 200)
        {
            fadeOut     = false;
            changeValue = 0;
            AudioManager.instance.ChangeBGM("no");
            //会社横ビューに変更
            if (count == 1)
            {
                ViewChange();
                fadeIn = true;
            }
            else if (count == 2)
            {
                SceneManager.LoadScene("Stage24");
            }
        }


        // The walk set by ViewChange runs alongside this fade-in.
        if (fadeIn && changeValue < 200)
        {
            Image fade = fadePanel.GetComponent<Image>();
            fade.color -= new Color(0, 0, 0, 0.008f);
            changeValue++;
        }
        else if (fadeIn && changeValue >= 200)
        {
            fadeIn      = false;
            changeValue = 0;
        }

        if (otsuWalk && otsuMoveValue < 200)
        {
            // 200 ticks of 1 unit move the character 200 units up. LeaveCompany then plays the
            // door steps.
            otsu6.transform.localPosition += new Vector3(0, 1, 0);
            otsuMoveValue++;
        }
        else if (otsuWalk && otsuMoveValue >= 200)
        {
            otsuWalk      = false;
            otsuMoveValue = 0;
            StartCoroutine(LeaveCompany());
        }
    }

    private IEnumerator SweatMove()
    {
        if (!AudioManager.pause)
        {
            AudioManager.instance.ChangeBGM("typing");
        }

        // i runs from 0 to 7, giving eight cycles of 0.8 s, or 6.4 s of sweat before the first
        // fade-out.
        for (int i = 0; i <= 7; i++)
        {
            sweat1.SetActive(true);
            sweat2.SetActive(false);
            yield return new WaitForSeconds(0.4f);
            sweat1.SetActive(false);
            sweat2.SetActive(true);
            yield return new WaitForSeconds(0.4f);
        }

        fadeOut = true;
    }

    private void ViewChange()
    {
        count = 2;
        // The background is moved to x -360 while the screen is black. Setting count to 2 first
        // makes the next fade-out load Stage24.
        background.transform.localPosition = new Vector3(-360, 0, 0);
        otsuWalk                           = true;
    }

    private IEnumerator LeaveCompany()
    {
        // door2 shows after 1 s. The character and the door vanish 1 s later, and the final
        // fade-out starts after one more second.
        yield return new WaitForSeconds(1);
        door2.SetActive(true);
        AudioManager.instance.SoundSE("doorOpen");
        yield return new WaitForSeconds(1);
        otsu6.SetActive(false);
        door2.SetActive(false);
        AudioManager.instance.SoundSE("doorOpen");
        yield return new WaitForSeconds(1);

        fadeOut = true;
    }
}
