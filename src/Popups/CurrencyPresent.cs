/*
 * Gift popup that credits and shows the fixed amount set in its field, whatever type is asked for.
 */
using UnityEngine;

namespace Melvero.Application.Popups
{
    public class CurrencyPresent : CurrencyPromotion
    {
        public enum Type
        {
            FIRST,
        }

        [Header("CurrencyPresent settings")]
        public int amount;

        public virtual void Show(Type type)
        {
            Show(amount);
        }
    }
}
