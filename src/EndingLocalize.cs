/*
 * Fills five UI Text elements with strings chosen by the device's system language, once, when the
 * component starts. Start maps Application.systemLanguage to an index and then calls Localize.
 * Localize copies the matching inspector strings into the texts and, for the Chinese and Korean
 * branches, also swaps in the assigned font and larger sizes. Any language other than the five
 * handled ones gets the English strings.
 */
using UnityEngine;
using UnityEngine.UI;

public class EndingLocalize : MonoBehaviour
{
    public Text serifText;
    [Multiline]
    public string serif_jp;
    [Multiline]
    public string serif_en;
    [Multiline]
    public string serif_cn;
    [Multiline]
    public string serif_tw;
    [Multiline]
    public string serif_ko;

    public Text appsSerifText;
    [Multiline]
    public string appSerif_jp;
    [Multiline]
    public string appSerif_en;
    [Multiline]
    public string appSerif_cn;
    [Multiline]
    public string appSerif_tw;
    [Multiline]
    public string appSerif_ko;

    public Text reviewSerifText;
    [Multiline]
    public string reviewSerif_jp;
    [Multiline]
    public string reviewSerif_en;
    [Multiline]
    public string reviewSerif_cn;
    [Multiline]
    public string reviewSerif_tw;
    [Multiline]
    public string reviewSerif_ko;

    public Text yesBtnText;
    public string yesBtn_jp;
    public string yesBtn_en;
    public string yesBtn_cn;
    public string yesBtn_ko;

    public Text noBtnText;
    public string noBtn_jp;
    public string noBtn_en;
    public string noBtn_cn;
    public string noBtn_tw;
    public string noBtn_ko;

    /// <summary>
    /// These fonts are assigned to every text in the Chinese branches (simplified and traditional)
    /// and in the Korean branch. The Japanese and English branches leave each text's font as it is
    /// set in the scene.
    /// </summary>
    public Font zhFont;
    public Font koFont;

    /// <summary>
    /// Index set in Start and read by Localize to pick its branch: 0 Japanese, 1 English, 2
    /// Simplified Chinese, 3 Traditional Chinese, 4 Korean.
    /// </summary>
    int languageNo;

    void Start()
    {
        if (Application.systemLanguage == SystemLanguage.Japanese)
        {
            languageNo = 0;
        }
        else if (Application.systemLanguage == SystemLanguage.English)
        {
            languageNo = 1;
        }
        else if (Application.systemLanguage == SystemLanguage.ChineseSimplified)
        {
            languageNo = 2;
        }
        else if (Application.systemLanguage == SystemLanguage.ChineseTraditional)
        {
            languageNo = 3;
        }
        else if (Application.systemLanguage == SystemLanguage.Korean)
        {
            languageNo = 4;
        }
        else
        {
            // This fallback also catches a device that reports plain SystemLanguage.Chinese rather
            // than the simplified or traditional value, so such a device shows English.
            languageNo = 1;
        }

        Localize();
    }

    /// <summary>
    /// A branch changes only the properties it assigns, so Japanese keeps every font and size from
    /// the scene. A value outside 0 to 4 matches no branch and leaves all five texts untouched.
    /// </summary>
    void Localize()
    {
        if (languageNo == 0)
        {
            serifText.text = serif_jp;
            appsSerifText.text = appSerif_jp;
            reviewSerifText.text = reviewSerif_jp;
            yesBtnText.text = yesBtn_jp;
            noBtnText.text = noBtn_jp;
        }
        else if (languageNo == 1)
        {
            serifText.text = serif_en;
            // English overrides the size of the main line only; the other four texts keep their
            // scene sizes.
            serifText.fontSize = 35;
            appsSerifText.text = appSerif_en;
            reviewSerifText.text = reviewSerif_en;
            yesBtnText.text = yesBtn_en;
            noBtnText.text = noBtn_en;
        }
        else if (languageNo == 2)
        {
            serifText.text = serif_cn;
            serifText.font = zhFont;
            serifText.fontSize = 50;
            appsSerifText.text = appSerif_cn;
            appsSerifText.font = zhFont;
            appsSerifText.fontSize = 50;
            reviewSerifText.text = reviewSerif_cn;
            reviewSerifText.font = zhFont;
            reviewSerifText.fontSize = 50;
            yesBtnText.text = yesBtn_cn;
            yesBtnText.font = zhFont;
            yesBtnText.fontSize = 50;
            // The no button gets the Chinese font but no size, so it keeps its scene size while
            // the other four texts use 50.
            noBtnText.text = noBtn_cn;
            noBtnText.font = zhFont;
        }
        else if (languageNo == 3)
        {
            serifText.text = serif_tw;
            serifText.font = zhFont;
            serifText.fontSize = 50;
            appsSerifText.text = appSerif_tw;
            appsSerifText.font = zhFont;
            appsSerifText.fontSize = 50;
            reviewSerifText.text = reviewSerif_tw;
            reviewSerifText.font = zhFont;
            reviewSerifText.fontSize = 50;
            // The yes button takes yesBtn_cn here, the same string the simplified branch uses.
            yesBtnText.text = yesBtn_cn;
            yesBtnText.font = zhFont;
            yesBtnText.fontSize = 50;
            noBtnText.text = noBtn_tw;
            noBtnText.font = zhFont;
        }
        else if (languageNo == 4)
        {
            serifText.text = serif_ko;
            serifText.font = koFont;
            serifText.fontSize = 50;
            appsSerifText.text = appSerif_ko;
            appsSerifText.font = koFont;
            appsSerifText.fontSize = 50;
            reviewSerifText.text = reviewSerif_ko;
            reviewSerifText.font = koFont;
            // Korean sizes differ per text: 50 for most, 55 for the review line and 40 for the no
            // button.
            reviewSerifText.fontSize = 55;
            yesBtnText.text = yesBtn_ko;
            yesBtnText.font = koFont;
            yesBtnText.fontSize = 50;
            noBtnText.text = noBtn_ko;
            noBtnText.fontSize = 40;
            noBtnText.font = koFont;
        }
    }
}
