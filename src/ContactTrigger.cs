/*
 * Chooses melee targets for the character on the parent object. Every frame while that character
 * is playing and active, it rebuilds the nearest-first list of enemy characters in contact range,
 * and it attacks one if the character is standing still. The public Set methods pick a character
 * or base target by a fixed priority. They do nothing on a device that does not control the
 * character.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// キャラクターの接触判定：攻撃範囲（CharacterContactRange）に入った敵キャラクター・敵拠点を数え、攻撃対象を決める
/// </summary>
public class ContactTrigger : MonoBehaviour
{
	/// <summary>拠点の大きさの分だけ接触範囲を広げる</summary>
	private const float BASE_CONTACT_MARGIN = 1.0f;

	private CharacterManager characterManager;

	private CharacterManager Owner
	{
		get
		{
			if (null == characterManager) {
				// Looked up lazily from the parent and cached, so this component must sit on a
				// child of the CharacterManager object.
				characterManager = transform.parent.GetComponent<CharacterManager>();
			}
			return characterManager;
		}
	}

	void Update()
	{
		CharacterData data = Owner.characterData;
		if (!Owner.IsPlay() || !data.ActiveFlag) {
			return;
		}
		UpdateContactList();
		// 待機中に敵が攻撃範囲に入ったら攻撃する
		if ((int)ACTION_TYPE.STAY == data.CharacterActionType && 0 < data.CharacterContactList.Count) {
			SetContactTarget();
		}
	}

	/// <summary>
	/// 攻撃を決めるのはキャラクターを動かす端末だけ（自分のキャラクター、マスターが動かすCPU）：攻撃は RPC で全員に届く
	/// </summary>
	private bool Controller
	{
		get
		{
			CharacterData data = Owner.characterData;
			return GameManager.playerStatus.ID == data.PlayerID || (2 == data.CharacterControlType && 1 == Owner.questManager.IsMasterClient());
		}
	}

	/// <summary>
	/// 攻撃範囲にいる敵キャラクターの内部IDを CharacterContactList に入れる
	/// </summary>
	private void UpdateContactList()
	{
		CharacterData data = Owner.characterData;
		// Distances ignore height and the list is sorted nearest first, so index 0 is always the
		// closest enemy.
		data.CharacterContactList = Owner.questManager.characterManagerList
			.Where(cm => IsEnemy(cm) && data.CharacterContactRange >= Distance(cm.transform.position))
			.OrderBy(cm => Distance(cm.transform.position))
			.Select(cm => cm.characterData.Id).ToList();
	}

	/// <summary>
	/// 攻撃範囲にいる敵拠点の内部IDを BaseContactList に入れる
	/// </summary>
	private void UpdateBaseContactList()
	{
		CharacterData data = Owner.characterData;
		data.BaseContactList = Owner.questManager.baseManagerList
			.Where(bm => bm.baseData.SubsistenceFlag && data.TeamID != bm.baseData.TeamID
				&& data.CharacterContactRange + BASE_CONTACT_MARGIN >= Distance(bm.transform.position))
			.OrderBy(bm => Distance(bm.transform.position))
			.Select(bm => bm.baseData.Id).ToList();
	}

	private bool IsEnemy(CharacterManager _character_manager)
	{
		CharacterData target = _character_manager.characterData;
		// Only living, active, invoked characters of another team count; one flagged at zero HP is
		// dropped at once.
		return Owner.characterData.TeamID != target.TeamID && target.ActiveFlag && target.InvokeFlag && target.SubsistenceFlag && !target.Hp0Flag;
	}

	private float Distance(Vector3 _position)
	{
		Vector3 offset = _position - Owner.transform.position;
		offset.y = 0f;
		return offset.magnitude;
	}

	/// <summary>
	/// 攻撃範囲の敵を攻撃する（ロックオン対象 → AI攻撃対象 → 移動中に接触した敵 → 一番近い敵）
	/// </summary>
	public void SetContactTarget()
	{
		if (!Controller) {
			return;
		}
		// Rebuilt here because this is also called from outside Update, where the list may be a
		// frame old.
		UpdateContactList();
		CharacterData data = Owner.characterData;
		List<string> list = data.CharacterContactList;
		if (0 == list.Count) {
			return;
		}
		// The nearest enemy is the fallback when none of the preferred IDs is still in range;
		// example: a locked-on target that has walked out of range is passed over for the AI
		// target or the nearest.
		string target_id = list[0];
		if (list.Contains(data.CharacterLockOnTargetID)) {
			target_id = data.CharacterLockOnTargetID;
		} else if (null != data.AiAttackTarget && list.Contains(data.AiAttackTarget.characterData.Id)) {
			target_id = data.AiAttackTarget.characterData.Id;
		} else if (list.Contains(data.OnMoveContactCharacterID)) {
			target_id = data.OnMoveContactCharacterID;
		}
		Owner.Attack(target_id);
	}

	/// <summary>
	/// 攻撃範囲の一番近い敵を攻撃する（AI）
	/// </summary>
	public void SetContactTargetAttack()
	{
		if (!Controller) {
			return;
		}
		UpdateContactList();
		if (0 < Owner.characterData.CharacterContactList.Count) {
			Owner.Attack(Owner.characterData.CharacterContactList[0]);
		}
	}

	/// <summary>
	/// プレイヤーキャラクターの攻撃後：攻撃範囲に敵がいれば続けて攻撃する
	/// </summary>
	public void SetPlayerContactTarget()
	{
		SetContactTarget();
	}

	/// <summary>
	/// 攻撃範囲の敵拠点を攻撃する（ロックオン拠点 → AI攻撃拠点 → 一番近い拠点）
	/// </summary>
	public void SetBaseContactTarget()
	{
		if (!Controller) {
			return;
		}
		UpdateBaseContactList();
		CharacterData data = Owner.characterData;
		List<string> list = data.BaseContactList;
		if (0 == list.Count) {
			return;
		}
		string base_id = list[0];
		if (list.Contains(data.CharacterLockOnBaseTargetID)) {
			base_id = data.CharacterLockOnBaseTargetID;
		} else if (null != data.AiAttackBaseTarget && list.Contains(data.AiAttackBaseTarget.baseData.Id)) {
			base_id = data.AiAttackBaseTarget.baseData.Id;
		}
		data.BaseContactTarget = Owner.questManager.GetBaseManagerById(base_id);
		Owner.BaseAttack(base_id);
	}

	/// <summary>
	/// プレイヤーキャラクターの拠点攻撃後：ロックオン拠点が範囲にあれば続けて攻撃し、なければ敵キャラクターを攻撃する
	/// </summary>
	public void SetPlayerBaseContactTarget()
	{
		if (!Controller) {
			return;
		}
		UpdateBaseContactList();
		CharacterData data = Owner.characterData;
		// Only the lock-on base keeps the player attacking bases; otherwise SetContactTarget takes
		// over and repeats its own controller check and list rebuild.
		if (data.BaseContactList.Contains(data.CharacterLockOnBaseTargetID)) {
			data.BaseContactTarget = Owner.questManager.GetBaseManagerById(data.CharacterLockOnBaseTargetID);
			Owner.BaseAttack(data.CharacterLockOnBaseTargetID);
		} else {
			SetContactTarget();
		}
	}

	/// <summary>
	/// 倒された・いなくなったキャラクターを接触リストから外す
	/// </summary>
	public void CleanContactList()
	{
		CharacterData data = Owner.characterData;
		// Keeps the existing order and drops IDs whose character has left characterManagerList or
		// no longer passes IsEnemy; newly arrived enemies are not added.
		data.CharacterContactList = data.CharacterContactList
			.Where(id => Owner.questManager.characterManagerList.Any(cm => id == cm.characterData.Id && IsEnemy(cm))).ToList();
	}
}
