using System.Linq;
using UnityEngine;

namespace ZalbeTro.GameManager
{
    /// <summary>
    /// Opens the windows below it by type: a plain show replaces the active windows, a pop-up
    /// show layers the window over them.
    /// </summary>
    public class WindowManager : MonoSingleton<WindowManager>
    {
        private Window[] allWindows;

        /// <summary>
        /// Every Window below the manager, inactive ones included, each initialized. Collected on
        /// first use, so a MenuManager waking before the manager still finds them.
        /// </summary>
        public Window[] windows
        {
            get
            {
                if (allWindows == null)
                {
                    allWindows = GetComponentsInChildren<Window>(true);
                    foreach (Window window in allWindows)
                    {
                        window.Initialize();
                    }
                }

                return allWindows;
            }
        }

        /// <summary>
        /// Null when the scene has no window of that type.
        /// </summary>
        public static Window GetWindow(WindowType type)
        {
            return Instance.windows.FirstOrDefault(x => x.windowType == type);
        }

        /// <summary>
        /// A plain show hides every other active window; a pop-up show only dims them and puts
        /// the window on top. Window.Hide of a pop-up fades the others back.
        /// </summary>
        public static void Show(WindowType type, bool isPopUp = false)
        {
            Window window = GetWindow(type);
            window.isPopUp = isPopUp;

            foreach (Window other in Instance.windows)
            {
                if (other != window && other.gameObject.activeInHierarchy)
                {
                    if (isPopUp)
                        other.HideAsPopUp();
                    else
                        other.Hide();
                }
            }

            if (isPopUp)
            {
                window.transform.SetAsLastSibling();
            }

            window.Show();
        }

        public void ShowPopUp(WindowType type)
        {
            Show(type, true);
        }
    }
}
