/*
 * Unlocks a random locked item of a type that the player can afford, then shows it. The item is
 * paid for, made current and its index is displayed. Closing hides the popup and then runs the
 * caller's callback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Melvero.Entities;
using Melvero.Application.Misc;

namespace Melvero.Application.Popups
{
    public class UnlockRandom : Screens.Screen
    {
        [System.Serializable]
        public struct Buttons
        {
            public Button close;
        }

        [System.Serializable]
        public struct Texts
        {
            public Text item;
        }

        [Header("UnlockRandom references")]
        public Buttons buttons;
        public Texts texts;

        protected Action onClose;

        public virtual void Show(Item.Type type, Action callback)
        {
            List<Item> items = controller.controllers.store.GetCurrencyItems(type, true);
            // With nothing affordable the popup never shows and the callback is dropped, so the
            // caller gets no call at all.
            if (items.Count == 0)
            {
                return;
            }
            Item item = items.Random();

            // Unlock charges the price. It succeeds here because the item was just taken from the
            // list of affordable locked items of this type, which Unlock checks against the same
            // way.
            controller.controllers.store.Unlock(item);
            controller.controllers.store.SetCurrentIndex(type, item.index);

            // The callback is kept in a field because Screen.Show uses its own callback up in
            // OnShow. OnClose later hands this field to Hide, so the callback runs only after the
            // popup has hidden.
            onClose = callback;
            Show();
            texts.item.SetData(item.index);
        }
        public override void OnShow()
        {
            base.OnShow();

            texts.item.Create(true);
            buttons.close.Create(true);
            buttons.close.SetInteractions(true);
        }
        public override void OnHide()
        {
            base.OnHide();

            texts.item.Destroy(true);
            buttons.close.Destroy(true);
        }
        public virtual void OnClose()
        {
            Hide(onClose);
        }
    }
}
