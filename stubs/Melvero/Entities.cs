// Replacement for the maker's framework, written from its callers: the button and text entities.
using System;
using Melvero.Audio;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Melvero.Entities
{
    public class Button : Node, IPointerClickHandler
    {
        // The scene wires it, e.g. to a screen's method.
        public Action onClick;
        public AudioSource audioClick;

        protected bool interactions = true;

        public void SetInteractions(bool state) => interactions = state;

        void IPointerClickHandler.OnPointerClick(PointerEventData eventData)
        {
            if (!interactions || !states.create)
                return;
            OnPointerClickAudio();
            OnPointerClick();
            onClick?.Invoke();
        }

        protected virtual void OnPointerClickAudio() => Sound.Play(audioClick);

        protected virtual void OnPointerClick()
        {
        }
    }

    public class Text : Node
    {
        public string format = "{0}";
        public string text;

        public void SetData(params object[] values) => text = string.Format(format, values);
    }
}
