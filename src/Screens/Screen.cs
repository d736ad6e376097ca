using System;

namespace Melvero.Application.Screens
{
    public class Screen : Melvero.Application.Entities.Entity
    {
        protected Action callback;

        public void Show(Action callback = null)
        {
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
    }
}
