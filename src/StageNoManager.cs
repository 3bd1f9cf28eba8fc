using UnityEngine;

/// <summary>
/// Holds the number of the stage this scene plays and the fonts its texts need in Chinese and
/// Korean; HintManager reads them.
/// </summary>
public class StageNoManager : MonoBehaviour
{
    public int stageNo;
    public Font zhFont, koFont;
}
