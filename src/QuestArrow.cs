/*
 * Creates one off-screen indicator arrow per quest character from a shared prefab parented under
 * this object, and colours each by the owning player's position in the team ID list. Initialize
 * must run first, because PlusCharacter relies on the prefab, camera and team IDs it stores.
 */
using UnityEngine;

public class QuestArrow : MonoBehaviour
{
	public GameObject arrowPrefab;
	Camera screen_camera;
	QuestArrowCharacter[] 	chars;
	QuestArrowCharacter[] 	bases;
	QuestManager 			quest_manager;
	
	string[]				teamIds	= new string[3];
	
	public void Initialize( QuestManager _quest_manager, string[] playerIds )
	{
		quest_manager	=	_quest_manager;
		screen_camera	=	quest_manager.cameraController.cp_main_camera;
		
		chars			=	new QuestArrowCharacter[quest_manager.characterManagerList.Count];
		int	i			=	0;
		
		// The caller's array replaces the default three-slot one, and its order decides each
		// colour index k.
		teamIds		=	playerIds;
		
		foreach( CharacterManager cm in quest_manager.characterManagerList )
		{
			chars[i]	=	UIUtils.MakeChildCell( arrowPrefab, transform ).GetComponent<QuestArrowCharacter>();
			for( int k = 0; k < teamIds.Length; ++k )
			{
				if( cm.playerManager.playerData.PlayerID == teamIds[k] )
				{
					chars[i].SetCharacter( cm, k, screen_camera );					
				}
			}
			// If no team ID matched, the arrow still has no character, so it falls back to texture
			// index 3.
			if( chars[i].character == null )
			{
				chars[i].SetCharacter( cm, 3, screen_camera );					
			}
			++i;
		}
	
		if( quest_manager.baseManagerList.Count > 0 )
		{
			i			=	0;
			bases		=	new QuestArrowCharacter[quest_manager.baseManagerList.Count];
			foreach( BaseManager bm in quest_manager.baseManagerList )
			{
				bases[i]		=	UIUtils.MakeChildCell( arrowPrefab, transform ).GetComponent<QuestArrowCharacter>();
				// Bases with no owning player get index 3 directly, which also avoids reading
				// through a null player manager.
				if( bm.baseData.playerManager == null )
				{
					bases[i].SetBase( bm, 3, screen_camera );
				}
				else
				{
					for( int k = 0; k < teamIds.Length; ++k )
					{
						if( bm.baseData.playerManager.playerData.PlayerID == teamIds[k] )
						{
							bases[i].SetBase( bm, k, screen_camera );
						}
					}
				}
				++i;
			}
		}
	}
	
	public void PlusCharacter( CharacterManager cm )
	{
		QuestArrowCharacter	arrow	=	UIUtils.MakeChildCell( arrowPrefab, transform ).GetComponent<QuestArrowCharacter>();
		for( int k = 0; k < teamIds.Length; ++k )
		{
			if( cm.playerManager.playerData.PlayerID == teamIds[k] )
			{
				arrow.SetCharacter( cm, k, screen_camera );					
			}
		}
		if( arrow.character == null )
		{
			arrow.SetCharacter( cm, 3, screen_camera );					
		}		
	}
}
