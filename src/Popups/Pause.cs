/*
 * Pause popup. Showing brings in a clickable resume button and hiding removes it. The resume click
 * hides the popup, and the controller is resumed only from the hide callback, once the popup is
 * gone.
 */
using UnityEngine;
using Melvero.Entities;

namespace Melvero.Application.Popups
{
    public class Pause : Screens.Screen
    {
        [System.Serializable]
        public struct Buttons
        {
            public Button resume;
        }

        [Header("Pause references")]
        public Buttons buttons;

        public override void OnShow()
        {
            base.OnShow();

            buttons.resume.Create(true);
            buttons.resume.SetInteractions(true);
        }
        public override void OnHide()
        {
            base.OnHide();

            buttons.resume.Destroy(true);
        }
        public virtual void OnResume()
        {
            Hide(() =>
            {
                controller.Resume();
            });
        }
    }
}
