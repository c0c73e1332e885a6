/*
 * Keeps the player's money and wires the menu screens to sound, analytics and gameplay. Start
 * loads the save, sets the money and then registers every listener, so the save is read before
 * anything can change the balance. Each money change goes through the clamped playerMoney
 * property, which also refreshes the on-screen amount, and is then written to saveCell and saved
 * straight away. Window show and hide events report to AnalyticsWizard and set its current menu,
 * which GamePlayController.Update reads to decide whether income runs. SetLoadFlag passes a flag
 * to GamePlayController and fires tapPlayGame, whose listener here calls GamePlayController.Init.
 */
using System.Collections.Generic;
using ZalbeTro.Audio;
using ZalbeTro.GameManager;
using ZalbeTro.Save;
using ZalbeTro.Utils.Extensions;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Events;

public class ConcreteMenuManager : MenuManager
{
      private static ConcreteMenuManager instance;
      [SerializeField]
      private float _money;
      
      public List<Text> currText;
      
      /// <summary>
      /// Lazy lookup cached in a static field. The `!instance` test uses Unity's object truth
      /// check, so a destroyed manager also counts as missing and triggers a new scene search.
      /// </summary>
      public static ConcreteMenuManager Instance
      {
            get
            {
                  if (!instance) instance = FindObjectOfType<ConcreteMenuManager>();
                  return instance;
            }
      }
      /// <summary>
      /// Negative values are raised to 0 before they are shown or stored. For example, 30 plus an
      /// AddMoney(-50) gives -20, which becomes 0. The screen is updated before the field is
      /// written.
      /// </summary>
      public float playerMoney
      {
            get => _money;
            set
            {
                  if (value < 0) value = 0;
                  CanvasManager.Instance.UpdateScreenMoney(value);
                  _money = value;
            }
      }
      
      /// <summary>
      /// LoadData must run before currency is read from saveCell, or the starting balance would
      /// come from an unloaded cell.
      /// </summary>
      public void Start()
      {
            SaveManager.Instance.LoadData();
            playerMoney = SaveManager.Instance.saveCell.currency;
            
            InitListeners();
      }

      private void InitListeners()
      {
            SoundButtonAdd();
            
            // Debug console hooks are set with plain assignment, so they replace any earlier
            // handler rather than stacking.
            DebugConsole.OnAddMoney = (a =>
            {
                  AddMoney(a);
            });
            // Deletes all saves and reloads the scene at build index 0, so the game restarts with
            // no saved data.
            DebugConsole.OnClearPrefs = (() =>
            {
                  SaveManager.Instance.DeleteSaves();
                  
                  SceneManager.LoadScene(0);
            });

            #region MyReports
            GameEvents.Instance.tapCrosspromo.AddListener( () =>
            {
                  AnalyticsWizard.Instance.TapCrosspromo();
            });
            GameEvents.Instance.tapYouTube.AddListener( () =>
            {
                  AnalyticsWizard.Instance.TapYouTube();
            });
            GameEvents.Instance.tapMoreGames.AddListener( () =>
            {
                  AnalyticsWizard.Instance.TapMoreGames();
            });
            GameEvents.Instance.tapRateGame.AddListener( () =>
            {
                  AnalyticsWizard.Instance.TapRateGame();
            });
            GameEvents.Instance.tapPrivacyPolicy.AddListener( () =>
            {
                  AnalyticsWizard.Instance.TapPrivacyPolicy();
            });
            // Starting play is routed through this event, which SetLoadFlag fires after it sets
            // GamePlayController's flag.
            GameEvents.Instance.tapPlayGame.AddListener( () =>
            {
                  GamePlayController.Instance.Init();
            });
            #endregion
            foreach (Window window in WindowManager.Instance.windows)
            {
                  switch (window.windowType)
                  {
                        #region MyReports
                        case WindowType.Shop:
                              window.onShow.AddListener(() =>
                              {
                                    AnalyticsWizard.Instance.TapShop();
                                    AnalyticsWizard.Instance.SetMenu(AnalyticsPack.Menu.ShopWindow);
                              });
                              break;
                        // The main-menu tap is reported only when the tracked menu was something
                        // else. Showing the main menu again while already on it only sets the
                        // menu.
                        case WindowType.MainMenu:
                              window.onShow.AddListener(() =>
                              {
                                    if (AnalyticsPack.Analytics.Instance.CurrentMenu != AnalyticsPack.Menu.MainMenu)
                                    {
                                          AnalyticsWizard.Instance.TapMainMenu();
                                    }

                                    AnalyticsWizard.Instance.SetMenu(AnalyticsPack.Menu.MainMenu);
                              });
                              break;
                        case WindowType.Pause :
                              window.onShow.AddListener(() =>
                              {
                                    AnalyticsWizard.Instance.TapPause();
                                    AnalyticsWizard.Instance.SetMenu(AnalyticsPack.Menu.PauseWindow);
                              });
                              break;
                        // The tracked menu is read before SetMenu overwrites it. Coming from
                        // Levels counts as a new play and reports level start (1, -1); any other
                        // earlier menu counts as a resume.
                        case WindowType.Game :
                              window.onShow.AddListener(() =>
                              {
                                    if (AnalyticsWizard.Instance.GetMenu() == AnalyticsPack.Menu.Levels)
                                    {
                                          AnalyticsWizard.Instance.TapPlayGame();
                                          AnalyticsWizard.Instance.StartLevel(1,-1);
                                    }
                                    else
                                    {
                                          AnalyticsWizard.Instance.TapResume();
                                    }
                                    AnalyticsWizard.Instance.SetMenu(AnalyticsPack.Menu.GameWindow);
                              });
                              break;
                        case WindowType.SetFlagLoad :
                              window.onShow.AddListener(() =>
                              {
                                    AnalyticsWizard.Instance.TapLevels();
                                    AnalyticsWizard.Instance.SetMenu(AnalyticsPack.Menu.Levels);
                              });
                              break;
                        case WindowType.NoMoney :
                              window.onShow.AddListener(() =>
                              {
                                    AnalyticsWizard.Instance.NoMoney();
                                    AnalyticsWizard.Instance.SetMenu(AnalyticsPack.Menu.NoMoneyWindow);
                              });
                              // On closing the no-money popup, analytics goes back to the menu
                              // stored in PrevMenu. Only Shop and Game are handled; any other
                              // earlier menu leaves the tracked menu unchanged.
                              window.onHide.AddListener(() =>
                              {
                                    if (AnalyticsPack.Analytics.Instance.PrevMenu == AnalyticsPack.Menu.ShopWindow)
                                    {
                                          AnalyticsWizard.Instance.TapShop();
                                          AnalyticsWizard.Instance.SetMenu(AnalyticsPack.Menu.ShopWindow);
                                    }
                                    else if (AnalyticsPack.Analytics.Instance.PrevMenu == AnalyticsPack.Menu.GameWindow)
                                    {
                                          AnalyticsWizard.Instance.TapResume();
                                          AnalyticsWizard.Instance.SetMenu(AnalyticsPack.Menu.GameWindow);
                                    }
                              });
                              
                              break;
                        #endregion
                  }
            }
      }
      
