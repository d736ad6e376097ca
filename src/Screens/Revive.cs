using UnityEngine;
using DG.Tweening;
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
                    buttons.revive.Sequence(
                        Tweener_Move.MoveBy(buttons.revive, 0.1f, 10, 0).SetEase(DG.Tweening.Ease.InSine),
                        Tweener_Move.MoveBy(buttons.revive, 0.1f, -20, 0).SetEase(DG.Tweening.Ease.InSine),
                        Tweener_Move.MoveBy(buttons.revive, 0.1f, 20, 0).SetEase(DG.Tweening.Ease.InSine),
                        Tweener_Move.MoveBy(buttons.revive, 0.1f, -10, 0).SetEase(DG.Tweening.Ease.InSine)
                    );
                }
            }, process =>
            {
                if (process)
                {
                    controller.popups.process.Show();
                }
                else
                {
                    controller.popups.process.Hide();
                }
            });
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
