/*
 * Rewinds the "GachaCameraImpactAnimation" clip to time 0 whenever the object is disabled, so a
 * later play starts from its beginning.
 */
using UnityEngine;

public class GachaCameraAnimation : MonoBehaviour 
{
    void OnDisable() {
        GetComponent<Animation>()["GachaCameraImpactAnimation"].time = 0;
    }
}
