/*
 * Lets the player drag the item that calls the HummerToCrack methods. On release over a "crack_R"
 * trigger it calls HummerToCrack_R, and over "crack_L" it calls HummerToCrack_L. In every case it
 * returns to its start position and is not destroyed, so it can be dropped again.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class Stage18_Item1 : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    private Vector3 startR; //RectTransformの開始位置保存用
    RectTransform r; //RectTransform保存用
    private bool inCrack_R; //右ひび
    private bool inCrack_L; //左ひび

    public void OnBeginDrag(PointerEventData e)
    {
        r = GetComponent<RectTransform>();
        // Saved at each drag start, and every branch of OnEndDrag restores it.
        startR = r.localPosition;
    }

    public void OnDrag(PointerEventData e)
    {
        Vector3 mousePos = Input.mousePosition;
        mousePos.z = 10f;
        // A depth of 10 for ScreenToWorldPoint keeps the item 10 units in front of the main camera
        // while it follows the pointer.
        transform.position = Camera.main.ScreenToWorldPoint(mousePos);

    }
    public void OnEndDrag(PointerEventData e)
    {
        // Right is tested first, so if the item overlaps both cracks at release, only
        // HummerToCrack_R runs.
        if (inCrack_R)
        {
            Stage18Manager manager = GameObject.Find("StageManager").GetComponent<Stage18Manager>();
            manager.HummerToCrack_R();
            r.localPosition = startR;
        }
        else if (inCrack_L)
        {
            Stage18Manager manager = GameObject.Find("StageManager").GetComponent<Stage18Manager>();
            manager.HummerToCrack_L();
            r.localPosition = startR;
        }
        else
        {
            r.localPosition = startR;
        }
    }
    private void OnTriggerEnter2D(Collider2D other)
    {
        // Each crack tag has its own flag, so entering or leaving one crack leaves the other's
        // flag as it was.
        if (other.gameObject.tag == "crack_R")
        {
            inCrack_R = true;
        }
        else if (other.gameObject.tag == "crack_L")
        {
            inCrack_L = true;
        }

    }
    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.gameObject.tag == "crack_R")
        {
            inCrack_R = false;
        }
        else if (other.gameObject.tag == "crack_L")
        {
            inCrack_L = false;
        }
    }
    private void TagCheck()
    {
        ItemlistManager itemlistManager = GameObject.Find("UIManager").GetComponent<ItemlistManager>();
        if (tag == "space1")
        {
            itemlistManager.SpaceUpdate("space1");
        }
        else if (tag == "space2")
        {
            itemlistManager.SpaceUpdate("space2");
        }
        else if (tag == "space3")
        {
            itemlistManager.SpaceUpdate("space3");
        }
        else if (tag == "space4")
        {
            itemlistManager.SpaceUpdate("space4");
        }
    }
}
