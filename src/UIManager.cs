using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Stage UI shared by every stage: the clear and game-over panels, the item dialog, the hint and
/// menu buttons, and the item list that picked-up items go into.
/// </summary>
public class UIManager : MonoBehaviour
{
    public GameObject clearPanel, outPanel, dialogPanel;
    public Image clearImage, outImage, dialogImage;
    public GameObject hintBtn, menuBtn;

    /// <summary>
    /// The stage's items, item 1 at index 0; each stays hidden until NumberCheck puts it in the
    /// list.
    /// </summary>
    public GameObject[] items;
    /// <summary>
    /// The item list spaces, space1 at index 0.
    /// </summary>
    public GameObject[] spaces;

    //クリア画面
    public void StageClear(string path)
    {
        clearPanel.SetActive(true);
        clearImage.sprite = Resources.Load<Sprite>(path);
        AdManager.instance.OpenRectangle_CL(true);
    }

    //ゲームオーバー画面
    public void StageOut(string path)
    {
        outPanel.SetActive(true);
        outImage.sprite = Resources.Load<Sprite>(path);
        AdManager.instance.OpenRectangle_GO(true);
    }

    //アイテム取得ダイアログ
    public void OpenDialog(string path)
    {
        dialogPanel.SetActive(true);
        dialogImage.sprite = Resources.Load<Sprite>(path);
    }

    /// <summary>
    /// Puts item itemNo into the first free space and tags it with that space's name, which the
    /// item's TagCheck hands back when it is used.
    /// </summary>
    public void NumberCheck(int itemNo)
    {
        ItemlistManager itemlistManager = GetComponent<ItemlistManager>();
        GameObject item = items[itemNo - 1];

        if (!itemlistManager.space1)
        {
            itemlistManager.space1 = true;
            SetItem(item, 1);
        }
        else if (!itemlistManager.space2)
        {
            itemlistManager.space2 = true;
            SetItem(item, 2);
        }
        else if (!itemlistManager.space3)
        {
            itemlistManager.space3 = true;
            SetItem(item, 3);
        }
        else if (!itemlistManager.space4)
        {
            itemlistManager.space4 = true;
            SetItem(item, 4);
        }
    }

    void SetItem(GameObject item, int spaceNo)
    {
        item.tag = "space" + spaceNo;
        item.transform.position = spaces[spaceNo - 1].transform.position;
        item.SetActive(true);
    }

    //ヒント・メニューボタンを押せなくする
    public void BtnsFalse()
    {
        hintBtn.SetActive(false);
        menuBtn.SetActive(false);
    }
}
