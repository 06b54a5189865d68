/*
 * Shows the player's status values from GameManager.playerStatus and keeps the stamina count, the
 * countdown to the next point and the stamina gauge live. ShowInfomation fills the labels once and
 * starts CoroutineUpdateTimer. Each second, that coroutine adds one stamina per full 300 seconds
 * elapsed, capped at MaxStamina. It writes the new value and recovery time back into playerStatus
 * and then refreshes the display. SetApTimerOff sets pause_flag, which ends the loop at its next
 * check, and ShowInfomation clears the flag again.
 */
using UnityEngine;
using System.Collections;

public class UIPlayerStatus : MonoBehaviour
{
	public Label Name;

	public Label Lv;
	public Label Lv2;

	public UISprite RankGuage;

	public Label Exp;
	public Label NextExp;
	public Label Gold;
	public Label GachaPoint;
	public Label Karma;
	public Label Crystal;

	public Label Cost;
	public Label GiftCount;
	public Label Timer;
	public Slider TimerGauge;

	public Label Stamina;
	public Label StaminaMax;

	public Label FriendMax;
	public Label ItemMax;
	public Label Character;
	public Label CharacterMax;

	public GameObject quest_icon_blink;

	/// <summary>
	/// Marks one recovery interval before StaminaRecoveryTime. The coroutine measures elapsed time
	/// from here and moves this forward 300 seconds per point gained.
	/// </summary>
	private System.DateTime staminaRecoveryLastDateTime;
	private System.DateTime staminaRecoveryDateTime;
	public bool pause_flag;

	public void SetApTimerOff()
	{
		pause_flag = true;
	}

	public void ShowInfomation()
	{
		PlayerStatus pstatus = GameManager.playerStatus;

		// Until playerStatus is initialized, nothing is shown and no timer starts.
		if (!pstatus.initialized_flag)
		{
			return;
		}

		Name.text         = pstatus.Name;
		Lv.text           = pstatus.LV;
		Lv2.text          = pstatus.LV;

		// This is the fraction of the level's experience already earned, (LvExp − NextLvExp) /
		// LvExp. The gauge maps it onto 0.4 to 0.9, e.g. LvExp 1000 and NextLvExp 250 give 0.75
		// and a fill of 0.775.
		float   until_last_exp = (int.Parse(pstatus.LvExp) - int.Parse(pstatus.NextLvExp)) / float.Parse(pstatus.LvExp);
		if(RankGuage != null) RankGuage.fillAmount = 0.4f + until_last_exp * 0.5f;
		
		Exp.text          = pstatus.EXP;
		NextExp.text      = pstatus.NextLvExp;
		GachaPoint.text   = pstatus.GachaPoint;
		Gold.text         = pstatus.Gold;
		Karma.text        = pstatus.Karma;
		Crystal.text      = pstatus.Crystal;
		Cost.text         = pstatus.Cost;
		GiftCount.text    = pstatus.GiftCount;
		Stamina.text      = pstatus.StaminaVal;
		StaminaMax.text   = "/" + pstatus.MaxStamina;
		FriendMax.text    = pstatus.MaxFriend;
		ItemMax.text      = pstatus.MaxItem;
		Character.text    = new CharacterModel ().GetPlayerCharacterCount ();
		CharacterMax.text = new CharacterModel ().GetPlayerCharacterCount () + "/" + pstatus.MaxCharacter;

		staminaRecoveryLastDateTime	= Utils.ConvertUnixTimeToDateTime (long.Parse(pstatus.StaminaRecoveryTime) - 300L);
		staminaRecoveryDateTime		= Utils.ConvertUnixTimeToDateTime (long.Parse(pstatus.StaminaRecoveryTime));

		TimerGauge.value = float.Parse(pstatus.StaminaVal) / float.Parse(pstatus.MaxStamina);

		pause_flag = false;
		StartCoroutine (CoroutineUpdateTimer ());
	}

	IEnumerator CoroutineUpdateTimer ()
	{
		// pause_flag is checked only before each wait, so a pause set during the wait still lets
		// that pass finish.
		while (!pause_flag)
		{
			yield return new WaitForSeconds (1.0f);

			System.DateTime current_date_time = GameClock.GetNow ();

			// The loop runs until it catches up, so a long gap grants several points at once. For
			// example, 650 seconds since the last recovery gives two points and leaves 50 seconds
			// counted.
			while (true) {

				// スタミナが最大ならタイムアウト
				if (int.Parse(GameManager.playerStatus.MaxStamina) <= int.Parse(GameManager.playerStatus.StaminaVal))
				{
					// At full stamina the last recovery moves to now, so the countdown starts from
					// a full interval once stamina drops.
					staminaRecoveryLastDateTime = current_date_time;
					
					GameManager.playerStatus.StaminaVal = GameManager.playerStatus.MaxStamina;

					break;
				}
				
				// 回復できるスタミナがいるかのチェック
				if (300 <= (current_date_time - staminaRecoveryLastDateTime).TotalSeconds) {
					
					// スタミナ回復
					GameManager.playerStatus.StaminaVal = (int.Parse(GameManager.playerStatus.StaminaVal) + 1).ToString();
					
					
					if (int.Parse(GameManager.playerStatus.MaxStamina) < int.Parse(GameManager.playerStatus.StaminaVal))
					{
						GameManager.playerStatus.StaminaVal = GameManager.playerStatus.MaxStamina;
					}
					
					
					staminaRecoveryDateTime                     = staminaRecoveryDateTime.AddSeconds (300);
					GameManager.playerStatus.StaminaRecoveryTime = Utils.GetUnixTime (staminaRecoveryDateTime).ToString ();
					
					staminaRecoveryLastDateTime = staminaRecoveryLastDateTime.AddSeconds (300);
				}
				else
				{
					break;
				}
			}
			
			UpdateDisplay ();
		}
	}

	void UpdateDisplay ()
	{
		UpdateStaminaText ();
		UpdateTimerText ();
		UpdateTimerGauge ();
	}

	void UpdateStaminaText ()
	{
		Stamina.text = GameManager.playerStatus.StaminaVal;
	}

	void UpdateTimerText ()
	{
		// Seconds left in the current interval, e.g. 175 elapsed gives 125, shown as "02:05". At
		// full stamina the text is empty.
		int time = (int)(300 - (GameClock.GetNow () - staminaRecoveryLastDateTime).TotalSeconds);

		string stamina_timer_string = int.Parse(GameManager.playerStatus.MaxStamina) > int.Parse(GameManager.playerStatus.StaminaVal) ? ConvertTimerFormat (time) : string.Empty;
		Timer.text = stamina_timer_string;
	}

	void UpdateTimerGauge ()
	{
		TimerGauge.value = float.Parse(GameManager.playerStatus.StaminaVal) / float.Parse(GameManager.playerStatus.MaxStamina);
	}

	string ConvertTimerFormat (int time)
	{
		string str = Localize.Get ("menu_msg_timer", "00:00");
		// Non-positive times keep "00:00". Positive times wrap by 300 and split into zero-padded
		// minutes and seconds, so exactly 300 also shows "00:00".
		if (0 < time) {
			time %= 300;
			int min = time / 60;
			int sec = time % 60;

			str = Localize.Get ("menu_msg_timer", min.ToString ("D2") + ":" + sec.ToString ("D2"));
		}

		return str;
	}

}
