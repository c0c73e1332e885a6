/*
 * Wires the buttons of each menu window to game-wide events and to window changes when the object
 * wakes. Awake first looks up the windows through WindowManager and keeps them in fields, then
 * InitEvents attaches delegates window by window. A window that GetWindow does not return fails
 * its if check, so its buttons get no handlers. Many buttons get two handlers: one raises an event
 * on the GameEvents singleton, and another shows a different window or hides the current one. The
 * main menu Start button also chooses between a load prompt and starting play, based on
 * SaveManager state.
 */
using UnityEngine;
using ZalbeTro.Audio;
using ZalbeTro.Save;
using UnityEngine.UI;
using ZalbeTro.Utils.Extensions;
using UnityEngine.SceneManagement;
using DG.Tweening;

namespace ZalbeTro.GameManager {
	/// <summary>
	/// Unity adds a GameEvents component to this object if it lacks one; the handlers below reach
	/// the events through GameEvents.Instance.
	/// </summary>
	[RequireComponent (typeof(GameEvents))]
	public class MenuManager : MonoBehaviour {
		/// <summary>
		/// These window references are filled once in FindWindows. Any of them can be empty when
		/// the scene has no window of that type, which is why InitEvents tests each one before use.
		/// </summary>
		private Window mainMenu;
		private Window shop;
		private Window levels;
		private Window noMoney;
		private Window win;
		private Window lose;
		private Window pause;
		private Window options;
		private Window rateUs;
        private Window licenses;
        private Window game;
        private Window popupMap;
        private Window difficult;
        private Window gamemode;

		/// <summary>
		/// FindWindows must run before InitEvents, because the handlers are attached to the windows
		/// it stores; in the other order every if check would see empty fields and nothing would be
		/// wired.
		/// </summary>
		public void Awake () {
			FindWindows();
			InitEvents();
		}

		private void FindWindows () {
			mainMenu = WindowManager.GetWindow(WindowType.MainMenu);
			shop = WindowManager.GetWindow(WindowType.Shop);
			levels = WindowManager.GetWindow(WindowType.Levels);
			noMoney = WindowManager.GetWindow(WindowType.NoMoney);
			win  = WindowManager.GetWindow(WindowType.Win);
			lose = WindowManager.GetWindow(WindowType.Lose);
			pause = WindowManager.GetWindow(WindowType.Pause);
			// The options field holds the window of type Settings.
			options = WindowManager.GetWindow(WindowType.Settings);
			rateUs = WindowManager.GetWindow(WindowType.RateUs);
            licenses = WindowManager.GetWindow(WindowType.Licenses);
            game = WindowManager.GetWindow(WindowType.Game);
            popupMap = WindowManager.GetWindow(WindowType.PopupMap);
            gamemode = WindowManager.GetWindow(WindowType.GameMode);
            difficult = WindowManager.GetWindow(WindowType.Difficult);
        }

