/*
 * Makes a stage-3 item draggable; it follows the pointer. Released over a trigger tagged man1, it
 * calls Stage3Manager.BookToMan1, frees its item-list slot and destroys itself. Otherwise it
 * returns to where the drag began. inMan1 is updated by the trigger enter and exit callbacks.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class Stage3_Item1 : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    bool            inMan1;
    Vector3         startR;
    RectTransform   r;

    public void OnBeginDrag(PointerEventData e)
    {
        r      = GetComponent<RectTransform>();
        // The drag-start position is kept so that OnEndDrag can restore it.
        startR = r.localPosition;
    }

    public void OnDrag(PointerEventData e)
    {
        Vector3 dragPoint = Input.mousePosition;
        // z sets how far from the camera the pointer point is projected.
        dragPoint.z = 10;
        transform.position = Camera.main.ScreenToWorldPoint(dragPoint);
    }

    public void OnEndDrag(PointerEventData e)
    {
        if (inMan1)
        {
            Stage3Manager stage3Manager = GameObject.Find("StageManager").GetComponent<Stage3Manager>();
            stage3Manager.BookToMan1();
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
        if (other.gameObject.tag == "man1")
        {
            inMan1 = true;
        }
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.gameObject.tag == "man1")
        {
            inMan1 = false;
        }
    }

    void TagCheck()
    {
        ItemlistManager itemlistManager = GameObject.Find("UIManager").GetComponent<ItemlistManager>();
        // The item's tag picks the item-list slot to free. Any other tag frees nothing.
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
