/*
 * Lets the stage-11 stick inventory item be dragged and dropped. The item follows the pointer. On
 * release it calls StickToDrum or StickToTaiko on Stage11Manager, depending on which tagged
 * trigger it overlaps, then frees its inventory slot and destroys itself. If it overlaps neither,
 * it returns to where the drag began. The two overlap flags are kept by the 2D trigger enter and
 * exit callbacks.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class Stage11_Item1 : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    Vector3 startR; RectTransform r;
    bool inDrum, inTaiko;

    public void OnBeginDrag(PointerEventData e)
    {
        // Caches the start position so a drop onto neither target can restore it.
        r = GetComponent<RectTransform>();
        startR = r.localPosition;
    }
    public void OnDrag(PointerEventData e)
    {
        // Places the item 10 units in front of the main camera at the mouse position.
        Vector3 worldPoint = Input.mousePosition;
        worldPoint.z = 10f;
        transform.position = Camera.main.ScreenToWorldPoint(worldPoint);
    }
    public void OnEndDrag(PointerEventData e)
    {
        // If the stick overlaps both targets, the drum is checked first and wins.
        if (inDrum)
        {
            Stage11Manager stageM = GameObject.Find("StageManager").GetComponent<Stage11Manager>();
            stageM.StickToDrum();
            TagCheck();
            Destroy(gameObject);
        }
        else if (inTaiko)
        {
            Stage11Manager stageM = GameObject.Find("StageManager").GetComponent<Stage11Manager>();
            stageM.StickToTaiko();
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
        // The flags are set independently, so the stick can be inside both triggers at once.
        if (other.gameObject.tag == "drum")
        {
            inDrum = true;
        }
        else if (other.gameObject.tag == "taiko")
        {
            inTaiko = true;
        }
    }
    void OnTriggerExit2D(Collider2D other) //はずれたとき
    {
        if (other.gameObject.tag == "drum")
        {
            inDrum = false;
        }
        else if (other.gameObject.tag == "taiko")
        {
            inTaiko = false;
        }
    }
    void TagCheck()
    {
        // The item's tag names its inventory slot. Any other tag frees no slot.
        ItemlistManager itemM = GameObject.Find("UIManager").GetComponent<ItemlistManager>();
        if (tag == "space1") { itemM.SpaceUpdate("space1"); }
        else if (tag == "space2") { itemM.SpaceUpdate("space2"); }
        else if (tag == "space3") { itemM.SpaceUpdate("space3"); }
        else if (tag == "space4") { itemM.SpaceUpdate("space4"); }
    }
}
