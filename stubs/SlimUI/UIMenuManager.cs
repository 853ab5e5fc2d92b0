// Stand-in for SlimUI Modern Menu (SlimUI.ModernMenu): the menu manager switches its panels on and off.
using UnityEngine;

namespace SlimUI.ModernMenu
{
    public class UIMenuManager : MonoBehaviour
    {
        public GameObject mainMenu;
        public void ReturnMenu() { if (mainMenu != null) mainMenu.SetActive(true); }
    }
}
