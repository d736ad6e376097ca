/*
 * Base of every screen and popup. Show and Hide store a callback that runs once, then either let a
 * subclass's CustomShow or CustomHide take over, or create or destroy the node and call OnShow or
 * OnHide directly. OnShow and OnHide run that callback and clear it, so an override must call the
 * base method for the callback to fire.
 */
using System;
using DG.Tweening;

namespace Melvero.Application.Screens
{
    public class Screen : Melvero.Application.Entities.Entity
    {
        protected Action callback;

        public void Show(Action callback = null)
        {
            // Calling Show or Hide again before the callback has fired replaces the pending
            // callback, so only the latest one runs.
            this.callback = callback;

            if (!CustomShow())
            {
                Create(true);
                OnShow();
            }
        }
        public void Hide(Action callback = null)
        {
            this.callback = callback;

            if (!CustomHide())
            {
                // OnHide runs before Destroy, so subclasses remove their parts and the callback
                // fires while the node still exists.
                OnHide();
                Destroy(true);
            }
        }
        public virtual bool CustomShow()
        {
            return false;
        }
        public virtual bool CustomHide()
        {
            return false;
        }
        public virtual void OnShow()
        {
            // The field is cleared before the call, so a callback that itself calls Show or Hide
            // can store its own callback without it being wiped.
            Action action = callback;
            callback = null;
            action?.Invoke();
        }
        public virtual void OnHide()
        {
            Action action = callback;
            callback = null;
            action?.Invoke();
        }

        // shakes a button whose action could not be done (an ad not watched, a prize not ready), as Finish does
        protected void Shake(Node button)
        {
            // Moves the button right 10, left 20, right 20 and left 10. That takes 0.4 s in all
            // and ends where it started.
            button.Sequence(
                Tweener_Move.MoveBy(button, 0.1f, 10, 0).SetEase(DG.Tweening.Ease.InSine),
                Tweener_Move.MoveBy(button, 0.1f, -20, 0).SetEase(DG.Tweening.Ease.InSine),
                Tweener_Move.MoveBy(button, 0.1f, 20, 0).SetEase(DG.Tweening.Ease.InSine),
                Tweener_Move.MoveBy(button, 0.1f, -10, 0).SetEase(DG.Tweening.Ease.InSine)
            );
        }
        // shows the process popup while an ad is loading
        protected void OnProcess(bool process)
        {
            if (process)
            {
                controller.popups.process.Show();
            }
            else
            {
                controller.popups.process.Hide();
            }
        }
    }
}
