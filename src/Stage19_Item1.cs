/*
 * Lets the player drag the item that calls GrassToHole. It follows the pointer, and on release
 * over a trigger tagged "hole" it calls GrassToHole on the StageManager, frees its item slot and
 * destroys itself. Any other release returns it to where the drag began.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class Stage19_Item1 : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    private Vector3 startR; //RectTransformの開始位置保存用
    RectTransform r; //RectTransform保存用
    private bool inHole; //穴と重なっているかどうか

    public void OnBeginDrag(PointerEventData e)
    {
        r = GetComponent<RectTransform>();
        // Saved in local space at each drag start, so that a missed drop restores it exactly.
        startR = r.localPosition;
    }

    public void OnDrag(PointerEventData e)
    {
        Vector3 mousePos = Input.mousePosition;
        mousePos.z = 10f;
        // A depth of 10 places the item 10 units in front of the main camera while it follows the
        // pointer.
        transform.position = Camera.main.ScreenToWorldPoint(mousePos);

    }
    public void OnEndDrag(PointerEventData e)
    {
        if (inHole)
        {
            Stage19Manager manager = GameObject.Find("StageManager").GetComponent<Stage19Manager>();
            manager.GrassToHole();
            TagCheck();
            Destroy(gameObject);

        }
        else
            r.localPosition = startR;
    }
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == "hole")
        {
            // Only "hole"-tagged triggers set or clear this flag, so other overlaps do not affect
            // the drop.
            inHole = true;
        }

    }
    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.gameObject.tag == "hole")
        {
            inHole = false;
        }
    }
    private void TagCheck()
    {
        ItemlistManager itemlistManager = GameObject.Find("UIManager").GetComponent<ItemlistManager>();
        // The item's own tag is passed on as the slot name; tags outside space1 to space4 change
        // nothing.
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
