/*
 * Hooks the Close button of the Window on the same object, plus an optional extra button, to one
 * method that only writes a log message.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ZalbeTro.GameManager
{   
    public class SimplePopup : MonoBehaviour
    {
        public Button customButton;
        private Window win;
        private void Awake()
        {
            win = GetComponent<Window>();
            win.AddEventOnButton(GameButtons.Close, ConcreteMethod);
            if(customButton != null)
            {
                customButton.onClick.AddListener(ConcreteMethod);
            }
        }
        public void ConcreteMethod()
        {
            Debug.Log("Ololo!");
        }
    }
}
