/*
 * Lets the stage-10 bear inventory item be dragged and dropped. The item follows the pointer. If
 * released while overlapping a collider tagged boss2, it calls Stage10Manager.BearToBoss, frees
 * its inventory slot and destroys itself. Otherwise it snaps back to where the drag began. Overlap
 * is tracked by the 2D trigger callbacks, so the item needs a 2D collider and one of the two
 * objects needs a Rigidbody2D.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class Stage10_Item1 : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    Vector3 startR; RectTransform r;
    bool inBoss2;

    public void OnBeginDrag(PointerEventData e)
    {
        // The start position is cached here so that OnEndDrag can restore it after a miss.
        r = GetComponent<RectTransform>();
        startR = r.localPosition;
    }
    public void OnDrag(PointerEventData e)
    {
        // Uses the mouse position, not e.position, and places the item 10 units in front of the
        // main camera.
        Vector3 worldPoint = Input.mousePosition;
        worldPoint.z = 10f;
        transform.position = Camera.main.ScreenToWorldPoint(worldPoint);
    }
    public void OnEndDrag(PointerEventData e)
    {
        if (inBoss2)
        {
            // The manager is found by the object name StageManager.
            Stage10Manager stageM = GameObject.Find("StageManager").GetComponent<Stage10Manager>();
            stageM.BearToBoss();
            TagCheck();
            Destroy(gameObject);
        }
        else
        {
            r.localPosition = startR;
        }
    }

    void OnTriggerEnter2D(Collider2D other) //はまったとき
    {
        if (other.gameObject.tag == "boss2")
        {
            inBoss2 = true;
        }
    }
    void OnTriggerExit2D(Collider2D other) //はずれたとき
    {
        if (other.gameObject.tag == "boss2")
        {
            inBoss2 = false;
        }
    }
    void TagCheck()
    {
        ItemlistManager itemM = GameObject.Find("UIManager").GetComponent<ItemlistManager>();
        // The item's own tag names the inventory slot it fills. An item with any other tag frees
        // no slot.
        if (tag == "space1") { itemM.SpaceUpdate("space1"); }
        else if (tag == "space2") { itemM.SpaceUpdate("space2"); }
        else if (tag == "space3") { itemM.SpaceUpdate("space3"); }
        else if (tag == "space4") { itemM.SpaceUpdate("space4"); }
    }
}
