/*
 * Restores a failed quest for a continue. Each nested helper takes a snapshot of what it needs
 * from the QuestManager in SetContinueData and applies the reset in RunContinue, so
 * SetContinueData must run first for each helper. Player revives the player team's characters,
 * clears evolution state and resets the camera and skills. Enemy returns living enemies to their
 * start positions. QuestTime recomputes the timer, Achievement reinitialises progress data and
 * Exception restores damaged bases.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class QuestContinue
{
	public	Player		player		=	new Player();
	public	Enemy		enemy		=	new Enemy();
	public	QuestTime	questTime	=	new QuestTime();
	public Achievement	achievement	=	new Achievement();
	
	public 	Exception	exception	=	new Exception();
	
	//プレイヤー／フレンドのコンティニュー
	
	public class Player
	{
		/// <summary>
		/// SetContinueData does not set this, but RunContinue calls through it, so the caller must
		/// assign it.
		/// </summary>
		public	QuestManager		questManager;
		private List<PlayerManager>		player_list;
		private	List<CharacterManager>	character_list;
	
		public	void SetContinueData( QuestManager _quest_manager )
		{
			player_list		=	_quest_manager.playerManagerList;
			
			// TeamID is stored as a string and parsed for each character; a non-numeric value
			// throws FormatException.
			character_list	=
				( from cm in _quest_manager.characterManagerList 
				  where int.Parse( cm.characterData.TeamID ) == _quest_manager.PlayerTeamID
				  select cm ).ToList();
		}
		
		public void RunContinue()
		{
			foreach( CharacterManager cm in character_list )
			{
				//進化済みのキャラはスルー
				if( cm.characterData.EvolutedCharacterFlag )
				{
					// Evolved characters are removed from their player instead of being revived.
					cm.playerManager.UnRegistEvolutedCharacterManager( cm );
					continue;
				}
				cm.gameObject.SetActive( true );
				cm.characterData.CurrentHP 	= 	cm.characterData.CurrentMaxHP;
				cm.characterData.Hp0Flag	=	false;
				
				if( QuestData.QuestPlayMode == 1 &&
					cm.characterData.DeckOrder == 5 )
				{
					// In play mode 1 the deck-order-5 character is parked far off the field, alive
					// but not invoked or active, and the sub UI is reset.
					cm.gameObject.transform.localPosition = new Vector3( 1500f, 0f, 1500f );
					cm.characterData.InvokeFlag			=	false;
					cm.characterData.SubsistenceFlag	=	true;
					cm.characterData.ActiveFlag			=	false;
					GameObject.FindObjectOfType<BattleUIMain>().ResetSub();
					
				}
				else
				{
					cm.gameObject.transform.localPosition	= cm.characterData.CharacterFirstPosition;
					cm.characterData.InvokeFlag			=	true;
					cm.characterData.SubsistenceFlag	=	true;
					cm.characterData.ActiveFlag			=	true;
				}
				
				// Mode 1 marks deck order 1 and a friend's deck order 6 as able to evolve; other
				// modes mark only deck order 1 belonging to a friend or the player.
				if( QuestData.QuestPlayMode == 1 )
				{
					if( cm.characterData.DeckOrder == 1 ||
					   	( cm.characterData.DeckOrder == 6 && cm.playerManager.isFriend ) )
						
					{
						cm.characterData.isEvolution	=	true;
					}
					else
					{
						cm.characterData.isEvolution	=	false;
					}
				}
				else
				{
					if( cm.characterData.DeckOrder == 1 &&
						( cm.playerManager.isFriend || cm.playerManager.isPlayer ) )
					{
						cm.characterData.isEvolution	=	true;
					}
					else
					{
						cm.characterData.isEvolution	=	false;
					}
				}
				
				cm.ResetCharacterStatus();
				cm.characterOptions.Off();
				cm.characterOptions.EvolutionEnableEffectOff();
				cm.characterOptions.ResetEffectBase();
				cm.characterDamage.characterBadstatus.RunContinue();
				cm.characterData.ActiveSkillCount		=	0;
				cm.characterData.EvolutionReservedFlag	=	false;
				cm.characterData.OnEvolutionFlag		=	false;	//進化中フラグの解除
				cm.characterData.EvolutedCharacterList.Clear();	//値のリセットはここで行う。
				
				// Pending evolution pairs for the whole player are cancelled on both sides before
				// the list is cleared, so later characters of the same player skip this block.
				if( cm.playerManager.EvolutionInformationList.Count > 0 )
				{
					foreach( EvolutionInformation ev in cm.playerManager.EvolutionInformationList )
					{
						ev.aCharacter.UnreserveEvolution();
						ev.bCharacter.UnreserveEvolution();
						ev.aCharacter.characterOptions.Off();
						ev.bCharacter.characterOptions.Off();
					}
					cm.playerManager.EvolutionInformationList.Clear();
				}
				
				cm.SetCharacterStatus(2);
				cm.characterData.CharacterActionStatus	= 2;
				cm.characterData.CharacterActionType	= 1;
				cm.characterAnimation.ChangeAnimationSimple(1);
				cm.characterAnimation.AnimationPlay();
				
				cm.gameObject.transform.rotation		=	Quaternion.Euler( Vector3.zero );
			}
			questManager.SetEvolutionEnableCharacter();
			//味方が戻ったので敵側の封印達成率（敗北）も戻す
			QuestData.EnemyAdvanceRatioValue	=	0;
			
			foreach( PlayerManager pm in player_list )
			{
				pm.CheckEvolutionState();
				// StopCoroutine by name only stops coroutines that were started with the same
				// string name.
				pm.StopCoroutine("CheckEvolutionEndCoroutine");
				if( pm.isPlayer )
				{
					foreach( CharacterManager cm in pm.characterManagerList )
					{
						if( cm.characterData.DeckOrder == 1 )
						{
							// Only the local player's deck-order-1 character recentres the camera.
							cm.questManager.cameraController.SetCameraPosition( cm.transform.position );	
						}
					}
					pm.playerData.ActiveFlag	=	true;
				}
				pm.skillManager.RunContinue();
			}
		}
	}
	
	//エネミー関連
	
	public class Enemy
	{
		private List<CharacterManager>	character_list;
		
		public	void SetContinueData( QuestManager _quest_manager )
		{
			character_list	=
				( from cm in _quest_manager.characterManagerList 
				  where int.Parse( cm.characterData.TeamID ) != _quest_manager.PlayerTeamID && 
					cm.characterData.InvokeFlag && cm.characterData.SubsistenceFlag == true
				  select cm ).ToList();
		}
		
		public void RunContinue()
		{
			foreach( CharacterManager cm in character_list )
			{
				cm.gameObject.transform.localPosition 	= cm.characterData.CharacterFirstPosition;
				cm.ResetCharacterStatus();
				cm.characterDamage.characterBadstatus.RunContinue();
				
				cm.characterAnimation.AnimationPlay();
				// When CheckDamage is true, animation 2 is chosen; otherwise animation 1.
				if( !cm.CheckDamage() )
					cm.characterAnimation.ChangeAnimationSimple(1);
				else
					cm.characterAnimation.ChangeAnimationSimple(2);
			}
		}
	}
	
	//コンティニュー時間関連
	public class QuestTime
	{
		public int			add_time;
		public QuestManager questManager;
		
		public	void SetContinueData( QuestManager _quest_manager )
		{
			questManager	=	_quest_manager;
		}
		
		public void RunContinue()
		{
			// The limit cancels out, leaving QuestTime minus 120. For example, a limit of 600 and
			// a QuestTime of 300 give 600 - 420 = 180, and results below zero are clamped to 0.
			float time = float.Parse( questManager.questData.QuestTimeLimit ) 
				- (float.Parse( questManager.questData.QuestTimeLimit ) - questManager.questTimerManager.QuestTime + 120);
			
			questManager.questTimerManager.QuestTime = Mathf.Max( time, 0 );
			GameObject.FindObjectOfType<QuestProgress>().RunContinue( questManager.questTimerManager.QuestTime );
			
		}
	}
	
	//アチーブメント
	
	public class Achievement
	{
		private ApiAchievementBaseData 	data;
		
		public void SetContinueData( QuestManager _quest_manager )
		{
			data	=	_quest_manager.achievementManager.achievement_data;
		}
		
		public void RunContinue()
		{
			data.Initialize();
		}
	}
	
	//イベント固有のコンティニュー設定はここに
	
	public class Exception
	{
		public ContinueBase		continue_base	=	new ContinueBase();
		public EscortTarget		escort_target	=	new EscortTarget();
		
		public class ContinueBase
		{
			private	List<BaseManager>	base_list;

			public void SetContinueData( QuestManager _quest_manager )
			{
				
				// Only bases below full HP that are still invoked and alive are captured.
				base_list = ( from bm in _quest_manager.baseManagerList 
				              where bm.baseData.BaseHp != bm.baseData.CurrentHp &&
					bm.baseData.InvokeFlag && bm.baseData.SubsistenceFlag == true
				             select bm ).ToList();
				
				
			}
		
			public void RunContinue()
			{
				foreach( BaseManager bm in base_list )
				{
					// HP is restored only for bases owned by the local player; other damaged bases
					// keep their HP.
					if( GameManager.playerStatus.ID == bm.baseData.PlayerID )
					{
						bm.baseData.CurrentHp = bm.baseData.BaseHp;
					}
				}
			}
		}
		public class EscortTarget
		{
			public void SetContinueData( QuestManager _quest_manager )
			{
				
			}
		
			public void RunContinue()
			{
				
			}
		}
	}
}
