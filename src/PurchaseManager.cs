/*
 * Holds one static purchase test setting, set to FAIL at start-up.
 */
using UnityEngine;

public class PurchaseManager : MonoBehaviour
{

    public enum PURCHASE_TEST
    {
        SUCCESS,
        FAIL,

    };

    public static PURCHASE_TEST test_type = PURCHASE_TEST.FAIL;
}
