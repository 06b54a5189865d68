/*
 * Builds a tension value over time and turns it into a whole-number level that drives evolution
 * availability. Initialize must run first, because FixedUpdate does nothing until it has. While a
 * quest is playing and the player is active, tension grows by 50 per second up to 10000, so
 * filling it takes 200 seconds. Each change updates the level (tension divided by 1000, 0 to 10),
 * the on-screen gauge for the local player, and the quest's evolution checks whenever the level
 * changes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Pserver;

public class Tension : MonoBehaviour
{
	
	private QuestManager quest_manager;
	private PlayerManager player_manager;

	public float tension = 0.0f;
	private bool initialized_flag = false;

	public int tension_count = 0;

	public void Initialize(QuestManager _quest_manager,PlayerManager _player_manager)
	{
		this.quest_manager = _quest_manager;
		this.player_manager = _player_manager;

		if(player_manager.isPlayer == true){
			quest_manager.uiQuestMain.tension_gauge.fillAmount = 0.0f;
		}
		this.tension = 0.0f;
		this.initialized_flag = true;
	}

    void FixedUpdate()
	{
		// Each guard stops growth: before Initialize, in tutorial mode, outside the Playing state
		// and while the player is inactive.
		if(initialized_flag == false){ return; }
		if(GameManager.GamePlayMode == (int)GamePlayMode.Tutorial){ return; }
		if(quest_manager.GetQuestStatus() != (int)QuestStatus.Playing){ return; }
		if(player_manager.playerData.ActiveFlag == false){ return; }

		if(TENSION_MAX >= this.tension){
			this.SetAmount(Time.fixedDeltaTime*TENSION_ADD_AMOUNT_FOR_SECOND);
		}
	}

	/// <summary>
	/// Adds any amount, including negative ones. The upper bound is clamped but there is no lower
	/// bound.
	/// </summary>
	public void SetAmount(float amount)
	{
		this.tension += amount;
		
		if(this.tension > TENSION_MAX){
			this.tension = TENSION_MAX;
		}
		
		this.TensionGaugeChange();
	}
	
	private void TensionGaugeChange()
	{
		// Truncates, so 2999 gives level 2 and 3000 gives level 3.
		this.tension_count = (int)this.tension / 1000;

		if(player_manager.isPlayer == true) {

			// The gauge shows progress within the current level only. 0 fills to 0.19 and 999
			// fills to about 0.55, then it drops back when the next level starts.
			quest_manager.uiQuestMain.tension_gauge.fillAmount = 
				TENSION_GAUGE_INIT + ( ((int)this.tension %1000)*0.00036f );

			if(player_manager.playerData.Tension != this.tension_count){
				// The sound plays only when the level rises. A fall still updates the data and the
				// evolution checks.
				if(player_manager.playerData.Tension < this.tension_count){
					GameManager.staticManager.audioController.SePlay(SE_TYPE.QUEST_TENSION_1);
				}
				player_manager.playerData.Tension = this.tension_count;

				quest_manager.SetEvolutionEnableCharacter();
				player_manager.CheckEvolutionState();
			}
			// 使用可能テンションの描画反映
			quest_manager.uiQuestMain.tension_label.text = player_manager.playerData.availableTension.ToString();
		} else {
			if (player_manager.playerData.Tension != this.tension_count) {
				player_manager.playerData.Tension = this.tension_count;

				quest_manager.SetEvolutionEnableCharacter();
				player_manager.CheckEvolutionState();
			}
		}
	}

	public void TutorialAddTension()
	{
		StartCoroutine(this.TutorialTensionAniamtion());
	}

	/// <summary>
	/// Runs once per frame at twenty times the normal rate (1000 per second) until tension passes
	/// 3000. It writes the field directly, so the cap in SetAmount is not applied.
	/// </summary>
	IEnumerator TutorialTensionAniamtion()
	{
		while(this.tension <= 3000.0f){
			yield return new WaitForEndOfFrame();
			this.tension += Time.deltaTime * TENSION_ADD_AMOUNT_FOR_SECOND * 20;
			this.TensionGaugeChange();
		}
		quest_manager.SetEvolutionEnableCharacter();

	}

    // 静的メソッド定数
    #region CONSTANT

    /// <summary>テンションの最大数</summary>
    private const float TENSION_MAX = 10000.0f;

    /// <summary>テンションの初期値</summary>
    private const float TENSION_GAUGE_INIT = 0.19f;

    /// <summary>テンション加算値</summary>
    private const float TENSION_ADD_AMOUNT_FOR_SECOND = 50f;

    #endregion; CONSTANT

}
