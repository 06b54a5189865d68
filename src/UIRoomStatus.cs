/*
 * Shows one quest room. When the room is not null, SetRoomData writes the id, icon, stage name and
 * lock flag, then passes the host, both members and the quest data to their child views, skipping
 * any child that is not assigned. A null room leaves every widget unchanged.
 */
using UnityEngine;


public class UIRoomStatus : UIStatus {
	private QuestRoomData data;

	public Label room_Id;
	
	public MonsterImage room_icon;

	public Label stage_name;

	public SwitchObjects stage_lock;

	public UIQuestStatus quest_status;

	public UIRoomMemberStatus host_status;
	public UIRoomMemberStatus member1_status;
	public UIRoomMemberStatus member2_status;
		
	public override void SetData(UIData _data)
	{
		SetRoomData(_data as QuestRoomData);
	}
	
	public void SetRoomData(QuestRoomData roomData){
		data = roomData;

		if (data != null) {
			room_Id.text = data.room_id;
			
			room_icon.id = data.icon_id;

			stage_name.text = roomData.stage_name;
			
			stage_lock.b_flag = data.room_lock;
			
			if (host_status != null) {
				host_status.SetMemberData(data.roomHost);
			}
			
			if (member1_status != null) {
				member1_status.SetMemberData(data.roomMember1);
			}
			
			if (member2_status != null) {
				member2_status.SetMemberData(data.roomMember2);
			}
			
			if (quest_status != null) {
				quest_status.SetByQuestData(data.quest_data);
			}
		}
	}
}
