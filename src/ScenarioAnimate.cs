/*
 * Plays one named clip on this object's legacy Animation component after a delay, and falls back
 * to the idle clip whenever nothing is playing. Start schedules SetAnimate, which applies the wrap
 * mode and cross-fades to the clip chosen by animate_type. Start may also schedule
 * SetAnimateTimer, which later switches the component to looping. In between, Update keeps idle
 * running.
 */
using UnityEngine;

//!!!効果用AnimationをObjectにつける!!! 
public class ScenarioAnimate : MonoBehaviour {

	private const string ATTACK		= "attack";
	private const string DANGER		= "danger";
	private const string IDLE		= "idle";
	private const string LOSE		= "lose";
	private const string MOVE		= "move";
	private const string SKILL		= "skill";
	private const string WIN		= "win";
	
	private const string SURPRISE	= "surprise";
	private const string UPSET		= "upset";
	private const string ANGER		= "anger";
	private const string RUN		= "run";
	private const string DOWN		= "down";
	private const string RELIEF		= "relief";
	private const string EXCITE		= "excite";
	private const string FUME		= "fume";
	
	
	/// <summary>
	/// Accepted values are "once", "loop" and "ping-pong"; any other value leaves the component's
	/// current wrap mode unchanged.
	/// </summary>
	public string wrap_mode;
	/// <summary>
	/// Must equal one of the clip constants above; a value that matches none plays nothing, so
	/// Update keeps idle going.
	/// </summary>
	public string animate_type;
	public float active_true_timer = 0f;
	public float active_false_timer = 0f;
	
	void Start() {
		
		// Update runs from the first frame, so idle fills the wait before this delay ends.
		Invoke("SetAnimate", active_true_timer);
		// Equal timers skip the loop switch; for example, 0.5 and 2.0 play the clip at 0.5 s and
		// set looping at 2.0 s.
		if(active_true_timer != active_false_timer)	Invoke("SetAnimateTimer", active_false_timer);
	}
	
	void Update() {
		if( !gameObject.animation.isPlaying ) {
			// PlayNow starts the 0.3 s fade at once instead of waiting behind queued clips.
			gameObject.animation.CrossFadeQueued( IDLE, 0.3f, QueueMode.PlayNow);
		}
	}
	
	public void SetAnimate() {
		
		switch (wrap_mode) {
			case "once":
				gameObject.animation.wrapMode = WrapMode.Once;
				break;
			case "loop":
				gameObject.animation.wrapMode = WrapMode.Loop;
				break;
			case "ping-pong":
				gameObject.animation.wrapMode = WrapMode.PingPong;
				break;
		}
		switch (animate_type) {
			case ATTACK:
				animation.CrossFadeQueued(ATTACK, 0.3f, QueueMode.PlayNow);
				break;
			case DANGER:
				animation.CrossFadeQueued(DANGER, 0.3f, QueueMode.PlayNow);
				break;
			case IDLE:
				animation.CrossFadeQueued(IDLE, 0.3f, QueueMode.PlayNow);
				break;
			case LOSE:
				animation.CrossFadeQueued(LOSE, 0.3f, QueueMode.PlayNow);
				break;
			case MOVE:
				animation.CrossFadeQueued(MOVE, 0.3f, QueueMode.PlayNow);
				break;
			case SKILL:
				animation.CrossFadeQueued(SKILL, 0.3f, QueueMode.PlayNow);
				break;
			case WIN:
				// Win and the emotion clips blend over 1.0 s, while the clips above blend over 0.3
				// s.
				animation.CrossFadeQueued(WIN, 1.0f, QueueMode.PlayNow);
				break;
			case SURPRISE:
				animation.CrossFadeQueued(SURPRISE, 1.0f, QueueMode.PlayNow);
				break;
			case UPSET:
				animation.CrossFadeQueued(UPSET, 1.0f, QueueMode.PlayNow);
				break;
			case ANGER:
				animation.CrossFadeQueued(ANGER, 1.0f, QueueMode.PlayNow);
				break;
			case RUN:
				animation.CrossFadeQueued(RUN, 1.0f, QueueMode.PlayNow);
				break;
			case DOWN:
				animation.CrossFadeQueued(DOWN, 1.0f, QueueMode.PlayNow);
				break;
			case RELIEF:
				animation.CrossFadeQueued(RELIEF, 1.0f, QueueMode.PlayNow);
				break;
			case EXCITE:
				animation.CrossFadeQueued(EXCITE, 1.0f, QueueMode.PlayNow);
				break;
			case FUME:
				animation.CrossFadeQueued(FUME, 1.0f, QueueMode.PlayNow);
				break;
		}
	}
	
	public void SetAnimateTimer() {
		gameObject.animation.wrapMode = WrapMode.Loop;
	}
}
