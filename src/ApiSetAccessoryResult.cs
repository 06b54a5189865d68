/*
 * Holds the user's accessories returned after setting them, each with an integer equipped flag and
 * its UIAccessoryData. The constructor creates the list.
 */
using System.Collections.Generic;

public class ApiSetAccessoryResult
{
    public class UserAccessory
    {
        public int equipped = 0;
        public UIAccessoryData data = new UIAccessoryData ();
    }

    public List<UserAccessory> accessory_list;

    public ApiSetAccessoryResult()
    {
        accessory_list = new List<UserAccessory>();
    }
}
