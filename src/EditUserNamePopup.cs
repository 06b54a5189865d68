/*
 * Loads the player's name into the input, trims it on every change to a weighted length limit, and
 * passes it to UserProfileMain on a button press.
 */
using UnityEngine;

public class EditUserNamePopup : UIPopup {

    public UIInput input;

    void Awake()
    {
        input.value = GameManager.playerStatus.Name;
        EventDelegate.Add(input.onChange, textureCheck);
    }

    void textureCheck()
    {
        int length = 0;

        var test = input.value.Replace("\n", "");      // 글자수 제한

        string tmp = "";
        var regex = new System.Text.RegularExpressions.Regex("^[a-zA-Z0-9]+$");
        foreach (var i in test.ToCharArray())
        {
            length += 1;
            // ASCII letters and digits count 1 and anything else counts 2. Once the total passes
            // 16, all later characters are dropped, so 15 letters followed by a Hangul syllable
            // keeps 15.
            if (!regex.IsMatch(i.ToString())) length += 1;
            
            if (length <= 16)
                tmp += i.ToString();
        }

        input.value = tmp;
    }

    void OnButtonL(GameObject btn)
    {
        (eventTarget as UserProfileMain).EditName(input.value);
    }

}
