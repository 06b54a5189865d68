/*
 * Collects a run of before-and-after stat records from a character's elaboration and shows one
 * record at a time on paired labels. The first SetInfomation call starts the list, resets the
 * FSM's lvup counter to zero and shows that record at once. Each later call appends a record whose
 * before level, attack and HP are the previous record's after values, and adds one to lvup.
 * showedInfo is the index of the next record to show: ShowInfomation fills the labels from it and
 * then advances it.
 */
using UnityEngine;

public class ElaborationInfomation : MonoBehaviour {
	private Infomation[] infos;
	private int showedInfo = 0;

	public UILabel character_name;

	public IntLabel beforeExpLabel;
	public IntLabel afterExpLabel;

	public IntLabel beforeLvlLabel;
	public IntLabel afterLvlLabel;
	public UILabel addLvlLabel;

	public IntLabel beforeAtkLabel;
	public IntLabel afterAtkLabel;
	public UILabel addAtkLabel;

	public IntLabel beforeHpLabel;
	public IntLabel afterHpLabel;
	public UILabel addHpLabel;

	public PlayMakerFSM fsm;

	public class Infomation {
		public int beforeExp;
		public int afterExp;
		public int beforeLvl;
		public int afterLvl;
		public int beforeAtk;
		public int afterAtk;
		public int beforeHp;
		public int afterHp;
	}

	/// <summary>
	/// Example: calls with (lv 3, atk 50) then (lv 5, atk 62) give a first record of 3 to 3 and 50
	/// to 50, then a second of 3 to 5 and 50 to 62, shown as (+2) and (+12).
	/// </summary>
	public void SetInfomation(int lv, int atk, int hp, int exp_start, int exp_end) {
		Infomation info = new Infomation();
		Infomation[] new_infos;

		if (this.infos == null) {
			new_infos = new Infomation[1];
			
			info.beforeLvl = lv;
			info.afterLvl = lv;
			info.beforeAtk = atk;
			info.afterAtk = atk;
			info.beforeHp = hp;
			info.afterHp = hp;
			info.beforeExp = exp_start;
			info.afterExp = exp_end;

			new_infos[0] = info;
			this.infos = new_infos;

			fsm.FsmVariables.GetFsmInt("lvup").Value = 0;
			this.showedInfo = 0;
			ShowInfomation();
		} else {
			new_infos = new Infomation[this.infos.Length + 1];

			info.beforeLvl = this.infos[this.infos.Length - 1].afterLvl;
			info.afterLvl = lv;
			info.beforeAtk = this.infos[this.infos.Length - 1].afterAtk;
			info.afterAtk = atk;
			info.beforeHp = this.infos[this.infos.Length - 1].afterHp;
			info.afterHp = hp;
			info.beforeExp = exp_start;
			info.afterExp = exp_end;

			for (int i = 0; i < this.infos.Length; i++) {
				new_infos[i] = this.infos[i];
			}
			new_infos[this.infos.Length] = info;
			this.infos = new_infos;

			// lvup equals the number of records after the first, so it matches how many extra
			// records can be shown.
			fsm.FsmVariables.GetFsmInt("lvup").Value++;
		}
	}

	void ShowInfomation() {
		if (this.infos != null && this.showedInfo < this.infos.Length) {
			beforeExpLabel.num = this.infos[this.showedInfo].beforeExp;
			afterExpLabel.num = this.infos[this.showedInfo].afterExp;
			
			beforeLvlLabel.num = this.infos[this.showedInfo].beforeLvl;
			afterLvlLabel.num = this.infos[this.showedInfo].afterLvl;
			addLvlLabel.text = "(+" + (this.infos[this.showedInfo].afterLvl - this.infos[this.showedInfo].beforeLvl) + ")";

			beforeAtkLabel.num = this.infos[this.showedInfo].beforeAtk;
			afterAtkLabel.num = this.infos[this.showedInfo].afterAtk;
			addAtkLabel.text = "(+" + (this.infos[this.showedInfo].afterAtk - this.infos[this.showedInfo].beforeAtk) + ")";

			beforeHpLabel.num = this.infos[this.showedInfo].beforeHp;
			afterHpLabel.num = this.infos[this.showedInfo].afterHp;
			addHpLabel.text = "(+" + (this.infos[this.showedInfo].afterHp - this.infos[this.showedInfo].beforeHp) + ")";
		}
		// Advances even when the index is already past the end, so extra calls only keep counting.
		this.showedInfo++;
	}

	/// <summary>
	/// Jumps straight to the final record and leaves showedInfo one past the end.
	/// </summary>
	void ShowLastInfomation() {
		if (this.infos != null) {
			this.showedInfo = this.infos.Length - 1;
			ShowInfomation();
		}
	}
}
