/*
 * Turns mouse input into drag, release and long-press events for a thumbnail grid. While the list
 * is enabled and not blocked, Update sets onPressed when the button is held over the drag
 * collider. The setter sends the grid a start, move or end event depending on the old and new
 * state, and on release puts the object back at its start position. A press held over 0.7 seconds
 * with under 2 pixels of mouse movement counts as a long press.
 */
using UnityEngine;

using System.Linq;

public class UIThumDragEvent : MonoBehaviour
{
	Vector3 resetPosition = Vector3.zero;
	Vector3 startPosition = Vector3.zero;
	Vector3 movedDistance = Vector3.zero;
	Vector3 startMousePosition = Vector3.zero;
	Vector3 mousePosition = Vector3.zero;

	public UIThumList list;
	
	public UIThumGrid eventTarget;
	bool _onPressed = false;

	public bool blocked = false;

	bool checkLongPress = false;
	float time = 0;
	
	UIRoot root;

	float dragSpeed = 0.0f;

	void Start(){
		resetPosition = transform.localPosition;
		startPosition = transform.localPosition;
		movedDistance = transform.localPosition;
	}

	public bool onPressed{
		get{
			return _onPressed;
		}
		set{
			// On release, send the total move and the last frame's mouse speed. If the long-press
			// window is still open, treat the press as a tap and call Select.
			if(_onPressed == true && value == false){
				transform.localPosition = startPosition;
				eventTarget.DragEndEvent(movedDistance, dragSpeed);
				if (checkLongPress)
				{
					eventTarget.Select();
					checkLongPress = false;
				}
				dragSpeed = 0;
				eventTarget.pressedIconId = -1;
			}else if(_onPressed == false && value == true){
				eventTarget.StartDrag(this);
				StartDrag();
				checkLongPress = true;
				startPosition = transform.localPosition;
				startMousePosition = Input.mousePosition;
				movedDistance = Vector3.zero;
			}else if(_onPressed == true && value == true){
				eventTarget.OnDrag(movedDistance);
			}

			_onPressed = value;
		}
	}


	void StartDrag()
	{
		if (root == null)
		{
			root = NGUITools.FindInParents<UIRoot>(transform);
		}


		checkLongPress = true;
		time = 0;

		eventTarget.positionToListid(UIUtils.ConvertMousePositionToNGUI(root, Input.mousePosition, UIAnchor.Side.Center));
	}

	public void Reset(){
		transform.localPosition = startPosition;
		eventTarget.DragEndEvent(Vector3.zero, 0);
		dragSpeed = 0;
		eventTarget.pressedIconId = -1;
		_onPressed = false;
	}
	
	void Update () 
	{
		if (onPressed) {
			// Speed is the mouse movement since the previous frame, because mousePosition is
			// stored at the end of Update.
			dragSpeed = (mousePosition - Input.mousePosition).magnitude;
		}
		
		if (!blocked && list.listFlag)
		{
			movedDistance = transform.localPosition - startPosition;

			if (Input.GetMouseButtonUp(0))
			{
				onPressed = false;
			}
			else {
				if(Input.GetMouseButton(0))
				{
					RaycastHit hit;
					Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
					if (Physics.Raycast (ray, out hit)) {
						if(hit.collider == null || hit.collider.name == "ForDrag")
						onPressed = true;
					}
				}
			}

			if(checkLongPress){
				time += Time.deltaTime;

				// Moving the object more than 5 units cancels the long press and clears the
				// pressed icon.
				if (movedDistance.magnitude > 5)
				{
					checkLongPress = false;
					eventTarget.pressedIconId = -1;
				}

				if (time > 0.7f) {
					checkLongPress = false;
					if ((startMousePosition - Input.mousePosition).magnitude < 2) {
						eventTarget.LongPress();
					}
				}
			}
		}
		else {
			transform.localPosition = resetPosition;
		}
		mousePosition = Input.mousePosition;
	} 
}
