using UnityEngine;

/// <summary>
/// An effect one unit puts on another: shows a prefab on the unit it sits on until destroyed.
/// </summary>
public class SkillEffect : MonoBehaviour
{
    public UnitObject unit;
    public UnitObject source;

    private GameObject prefab;
    private GameObject instance;

    public void Init(UnitObject source, Skill skill, GameObject prefab)
    {
        unit = GetComponent<UnitObject>();
        this.source = source;
        this.prefab = prefab;
    }

    public virtual void DoEffect()
    {
        instance = Instantiate(prefab, transform);
    }

    public virtual void OnDestroy()
    {
        if (instance)
        {
            Destroy(instance);
        }
    }
}
