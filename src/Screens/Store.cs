/*
 * Store screen where tapping an item selects it, buying it first when needed, or shakes the screen
 * when it can't be had. OnShow remembers the opening state for OnBack. OnSelect leaves unlocking
 * and saving the choice to ControllerStore.
 */
using UnityEngine;
using DG.Tweening;
using Melvero.Entities;
using Melvero.Application.Misc;

namespace Melvero.Application.Screens
{
    public class Store : Screen
    {
        [System.Serializable]
        public struct Buttons
        {
            public Button back;
        }

        [Header("Store references")]
        public Buttons buttons;

        protected Controller.State state;

        public override void OnShow()
        {
            state = controller.previous;

            base.OnShow();

            buttons.back.Create(true);
            buttons.back.SetInteractions(true);
        }
        public override void OnHide()
        {
            base.OnHide();

            buttons.back.Destroy(true);
        }
        public virtual void OnSelect(Item item)
        {
            // The order of the checks matters. Unlock, which spends currency, runs only for a
            // locked item whose index isn't 2001. SetCurrentIndex stores 2001 as is and maps it to
            // a random owned item.
            if (item.owned || item.index == 2001 || controller.controllers.store.Unlock(item))
            {
                controller.controllers.store.SetCurrentIndex(item.type, item.index);
            }
            else
            {
                // Four 0.1 s moves of +10, −20, +20 and −10 sum to zero, so the shake ends where
                // it started.
                Sequence(
                    Tweener_Move.MoveBy(this, 0.1f, 10, 0).SetEase(DG.Tweening.Ease.InSine),
                    Tweener_Move.MoveBy(this, 0.1f, -20, 0).SetEase(DG.Tweening.Ease.InSine),
                    Tweener_Move.MoveBy(this, 0.1f, 20, 0).SetEase(DG.Tweening.Ease.InSine),
                    Tweener_Move.MoveBy(this, 0.1f, -10, 0).SetEase(DG.Tweening.Ease.InSine)
                );
            }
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
