/*
 * Exposes the inherited events through a scene instance that is found on first use and then
 * cached.
 */
using UnityEngine;

namespace ZalbeTro.GameManager {
    public class GameEvents : BaseGameEvents {
        // Глобальный синглтон, управляющий событиями
        private static GameEvents instance;
        /// <summary>
        /// Unity treats a destroyed object as false, so the scene is searched again.
        /// </summary>
        public static GameEvents Instance => instance
            ? instance
            : instance = FindObjectOfType<GameEvents>();
    }
}
