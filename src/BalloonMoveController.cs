/*
 * Keeps a UI balloon over a character. Each frame it projects the character's world position
 * through the main camera to the screen, turns that into a point for the UI camera, and clamps the
 * local position to bounds set by InitializeBalloonMoveWithSize. SetCharacter must be called
 * before Update runs. Until the bounds are initialized, min and max are both zero, so any clamped
 * axis is pinned to 0.
 */
using UnityEngine;

public class BalloonMoveController : MonoBehaviour {
	
	public GameObject moveObject; //	移動対象
	public Camera ui_Camera;
	public CharacterManager characterManager;
	public Camera world_Camera;
	public string referencePlayerCharacterId;

	private Vector3 minPosi;
	private Vector3 maxPosi;
	private float width; //水平方向の移動制限値
	private float height; //垂直方向の移動制限値
	
	
	void Start () {
		moveObject = gameObject;
		SetReferenceCamera ();
	}

	public void SetCharacter(CharacterManager _characterManager)
	{
		characterManager = _characterManager;
		referencePlayerCharacterId = characterManager.characterData.PlayerCharacterID;
	}

	void SetReferenceCamera(){
		ui_Camera = GameObject.Find ("UICamera").gameObject.GetComponent<Camera>();
		world_Camera = Camera.main;
	}
	
	void Update () {

		Vector3 playerconsprite = world_Camera.WorldToScreenPoint (characterManager.gameObject.transform.position);
		// Setting z to 1 places the point one unit in front of the UI camera for
		// ScreenToWorldPoint.
		playerconsprite.z = 1f;
		gameObject.transform.position = ui_Camera.ScreenToWorldPoint (playerconsprite);

		// Clamping works in local space, and the position is written back only if an axis was out
		// of range.
		Vector3 sSize = gameObject.transform.localPosition;
		bool cFlg = false;
		
		if (minPosi.x > sSize.x || maxPosi.x < sSize.x) {
			cFlg = true;
			if(minPosi.x > sSize.x)sSize.x = minPosi.x;
			else sSize.x = maxPosi.x;
		}
		if ( minPosi.y > sSize.y || maxPosi.y < sSize.y) {
			cFlg = true;
			if(minPosi.y > sSize.y)sSize.y = minPosi.y;
			else sSize.y = maxPosi.y;
		}
		if (cFlg) {
			gameObject.transform.localPosition = sSize;	
		}
		
	}
	
	/**
	 * @brief	移動制限と移動可能領域のサイズ設定
	 */
	public void InitializeBalloonMoveWithSize (float width,float height){
		if (gameObject != null) {
			SetReferenceCamera();

			this.width = width;
			this.height = height;
			
			GameObject anchorT = GameObject.Find ("AnchorT");
			UIPanel panel = anchorT.GetComponent ("UIPanel") as UIPanel;
			float cWidth = panel.GetViewSize ().x; //画面サイズの横幅を参照する
			float cHeight = panel.GetViewSize ().y; //画面サイズの縦幅を参照する
			Vector3 panel_scale = anchorT.transform.position;
			
			//横
			float cminx = (cWidth * -0.5f) + (this.width * 0.5f) + panel_scale.x ; //移動制限横の左端
			float cmaxx = (cWidth * 0.5f) - (this.width * 0.5f) + panel_scale.x; //移動制限横の右端
			//縦
			float cminy = (this.height * 0.5f) - cHeight + panel_scale.y; //移動制限縦の下端
			float cmaxy = (this.height * -0.5f) + panel_scale.y ; //移動制限縦の上端
			
			minPosi = new Vector3(cminx, cminy, gameObject.transform.position.z);
			maxPosi = new Vector3(cmaxx, cmaxy, gameObject.transform.position.z);
			
		}
	}
	
}
