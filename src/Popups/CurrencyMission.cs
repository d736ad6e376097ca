/*
 * Mission reward popup. Showing it credits the current mission's reward, shows the amount and
 * moves storage on to the next mission. Closing it hides the popup and then sets the game to
 * FINISH.
 */
namespace Melvero.Application.Popups
{
    public class CurrencyMission : CurrencyPromotion
    {
        public override void OnShow()
        {
            base.OnShow();

            int reward = controller.controllers.mission.GetCurrentMission().reward;
            controller.counter.OnCurrency(reward);
            texts.amount.SetData(reward);
            // Next runs only after the reward has been read, so the amount credited is that of the
            // mission just completed.
            controller.controllers.mission.Next();
        }
        public override void OnClose()
        {
            Hide(() =>
            {
                controller.ChangeState(Controller.State.FINISH);
            });
        }
    }
}
