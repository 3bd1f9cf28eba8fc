using UnityEngine;

/// <summary>
/// Stage 3: the book dropped on man1 is handed over.
/// </summary>
public class Stage3Manager : MonoBehaviour
{
    public GameObject man1, man1_book;

    //本をman1に渡した
    public void BookToMan1()
    {
        man1.SetActive(false);
        man1_book.SetActive(true);
        AudioManager.instance.SoundSE("set");
    }
}
