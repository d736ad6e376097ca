/*
 * Shows a one-time badge on a social button until it is clicked, with the seen flag kept in
 * Storage under the key in index. OnCreate brings the badge in after 1 s with an elastic fade and
 * a 100-unit move down. A click while the badge exists hides it, then after 0.5 s sets the flag
 * and calls the currency promotion popup with 50. Once the flag is set, the badge and the popup
 * are skipped.
 */
using DG.Tweening;
using Melvero.Application.Popups;
using Melvero.Entities;
using UnityEngine;

namespace Melvero.Application.Misc.Buttons
{
    public class Social : Button
    {
        [Header("Entity references")]
        public Controller controller;

        [Header("Social references")]
        public Node background;

        /// <summary>
        /// Storage key for this button's seen flag; each button needs its own key.
        /// </summary>
        [Header("SocialButton settings")]
        public string index;

        protected override void OnCreate()
        {
            base.OnCreate();
            
            if (Storage.GetBool(this.index) == false)
            {
                this.background.Create(true);
                // Starts at y 35 and moves by -100 to end at -65; the click animation moves it
                // +100 back.
                this.background.SetPosition(0, 35);
                this.background.SetFade(0);
                this.background.Spawn(this.background.Sequence(this.background.Delay(1), this.background.Fade(0.6f, 1).SetEase(Ease.OutElastic, 0.0f, 0.6f)), this.background.Sequence(this.background.Delay(1), this.background.MoveBy(0.6f, 0, -100).SetEase(Ease.OutElastic, 0.0f, 0.6f)));
            }
        }
        protected override void OnDestroy()
        {
            base.OnDestroy();
            this.background.Destroy(true);
        }

        protected override void OnPointerClick()
        {
            base.OnPointerClick();
            
            // The reward runs only while the badge exists, so once the flag is stored, clicks do
            // just the base behaviour.
            if (this.background.states.create == true)
            {
                this.background.Spawn(this.background.Sequence(this.background.Fade(0.6f, 0).SetEase(Ease.InElastic, 0.0f, 0.6f)), this.background.Sequence(this.background.MoveBy(0.6f, 0, 100).SetEase(Ease.InElastic, 0.0f, 0.6f), this.background.Finish(() => { this.background.Destroy(true); })));
                this.Sequence(this.Delay(0.5f), this.Finish(() =>
                {
                    Storage.SetBool(this.index, true);
                    this.controller.popups.currency.promotion.Show(50);
                }));
            }
        }
    }
}
