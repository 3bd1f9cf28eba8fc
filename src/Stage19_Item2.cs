/*
 * Lets the player drag the item that calls ScoopToCrack. On release over a trigger tagged
 * "crack_R" it calls ScoopToCrack on the StageManager, frees its item slot and destroys itself.
 * Any other release returns it to the local position saved when the drag began.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class Stage19_Item2 : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    private Vector3 startR; //RectTransformの開始位置保存用
    RectTransform r; //RectTransform保存用
    private bool inCrack; //ひびと重なっているかどうか

    public void OnBeginDrag(PointerEventData e)
    {
        r = GetComponent<RectTransform>();
        // Cached at each drag start for the snap-back in OnEndDrag.
        startR = r.localPosition;
    }

    public void OnDrag(PointerEventData e)
    {
        Vector3 mousePos = Input.mousePosition;
        mousePos.z = 10f;
        // ScreenToWorldPoint uses the depth of 10 to place the item 10 units in front of the main
        // camera.
        transform.position = Camera.main.ScreenToWorldPoint(mousePos);

    }
    public void OnEndDrag(PointerEventData e)
    {
        if (inCrack)
        {
            Stage19Manager manager = GameObject.Find("StageManager").GetComponent<Stage19Manager>();
            manager.ScoopToCrack();
            TagCheck();
            Destroy(gameObject);

        }
        else
            r.localPosition = startR;
    }
    private void OnTriggerEnter2D(Collider2D other)
    {
        // Matches the "crack_R" tag, and only triggers with that tag set or clear the flag.
        if (other.gameObject.tag == "crack_R")
        {
            inCrack = true;
        }

    }
    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.gameObject.tag == "crack_R")
        {
            inCrack = false;
        }
    }
    private void TagCheck()
    {
        ItemlistManager itemlistManager = GameObject.Find("UIManager").GetComponent<ItemlistManager>();
        // Passes the item's tag to SpaceUpdate as its slot; any tag other than space1 to space4
        // skips the update.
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
