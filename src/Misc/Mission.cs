/*
 * Holds one mission: the action it counts, its goal and its reward. Progress and state are hidden
 * from the inspector and are filled from storage by the mission controller.
 */
using System;
using UnityEngine;

namespace Melvero.Application.Misc
{
    [Serializable]
    public class Mission
    {
        public Type type;
        public int goal;
        public int reward;
        [HideInInspector] public int progress;
        [HideInInspector] public State state;

        public enum Type
        {
            CURRENCY,
            JUMP,
            BOOST,
        }

        public enum State
        {
            NORMAL,
            COMPLETE,
        }
    }
}
