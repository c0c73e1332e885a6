using UnityEngine;

/// <summary>
/// Type of a ShopManager field that nothing reads.
/// </summary>
public class ItemSkillWindow : MonoBehaviour
{
}
