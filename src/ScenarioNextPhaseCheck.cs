/*
 * Cleans up the children of a container object between scenario phases. ObjectDestroyAndRename
 * strips scenario behaviour components and emote children from every child, then renames children
 * whose name prefix differs from the new phase. DivDialogusDestroy removes children whose names
 * contain the previous phase number, FadeObjectsDestroy removes children after a short delay, and
 * CameraComponentsDestroy removes every component except Transform.
 */
using UnityEngine;

public class ScenarioNextPhaseCheck : MonoBehaviour
{
	private char[] delimiterChar = { '_' };

	public GameObject ObjectDestroyAndRename(int _phase, GameObject _div)
	{
		if ( null != _div.transform )
		{
			foreach ( Transform child in _div.transform )
			{
				string new_name = string.Empty;
				string old_name = child.name;
				string new_phase = _phase.ToString();
				// Names are split on '_' and rebuilt below from parts 0 to 2, so a renamed child
				// needs a name with at least three parts.
				string[] split_name = old_name.ToString().Split(delimiterChar);

				// Destory する前の図から状態などを削除。
				if ( null != child.gameObject.transform )
				{
					Component[] animate_destroy   = child.gameObject.GetComponents<ScenarioAnimate>();
					Component[] move_destroy      = child.gameObject.GetComponents<ScenarioMove>();
					Component[] show_destroy      = child.gameObject.GetComponents<ScenarioShow>();
					Component[] rotation_destroy  = child.gameObject.GetComponents<TweenRotation>();

					foreach ( Component component in animate_destroy )
						GameObject.Destroy(component);

					foreach ( Component component in move_destroy )
						GameObject.Destroy(component);

					foreach ( Component component in show_destroy )
						GameObject.Destroy(component);

					foreach ( Component component in rotation_destroy )
						GameObject.Destroy(component);

					foreach ( Transform grandchild in child.transform )
					{
						// Any grandchild whose name contains ScenarioEmoteBase_ is destroyed.
						if ( 0 <= grandchild.name.IndexOf("ScenarioEmoteBase_") )
							GameObject.Destroy(grandchild.gameObject);
					}
				}

				// Example: for phase 2, a child named "1_a_b_" becomes "2_a_b_"; a child already
				// named "2_a_b_" is left as is.
				if ( split_name[0] != new_phase )
				{
					// no が入ってたら、Destory
					if ( 0 <= old_name.IndexOf("no") )
						GameObject.Destroy(child.gameObject);

					// A child whose name contains "no" is also renamed here, since Destroy only
					// takes effect at the end of the frame.
					split_name[0] = _phase.ToString();
					new_name = split_name[0] + "_" + split_name[1] + "_" + split_name[2] + "_";
					child.name = new_name;
				}
			}
		}

		return _div;
	}

	public void DivDialogusDestroy(int _phase, GameObject _div)
	{
		if ( null != _div.transform )
		{
			foreach ( Transform child in _div.transform )
			{
				string phase = (_phase - 1).ToString();
				// The previous phase number may appear anywhere in the name: for phase 3 this
				// looks for "2", which also matches "12" or "a2b".
				if ( 0 <= child.name.IndexOf(phase) )
				{
					GameObject.Destroy(child.gameObject);
				}
			}
		}
	}

	public void FadeObjectsDestroy(GameObject _div)
	{
		if ( null != _div.transform )
		{
			foreach ( Transform child in _div.transform )
			{
				string scenario_type = child.name;

				// 黒背景は0.2f 延長して消す。
				if ( 0 <= scenario_type.IndexOf("bl") )
				{
					// 表示してから消す。
					child.gameObject.SetActive(true);
					float time = child.gameObject.GetComponent<TweenAlpha>().duration;
					// The child must have a TweenAlpha; with a duration of 0.5 it is destroyed
					// after 0.7 seconds.
					GameObject.Destroy(child.gameObject, (time + 0.2f));
				}
				else if ( null != child.gameObject )
				{
					GameObject.Destroy(child.gameObject, 0.05f);
				}
			}
		}
	}

	public void CameraComponentsDestroy(GameObject _div)
	{
		Component[] components = _div.GetComponents(typeof(Component));
		foreach ( Component component in components )
		{
			// Transform 以外は Destroy
			if ( typeof( Transform ) != component.GetType() )
			{
				GameObject.Destroy(component);
			}
		}
	}
}
