using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Drag handler for the tires (items 1 to 3); dropping one while it overlaps the "tire" stack adds
/// it to the stack and consumes it, otherwise it snaps back.
/// </summary>
public class Stage9_Item1 : MonoBehaviour,IBeginDragHandler,IDragHandler,IEndDragHandler
{
	private Vector3 startR;
	private RectTransform r;
	private bool inTire;

	public void OnBeginDrag (PointerEventData e) {
		r = GetComponent<RectTransform>();
		startR = r.localPosition;
	}

	public void OnDrag (PointerEventData e) {
		var mousepos = Input.mousePosition;
		mousepos.z = 10;
		transform.position = Camera.main.ScreenToWorldPoint(mousepos);
	}

	public void OnEndDrag (PointerEventData e) {
		if(inTire){
			var stageM = GameObject.Find("StageManager").GetComponent<Stage9Manager>();
			stageM.DropTire();
			TagCheck();
			Destroy(gameObject);
		}else{
			r.localPosition = startR;
		}
	}

	private void OnTriggerEnter2D(Collider2D other)
	{
		if (other.gameObject.tag == "tire")
		{
			inTire = true;
		}
	}

	void OnTriggerExit2D(Collider2D other)
	{
		if (other.gameObject.tag == "tire")
		{
			inTire = false;
		}
	}

	void TagCheck(){
		var panel = GameObject.Find("UIManager").GetComponent<ItemlistManager>();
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
