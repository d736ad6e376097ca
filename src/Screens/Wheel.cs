/*
 * Timed prize wheel. A spin adds a random entry of prizes to the currency and then locks further
 * spins for the set number of hours. The unlock time lives in Storage under wheel.time, so the
 * wait outlasts leaving the screen. OnShow hides a finish screen that is still shown, and OnBack
 * returns to the state that opened the wheel.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using Melvero.Entities;
using Melvero.Application.Entities;

namespace Melvero.Application.Screens
{
    public class Wheel : Screen
    {
        [System.Serializable]
        public struct Buttons
        {
            public Button spin;
            public Button back;
        }

        [System.Serializable]
        public struct Texts
        {
            public Text prize;
        }

        [Header("Wheel references")]
        public Buttons buttons;
        public Texts texts;
        [Header("Wheel settings")]
        public List<int> prizes;
        public int hours;

        protected Controller.State state;

        public override void OnShow()
        {
            state = controller.previous;

            base.OnShow();

            // A finish screen still shown when the wheel opens is hidden here, with no callback to
            // run afterwards.
            if (controller.screens.finish.states.create)
            {
                controller.screens.finish.Hide(null);
            }
            buttons.spin.Create(true);
            buttons.spin.SetInteractions(true);
            buttons.back.Create(true);
            buttons.back.SetInteractions(true);
        }
        public override void OnHide()
        {
            base.OnHide();

            buttons.spin.Destroy(true);
            buttons.back.Destroy(true);
            // The prize text is only created after a spin, yet it is destroyed on every hide.
            texts.prize.Destroy(true);
        }
        public virtual void OnSpin()
        {
            // A spin is allowed once the stored unlock time is at or before now. Each success
            // writes now plus hours, so with hours 6 the next spin opens six hours after this one;
            // until then the button only shakes.
            if (Storage.GetInt("wheel.time") - Times.Now() <= 0)
            {
                int prize = prizes.Random();
                controller.counter.OnCurrency(prize);
                Storage.SetInt("wheel.time", Times.Now() + Times.Hours(hours));
                Storage.Save();

                texts.prize.Create(true);
                texts.prize.SetData(prize);

                // Ten particles burst from the centre at full opacity. Each moves by a random
                // offset of up to 300 on each axis while fading out over the same 0.6 s, and is
                // destroyed when the fade ends; the two sequences run side by side.
                for (int i = 0; i < 10; i++)
                {
                    WheelParticle particle = (WheelParticle)controller.elements.wheelParticle.Create();
                    particle.SetSprite();
                    Node_Position.SetPosition(particle, 0, 0);
                    Node_Color.SetFade(particle, 1);
                    particle.Spawn(
                        particle.Sequence(
                            Tweener_Move.MoveBy(particle, 0.6f, Math.Random(-300.0, 300.0), Math.Random(-300.0, 300.0)).SetEase(DG.Tweening.Ease.OutSine)
                        ),
                        particle.Sequence(
                            Tweener_Color.Fade(particle, 0.6f, 0).SetEase(DG.Tweening.Ease.InSine),
                            Tweener_Misc.Finish(particle, () =>
                            {
                                particle.Destroy(true);
                            })
                        )
                    );
                }
            }
            else
            {
                Shake(buttons.spin);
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
