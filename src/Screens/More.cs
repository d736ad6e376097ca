/*
 * Screen that trades a rewarded video for currency and then returns to whichever state opened it.
 * OnShow remembers that state and creates and enables both buttons, and OnHide destroys them.
 * OnVideo passes the ad's result to the currency popup or to a shake of the button, and OnBack
 * hides the screen before changing back.
 */
using UnityEngine;
using Melvero.Platform;
using Melvero.Entities;

namespace Melvero.Application.Screens
{
    public class More : Screen
    {
        [System.Serializable]
        public struct Buttons
        {
            public Button video;
            public Button back;
        }

        [Header("More references")]
        public Buttons buttons;
        [Header("More settings")]
        public int amount;

        /// <summary>
        /// Copied from controller.previous in OnShow, so OnBack goes back to the state that led
        /// here rather than to a fixed one.
        /// </summary>
        protected Controller.State state;

        public override void OnShow()
        {
            state = controller.previous;

            base.OnShow();

            buttons.video.Create(true);
            buttons.video.SetInteractions(true);
            buttons.back.Create(true);
            buttons.back.SetInteractions(true);
        }
        public override void OnHide()
        {
            base.OnHide();

            buttons.video.Destroy(true);
            buttons.back.Destroy(true);
        }
        public virtual void OnVideo()
        {
            // Only a fully watched ad pays the amount; otherwise the video button shakes and
            // nothing is credited.
            Ad.Show(Ad.Type.REWARDED, watched =>
            {
                if (watched)
                {
                    controller.popups.currency.promotion.Show(amount);
                }
                else
                {
                    Shake(buttons.video);
                }
            }, OnProcess);
        }
        public virtual void OnBack()
        {
            Hide(() =>
            {
                controller.ChangeState(state);
            });
        }
    }
}
