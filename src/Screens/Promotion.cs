/*
 * Screen that sends the player to a link for a currency reward, and is only due now and then.
 * State counts calls and says when it is due; OnOpen opens the link and shows the reward popup,
 * and OnClose always returns to the menu.
 */
using UnityEngine;
using Melvero.Entities;

namespace Melvero.Application.Screens
{
    public class Promotion : Screen
    {
        [System.Serializable]
        public struct Buttons
        {
            public Button open;
            public Button close;
        }

        [Header("Promotion references")]
        public Buttons buttons;
        [Header("Promotion settings")]
        public int counter;
        public int amount;
        public string url;
        [HideInInspector] public int counterElapsed;

        /// <summary>
        /// Returns true on every counter-th call and resets the count. With counter 3 the calls
        /// give false, false, true, then start over; a counter of zero or less makes every call
        /// true.
        /// </summary>
        public virtual bool State()
        {
            counterElapsed++;

            if (counterElapsed >= counter)
            {
                counterElapsed = 0;
                return true;
            }
            return false;
        }
        public override void OnShow()
        {
            base.OnShow();

            buttons.open.Create(true);
            buttons.open.SetInteractions(true);
            buttons.close.Create(true);
            buttons.close.SetInteractions(true);
        }
        public override void OnHide()
        {
            base.OnHide();

            buttons.open.Destroy(true);
            buttons.close.Destroy(true);
        }
        public virtual void OnOpen()
        {
            // Disabling the button first limits the reward to one per showing, until OnShow
            // enables the button again.
            buttons.open.SetInteractions(false);
            UnityEngine.Application.OpenURL(url);
            controller.popups.currency.promotion.Show(amount);
        }
        public virtual void OnClose()
        {
            Hide(() =>
            {
                controller.ChangeState(Controller.State.MENU);
            });
        }
    }
}