		private void InitEvents () {
			#region MainMenu

			if (mainMenu) {
				// Start gets two handlers in this block: this one raises tapShop, and the one
				// added further down handles the save and load choice.
				mainMenu.AddEventOnButton(GameButtons.Start, delegate {
					GameEvents.Instance.tapShop.Invoke();
				});
				mainMenu.AddEventOnButton(GameButtons.Options, delegate {
					GameEvents.Instance.tapSettings.Invoke();
				});

				mainMenu.AddEventOnButton(GameButtons.PrivacyPolicy, delegate {
					GameEvents.Instance.tapPrivacyPolicy.Invoke();
				});

				mainMenu.AddEventOnButton(GameButtons.License, delegate {
					GameEvents.Instance.tapLicense.Invoke();
				});

				mainMenu.AddEventOnButton(GameButtons.CrossPromo, delegate {
					GameEvents.Instance.tapCrosspromo.Invoke();
				});

				mainMenu.AddEventOnButton(GameButtons.YouTube, delegate {
					GameEvents.Instance.tapYouTube.Invoke();
				});

				mainMenu.AddEventOnButton(GameButtons.MoreGames, delegate {
					GameEvents.Instance.tapMoreGames.Invoke();
				});

				mainMenu.AddEventOnButton(GameButtons.RateUs, delegate {
					GameEvents.Instance.tapRateGame.Invoke();
				});

                // If a save cell exists and isLoaded is already set, the SetFlagLoad window is
                // shown. Otherwise isLoaded is set to true and play starts with the load flag on.
                // So after a first press, a later press takes the SetFlagLoad branch whenever a
                // save cell exists.
                mainMenu.AddEventOnButton(GameButtons.Start, delegate
                {
                    if(SaveManager.Instance.saveCell != null && SaveManager.Instance.isLoaded)
                    {
                        WindowManager.Show(WindowType.SetFlagLoad);
                    }
                    else
                    {
                        SaveManager.Instance.isLoaded = true;
                        GamePlayController.Instance.SetLoadFlag(true);
                        GameEvents.Instance.tapPlayGame.Invoke();
                    }    
                });
				// Settings and Licenses open with the second argument true, as do other overlays
				// such as Pause and PopupMap; moves between full menus such as MainMenu or Levels
				// call Show without it.
				mainMenu.AddEventOnButton(GameButtons.Options, delegate {
					WindowManager.Show(WindowType.Settings, true);
				});
				
								mainMenu.AddEventOnButton(GameButtons.License, delegate {
					WindowManager.Show(WindowType.Licenses, true);
				});
			}

			#endregion

			#region Shop

			// From Shop the forward path runs Shop, Levels, GameMode, Difficult and then scene
			// loading; Back on each of these steps returns one window.
			if (shop) {
				shop.AddEventOnButton(GameButtons.Back, delegate {
					GameEvents.Instance.tapMainMenu.Invoke();
				});
				shop.AddEventOnButton(GameButtons.Next, delegate {
					GameEvents.Instance.tapLevels.Invoke();
				});
				shop.AddEventOnButton(GameButtons.Back, delegate {
					WindowManager.Show(WindowType.MainMenu);
				});
				shop.AddEventOnButton(GameButtons.Next, delegate {
					WindowManager.Show(WindowType.Levels);
				});

			}

			#endregion
        
			#region Levels
			if (levels) {
				levels.AddEventOnButton(GameButtons.Back, delegate {
					GameEvents.Instance.tapShop.Invoke();
				});

				levels.AddEventOnButton(GameButtons.Back, delegate {
					WindowManager.Show(WindowType.Shop);
				});
                levels.AddEventOnButton(GameButtons.Next, delegate {
                    WindowManager.Show(WindowType.GameMode);
                });
			}
            #endregion

            #region GameMode
            if (gamemode)
            {
                gamemode.AddEventOnButton(GameButtons.Back, delegate {
                    WindowManager.Show(WindowType.Levels);
                });
                gamemode.AddEventOnButton(GameButtons.Next, delegate {
                    WindowManager.Show(WindowType.Difficult);
                });
            }

            #endregion

            #region Difficult
            if (difficult)
            {
                difficult.AddEventOnButton(GameButtons.Back, delegate {
                    WindowManager.Show(WindowType.GameMode);
                });
                difficult.AddEventOnButton(GameButtons.Next, delegate {
                    // This loads the scene at build index 1 instead of showing a window, which
                    // ends the menu path.
                    SceneManager.LoadScene(1);
                });     
            }

            #endregion

            #region Game
            if (game)
            {
                // Pause raises tapPause and also opens the Pause window as an overlay, while
                // ButtonMap only opens PopupMap and raises no event.
                game.AddEventOnButton(GameButtons.Pause, delegate {
                    GameEvents.Instance.tapPause.Invoke();
                });
                game.AddEventOnButton(GameButtons.Pause, delegate {
                    WindowManager.Show(WindowType.Pause, true);
                });
                game.AddEventOnButton(GameButtons.ButtonMap, delegate
                {
                    WindowManager.Show(WindowType.PopupMap, true);
                });
            }
            #endregion
        
			#region Pause

			if (pause) {
				// Close raises tapResume here and is paired below with a handler that hides only
				// the pause window.
				pause.AddEventOnButton(GameButtons.Close, delegate {
					GameEvents.Instance.tapResume.Invoke();
				});
				pause.AddEventOnButton(GameButtons.Options, delegate {
					GameEvents.Instance.tapSettings.Invoke();
				});
				pause.AddEventOnButton(GameButtons.Menu, delegate {
					GameEvents.Instance.tapMainMenu.Invoke();
				});
				pause.AddEventOnButton(GameButtons.Restart, delegate {
					GameEvents.Instance.tapRestart.Invoke();
				});

				pause.AddEventOnButton(GameButtons.CrossPromo, delegate {
					GameEvents.Instance.tapCrosspromo.Invoke();
				});

				pause.AddEventOnButton(GameButtons.YouTube, delegate {
					GameEvents.Instance.tapYouTube.Invoke();
				});

                pause.AddEventOnButton(GameButtons.Close, delegate {
                    pause.Hide();
                });
                pause.AddEventOnButton(GameButtons.Options, delegate {
					WindowManager.Show(WindowType.Settings, true);
				});
				pause.AddEventOnButton(GameButtons.Menu, delegate {
					WindowManager.Show(WindowType.MainMenu);
				});
				// Restart shows Game without the second argument, the same as the Restart buttons
				// on Lose and Win.
				pause.AddEventOnButton(GameButtons.Restart, delegate {
					WindowManager.Show(WindowType.Game);
				});

				pause.AddEventOnButton(GameButtons.MoreGames, delegate {
					GameEvents.Instance.tapMoreGames.Invoke();
				});

				pause.AddEventOnButton(GameButtons.RateUs, delegate {
					GameEvents.Instance.tapRateGame.Invoke();
				});
			}

			#endregion

			#region Lose

			// Lose and Win follow the same layout. Each button first gets a GameEvents handler,
			// and a matching handler later in the block changes windows. MoreGames and RateUs on
			// Lose raise events only.
			if (lose) {
				lose.AddEventOnButton(GameButtons.Options, delegate {
					GameEvents.Instance.tapSettings.Invoke();
				});
				lose.AddEventOnButton(GameButtons.Shop, delegate {
					GameEvents.Instance.tapShop.Invoke();
				});
				lose.AddEventOnButton(GameButtons.Menu, delegate {
					GameEvents.Instance.tapMainMenu.Invoke();
				});
				lose.AddEventOnButton(GameButtons.Restart, delegate {
					GameEvents.Instance.tapRestart.Invoke();
				});
				
				lose.AddEventOnButton(GameButtons.Options, delegate {
					WindowManager.Show(WindowType.Settings, true);
				});
				lose.AddEventOnButton(GameButtons.Shop, delegate {
					WindowManager.Show(WindowType.Shop);
				});
				lose.AddEventOnButton(GameButtons.Menu, delegate {
					WindowManager.Show(WindowType.MainMenu);
				});
				lose.AddEventOnButton(GameButtons.Restart, delegate {
					WindowManager.Show(WindowType.Game);
				});

				lose.AddEventOnButton(GameButtons.MoreGames, delegate {
					GameEvents.Instance.tapMoreGames.Invoke();
				});

				lose.AddEventOnButton(GameButtons.RateUs, delegate {
					GameEvents.Instance.tapRateGame.Invoke();
				});
			}

			#endregion

			#region Win

			if (win) {
				win.AddEventOnButton(GameButtons.Next, delegate {
					GameEvents.Instance.tapNextLevel.Invoke();
				});
				win.AddEventOnButton(GameButtons.Options, delegate {
					GameEvents.Instance.tapSettings.Invoke();
				});
				win.AddEventOnButton(GameButtons.Shop, delegate {
					GameEvents.Instance.tapShop.Invoke();
				});
				win.AddEventOnButton(GameButtons.Menu, delegate {
					GameEvents.Instance.tapMainMenu.Invoke();
				});
				win.AddEventOnButton(GameButtons.Restart, delegate {
					GameEvents.Instance.tapRestart.Invoke();
				});
				
				// Next shows Game with true, unlike Restart, which calls Show with no second
				// argument.
				win.AddEventOnButton(GameButtons.Next, delegate {
					WindowManager.Show(WindowType.Game, true);
				});
				win.AddEventOnButton(GameButtons.Options, delegate {
					WindowManager.Show(WindowType.Settings, true);
				});
				win.AddEventOnButton(GameButtons.Shop, delegate {
					WindowManager.Show(WindowType.Shop);
				});
				win.AddEventOnButton(GameButtons.Menu, delegate {
					WindowManager.Show(WindowType.MainMenu);
				});
				win.AddEventOnButton(GameButtons.Restart, delegate {
					WindowManager.Show(WindowType.Game);
				});
			}

			#endregion

			#region NoMoney

			// NoMoney and RateUs only get a Close handler that hides the window itself.
			if (noMoney) {
				noMoney.AddEventOnButton(GameButtons.Close, delegate {
					noMoney.Hide();
				});
			}

			#endregion

			#region RateUs

			if (rateUs) {
				rateUs.AddEventOnButton(GameButtons.Close, delegate {
					rateUs.Hide();
				});
			}

			#endregion

			#region Licenses

			if (licenses) {
				licenses.AddEventOnButton(GameButtons.Close, delegate {
					licenses.Hide();
				});
                // This and the matching Close handlers in Options and PopupMap also hide pause.
                // Closing any of these overlays opened from the game returns straight to play, not
                // to the pause window. A scene without a pause window skips that part.
                licenses.AddEventOnButton(GameButtons.Close, delegate {
                    if (pause) pause.Hide();
                });
                // Licenses is the only one of the three Close-and-hide-pause overlays whose
                // MoreGames and RateUs buttons are wired, and both only raise events.
                licenses.AddEventOnButton(GameButtons.MoreGames, delegate {
					GameEvents.Instance.tapMoreGames.Invoke();
				});

				licenses.AddEventOnButton(GameButtons.RateUs, delegate {
					GameEvents.Instance.tapRateGame.Invoke();
				});
			}

			#endregion

			#region Options

			if (options) {
				options.AddEventOnButton(GameButtons.Close, delegate {
					options.Hide();
				});
                options.AddEventOnButton(GameButtons.Close, delegate {
                    if (pause) pause.Hide();
                });
            }

			#endregion

            #region PopupMap

            // PopupMap is opened from the Game window's ButtonMap button.
            if (popupMap)
            {
				popupMap.AddEventOnButton(GameButtons.Close, delegate {
					popupMap.Hide();
				});
                popupMap.AddEventOnButton(GameButtons.Close, delegate {
                    if (pause) pause.Hide();
                });
            }

			#endregion
		}
	}
}
