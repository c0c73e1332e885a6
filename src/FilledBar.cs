/*
 * Sets a UI bar's fill sprite, fill fraction and icon in a single Init call.
 */
using UnityEngine;
using UnityEngine.UI;

public class FilledBar : MonoBehaviour
{
    public Image fillImage;
    public Image icon;

    public void Init(float value,Sprite sprite,Sprite icon)
    {
        fillImage.sprite = sprite;
        fillImage.fillAmount = value;
        this.icon.sprite = icon;
    }
    
}
