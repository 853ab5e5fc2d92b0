// Stand-in for SimpleFramework.UI: a UI panel that shows and hides its GameObject.
using UnityEngine;

namespace SimpleFramework.UI
{
    public class UIPanel : MonoBehaviour
    {
        public void Show() => gameObject.SetActive(true);
        public void Hide() => gameObject.SetActive(false);
    }
}
