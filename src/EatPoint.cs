/*
 * A feed spot whose effect object is active only while its Value is 0. Each instance adds itself
 * to GamePlayController.eatPoints, which saves and loads the values by list position.
 */
using UnityEngine;

public class EatPoint : MonoBehaviour
{

    public int id;
    [SerializeField]
    private float _value;
    public bool isFree;
    public GameObject effect;
    public float Value
    {
        get => _value;
        set
        {
            if (value == 0)
            {
                effect.SetActive(true);
            }
            else
            {
                effect.SetActive(false);
            }

            _value = value;
        }
    }

    void Awake()
    {
        // Set through the property so the effect is active from the start.
        Value = 0;
    }

    
    void Start()
    {
        GamePlayController.Instance.eatPoints.Add(this);	
    }
}
