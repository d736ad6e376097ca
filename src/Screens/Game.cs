/*
 * In-game overlay made of the pause button, the score text and the perfect mark. Showing creates
 * the button and sets the score to the counter's current value, and hiding removes all three.
 * Pause, resume and lose switch the button on or off, and OnPerfect briefly flashes the mark.
 */
using UnityEngine;
using Melvero.Entities;

namespace Melvero.Application.Screens
{
    public class Game : Screen
    {
        [System.Serializable]
        public struct Buttons
        {
            public Button pause;
        }

        [System.Serializable]
        public struct Texts
        {
            public Text score;
        }

        [Header("Game references")]
        public Buttons buttons;
        public Texts texts;
        public Node perfect;

        public override void OnShow()
        {
            base.OnShow();

            buttons.pause.Create(true);
            buttons.pause.SetInteractions(true);
            texts.score.Create(true);
            texts.score.SetData(controller.counter.values.score.current);
        }
        public override void OnHide()
        {
            base.OnHide();

            buttons.pause.Destroy(true);
            texts.score.Destroy(true);
            perfect.Destroy(true);
        }
        /// <summary>
        /// The animation flag is passed on to Destroy, so a caller can remove the button at once
        /// instead of animating it out.
        /// </summary>
        public virtual void OnPause(bool animation)
        {
            // Interactions are switched off before Destroy, so the button cannot be pressed again
            // while it is being removed.
            buttons.pause.SetInteractions(false);
            buttons.pause.Destroy(animation);
        }
        public virtual void OnResume()
        {
            buttons.pause.Create(true);
            buttons.pause.SetInteractions(true);
        }
        /// <summary>
        /// Does the same as OnPause(true).
        /// </summary>
        public virtual void OnLose()
        {
            buttons.pause.SetInteractions(false);
            buttons.pause.Destroy(true);
        }
        public virtual void OnPerfect()
        {
            // Tweens still running on the mark are stopped first. A second perfect landing within
            // 0.5 s therefore restarts the timer, instead of the older sequence hiding the mark
            // early.
            perfect.StopTweens(false);
            perfect.Create(true);
            perfect.Sequence(
                Tweener_Delay.Delay(perfect, 0.5f),
                Tweener_Misc.Finish(perfect, () =>
                {
                    perfect.Destroy(true);
                })
            );
        }
        public virtual void OnPauseButton()
        {
            controller.Pause();
        }
    }
}
