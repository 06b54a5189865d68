/*
 * Holds method names chosen by SetAction and, when a button is pressed, sends the matching one to
 * eventTarget's GameObject; a missing receiver raises no error.
 */
using UnityEngine;

public class ErrorPopup : UIPopup {

	string errorCode = string.Empty;

    string OkAction = string.Empty;
    string YesAction = string.Empty;
    string NoAction = string.Empty;

    public void SetAction(string yes, string no = "")
    {
		// With no second name, the popup uses layout 0 with a single OK button and only OkAction
		// is set. Otherwise it uses layout 1 with Yes and No. The unused names are cleared, so an
		// action from an earlier call is skipped by the empty check.
		if(no == string.Empty){
			buttons.i_flag = 0;
	        OkAction = yes;
	        YesAction = string.Empty;
	        NoAction = string.Empty;
		}
		else{
			buttons.i_flag = 1;
	        OkAction = string.Empty;
	        YesAction = yes;
	        NoAction = no;
		}
    }

    public SwitchObjects buttons;

    void OnButtonL(GameObject btn)
    {
        switch (btn.name)
        {
            case "Btn_Ok":
            case "Btn_OK":
                if (!string.IsNullOrEmpty(OkAction)) { eventTarget.gameObject.SendMessage(OkAction, SendMessageOptions.DontRequireReceiver); }
                break;
            case "Btn_Yes":
                if (!string.IsNullOrEmpty(YesAction)) { eventTarget.gameObject.SendMessage(YesAction, SendMessageOptions.DontRequireReceiver); }
                break;
            case "Btn_No":
                if (!string.IsNullOrEmpty(NoAction)) { eventTarget.gameObject.SendMessage(NoAction, SendMessageOptions.DontRequireReceiver); }
                break;
        }
    }

}
