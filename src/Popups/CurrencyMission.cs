using UnityEngine;
using Melvero.Entities;

namespace Melvero.Application.Popups
{
    public class CurrencyMission : Screens.Screen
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

        [Header("CurrencyMission references")]
        public Buttons buttons;
        public Texts texts;

        public override void OnShow()
        {
            base.OnShow();

            int reward = controller.controllers.mission.GetCurrentMission().reward;
            controller.counter.OnCurrency(reward);
            texts.amount.Create(true);
            texts.amount.SetData(reward);
            controller.controllers.mission.Next();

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
            Hide(() =>
            {
                controller.ChangeState(Controller.State.FINISH);
            });
        }
    }
}
