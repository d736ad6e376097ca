/*
 * Describes one store item: whether it is a ball or a plate, its index, its price, and whether it
 * is owned.
 */
using System;

namespace Melvero.Application.Misc
{
    [Serializable]
    public class Item
    {
        public Type type;
        public int index;
        public int price;
        public bool owned;

        public enum Type
        {
            BALL,
            PLATE,
        }
    }
}
