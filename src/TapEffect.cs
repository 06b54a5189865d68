/*
 * Draws touch feedback particles under an NGUI anchor that follow the pointer. Pressing spawns one
 * drag particle, holding moves it each frame, and releasing destroys it and spawns a short-lived
 * click particle at the release point. Effects are off in scenes whose name contains Ani and
 * skipped in three named scenes; each scene load clears every child of the anchor and re-evaluates
 * the scene.
 */
using UnityEngine;

public class TapEffect :  MonoBehaviour
{
	public GameObject anchor;
	public GameObject dragParticlePrefab;
	public GameObject clickParticlePrefab;
	
	UIRoot root;
	
	/// <summary>
	/// True between button down and up; drives the per-frame move.
	/// </summary>
	bool click;
	GameObject dragParticle;
	
	bool isEffect = false;

	void Awake()
	{
		EffectScene();
		root = NGUITools.FindInParents<UIRoot>(transform);
	}

	void Update()
	{
		if(isEffect)
		{
			// CheckIgnoreScene returns false for the listed scenes, so all input handling there is
			// skipped.
			if(!CheckIgnoreScene())
			{
				return;
			}
		
			if(Input.GetMouseButtonDown(0))
			{
				click = true;
				CreateDragParticle(Input.mousePosition);
			}
			
			if(Input.GetMouseButtonUp(0))
			{
				click = false;
				CreateClickParticle(Input.mousePosition);
			}
			
			if(click)
			{
				MoveParticle(Input.mousePosition);
			}
		}
	}

	bool CheckIgnoreScene()
	{
		if("QuestMain" == Application.loadedLevelName ||
		   "QuestScenario" == Application.loadedLevelName ||
			"FirstDownLoad" == Application.loadedLevelName)
		{
			return false;
		}
		
		return true;
	}

	void CreateDragParticle(Vector2 input)
	{
		if(dragParticle == null)
		{
			dragParticle = (GameObject)Instantiate(dragParticlePrefab);
			dragParticle.transform.parent = anchor.transform;
			dragParticle.layer = anchor.layer;

			// Layers are copied to children and grandchildren only; deeper objects keep the
			// prefab's layer.
			foreach(Transform child in dragParticle.transform)
			{
				child.gameObject.layer = anchor.layer;
				
				foreach(Transform child2 in child)
				{
					child2.gameObject.layer = anchor.layer;
				}
			}
			
			dragParticle.transform.localPosition = Convertlayer(input);
		}
	}

	void MoveParticle(Vector2 input)
	{
		if(dragParticle != null)
		{
			dragParticle.transform.localPosition = Convertlayer(input);
		}
	}

	void CreateClickParticle(Vector3 input)
	{
		// A release produces a click particle only when a drag particle exists, replacing it at
		// the release point.
		if(dragParticle != null)
		{
			Destroy(dragParticle);

			GameObject clickParticle = (GameObject)Instantiate(clickParticlePrefab);
			clickParticle.transform.parent = anchor.transform;
			clickParticle.layer = anchor.layer;
			
			foreach(Transform child in clickParticle.transform)
			{
				child.gameObject.layer = anchor.layer;

				foreach(Transform child2 in child)
				{
					child2.gameObject.layer = anchor.layer;
				}
			}

			clickParticle.transform.localPosition = Convertlayer(input);
			clickParticle.AddComponent<AutoDestroy>().SetAutoDestory(0.6f);
		}
	}

	/// <summary>
	/// Unity mouse coordinates start at the screen's bottom-left, matching the BottomLeft side
	/// given to the converter.
	/// </summary>
	Vector3 Convertlayer(Vector2 input)
	{
		return UIUtils.ConvertMousePositionToNGUI(root, input, UIAnchor.Side.BottomLeft);
	}

	void OnLevelWasLoaded()
	{
		foreach(Transform t in anchor.transform)
		{
			Destroy(t.gameObject);
		}
		
		EffectScene();
	}

	void EffectScene()
	{
		if(Application.loadedLevelName.Contains("Ani"))
		{
			isEffect = false;
		}
		else
		{
			isEffect = true;
		}
	}
}
