/*
 * Capture screen. On show it brings in its element, waits for the duration in seconds, then hides
 * itself and sets the game to FINISH once the hide has completed.
 */
using UnityEngine;

namespace Melvero.Application.Screens
{
    public class Capture : Screen
    {
        [Header("Capture references")]
        public Node element;
        [Header("Capture settings")]
        public float duration;

        public override void OnShow()
        {
            base.OnShow();

            element.Create(true);
            Sequence(
                Tweener_Delay.Delay(this, duration),
                Tweener_Misc.Finish(this, () =>
                {
                    Hide(() =>
                    {
                        controller.ChangeState(Controller.State.FINISH);
                    });
                })
            );
        }
    }
}
