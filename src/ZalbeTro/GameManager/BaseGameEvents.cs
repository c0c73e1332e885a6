/*
 * Collects the game's hook points as public UnityEvent fields that are wired up in the Inspector.
 * Header attributes group them into game start, menu transitions, extra buttons, advertising and
 * default gameplay outcomes. The class has no methods, so adding listeners and invoking these
 * events both happen outside it.
 */
using UnityEngine;
using UnityEngine.Events;

namespace ZalbeTro.GameManager {
    public class BaseGameEvents : MonoBehaviour {
        /// <summary>
        /// Header attributes only label sections in the Inspector and change nothing at runtime.
        /// </summary>
        [Header("События начала игры")]
        public UnityEvent startGame;
        public UnityEvent tapPlayGame;
        public UnityEvent startLevel;
        [Header("События переходов меню")]
        public UnityEvent tapShop;
        public UnityEvent tapLevels;
        public UnityEvent tapSettings;
        public UnityEvent tapPause;
        public UnityEvent tapResume;
        public UnityEvent tapRestart;
        public UnityEvent tapMainMenu;
        public UnityEvent tapNextLevel;
        [Header("События дополнительных кнопок")]
        public UnityEvent tapMoreGames;
        public UnityEvent tapRateGame;
        public UnityEvent tapPrivacyPolicy;
        public UnityEvent tapLicense;
        [Header("События рекламы")]
        public UnityEvent tapCrosspromo;
        public UnityEvent tapYouTube;
        public UnityEvent tapReward;
        public UnityEvent impression;
        public UnityEvent getReward;
        /// <summary>
        /// Invoking an event that has no listeners does nothing.
        /// </summary>
        [Header("События игры - по-умолчанию")]
        public UnityEvent buyItem;
        public UnityEvent buyLocation;
        public UnityEvent buyUpgrade;
        public UnityEvent noMoney;
        public UnityEvent winLevel;
        public UnityEvent loseLevel;
        public UnityEvent completeTutorial;
    }
}
