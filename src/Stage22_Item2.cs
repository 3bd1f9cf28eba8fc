/*
 * Drag handler for an item that is used up when dropped on a collider tagged boss2. On that drop
 * OnEndDrag calls Stage22Manager.HairToBoss, lets TagCheck update the item list slot named by this
 * object's tag, and destroys the object. A drop anywhere else returns the item to the local
 * position recorded when the drag began.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Stage22_Item2 : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    Vector3 startR; //初期位置
    RectTransform r;
    bool inBoss2;

    public void OnBeginDrag(PointerEventData e)
    {
        // Caching happens only here, so the snap back in OnEndDrag needs this to have run in the
        // same drag.
        r = GetComponent<RectTransform>();
        startR = r.localPosition;
    }

    public void OnDrag(PointerEventData e)
    {
        Vector3 mousePos = Input.mousePosition;
        //ピボット座標問題を解決するためにzは固定
        mousePos.z = 10f;
        // ScreenToWorldPoint treats z as the distance in front of the camera.
        this.transform.position = Camera.main.ScreenToWorldPoint(mousePos);
    }

    public void OnEndDrag(PointerEventData e)
    {
        if (inBoss2)
        {
            Stage22Manager stageManager = GameObject.Find("StageManager").GetComponent<Stage22Manager>();
            stageManager.HairToBoss();
            // Runs before Destroy, while this object and its tag still exist.
            TagCheck();
            Destroy(this.gameObject);
        }
        else
        {
            r.localPosition = startR;
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == "boss2")
        {
            inBoss2 = true;
        }
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.gameObject.tag == "boss2")
        {
            inBoss2 = false;
        }
    }

    //////////////////////////////////////
    ///// ショッピングカートからくるとき
    //////////////////////////////////////
    void TagCheck()
    {
        // Passes this object's own tag, space1 to space4, to SpaceUpdate; any other tag sends
        // nothing.
        ItemlistManager itemlistManager = GameObject.Find("UIManager").GetComponent<ItemlistManager>();
        if (this.tag == "space1")
        {
            itemlistManager.SpaceUpdate("space1");
        }
        else if (this.tag == "space2")
        {
            itemlistManager.SpaceUpdate("space2");
        }
        else if (this.tag == "space3")
        {
            itemlistManager.SpaceUpdate("space3");
        }
        else if (this.tag == "space4")
        {
            itemlistManager.SpaceUpdate("space4");
        }
    }
}
