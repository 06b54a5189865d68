/*
 * Spawns particleLength circle cells, each showing one monster texture, and starts their shared
 * animation at staggered phases. MakeParticles then reveals the cells one by one, with a sound for
 * each. StopAllAnimation only sets a flag and a start time. Update then lowers the animation speed
 * every frame until it reaches zero, and at that point stops every circle.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIMonsterElaborationAniSlow : MonoBehaviour
{
	public GameObject particlePrefab;
	public float time2;
    public Texture[] monsters;

	public ElaborationCircle[] circles;
	public int particleLength = 10;
	private float parameter = 1.5f;
	private float speed = 1.5f;

	/// <summary>
	/// monsters needs at least particleLength entries, or indexing throws. The phase formula is 1 -
	/// i/particleLength; with 10 circles, circle 0 starts at 1.0 and circle 3 at 0.7.
	/// </summary>
	void Awake()
	{
		speed = parameter;
		circles = new ElaborationCircle[particleLength];
		for(int i=0; i<circles.Length; i++){
			circles[i] = UIUtils.MakeChildCell(particlePrefab, transform).GetComponent<ElaborationCircle>();
            circles[i].texture.mainTexture = monsters[i];
			circles[i].texture.alpha = 0f;
			circles[i].circleAnimation["CIrcleAnimation"].speed = speed;
			circles[i].circleAnimation["CIrcleAnimation"].time = 1f - (float)i / (float)particleLength;
		}
		StartCoroutine(MakeParticles());
	}

	IEnumerator MakeParticles()
	{
		for(int i=0; i<particleLength; i++){
			circles[i].texture.alpha = 1f;
			circles[i].particles.SetActive(true);
			GameManager.staticManager.audioController.SePlay(GetElaborationSeId(i));
			// The delay is time2/(particleLength*speed*speed). With time2 = 3, 10 circles and
			// speed 1.5, that is 3/22.5, about 0.133 s between reveals.
			yield return new WaitForSeconds(time2/(particleLength*speed*speed));
		}
	}

	/// <summary>
	/// Indexes 0 to 7 each map to their own sound id. Index 8 and higher fall back to the same id
	/// as index 0.
	/// </summary>
	string GetElaborationSeId(int i)
	{
		switch(i){
			case 0:
				return "3301";
			case 1:
				return "3302";
			case 2:
				return "3303";
			case 3:
				return "3304";
			case 4:
				return "3305";
			case 5:
				return "3306";
			case 6:
				return "3307";
			case 7:
				return "3308";
			default:
				return "3301";
		}
	}

	void StopAllAnimation()
	{
		slowdown = true;
		time = Time.time;
	}

	/// <summary>
	/// Speed is (1 - 2*elapsed)*parameter, so from 1.5 it falls in a straight line to zero after
	/// 0.5 s; at 0.25 s it is 0.75. Once the value goes negative it is clamped to 0, the flag is
	/// cleared and every non-null circle is stopped.
	/// </summary>
	void Update(){
		if (slowdown) {
			float progress = Time.time - time;
			speed = (1.0f - progress*2) * parameter;
			if(speed < 0){
				speed = 0;
				slowdown = false;
				for(int i=0; i<circles.Length; i++){
					if(circles[i] != null) circles[i].circleAnimation.Stop();
				}
			}else{
				for(int i=0; i<circles.Length; i++){
					circles[i].circleAnimation["CIrcleAnimation"].speed = speed;
				}
			}
		}
	}

	/// <summary>
	/// Walks exactly three levels below this transform and activates each transform found at the
	/// third level.
	/// </summary>
	void ActiveParticle(){
		foreach (Transform circle in transform){
			foreach (Transform circleElement in circle){
				foreach (Transform particle in circleElement){
					particle.gameObject.SetActive(true);
				}
			}
		}
	}

	private float time;
	private bool slowdown;
}
