/*
 * Turns its required Slider into a display-only bar. Awake switches off interaction and
 * transitions, and SetValue writes a value, which the slider clamps to its own range.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Slider))]
public class SliderProcess : MonoBehaviour {
	
	protected Slider slider;
	
	public void Awake()
	{
		if( slider == null )
		{
			slider  = GetComponent<Slider>();
		}
		
		ApplyDisabledStyle();
	}
	
	protected virtual void ApplyDisabledStyle()
	{	
		slider.transition = Selectable.Transition.None;
		slider.interactable = false;
	}
	
	public void SetValue( float percent )
	{
		slider.value = percent;
	}
}