      /// <summary>
      /// A negative amount subtracts, and the result is clamped at 0 by playerMoney. The new
      /// balance is copied to saveCell and saved right away.
      /// </summary>
      public void AddMoney(int amount)
      {
            playerMoney += amount;
            SaveManager.Instance.saveCell.currency = playerMoney;
            SaveManager.Instance.SaveData();
            
      }

      /// <summary>
      /// The reward amount is the config value under the key "reward" plus id, so id 2 reads
      /// "reward2". The (int) cast drops any fraction, so 12.9 adds 12.
      /// </summary>
      public void AddRewardMoney(int id)
      {
            playerMoney += (int) ConfigProvider.GetDelay("reward"+id, false);
            SaveManager.Instance.saveCell.currency = playerMoney;
            SaveManager.Instance.SaveData();
      }

      /// <summary>
      /// The flag is stored as GamePlayController.isNewGame, so true makes Init start a fresh game.
      /// </summary>
      public void SetLoadFlag(bool isLoad)
      {
            GamePlayController.Instance.SetLoadFlag(isLoad);
            GameEvents.Instance.tapPlayGame.Invoke();
      }
      
      
      /// <summary>
      /// A time scale of 0 freezes deltaTime, which also stops the income timer.
      /// GamePlayController.Update checks timeScale &gt; 0 before MoneyInCome.
      /// </summary>
      public void SetPause(bool on)
      {
            if (on)
            {
                  Time.timeScale = 0;
            }
            else
            {
                  Time.timeScale = 1;
            }
      }

      /// <summary>
      /// The true argument includes inactive buttons, so buttons in windows that are hidden at
      /// Start also get the click sound.
      /// </summary>
      private void SoundButtonAdd()
      {
            for (int i = 0; i < WindowManager.Instance.windows.Length; i++)
            {
                  Button[] buttons = WindowManager.Instance.windows[i].GetComponentsInChildren<Button>(true);

                  foreach (Button button in buttons)
                  {
                        button.onClick.AddListener(() =>
                        {
                              OnClickAnyButtons();
                        });
                  }
            }
      }

      private void OnClickAnyButtons()
      {
            AudioManager.Instance.PlaySound("Click");
      }
}
