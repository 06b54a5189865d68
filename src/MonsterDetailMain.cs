/*
 * Shows the monster held in the session's MonsterDetailSceneParam. StartScene loads that
 * character's asset bundle from local storage. Only when the download callback fires does
 * CreateModel call Load(1), fill UIMonsterStatus and set up blinking, so the display waits on the
 * assets. The ATK and HP displays blink when their plus values are not "0"; otherwise their first
 * element is shown at full alpha.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MonsterDetailMain : UIStateScene
{
	public BlinkStatus blink;
	private UIMonsterStatus status;
	private SessionData.MonsterDetailSceneParam monster_detail_scene_param;
	private List<BlinkObjects> bos;

	protected override void CloseSessionDataScene( string nextSceneName )
	{
	}
	protected override void SetSessionDataScene()
	{
		monster_detail_scene_param = SessionManager.GetMonsterDetailSceneParam();

	}
	protected override void SetSessionDataDebugScene()
	{
		 // The debug path fills the status from a fixed character ID instead of session data.
		 status = gameObject.GetComponent<UIMonsterStatus>();
		 status.SetByCharId("50050001");
	}
	
	protected override void AwakeScene()
	{
	}
	
	protected override void StartScene()
	{
		// 使用しているアセットの読み込み開始
		LoadAssetBundle();
	}
	
	protected override void StateChange( int changedState )
	{
	}
	
	protected override void UpdateScene()
	{
	}

	private void LoadAssetBundle(){
		List<string> characterIDs = new List<string> ();
		characterIDs.Add (monster_detail_scene_param.character_infomation.Character.CharacterID);
		AssetBundleManager manager = gameObject.AddComponent<AssetBundleManager>();
		// Subscribed before the download starts, so CreateModel runs when it ends.
		manager.OnFinishDownloadCharacterAssetBundles += CreateModel;
		manager.DownloadCharacterAssetBundlesFromLocal (characterIDs);
	}

	private void CreateModel(){
		Load(1);		// モデルを変更して作成
		
		status = gameObject.GetComponent<UIMonsterStatus>(); // UIモンスターステータスのスクリプトを持ってくる
		status.SetByCharData(monster_detail_scene_param.character_infomation);
		
		//-------------------------- 点滅 --------------------------
		bos = new List<BlinkObjects>();
		// 攻撃力が変化していたら点滅
		if (monster_detail_scene_param.character_infomation.Character.CharacterPlusATK != "0") {
			List<int> list = new List<int> ();
			list.Add (0);
			list.Add (1);
			blink.atkBlink.blinkList = list;
			bos.Add (blink.atkBlink);
		}else{		// 変化していなかったら出現しておく
			blink.atkBlink.tas[0].gameObject.SetActive (true);
			blink.atkBlink.tas [0].GetComponent<UIWidget> ().alpha = 1;
		}
		// HPが変化していたら点滅
		if (monster_detail_scene_param.character_infomation.Character.CharacterPlusHP != "0") {
			List<int> list = new List<int> ();
			list.Add (0);
			list.Add (1);
			blink.hpBlink.blinkList = list;
			bos.Add (blink.hpBlink);
		}else{		// 変化していなかったら出現しておく
			blink.hpBlink.tas[0].gameObject.SetActive (true);
			blink.hpBlink.tas [0].GetComponent<UIWidget> ().alpha = 1;
		}
		
		StartCoroutine(Blink ());		// 点滅するメソッドを呼び出す
	}
	/// <summary>
	/// Alternates Blink(true) and Blink(false) on every listed object while bos is non-empty. Each
	/// wait is the longest duration returned, and at least 0.5 seconds. maxduration is not reset
	/// between the two halves, so the off wait is never shorter than the on wait. If neither stat
	/// changed, bos is empty and the loop never runs.
	/// </summary>
	private IEnumerator Blink()
	{
		while(bos.Count != 0){
			float maxduration = 0.5f;
			foreach( BlinkObjects bo in bos )
			{
				if( bo != null ) {
					float duration = bo.Blink( true );
			
					if( duration > maxduration ) {
						maxduration = duration;
					}
				}
			}
			yield return new WaitForSeconds(maxduration); 
			foreach( BlinkObjects bo in bos )
			{
				if( bo != null ) {
					float duration = bo.Blink( false );
					
					if( duration > maxduration ) {
						maxduration = duration;
					}
				}
			}
			yield return new WaitForSeconds(maxduration);
		}
	}
	
	protected override void ButtonAction( GameObject btn )
	{
		string name = btn.name;
	}
	
	protected override void PopupAction( string flag, string action )
	{
	}
}
