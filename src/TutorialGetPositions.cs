/*
 * Fills a GetPoint touch record for a tutorial. Awake seeds it with this object's local position
 * as the delta, finger id 1 and a point count of 60. Ten seconds after Start, GetCharacter walks
 * four levels of children under "Team1" and copies into position the local position of each
 * character whose DeckOrder is 1.
 */
using UnityEngine;

public class TutorialGetPositions : MonoBehaviour {

	public Vector2 points;

	public GetPoint getPoint = new GetPoint();

	void Awake () {
	    getPoint.deltaPosition.x = transform.localPosition.x;
	    getPoint.deltaPosition.y = transform.localPosition.y;
	    getPoint.fingerId = 1;
	    getPoint.pointCount = 60;
	}

	

	// Use this for initialization
	void Start () {
		// Invoke calls the method by name, so renaming GetCharacter silently stops this call.
		Invoke("GetCharacter",10f);
	}


	
	// Update is called once per frame
	void Update () {
	}

	void SetPosition(GameObject _target) {
		getPoint.position.x = _target.transform.localPosition.x;
		getPoint.position.y = _target.transform.localPosition.y;

		CharacterManager characterData = _target.GetComponent<CharacterManager>();
	}

	void GetCharacter() {

		string name = "Team1";

		// Find returns null when no active object is named "Team1", so the team must exist when
		// the timer fires.
		GameObject objTeam = GameObject.Find(name);
		foreach(Transform child01 in objTeam.transform) {
			if (child01.gameObject == null) continue;
			foreach (Transform child02 in child01.transform) {
				if (child02.gameObject == null) continue;
				foreach (Transform child03 in child02.transform) {
					if (child03.gameObject == null) continue;
					foreach (Transform child04 in child03.transform) {
						if (child03.gameObject == null) continue;
						// Every fourth-level child must have a CharacterManager with
						// characterData; if several have DeckOrder 1, the last one visited wins.
						int _name = child04.gameObject.GetComponent<CharacterManager>().characterData.DeckOrder;
						if(_name == 1){
							GameObject target = (GameObject)child04.gameObject;
							SetPosition(target);
						}

					}
				}
			}
		}
	}
}

/// <summary>
/// Serializable lets the public getPoint field appear in the Unity inspector.
/// </summary>
[System.Serializable]
public class GetPoint
{
    public Vector2 deltaPosition;
    public float deltaTime;
    public int fingerId;
    public Vector2 position;
	public int pointCount;
    public TouchPhase phase = TouchPhase.Moved;

}
