using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The game screen's labels: money, the zoo's status and head count, and the income that fades
/// out after each payout.
/// </summary>
public class CanvasManager : MonoSingleton<CanvasManager>
{
	public NonSimpleBar statusBar;
	public Text countText;
	public Text cashText;
	/// <summary>
	/// Holds cashText; its alpha is faded from 1 to 0 over cashDuration seconds.
	/// </summary>
	public CanvasGroup cashGroup;
	public float cashDuration = 1.5f;

	public void UpdateScreenMoney(float money)
	{
		ConcreteMenuManager.Instance.currText.ForEach(x => x.text = money.ToString());
	}

	/// <summary>
	/// value is the share of happy animals, 0..1.
	/// </summary>
	public void UpdateStatusZoo(float value)
	{
		statusBar.SetValue(value);
	}

	public void UpdateCountZoo(int count, float max)
	{
		countText.text = count + "/" + max;
	}

	public void DoAnimationCash(int cash)
	{
		cashText.text = "+" + cash;
		// A payout during the previous fade restarts it from full alpha.
		cashGroup.DOKill();
		cashGroup.alpha = 1f;
		cashGroup.DOFade(0f, cashDuration);
	}
}
