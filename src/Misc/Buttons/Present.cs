/*
 * Drives a timed gift button whose deadline, the sum of present.time.current and
 * present.time.elapsed, is kept in Storage between sessions. While the deadline is ahead the
 * button is NORMAL, and Update writes the remaining minutes and seconds into text1. Once it
 * passes, the button turns ACTIVE, pulses with sound and vibration, and shows text2. Clicking in
 * ACTIVE starts the next wait from a fixed schedule and opens the currency present popup; clicking
 * in NORMAL only shakes the button. ChangeState swaps states and runs the matching enter
 * animation.
 */
using System;
using DG.Tweening;
using Melvero.Application.Popups;
using Melvero.Entities;
using Melvero.Platform;
using UnityEngine;

namespace Melvero.Application.Misc.Buttons
{
    public class Present : Button
    {
        [Header("Entity references")]
        public Controller controller;

        [Header("Button references")]
        public Text text1;
        public Text text2;

        [Header("Present audio references")]
        public Audio audio;

        /// <summary>
        /// Starts as NONE and is resolved in OnCreate; ChangeState never sets NONE again.
        /// </summary>
        protected State state;

        /// <summary>
        /// In NONE, a deadline sum of zero or less starts the first wait and goes to NORMAL,
        /// another past deadline goes to ACTIVE, and a future one goes to NORMAL. Otherwise the
        /// current state's enter animation is replayed directly, because ChangeState skips an
        /// unchanged state.
        /// </summary>
        protected override void OnCreate()
        {
            base.OnCreate();

            switch (this.state)
            {
                case State.NONE:
                    if (this.GetTime() < Times.Now())
                    {
                        if (this.GetTime() <= 0)
                        {
                            this.ChangeTime();
                            this.ChangeState(State.NORMAL);
                        }
                        else
                        {
                            this.ChangeState(State.ACTIVE);
                        }
                    }
                    else
                    {
                        this.ChangeState(State.NORMAL);
                    }
                    break;
                case State.ACTIVE:
                    this.OnActive();
                    break;
                case State.NORMAL:
                    this.OnNormal();
                    break;
            }
        }
        protected override void OnDestroy()
        {
            base.OnDestroy();
        }

        /// <summary>
        /// Enter animation for waiting: fades and scales the button in and brings in the countdown
        /// text1 after 0.2 s. text2 shrinks, fades and is then destroyed.
        /// </summary>
        protected virtual void OnNormal()
        {
            this.StopTweens(false);

            this.Spawn(this.Sequence(this.Scale(0.2, 1)), this.Sequence(this.Color(0.2, 1, 1, 1, 1)), this.Sequence(this.Fade(0.2, 1)));

            this.text1.Create(true);
            this.text1.SetScale(0);
            this.text1.SetFade(0);
            this.text1.Spawn(this.text1.Sequence(this.text1.Delay(0.2), this.text1.Scale(0.2, 1).SetEase(Ease.InOutSine)), this.text1.Sequence(this.text1.Delay(0.2), this.text1.Fade(0.2, 1).SetEase(Ease.InOutSine)));

            this.text2.Spawn(this.text2.Sequence(this.text2.Scale(0.2, 0).SetEase(Ease.InOutSine)), this.text2.Sequence(this.text2.Fade(0.2, 0).SetEase(Ease.InOutSine), text2.Finish(() => { this.text2.Destroy(true); })));
        }
        protected virtual void OnActive()
        {
            this.SetScale(1f);
            this.SetColor(1f, 1f, 1f, 1);

            // Three 0.1 s scale-ups to 1.3 play light, medium and hard vibration with the three
            // active clips, then rest 2 s, looped. The fade loop uses the same six 0.1 s steps
            // plus 2 s, so both last 2.6 s and stay aligned. Feedback plays only while the
            // controller is in FINISH.
            this.Spawn(this.Sequence(
                           this.Scale(0.1, 1.3f), this.Finish(() => { if (this.controller.state != Controller.State.FINISH) { return; } Vibration.Vibrate(Vibration.Style.SMALL); Melvero.Audio.Sound.Play(this.audio.active1); }),
                           this.Scale(0.1, 1), this.Scale(0.1, 1.3f), this.Finish(() => { if (this.controller.state != Controller.State.FINISH) { return; } Vibration.Vibrate(Vibration.Style.MEDIUM); Melvero.Audio.Sound.Play(this.audio.active2);}),
                           this.Scale(0.1, 1), this.Scale(0.1, 1.3f), this.Finish(() => { if (this.controller.state != Controller.State.FINISH) { return; } Vibration.Vibrate(Vibration.Style.HARD); Melvero.Audio.Sound.Play(this.audio.active3);}),
                           this.Scale(0.1, 1), this.Delay(2), this.Loops()),
                       this.Sequence(this.Fade(0.1, 0.5f), this.Fade(0.1, 1), this.Fade(0.1, 0.5f), this.Fade(0.1, 1), this.Fade(0.1, 0.5f), this.Fade(0.1, 1), this.Delay(2), this.Loops()));
            
            this.text2.Create(true);
            this.text2.SetScale(0);
            this.text2.SetFade(0);
            // After appearing at scale 0.95, text2 starts its own looping 1 s sine pulse between
            // 1.05 and 0.95.
            this.text2.Spawn(this.text2.Sequence(this.text2.Delay(0.2), this.text2.Scale(0.2, 0.95).SetEase(Ease.InOutSine), this.text2.Finish(() => { this.text2.Sequence(this.text2.Scale(0.5, 1.05f).SetEase(Ease.InOutSine), this.text2.Scale(0.5, 0.95f).SetEase(Ease.InOutSine), this.text2.Loops()); })), 
                             this.text2.Sequence(this.text2.Delay(0.2), this.text2.Fade(0.2, 1).SetEase(Ease.InOutSine)));

            this.text1.Spawn(this.text1.Sequence(this.text1.Scale(0.2, 0).SetEase(Ease.InOutSine)), this.text1.Sequence(this.text1.Fade(0.2, 0).SetEase(Ease.InOutSine), this.text1.Finish(() => { this.text1.Destroy(true); })));
        }

