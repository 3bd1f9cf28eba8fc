/*
 * Lets the player drag the item that calls SignToHole. It follows the pointer, and if it is
 * released while overlapping a trigger tagged "hole", it calls SignToHole on the StageManager,
 * frees its item slot through TagCheck and destroys itself. Otherwise it snaps back to where the
 * drag began.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class Stage17_Item1: MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    private Vector3 startR; //RectTransformの開始位置保存用
    RectTransform r; //RectTransform保存用
    private bool inHole; //穴と重なっているかどうか
   
    public void OnBeginDrag(PointerEventData e)
    {
        r = GetComponent<RectTransform>();
        // The start position is kept in local space, and OnEndDrag restores it on a miss.
        startR = r.localPosition;
    }

    public void OnDrag(PointerEventData e)
    {
        Vector3 mousePos = Input.mousePosition;
        // ScreenToWorldPoint needs a depth, and 10 places the item 10 units in front of the main
        // camera.
        mousePos.z = 10f;
        this.transform.position = Camera.main.ScreenToWorldPoint(mousePos);

    }
    public void OnEndDrag(PointerEventData e)
    {
        if (inHole)
        {
            Stage17Manager manager = GameObject.Find("StageManager").GetComponent<Stage17Manager>();
            manager.SignToHole();
            TagCheck();
            Destroy(this.gameObject);
            
        }
        else
            r.localPosition = startR;
    }
    private void OnTriggerEnter2D(Collider2D other)
    {
       // inHole follows enter and exit of "hole"-tagged triggers, so a release counts only while
       // the overlap lasts.
       if (other.gameObject.tag == "hole")
       {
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
        // Passes this object's own tag to SpaceUpdate as the slot name; any tag other than space1
        // to space4 updates nothing.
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
