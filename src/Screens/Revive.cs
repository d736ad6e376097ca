/*
 * Revive offer. Showing brings in clickable revive and skip buttons, and hiding removes them.
 * Revive plays a rewarded ad and shows the process popup while the ad loads. If the ad is watched,
 * the screen hides and the game returns to GAME; if not, the revive button shakes. Skip hides the
 * screen and sets the game to FINISH.
 */
using UnityEngine;
using Melvero.Platform;
using Melvero.Entities;

namespace Melvero.Application.Screens
{
    public class Revive : Screen
    {
        [System.Serializable]
        public struct Buttons
        {
            public Button revive;
            public Button skip;
        }

        [Header("Revive references")]
        public Buttons buttons;

        public override void OnShow()
        {
            base.OnShow();

            buttons.revive.Create(true);
            buttons.revive.SetInteractions(true);
            buttons.skip.Create(true);
            buttons.skip.SetInteractions(true);
        }
        public override void OnHide()
        {
            base.OnHide();

            buttons.revive.Destroy(true);
            buttons.skip.Destroy(true);
        }
        public virtual void OnRevive()
        {
            Ad.Show(Ad.Type.REWARDED, watched =>
            {
                if (watched)
                {
                    Hide(() =>
                    {
                        controller.ChangeState(Controller.State.GAME);
                    });
                }
                else
                {
                    // An ad that was not watched leaves the screen up, so the player can try again
                    // or skip.
                    Shake(buttons.revive);
                }
            }, OnProcess);
        }
        public virtual void OnSkip()
        {
            Hide(() =>
            {
                controller.ChangeState(Controller.State.FINISH);
            });
        }
    }
}
