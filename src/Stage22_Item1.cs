/*
 * Lets the player drag a UI item and drop it on a collider tagged okama; that drop calls
 * Stage22Manager.RodToOkama. The item snaps back to where the drag began in both cases, so it
 * stays usable. The trigger callbacks keep inOkama current during the drag, and OnEndDrag reads
 * it.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Stage22_Item1 : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    Vector3 startR; //初期位置
    RectTransform r;
    /// <summary>
    /// Set by the trigger callbacks, which fire only if both objects have 2D colliders, at least
    /// one of them a trigger, and at least one carries a Rigidbody2D.
    /// </summary>
    bool inOkama;

    public void OnBeginDrag(PointerEventData e)
    {
        // r and startR are set only here, so OnEndDrag relies on this having run earlier in the
        // same drag.
        r = GetComponent<RectTransform>();
        startR = r.localPosition;
    }

    public void OnDrag(PointerEventData e)
    {
        Vector3 mousePos = Input.mousePosition;
        //ピボット座標問題を解決するためにzは固定
        mousePos.z = 10f;
        // ScreenToWorldPoint treats z as the distance in front of the camera, and the result is
        // written as a world position rather than a local one.
        this.transform.position = Camera.main.ScreenToWorldPoint(mousePos);
    }

    public void OnEndDrag(PointerEventData e)
    {
        if (inOkama)
        {
            Stage22Manager stageManager = GameObject.Find("StageManager").GetComponent<Stage22Manager>();
            stageManager.RodToOkama();
            r.localPosition = startR;
        }
        else
        {
            r.localPosition = startR;
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == "okama")
        {
            inOkama = true;
        }
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.gameObject.tag == "okama")
        {
            inOkama = false;
        }
    }

    //////////////////////////////////////
    ///// ショッピングカートからくるとき
    //////////////////////////////////////
    void TagCheck()
    {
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
