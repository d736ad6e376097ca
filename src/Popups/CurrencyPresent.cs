using UnityEngine;
using Melvero.Entities;

namespace Melvero.Application.Popups
{
    public class CurrencyPresent : Screens.Screen
    {
        public enum Type
        {
            FIRST,
        }

        [System.Serializable]
        public struct Buttons
        {
            public Button close;
        }

        [System.Serializable]
        public struct Texts
        {
            public Text amount;
        }

        [Header("CurrencyPresent references")]
        public Buttons buttons;
        public Texts texts;
        [Header("CurrencyPresent settings")]
        public int amount;

        public virtual void Show(Type type)
        {
            Show();

            controller.counter.OnCurrency(amount);
            texts.amount.SetData(amount);
        }
        public override void OnShow()
        {
            base.OnShow();

            texts.amount.Create(true);
            buttons.close.Create(true);
            buttons.close.SetInteractions(true);
        }
        public override void OnHide()
        {
            base.OnHide();

            texts.amount.Destroy(true);
            buttons.close.Destroy(true);
        }
        public virtual void OnClose()
        {
            Hide();
        }
    }
}
