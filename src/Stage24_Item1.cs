/*
 * Makes the helmet item draggable; it follows the pointer. Released over a trigger tagged
 * eventPoint, it tells Stage24Manager to fit the helmet, frees its item-list slot and destroys
 * itself. Released anywhere else, it snaps back. The trigger callbacks keep inEventPoint current
 * while it is dragged.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class Stage24_Item1 : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    Vector3         startR;
    RectTransform   r;
    bool            inEventPoint;

    public void OnBeginDrag(PointerEventData e)
    {
        r      = GetComponent<RectTransform>();
        // The position is saved at drag start so that OnEndDrag can restore it on a miss.
        startR = r.localPosition;
    }

    public void OnDrag(PointerEventData e)
    {
        Vector3 dragPoint = Input.mousePosition;
        // z is the distance from the camera at which the screen point is projected into the world.
        dragPoint.z = 10;
        transform.position = Camera.main.ScreenToWorldPoint(dragPoint);
    }

    public void OnEndDrag(PointerEventData e)
    {
        if (inEventPoint)
        {
            Stage24Manager stage24Manager = GameObject.Find("StageManager").GetComponent<Stage24Manager>();
            stage24Manager.MetToBike();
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
        if (other.gameObject.tag == "eventPoint")
        {
            inEventPoint = true;
        }
    }

    private void OnTriggerExit2D(Collider2D other)
    {

        if (other.gameObject.tag == "eventPoint")
        {
            inEventPoint = false;
        }
    }

    void TagCheck()
    {
        ItemlistManager itemlistManager = GameObject.Find("UIManager").GetComponent<ItemlistManager>();
        // The item's own tag names its item-list slot. A tag outside space1 to space4 frees no
        // slot.
        if (tag == "space1")
        {
            itemlistManager.SpaceUpdate("space1");
        }
        else if(tag == "space2")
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
