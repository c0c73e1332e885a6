/*
 * Singleton panel that starts hidden. On moves it to the last sibling and shows it, and Off moves
 * it to the first sibling and hides it; both are also inspector buttons.
 */
using UnityEngine;
using Sirenix.OdinInspector;

public class PanelUL : Singleton<PanelUL>
{
	protected override void Awake()
	{
		base.Awake();
		Off();
	}

	void SetActiveState(bool isActive)
	{
		if(isActive)
		{
			transform.SetAsLastSibling();
		}
		else
		{
			transform.SetAsFirstSibling();
		}

		gameObject.SetActive(isActive);
	}
	
	[Button(ButtonSizes.Medium)]
	public void On()
	{
		SetActiveState(true);
	}

	[Button(ButtonSizes.Medium)]
	public void Off()
	{
		SetActiveState(false);
	}
}
