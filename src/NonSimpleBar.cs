/*
 * Shows a 0 to 1 value by stretching an image's right edge and lighting a proportional number of
 * star sprites.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class NonSimpleBar : MonoBehaviour {

	public Image image;

	private float startSize;
	
	public List<Image> starGroup;
	public Sprite activeStar;
	public Sprite nonActiveStar;

	public void SetValue(float value)
	{
		// The width is measured on the first call and reused, so later calls scale from the
		// original size.
		if (startSize == 0)
		{
			startSize = image.rectTransform.rect.width;
		}
		// The right offset becomes startSize times value, plus 44 while value is below 1; the y
		// offset is kept.
		image.rectTransform.offsetMax = new Vector2(startSize * value + (value < 1 ? 44 : 0), image.rectTransform.offsetMax.y);

		for (int i = 0; i < starGroup.Count; i++)
		{
			// Star i lights when (i+1)/count is at most value. For example, 5 stars with value 0.6
			// light the first three.
			starGroup[i].sprite = ((i + 1f) / starGroup.Count > value) ? nonActiveStar : activeStar;
		}
	}

}
