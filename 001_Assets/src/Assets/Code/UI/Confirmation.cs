/*
 * Shows a yes/no panel and runs the matching callback. Listeners are cleared on each call so
 * earlier callbacks don't fire again. Either button runs its callback first and then hides the
 * panel.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Assets.Code.UI
{
    public class Confirmation : MonoBehaviour
    {
        public Button yesButton;

        public Button noButton;

        public void ShowConfirmation(UnityAction onYes, UnityAction onNo)
        {
            yesButton.onClick.RemoveAllListeners();
            noButton.onClick.RemoveAllListeners();
            yesButton.onClick.AddListener(delegate
            {
                onYes();
                base.gameObject.SetActive(value: false);
            });
            noButton.onClick.AddListener(delegate
            {
                onNo();
                base.gameObject.SetActive(value: false);
            });
            base.gameObject.SetActive(value: true);
        }
    }
}
