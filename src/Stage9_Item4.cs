/*
 * Lets the scoop item be dragged under the pointer. If it is released while touching a sand-tagged
 * trigger, it tells Stage9Manager to dig, updates its item slot and destroys itself. Otherwise it
 * snaps back to where the drag began.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class Stage9_Item4 : MonoBehaviour,IBeginDragHandler,IDragHandler,IEndDragHandler
{
	private Vector3 startR;
	private RectTransform r;
	private bool inSand;

	public void OnBeginDrag (PointerEventData e) {
		r = GetComponent<RectTransform>();
		startR = r.localPosition;
	}

	public void OnDrag (PointerEventData e) {
		var mousepos = Input.mousePosition;
		// A z of 10 puts the point 10 units in front of the camera, so ScreenToWorldPoint returns
		// a position on that plane.
		mousepos.z = 10;
		transform.position = Camera.main.ScreenToWorldPoint(mousepos);
	}

	public void OnEndDrag (PointerEventData e) {
		// inSand is kept current by the trigger enter and exit handlers below.
		if(inSand){
			var stageM = GameObject.Find("StageManager").GetComponent<Stage9Manager>();
			stageM.ScoopToSand();
			TagCheck();
			Destroy(gameObject);
		}else{
			r.localPosition = startR;
		}
	}

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == "sand")
        {
			inSand = true;
        }
    }

	void OnTriggerExit2D(Collider2D other)
    {
        if (other.gameObject.tag == "sand")
        {
			inSand = false;
        }
    }

	void TagCheck(){
		var panel = GameObject.Find("UIManager").GetComponent<ItemlistManager>();
		// The object's tag names its item-list slot. Any other tag skips the panel update.
		if (tag == "space1")
        {
			panel.SpaceUpdate("space1");
        }
		else if (tag == "space2")
        {
			panel.SpaceUpdate("space2");
        }
		else if (tag == "space3")
        {
			panel.SpaceUpdate("space3");
        }
		else if (tag == "space4")
        {
			panel.SpaceUpdate("space4");
        }
	}
}
