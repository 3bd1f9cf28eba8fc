/*
 * Lets the player drag the item that calls UniformToBoss. On release over a trigger tagged
 * "boss2", it calls UniformToBoss on the StageManager, frees its item slot and destroys itself. On
 * any other release it returns to the local position saved when the drag began.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class Stage17_Item2: MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    private Vector3 startR; //RectTransformの開始位置保存用
    RectTransform r; //RectTransform保存用
    private bool inBoss2; //ボス2と重なっているかどうか
    public void OnBeginDrag(PointerEventData e)
    {
        r = GetComponent<RectTransform>();
        // Cached at the start of each drag so that a missed drop can put the item back exactly.
        startR = r.localPosition;
    }

    public void OnDrag(PointerEventData e)
    {
        Vector3 mousePos = Input.mousePosition;
        // A depth of 10 puts the dragged item 10 units in front of the main camera as it follows
        // the pointer.
        mousePos.z = 10f;
        this.transform.position = Camera.main.ScreenToWorldPoint(mousePos);

    }
    public void OnEndDrag(PointerEventData e)
    {
        if (inBoss2)
        {
            Stage17Manager manager = GameObject.Find("StageManager").GetComponent<Stage17Manager>();
            manager.UniformToBoss();
            TagCheck();
            Destroy(this.gameObject);

        }
        else
            r.localPosition = startR;
    }
    private void OnTriggerEnter2D(Collider2D other)
    {
        // The flag is raised and cleared only by triggers tagged "boss2"; other overlaps leave it
        // unchanged.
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
    private void TagCheck()
    {
        ItemlistManager itemlistManager = GameObject.Find("UIManager").GetComponent<ItemlistManager>();
        // The item's tag names its slot; a tag outside space1 to space4 skips SpaceUpdate.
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
