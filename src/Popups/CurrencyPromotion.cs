/*
 * Currency popup. Show(amount) opens the screen, adds the amount to the counter and writes it into
 * the amount text. Showing brings in the text and a clickable close button, hiding removes them,
 * and closing only hides.
 */
using UnityEngine;
using Melvero.Entities;

namespace Melvero.Application.Popups
{
    public class CurrencyPromotion : Screens.Screen
    {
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

        [Header("CurrencyPromotion references")]
        public Buttons buttons;
        public Texts texts;

        public virtual void Show(int amount)
        {
            // CustomShow returns false here, so Show runs OnShow at once and the text and button
            // are created before the amount is written.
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
