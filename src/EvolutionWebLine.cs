/*
 * Draws an animated line between the two characters Selected and Other and keeps a clickable UI
 * button at its midpoint. Awake creates the LineRenderer and the button and caches the UI root and
 * both cameras in static fields shared across instances. Update redraws the line each frame while
 * both ends are set. OnClick pauses time and opens a confirmation popup that restores time on hide
 * and raises OnDecideEvolution on yes. Remove detaches the click handler and destroys the button
 * and this object.
 */
using UnityEngine;

public class EvolutionWebLine : MonoBehaviour {
	private static Transform ui;
	private static Camera mainCamera;
	private static Camera uiCamera;

	private LineRenderer line;
	private float elapsed;

	private GameObject button;
	private UIButton buttonComponent;

	public CharacterManager Selected;
	public CharacterManager Other;
	public delegate void OnDecideEvolutionHandler (CharacterManager selected, CharacterManager other);
	public OnDecideEvolutionHandler OnDecideEvolution;

	void Awake () {
		this.line = this.gameObject.AddComponent<LineRenderer>();
		this.line.enabled = true;
		this.line.material = Resources.Load("Contents/Models/Characters/Effects/Evolution/EvolutionWebLine/Materials/ThunderMaterial") as Material;
		this.line.SetWidth(0.1f, 0.1f);
		// Each lookup runs only while its static cache is null, so later instances reuse the first
		// result.
		if (ui == null) {
			ui = GameObject.Find("UI Root").transform;
		}
		if (mainCamera == null) {
			mainCamera = Camera.main;
		}
		if (uiCamera == null) {
			uiCamera = ui.GetComponentInChildren<Camera>();
		}
		this.button = Instantiate(Resources.Load("Contents/Models/Characters/Effects/Evolution/EvolutionWebLine/Prefabs/EvolutionWebLine") as GameObject) as GameObject;
		this.button.transform.parent = ui;
		this.button.transform.localScale = Vector3.one;
		this.buttonComponent = this.button.GetComponent<UIButton>();
		EventDelegate.Add(this.buttonComponent.onClick, new EventDelegate.Callback(OnClick));
	}
	
	void Update () {
		this.elapsed += Time.deltaTime;

		if (this.Selected != null && this.Other != null) {
			// Both ends are flattened to height 0.5, so the line stays level whatever the
			// characters' heights.
			Vector3 selectedUpdatedVector = new Vector3(this.Selected.transform.position.x, 0.5f, this.Selected.transform.position.z);
			Vector3 otherUpdatedVector = new Vector3(this.Other.transform.position.x, 0.5f, this.Other.transform.position.z);

			this.line.SetVertexCount(2);
			this.line.SetPosition(0, selectedUpdatedVector);
			this.line.SetPosition(1, otherUpdatedVector);
			
			// The texture repeats about once per world unit, with a minimum of two: a distance of
			// 3.6 rounds to 4 tiles, while 1.2 rounds to 1 and is raised to 2.
			int num = Mathf.Max(Mathf.RoundToInt(Vector3.Distance(selectedUpdatedVector, otherUpdatedVector)), 2);
			this.line.material.SetTextureScale("_MainTex", new Vector2(num, 1));
			
			// The offset alternates between 0.5 and 0 every 0.1 s of elapsed time; for example,
			// elapsed 0.26 rounds to 3, which is odd, so the offset is 0.
			float offset = Mathf.RoundToInt(this.elapsed / 0.1f) % 2 == 0 ? 0.5f : 0;
			this.line.material.SetTextureOffset("_MainTex", new Vector2(offset, 0));
			
			Vector3 worldPos = Vector3.Lerp(selectedUpdatedVector, otherUpdatedVector, 0.5f);
			// The midpoint goes from world to screen through the main camera and back to world
			// through the UI camera, with z zeroed, so the button overlays the line.
			Vector3 screenPos = mainCamera.WorldToScreenPoint(worldPos);
			screenPos.z = 0;
                
			this.button.transform.position = uiCamera.ScreenToWorldPoint(screenPos);
		}

	}

	void OnClick () {
		// Each click captures its own previous time scale, which the OnHide handler below
		// restores.
		float beforeTimeScale = Time.timeScale;
		Time.timeScale = 0;

		GameObject confirmPopup = Instantiate (Resources.Load("Contents/Models/Quest/Options/EvolutionConfirmPopup/Prefabs/EvolutionConfirmPopup")) as GameObject;
		confirmPopup.transform.parent = ui;
		confirmPopup.transform.localPosition = Vector3.zero;
		EvolutionConfirmPopup evolutionConfirmPopup = confirmPopup.GetComponent<EvolutionConfirmPopup> ();
		
		// 「いいえ」のときTimeScale戻す
		evolutionConfirmPopup.OnHide += () =>{  
			Time.timeScale = beforeTimeScale;
		};
		
		
		// 「はい」のとき進化処理
		evolutionConfirmPopup.OnYes += () =>{   
			// This handler does not touch the time scale itself.
			if (OnDecideEvolution != null) {
				OnDecideEvolution(Selected, Other);
			}
		};
	}

	public void Remove () {
		EventDelegate.Remove(this.buttonComponent.onClick, new EventDelegate.Callback(OnClick));
		Destroy(this.button);
		Destroy(this.gameObject);
	}
}
