/*
 * Write-only wrapper around a slider; setting value does nothing without a slider attached.
 */
using System;

[Serializable]
public class Slider
{
	public UISlider slider;

	[UnityEngine.HideInInspector]
	public float value 
    { 
        set
        {
            if (slider != null)
            {
                slider.value = value;
            }
        }
    }
}
