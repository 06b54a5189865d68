/*
 * Plays the "start", "end" and "continue" clips on the first Animation found on the object or its
 * children.
 */
using UnityEngine;

public class GachaEggAnimation : MonoBehaviour 
{
    void OnContinue() {
        Animation animation = gameObject.GetComponentInChildren<Animation>();
        // Only "continue" is rewound first, so it restarts from 0 even if it is already playing.
        animation["continue"].time = 0;
        animation.Play("continue");
    }
    
    void OnEat() {
        Animation animation = gameObject.GetComponentInChildren<Animation>();
        animation.Play("start");
    }
    
    void OnEnd() {
        Animation animation = gameObject.GetComponentInChildren<Animation>();
        animation.Play("end");
    }
}
