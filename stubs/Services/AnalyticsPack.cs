// Stands in for the analytics SDK's menu tracker (AnalyticsPack): which menu is open now and which was before.
using UnityEngine;

namespace AnalyticsPack
{
    public enum Menu
    {
        MainMenu,
        ShopWindow,
        PauseWindow,
        GameWindow,
        Levels,
        NoMoneyWindow
    }

    /// <summary>A scene object, so a new scene starts with a fresh menu state.</summary>
    public class Analytics : MonoBehaviour
    {
        private static Analytics instance;

        public static Analytics Instance =>
            instance ? instance : instance = FindObjectOfType<Analytics>() ?? new GameObject(nameof(Analytics)).AddComponent<Analytics>();

        public Menu CurrentMenu;
        public Menu PrevMenu;
    }
}