        /// <summary>
        /// An ACTIVE click stores the next wait and switches to NORMAL before the popup opens. A
        /// NORMAL click shakes the button by +10, -20, +20, -10 over 0.4 s, ending where it
        /// started.
        /// </summary>
        protected override void OnPointerClick()
        {
            base.OnPointerClick();

            switch (this.state)
            {
                case State.ACTIVE:
                    this.ChangeTime();
                    this.ChangeState(State.NORMAL);

                    Ad.Hide(Ad.Type.Banner);
                    this.controller.popups.currency.present.Show(CurrencyPresent.Type.FIRST);
                    break;
                case State.NORMAL:
                    this.Sequence(this.MoveBy(0.1, 10, 0).SetEase(Ease.InSine), this.MoveBy(0.1, -20, 0).SetEase(Ease.InSine), this.MoveBy(0.1, 20, 0).SetEase(Ease.InSine), this.MoveBy(0.1, -10, 0).SetEase(Ease.InSine));
                    break;
            }
        }
        /// <summary>
        /// ACTIVE uses the base click sound and NORMAL its own clip; NONE plays nothing.
        /// </summary>
        protected override void OnPointerClickAudio()
        {
            switch (this.state)
            {
                case State.ACTIVE:
                    base.OnPointerClickAudio();
                    break;
                case State.NORMAL:
                    Melvero.Audio.Sound.Play(this.audio.normal);
                    break;
            }
        }

        /// <summary>
        /// Deadline in the units of Times.Now(): the start of the wait plus its length.
        /// </summary>
        protected virtual int GetTime()
        {
            return Storage.GetInt("present.time.current") + Storage.GetInt("present.time.elapsed");
        }
        /// <summary>
        /// Advances a schedule of waits in minutes: 5, 15, 30, 60, 15, 45, then 60 with the index
        /// reset to 1. After the first pass it therefore cycles 15, 30, 60, 15, 45, 60. A stored
        /// index outside 0 to 6 stores a wait of 0 and keeps the index.
        /// </summary>
        protected virtual void ChangeTime()
        {
            int index = Storage.GetInt("present.index");
            int time = 0;

            switch (index)
            {
                case 0:
                    index++;
                    time = Times.Minutes(5);
                    break;
                case 1:
                    index++;
                    time = Times.Minutes(15);
                    break;
                case 2:
                    index++;
                    time = Times.Minutes(30);
                    break;
                case 3:
                    index++;
                    time = Times.Minutes(60);
                    break;
                case 4:
                    index++;
                    time = Times.Minutes(15);
                    break;
                case 5:
                    index++;
                    time = Times.Minutes(45);
                    break;
                case 6:
                    index = 1;
                    time = Times.Minutes(60);
                    break;
            }

            // Saved at once so the new deadline persists.
            Storage.SetInt("present.time.current", Times.Now());
            Storage.SetInt("present.time.elapsed", time);
            Storage.SetInt("present.index", index);

            Storage.Save();
        }

        /// <summary>
        /// A call with the current state does nothing, so Update can call this every frame without
        /// restarting animations.
        /// </summary>
        protected virtual void ChangeState(State state)
        {
            if (this.state != state)
            {
                this.state = state;

                switch (this.state)
                {
                    case State.NORMAL:
                        this.OnNormal();
                        break;
                    case State.ACTIVE:
                        this.OnActive();
                        break;
                }
            }
        }

        protected virtual void UpdateNormal()
        {
            // Switches to ACTIVE once the seconds left go negative. Until then text1 shows minutes
            // and seconds left, each passed through Times.Decorate.
            if (Times.SecondsLeft(this.GetTime()) < 0)
            {
                this.ChangeState(State.ACTIVE);
            }
            else
            {
                this.text1.SetData(Times.Decorate(Times.MinutesLeft(GetTime())), Times.Decorate(Times.SecondsLeft(GetTime())));
            }
        }
        protected virtual void UpdateActive()
        {

        }
        protected override void Update()
        {
            base.Update();

            switch (this.state)
            {
                case State.NORMAL:
                    this.UpdateNormal();
                    break;
                case State.ACTIVE:
                    this.UpdateActive();
                    break;
            }
        }

        public enum State
        {
            NONE,
            NORMAL,
            ACTIVE,
        }

        [Serializable]
        public struct Audio
        {
            public AudioSource active1;
            public AudioSource active2;
            public AudioSource active3;
            public AudioSource normal;
        }
    }
}
