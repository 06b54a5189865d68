/*
 * Builds a room id from buttons named "Btn_" plus a suffix, shows it in the label, and passes it
 * to QuestRoomSelectMain when Enter is pressed.
 */
using UnityEngine;

public class FindRoomPopup : UIPopup {
    public UILabel label;
    string _roomId = string.Empty;
    
    string roomId
    {
        get { return _roomId; }
        set { 
            // The length test reads the stored id before the change, so appending stops once it
            // has 5 characters. Clearing it to empty always succeeds.
            if(roomId.ToCharArray().Length < 5 || value == string.Empty)
            {
                _roomId = value;
                label.text = value;
            }
        }
    }

    void OnButtonL(GameObject btn)
    {
        if (btn.name == "Btn_Clear")
        {
            string v = string.Empty;
            this.roomId = v;
        }
        else if (btn.name == "Btn_Enter")
        {
            QuestRoomSelectMain QRSM = eventTarget as QuestRoomSelectMain;
            if (QRSM != null) QRSM.FindRoom(roomId);
        }
        else if (btn.name.Contains("Btn_"))
        {
            roomId += btn.name.Replace("Btn_", string.Empty);
        }
    }
}
