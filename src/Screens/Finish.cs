/*
 * Runs the end-of-round screen: it shows the score, a restart button, store and more buttons, and
 * one rotating offer button, then animates them out again. CustomShow advances three visit
 * counters when the player arrives from a play state. It uses them to choose which optional
 * elements appear, then creates each element and spawns its entry tweens, with OnShow adding an
 * update badge and a menu-music fade. CustomHide stops the elements' entry tweens, plays the exit
 * tweens, and after 0.3 s calls OnHide and Destroy. The button handlers either hide the screen and
 * switch controller state, or run an ad or share flow whose success callback swaps the offer
 * button for the rate button.
 */
using UnityEngine;
using DG.Tweening;
using Melvero.Platform;
using Melvero.Entities;
using Melvero.Application.Popups;
using Melvero.Application.Misc;

namespace Melvero.Application.Screens
{
    /// <summary>
    /// Entry goes through CustomShow, which calls base.Create and then OnShow itself; exit goes
    /// through CustomHide, which ends with OnHide and Destroy on a delayed sequence. The counter
    /// fields keep their values on this instance across shows, so the offer rotation depends on how
    /// many times the screen has been reached from play.
    /// </summary>
    public class Finish : Screen
    {
        /// <summary>
        /// Serializable so the group appears in the inspector. Share, video, unlock1, wheel and
        /// rate all use the slot at (0, -350), and a show creates at most one of them. Facebook,
        /// twitter and instagram all use the slot at (-170, -530).
        /// </summary>
        [System.Serializable]
		public struct Buttons
		{
            public Button restart;
            public Button store;
            public Button more;
            public Button facebook;
            public Button twitter;
            public Button instagram;
            public Button rate;
            public Button video;
            public Button share;
            /// <summary>
            /// Placed at (120, 180) and dropped by 300 after a 1 s delay. It sets no fade, so it is
            /// shown at whatever opacity the node already has.
            /// </summary>
            public Button present;
            /// <summary>
            /// Gets no position from this class; it only scales in from 0 and back out.
            /// </summary>
            public Button share1;
            public Button unlock1;
            public Button unlock2;
            public Button wheel;
		}

        /// <summary>
        /// Serializable so the inspector shows it; score receives the controller's current score
        /// through SetData on each show.
        /// </summary>
        [System.Serializable]
        public struct Texts
        {
            /// <summary>
            /// Ends its entry at y = -500 on every show; only the starting point and the animation
            /// depend on the previous state.
            /// </summary>
            public Text score;
        }

        [Header("Finish references")]
        public Buttons buttons;
        public Texts texts;
        [Header("Finish references")]
        public Node score;
        /// <summary>
        /// Created only while the stored update flag read in OnShow is false; once shown, it pulses
        /// in scale and color on a loop.
        /// </summary>
        public Node update;
        /// <summary>
        /// Placed at (0, -550) and then moved with Move, which takes the coordinates (0, -60, 0)
        /// rather than an offset; the exit passes (0, -550, 0), the same point it starts from.
        /// </summary>
        public Node missions;
        /// <summary>
        /// Created only when the interstitial call reports nothing displayed and
        /// counterApplicationElapsed has reached counterApplication.
        /// </summary>
        public Node application;
        [Header("Finish settings")]
        [Range(0, 10)] public int counterShareButton;
        /// <summary>
        /// Video threshold. It is only tested when share did not qualify, so an equal or lower
        /// share threshold can hold the video button back even after its counter has passed the
        /// threshold.
        /// </summary>
        [Range(0, 10)] public int counterVideoButton;
        /// <summary>
        /// Application threshold; the check runs only when the interstitial call returns false.
        /// </summary>
        [Range(0, 10)] public int counterApplication;
        /// <summary>
        /// Elapsed counters, advanced in CustomShow only when the previous state is LOSE, GAME,
        /// REVIVE or CAPTURE. Each is set to 0 only in the branch that shows its element. If share
        /// is picked, the video counter keeps growing and may trigger on a later show.
        /// </summary>
        [HideInInspector] public int counterShareButtonElapsed;
        [HideInInspector] public int counterVideoButtonElapsed;
        [HideInInspector] public int counterApplicationElapsed;
        /// <summary>
        /// Called from CustomShow after base.Create. It starts the update badge if the stored flag
        /// is unset and queues a music fade when the player came from play.
        /// </summary>
        public override void OnShow()
        {
            base.OnShow();

            // The badge starts at scale 0 with color (1, 0, 0, 1), waits 0.5 s, then grows to
            // scale 1 in 0.2 s. Its Finish step then spawns two looping sequences side by side.
            // One pulses the scale 1.1/1 three times. The other flips the color white/red three
            // times. Each pulse set is 6 × 0.1 = 0.6 s plus a 2 s pause, so both loops last 2.6 s
            // per cycle.
            if (!Storage.GetBool("update.store.1.1"))
            {
                update.Create(true);
                Node_Scale.SetScale(update, 0f);
                Node_Color.SetColor(update, 1f, 0f, 0f, 1f);
                update.Sequence(
                    Tweener_Delay.Delay(update, 0.5f),
                    Tweener_Scale.Scale(update, 0.2f, 1),
                    Tweener_Misc.Finish(update, () =>
                    {
                        update.Spawn(
                            update.Sequence(
                                Tweener_Scale.Scale(update, 0.1f, 1.1f),
                                Tweener_Scale.Scale(update, 0.1f, 1),
                                Tweener_Scale.Scale(update, 0.1f, 1.1f),
                                Tweener_Scale.Scale(update, 0.1f, 1),
                                Tweener_Scale.Scale(update, 0.1f, 1.1f),
                                Tweener_Scale.Scale(update, 0.1f, 1),
                                Tweener_Delay.Delay(update, 2),
                                Tweener_Misc.Loops(update)
                            ),
                            update.Sequence(
                                Tweener_Color.Color(update, 0.1f, 1, 1, 1, 1),
                                Tweener_Color.Color(update, 0.1f, 1, 0, 0, 1),
                                Tweener_Color.Color(update, 0.1f, 1, 1, 1, 1),
                                Tweener_Color.Color(update, 0.1f, 1, 0, 0, 1),
                                Tweener_Color.Color(update, 0.1f, 1, 1, 1, 1),
                                Tweener_Color.Color(update, 0.1f, 1, 0, 0, 1),
                                Tweener_Delay.Delay(update, 2),
                                Tweener_Misc.Loops(update)
                            )
                        );
                    }
                ));
            }

            // Only the play-related previous states get the menu-music fade. Coming back from any
            // other state, such as a screen reached from here, leaves the music alone. The fade is
            // queued as the Finish step of a sequence on this screen rather than called
            // immediately.
            switch (controller.previous)
			{
                case Controller.State.LOSE:
                case Controller.State.GAME:
                case Controller.State.REVIVE:
                case Controller.State.CAPTURE:
                    Sequence(Tweener_Misc.Finish(this, () =>
					{
                        Melvero.Audio.Music.Fade(controller.environment.audio.menu, 1, 0, 1, (source) =>
						{
                            
                        });
					}));
                    break;
			}
        }
        /// <summary>
        /// Runs from the delayed teardown in CustomHide. It destroys every element CustomShow can
        /// create, plus the capture screen's element. The calls are unconditional, so they also run
        /// for offer and social buttons that were not created in this show.
        /// </summary>
        public override void OnHide()
        {
            base.OnHide();

            application.Destroy(true);
            missions.Destroy(true);
            update.Destroy(true);
            score.Destroy(true);
            buttons.restart.Destroy(true);
            buttons.store.Destroy(true);
            buttons.more.Destroy(true);
            buttons.facebook.Destroy(true);
            buttons.twitter.Destroy(true);
            buttons.instagram.Destroy(true);
            buttons.rate.Destroy(true);
            buttons.video.Destroy(true);
            buttons.share.Destroy(true);
            buttons.share1.Destroy(true);
            buttons.present.Destroy(true);
            buttons.unlock1.Destroy(true);
            buttons.wheel.Destroy(true);
            controller.screens.capture.element.Destroy(true);
        }
        /// <summary>
        /// Order of work: fade in the background, advance counters, create the screen and run
        /// OnShow, then create the elements. Elements follow the priority rules and staggered
        /// delays (0 to 1 s), so the bottom row of buttons rises in left-to-right order. Always
        /// returns true.
        /// </summary>
        public override bool CustomShow()
        {
            // Fades the shared background node to 0.8 over 0.25 s. CustomHide does not touch the
            // background.
            controller.environment.background.Sequence(Tweener_Color.Fade(controller.environment.background, 0.25f, 0.8f));

            // Only play-related previous states count as a new visit. Returning from another
            // screen re-shows the same layout rules without moving the rotation forward.
            switch (controller.previous)
			{
                case Controller.State.LOSE:
                case Controller.State.GAME:
                case Controller.State.REVIVE:
                case Controller.State.CAPTURE:
                    counterShareButtonElapsed++;
                    counterVideoButtonElapsed++;
                    counterApplicationElapsed++;
                    break;
			}

            // The screen is created and OnShow run before any element is built, so the badge and
            // music sequences start alongside the element entry tweens.
            base.Create(true);
            OnShow();

            // The application element is considered only when the interstitial call returns false.
            // While interstitials keep being displayed, counterApplicationElapsed is never reset
            // and keeps growing.
            if (!Ad.Display(Ad.Type.INTERSTITIAL))
            {
                if (counterApplicationElapsed >= counterApplication)
                {
                    counterApplicationElapsed = 0;
                    application.Create(true);
                    Node_Color.SetFade(application, 0f);
                    Node_Rotation.SetRotation(application, 0f);
                    // The element starts faded out at (500, -400). Over 0.6 s it runs three
                    // parallel tweens: fade in, rotate to -6, and move by -200 on x. It ends at
                    // (300, -400).
                    Node_Position.SetPosition(application, 500, -400);
                    application.Spawn(
                        application.Sequence(
                            Tweener_Color.Fade(application, 0.6f, 1).SetEase(DG.Tweening.Ease.OutElastic, 0f, 0.6f)
                        ),
                        application.Sequence(
                            Tweener_Rotate.Rotate(application, 0.6f, -6).SetEase(DG.Tweening.Ease.OutElastic, 0f, 0.6f)
                        ),
                        application.Sequence(
                            Tweener_Move.MoveBy(application, 0.6f, -200, 0).SetEase(DG.Tweening.Ease.OutElastic, 0f, 0.6f)
                        )
                    );
                }
            }
            // Slides in after a 0.5 s delay so it arrives after the score text has started moving.
            missions.Create(true);
            Node_Position.SetPosition(missions, 0, -550);
            missions.Spawn(
                missions.Sequence(
                    Tweener_Delay.Delay(missions, 0.5f),
                    Tweener_Move.Move(missions, 0.6f, 0, -60, 0).SetEase(DG.Tweening.Ease.OutElastic, 0f, 0.6f)
                )
            );
            // Both branches leave the score text at y = -500. Normally it starts at -300 and moves
            // by -200 over 0.6 s. After REVIVE it is placed at -500 directly with no animation.
            if (controller.previous != Controller.State.REVIVE)
            {
                texts.score.Create(true);
                texts.score.SetData(controller.counter.values.score.current);
                Node_Color.SetFade(texts.score, 1);
                Node_Position.SetPosition(texts.score, 0, -300);
                texts.score.Spawn(
                    texts.score.Sequence(
                        Tweener_Delay.Delay(texts.score, 0),
                        Tweener_Move.MoveBy(texts.score, 0.6f, 0, -200).SetEase(DG.Tweening.Ease.OutElastic, 0f, 0.6f)
                    )
                );
            }
            else
			{
                texts.score.Create(true);
                texts.score.SetData(controller.counter.values.score.current);
                Node_Color.SetFade(texts.score, 1);
                Node_Position.SetPosition(texts.score, 0, -500);
            }
            // Same end point either way: y = -600 at full opacity. Normally it starts faded at
            // -700 and, after 0.5 s, moves by 100 while fading in. After REVIVE it is placed at
            // -600 at once.
            if (controller.previous != Controller.State.REVIVE)
            {
                score.Create(true);
                Node_Color.SetFade(score, 0f);
                Node_Position.SetPosition(score, 0, -700);
                score.Spawn(
                    score.Sequence(
                        Tweener_Delay.Delay(score, 0.5f),
                        Tweener_Move.MoveBy(score, 0.6f, 0, 100).SetEase(DG.Tweening.Ease.OutElastic, 0f, 0.6f)
                    ),
                    score.Sequence(
                        Tweener_Delay.Delay(score, 0.5f),
                        Tweener_Color.Fade(score, 0.6f, 1).SetEase(DG.Tweening.Ease.OutElastic, 0f, 0.6f)
                    )
                );
            }
            else
			{
                score.Create(true);
                Node_Color.SetFade(score, 1);
                Node_Position.SetPosition(score, 0, -600);
            }
            // Drops from y = 180 to -120 after a 1 s delay, the longest delay on the screen.
            buttons.present.Create(true);
            Node_Position.SetPosition(buttons.present, 120, 180);
            buttons.present.SetInteractions(true);
            buttons.present.Spawn(
                buttons.present.Sequence(
                    Tweener_Delay.Delay(buttons.present, 1),
                    Tweener_Move.MoveBy(buttons.present, 0.8f, 0, -300).SetEase(DG.Tweening.Ease.OutElastic, 0f, 0.6f)
                )
            );

            // Starts faded at y = -170 and rises by 200 to y = 30 with no delay, so it is the
            // first button to appear.
            buttons.restart.Create(true);
            Node_Color.SetFade(buttons.restart, 0f);
            Node_Position.SetPosition(buttons.restart, 0, -170);
            buttons.restart.SetInteractions(true);
            buttons.restart.Spawn(
                buttons.restart.Sequence(
                    Tweener_Delay.Delay(buttons.restart, 0),
                    Tweener_Move.MoveBy(buttons.restart, 0.6f, 0, 200).SetEase(DG.Tweening.Ease.OutElastic, 0f, 0.6f)
                ),
                buttons.restart.Sequence(
                    Tweener_Delay.Delay(buttons.restart, 0),
                    Tweener_Color.Fade(buttons.restart, 0.6f, 1).SetEase(DG.Tweening.Ease.OutElastic, 0f, 0.6f)
                )
            );

            // Only one offer button is chosen per show, by priority: share, then video, then
            // unlock1, then wheel, then rate as the fallback. Example with thresholds share = 3
            // and video = 2. Show 1: counters 1/1, neither qualifies. Show 2: 2/2, video qualifies
            // and its counter resets. Show 3: 3/1, share qualifies and resets. Each offer button
            // starts at y = -350 and rises by 200 to -150.
            if (counterShareButtonElapsed >= counterShareButton)
            {
                counterShareButtonElapsed = 0;
                buttons.share.Create(true);
                Node_Color.SetFade(buttons.share, 0);
                Node_Position.SetPosition(buttons.share, 0, -350);
                buttons.share.SetInteractions(true);
                buttons.share.Spawn(
                    buttons.share.Sequence(
                        Tweener_Delay.Delay(buttons.share, 0.1f),
                        Tweener_Move.MoveBy(buttons.share, 0.6f, 0, 200).SetEase(DG.Tweening.Ease.OutElastic, 0f, 0.6f)
                    ),
                    buttons.share.Sequence(
                        Tweener_Delay.Delay(buttons.share, 0.1f),
                        Tweener_Color.Fade(buttons.share, 0.6f, 1).SetEase(DG.Tweening.Ease.OutElastic, 0f, 0.6f)
                    )
                );
            }
            else if (counterVideoButtonElapsed >= counterVideoButton)
            {
                counterVideoButtonElapsed = 0;
                buttons.video.Create(true);
                Node_Color.SetFade(buttons.video, 0);
                Node_Position.SetPosition(buttons.video, 0, -350);
                buttons.video.SetInteractions(true);
                buttons.video.Spawn(
                    buttons.video.Sequence(
                        Tweener_Delay.Delay(buttons.video, 0.1f),
                        Tweener_Move.MoveBy(buttons.video, 0.6f, 0, 200).SetEase(DG.Tweening.Ease.OutElastic, 0f, 0.6f)
                    ),
                    buttons.video.Sequence(
                        Tweener_Delay.Delay(buttons.video, 0.1f),
                        Tweener_Color.Fade(buttons.video, 0.6f, 1).SetEase(DG.Tweening.Ease.OutElastic, 0f, 0.6f)
                    )
                );
            }
            else if (Math.Probably(50) && controller.controllers.store.GetCurrencyItemsCount(Item.Type.BALL, true) > 0)
			{
                buttons.unlock1.Create(true);
                Node_Color.SetFade(buttons.unlock1, 0);
                Node_Position.SetPosition(buttons.unlock1, 0, -350);
                buttons.unlock1.SetInteractions(true);
                buttons.unlock1.Spawn(
                    buttons.unlock1.Sequence(
                        Tweener_Delay.Delay(buttons.unlock1, 0.1f),
                        Tweener_Move.MoveBy(buttons.unlock1, 0.6f, 0, 200).SetEase(DG.Tweening.Ease.OutElastic, 0f, 0.6f)
                    ),
                    buttons.unlock1.Sequence(
                        Tweener_Delay.Delay(buttons.unlock1, 0.1f),
                        Tweener_Color.Fade(buttons.unlock1, 0.6f, 1).SetEase(DG.Tweening.Ease.OutElastic, 0f, 0.6f)
                    )
                );
            }
            else if (Storage.GetInt("wheel.time") - Times.Now() <= 0)
            {
                buttons.wheel.Create(true);
                Node_Color.SetFade(buttons.wheel, 0);
                Node_Position.SetPosition(buttons.wheel, 0, -350);
                buttons.wheel.SetInteractions(true);
                buttons.wheel.Spawn(
                    buttons.wheel.Sequence(
                        Tweener_Delay.Delay(buttons.wheel, 0.1f),
                        Tweener_Move.MoveBy(buttons.wheel, 0.6f, 0, 200).SetEase(DG.Tweening.Ease.OutElastic, 0f, 0.6f)
                    ),
                    buttons.wheel.Sequence(
                        Tweener_Delay.Delay(buttons.wheel, 0.1f),
                        Tweener_Color.Fade(buttons.wheel, 0.6f, 1).SetEase(DG.Tweening.Ease.OutElastic, 0f, 0.6f)
                    )
                );
            }
            else
			{
                buttons.rate.Create(true);
                Node_Color.SetFade(buttons.rate, 0);
                Node_Position.SetPosition(buttons.rate, 0, -350);
                buttons.rate.SetInteractions(true);
                buttons.rate.Spawn(
                    buttons.rate.Sequence(
                        Tweener_Delay.Delay(buttons.rate, 0.1f),
                        Tweener_Move.MoveBy(buttons.rate, 0.6f, 0, 200).SetEase(DG.Tweening.Ease.OutElastic, 0f, 0.6f)
                    ),
                    buttons.rate.Sequence(
                        Tweener_Delay.Delay(buttons.rate, 0.1f),
                        Tweener_Color.Fade(buttons.rate, 0.6f, 1).SetEase(DG.Tweening.Ease.OutElastic, 0f, 0.6f)
                    )
                );
            }
            // The random value picks which single social button fills the slot at (-170, -530).
            // Any value other than 0, 1 or 2 falls to default and shows none, leaving that slot
            // empty.
            switch (Math.Random(0, 2))
            {
                case 0:
                    // Each social case uses a 0.2 s delay, between the offer button (0.1 s) and
                    // the store button (0.3 s).
                    buttons.facebook.Create(true);
                    Node_Color.SetFade(buttons.facebook, 0);
                    Node_Position.SetPosition(buttons.facebook, -170, -530);
                    buttons.facebook.SetInteractions(true);
                    buttons.facebook.Spawn(
                        buttons.facebook.Sequence(
                            Tweener_Delay.Delay(buttons.facebook, 0.2f),
                            Tweener_Move.MoveBy(buttons.facebook, 0.6f, 0, 200).SetEase(DG.Tweening.Ease.OutElastic, 0f, 0.6f)
                        ),
                        buttons.facebook.Sequence(
                            Tweener_Delay.Delay(buttons.facebook, 0.2f),
                            Tweener_Color.Fade(buttons.facebook, 0.6f, 1).SetEase(DG.Tweening.Ease.OutElastic, 0f, 0.6f)
                        )
                    );
                    break;
                case 1:
                    buttons.twitter.Create(true);
                    Node_Color.SetFade(buttons.twitter, 0);
                    Node_Position.SetPosition(buttons.twitter, -170, -530);
                    buttons.twitter.SetInteractions(true);
                    buttons.twitter.Spawn(
                        buttons.twitter.Sequence(
                            Tweener_Delay.Delay(buttons.twitter, 0.2f),
                            Tweener_Move.MoveBy(buttons.twitter, 0.6f, 0, 200).SetEase(DG.Tweening.Ease.OutElastic, 0f, 0.6f)
                        ),
                        buttons.twitter.Sequence(
                            Tweener_Delay.Delay(buttons.twitter, 0.2f),
                            Tweener_Color.Fade(buttons.twitter, 0.6f, 1).SetEase(DG.Tweening.Ease.OutElastic, 0f, 0.6f)
                        )
                    );
                    break;
                case 2:
                    buttons.instagram.Create(true);
                    Node_Color.SetFade(buttons.instagram, 0);
                    Node_Position.SetPosition(buttons.instagram, -170, -530);
                    buttons.instagram.SetInteractions(true);
                    buttons.instagram.Spawn(
                        buttons.instagram.Sequence(
                            Tweener_Delay.Delay(buttons.instagram, 0.2f),
                            Tweener_Move.MoveBy(buttons.instagram, 0.6f, 0, 200).SetEase(DG.Tweening.Ease.OutElastic, 0f, 0.6f)
                        ),
                        buttons.instagram.Sequence(
                            Tweener_Delay.Delay(buttons.instagram, 0.2f),
                            Tweener_Color.Fade(buttons.instagram, 0.6f, 1).SetEase(DG.Tweening.Ease.OutElastic, 0f, 0.6f)
                        )
                    );
                    break;
                default:
                    break;
            }
            // Middle of the bottom row: starts at (0, -530) and rises by 200 to (0, -330).
            buttons.store.Create(true);
            Node_Color.SetFade(buttons.store, 0);
            Node_Position.SetPosition(buttons.store, 0, -530);
            buttons.store.SetInteractions(true);
            buttons.store.Spawn(
                buttons.store.Sequence(
                    Tweener_Delay.Delay(buttons.store, 0.3f),
                    Tweener_Move.MoveBy(buttons.store, 0.6f, 0, 200).SetEase(DG.Tweening.Ease.OutElastic, 0f, 0.6f)
                ),
                buttons.store.Sequence(
                    Tweener_Delay.Delay(buttons.store, 0.3f),
                    Tweener_Color.Fade(buttons.store, 0.6f, 1).SetEase(DG.Tweening.Ease.OutElastic, 0f, 0.6f)
                )
            );
            // Right end of the bottom row at x = 170, matching the social slot at x = -170. Its
            // delay of 0.4 s makes it rise last.
            buttons.more.Create(true);
            Node_Color.SetFade(buttons.more, 0);
            Node_Position.SetPosition(buttons.more, 170, -530);
            buttons.more.SetInteractions(true);
            buttons.more.Spawn(
                buttons.more.Sequence(
                    Tweener_Delay.Delay(buttons.more, 0.4f),
                    Tweener_Move.MoveBy(buttons.more, 0.6f, 0, 200).SetEase(DG.Tweening.Ease.OutElastic, 0f, 0.6f)
                ),
                buttons.more.Sequence(
                    Tweener_Delay.Delay(buttons.more, 0.4f),
                    Tweener_Color.Fade(buttons.more, 0.6f, 1).SetEase(DG.Tweening.Ease.OutElastic, 0f, 0.6f)
                )
            );
            // Scales from 0 to 1 after 0.4 s with no move or fade, so it appears in place.
            buttons.share1.Create(true);
            Node_Scale.SetScale(buttons.share1, 0f);
            buttons.share1.SetInteractions(true);
            buttons.share1.Spawn(
                buttons.share1.Sequence(
                    Tweener_Delay.Delay(buttons.share1, 0.4f),
                    Tweener_Scale.Scale(buttons.share1, 0.6f, 1).SetEase(DG.Tweening.Ease.OutElastic, 0f, 0.6f)
                )
            );

            // Always returns true.
            return true;
        }
        /// <summary>
        /// Hides any interstitial, then plays exit tweens on each element. Most elements first have
        /// interaction turned off and their running tweens stopped. Teardown is scheduled on the
        /// screen's own sequence rather than waiting on any element. Always returns true.
        /// </summary>
        public override bool CustomHide()
        {
            Ad.Hide(Ad.Type.INTERSTITIAL);
            // StopTweens runs before the exit spawn so the element's entry tweens stop before the
            // exit tweens start on the same properties. Missions below skips this step and only
            // queues its move.
            application.StopTweens(false);
            // Reverses the entry: fades to 0, rotates back to 0, and moves +200 on x to return to
            // (500, -400), all in 0.2 s.
            application.Spawn(
                    application.Sequence(
                        Tweener_Color.Fade(application, 0.2f, 0)
                    ),
                    application.Sequence(
                        Tweener_Rotate.Rotate(application, 0.2f, 0).SetEase(DG.Tweening.Ease.InElastic, 0f, 0.6f)
                    ),
                    application.Sequence(
                        Tweener_Move.MoveBy(application, 0.2f, 200, 0).SetEase(DG.Tweening.Ease.InElastic, 0f, 0.6f)
                    )
                );
            // Moves missions back to (0, -550), where CustomShow placed it before its entry.
            missions.Spawn(
                missions.Sequence(
                    Tweener_Move.Move(missions, 0.3f, 0, -550, 0).SetEase(DG.Tweening.Ease.InElastic, 0f, 0.6f)
                )
            );
            // Rises by 100 and fades out in 0.2 s with no delay, the opposite direction from its
            // entry slide.
            texts.score.StopTweens(false);
            texts.score.Spawn(
                texts.score.Sequence(
                    Tweener_Delay.Delay(texts.score, 0),
                    Tweener_Move.MoveBy(texts.score, 0.2f, 0, 100).SetEase(DG.Tweening.Ease.InElastic, 0f, 0.6f)
                ),
                texts.score.Sequence(
                    Tweener_Delay.Delay(texts.score, 0),
                    Tweener_Color.Fade(texts.score, 0.2f, 0).SetEase(DG.Tweening.Ease.InElastic, 0f, 0.6f)
                )
            );
            // Destroys itself in the Finish step of the move sequence, so it ends after 0.1 s
            // delay plus a 0.2 s move. OnHide then also calls Destroy on it.
            score.StopTweens(false);
            score.Spawn(
                score.Sequence(
                    Tweener_Delay.Delay(score, 0.1f),
                    Tweener_Move.MoveBy(score, 0.2f, 0, 100).SetEase(DG.Tweening.Ease.InElastic, 0f, 0.6f),
                    Tweener_Misc.Finish(score, () =>
                    {
                        score.Destroy(true);
                    })
                ),
                score.Sequence(
                    Tweener_Delay.Delay(score, 0.1f),
                    Tweener_Color.Fade(score, 0.2f, 0).SetEase(DG.Tweening.Ease.InElastic, 0f, 0.6f)
                )
            );
            // Interaction is switched off before the exit tween starts, so the button cannot
            // trigger its handler while it leaves. The same order is used for every button below.
            buttons.present.SetInteractions(false);
            buttons.present.StopTweens(false);
            // Moves back up by 300 on a single sequence, undoing the entry drop; it has no fade.
            buttons.present.Sequence(
                Tweener_Move.MoveBy(buttons.present, 0.3f, 0, 300).SetEase(DG.Tweening.Ease.InElastic, 0f, 0.6f)
            );
            // Uses a 0.2 s delay before sinking by 100 and fading, the longest exit delay among
            // the buttons.
            buttons.restart.SetInteractions(false);
            buttons.restart.StopTweens(false);
            buttons.restart.Spawn(
                buttons.restart.Sequence(
                    Tweener_Delay.Delay(buttons.restart, 0.2f),
                    Tweener_Move.MoveBy(buttons.restart, 0.2f, 0, -100).SetEase(DG.Tweening.Ease.InElastic, 0f, 0.6f)
                ),
                buttons.restart.Sequence(
                    Tweener_Delay.Delay(buttons.restart, 0.2f),
                    Tweener_Color.Fade(buttons.restart, 0.2f, 0).SetEase(DG.Tweening.Ease.InElastic, 0f, 0.6f)
                )
            );
            // The offer buttons all exit with a 0.1 s delay. Each sinks by 100 and fades out in
            // 0.2 s, whichever of them was actually shown.
            buttons.rate.SetInteractions(false);
            buttons.rate.StopTweens(false);
            buttons.rate.Spawn(
                buttons.rate.Sequence(
                    Tweener_Delay.Delay(buttons.rate, 0.1f),
                    Tweener_Move.MoveBy(buttons.rate, 0.2f, 0, -100).SetEase(DG.Tweening.Ease.InElastic, 0f, 0.6f)
                ),
                buttons.rate.Sequence(
                    Tweener_Delay.Delay(buttons.rate, 0.1f),
                    Tweener_Color.Fade(buttons.rate, 0.2f, 0).SetEase(DG.Tweening.Ease.InElastic, 0f, 0.6f)
                )
            );
            buttons.share.SetInteractions(false);
            buttons.share.StopTweens(false);
            buttons.share.Spawn(
                buttons.share.Sequence(
                    Tweener_Delay.Delay(buttons.share, 0.1f),
                    Tweener_Move.MoveBy(buttons.share, 0.2f, 0, -100).SetEase(DG.Tweening.Ease.InElastic, 0f, 0.6f)
                ),
                buttons.share.Sequence(
                    Tweener_Delay.Delay(buttons.share, 0.1f),
                    Tweener_Color.Fade(buttons.share, 0.2f, 0).SetEase(DG.Tweening.Ease.InElastic, 0f, 0.6f)
                )
            );
            buttons.video.SetInteractions(false);
            buttons.video.StopTweens(false);
            buttons.video.Spawn(
                buttons.video.Sequence(
                    Tweener_Delay.Delay(buttons.video, 0.1f),
                    Tweener_Move.MoveBy(buttons.video, 0.2f, 0, -100).SetEase(DG.Tweening.Ease.InElastic, 0f, 0.6f)
                ),
                buttons.video.Sequence(
                    Tweener_Delay.Delay(buttons.video, 0.1f),
                    Tweener_Color.Fade(buttons.video, 0.2f, 0).SetEase(DG.Tweening.Ease.InElastic, 0f, 0.6f)
                )
            );
            buttons.unlock1.SetInteractions(false);
            buttons.unlock1.StopTweens(false);
            buttons.unlock1.Spawn(
                buttons.unlock1.Sequence(
                    Tweener_Delay.Delay(buttons.unlock1, 0.1f),
                    Tweener_Move.MoveBy(buttons.unlock1, 0.2f, 0, -100).SetEase(DG.Tweening.Ease.InElastic, 0f, 0.6f)
                ),
                buttons.unlock1.Sequence(
                    Tweener_Delay.Delay(buttons.unlock1, 0.1f),
                    Tweener_Color.Fade(buttons.unlock1, 0.2f, 0).SetEase(DG.Tweening.Ease.InElastic, 0f, 0.6f)
                )
            );
            buttons.wheel.SetInteractions(false);
            buttons.wheel.StopTweens(false);
            buttons.wheel.Spawn(
                buttons.wheel.Sequence(
                    Tweener_Delay.Delay(buttons.wheel, 0.1f),
                    Tweener_Move.MoveBy(buttons.wheel, 0.2f, 0, -100).SetEase(DG.Tweening.Ease.InElastic, 0f, 0.6f)
                ),
                buttons.wheel.Sequence(
                    Tweener_Delay.Delay(buttons.wheel, 0.1f),
                    Tweener_Color.Fade(buttons.wheel, 0.2f, 0).SetEase(DG.Tweening.Ease.InElastic, 0f, 0.6f)
                )
            );
            // The social, store and more buttons exit with no delay, so the bottom row leaves
            // first.
            buttons.facebook.SetInteractions(false);
            buttons.facebook.StopTweens(false);
            buttons.facebook.Spawn(
                buttons.facebook.Sequence(
                    Tweener_Delay.Delay(buttons.facebook, 0f),
                    Tweener_Move.MoveBy(buttons.facebook, 0.2f, 0, -100).SetEase(DG.Tweening.Ease.InElastic, 0f, 0.6f)
                ),
                buttons.facebook.Sequence(
                    Tweener_Delay.Delay(buttons.facebook, 0),
                    Tweener_Color.Fade(buttons.facebook, 0.2f, 0).SetEase(DG.Tweening.Ease.InElastic, 0f, 0.6f)
                )
            );
            buttons.twitter.SetInteractions(false);
            buttons.twitter.StopTweens(false);
            buttons.twitter.Spawn(
                buttons.twitter.Sequence(
                    Tweener_Delay.Delay(buttons.twitter, 0f),
                    Tweener_Move.MoveBy(buttons.twitter, 0.2f, 0, -100).SetEase(DG.Tweening.Ease.InElastic, 0f, 0.6f)
                ),
                buttons.twitter.Sequence(
                    Tweener_Delay.Delay(buttons.twitter, 0),
                    Tweener_Color.Fade(buttons.twitter, 0.2f, 0).SetEase(DG.Tweening.Ease.InElastic, 0f, 0.6f)
                )
            );
            buttons.instagram.SetInteractions(false);
            buttons.instagram.StopTweens(false);
            buttons.instagram.Spawn(
                buttons.instagram.Sequence(
                    Tweener_Delay.Delay(buttons.instagram, 0f),
                    Tweener_Move.MoveBy(buttons.instagram, 0.2f, 0, -100).SetEase(DG.Tweening.Ease.InElastic, 0f, 0.6f)
                ),
                buttons.instagram.Sequence(
                    Tweener_Delay.Delay(buttons.instagram, 0),
                    Tweener_Color.Fade(buttons.instagram, 0.2f, 0).SetEase(DG.Tweening.Ease.InElastic, 0f, 0.6f)
                )
            );
            buttons.store.SetInteractions(false);
            buttons.store.StopTweens(false);
            buttons.store.Spawn(
                buttons.store.Sequence(
                    Tweener_Delay.Delay(buttons.store, 0f),
                    Tweener_Move.MoveBy(buttons.store, 0.2f, 0, -100).SetEase(DG.Tweening.Ease.InElastic, 0f, 0.6f)
                ),
                buttons.store.Sequence(
                    Tweener_Delay.Delay(buttons.store, 0),
                    Tweener_Color.Fade(buttons.store, 0.2f, 0).SetEase(DG.Tweening.Ease.InElastic, 0f, 0.6f)
                )
            );
            buttons.more.SetInteractions(false);
            buttons.more.StopTweens(false);
            buttons.more.Spawn(
                buttons.more.Sequence(
                    Tweener_Delay.Delay(buttons.more, 0),
                    Tweener_Move.MoveBy(buttons.more, 0.2f, 0, -100).SetEase(DG.Tweening.Ease.InElastic, 0f, 0.6f)
                ),
                buttons.more.Sequence(
                    Tweener_Delay.Delay(buttons.more, 0),
                    Tweener_Color.Fade(buttons.more, 0.2f, 0).SetEase(DG.Tweening.Ease.InElastic, 0f, 0.6f)
                )
            );
            // Scales back to 0 after 0.1 s. It uses OutElastic, while the other exits use
            // InElastic.
            buttons.share1.SetInteractions(false);
            buttons.share1.StopTweens(false);
            buttons.share1.Spawn(
                buttons.share1.Sequence(
                    Tweener_Delay.Delay(buttons.share1, 0.1f),
                    Tweener_Scale.Scale(buttons.share1, 0.2f, 0).SetEase(DG.Tweening.Ease.OutElastic, 0f, 0.6f)
                )
            );
            // Teardown runs 0.3 s after the exit tweens are started: OnHide destroys the elements
            // and then the screen destroys itself.
            Sequence(
                Tweener_Delay.Delay(this, 0.3f),
                Tweener_Misc.Finish(this, () =>
                {
                    OnHide();
                    Destroy(true);
                })
            );

            return true;
        }
        /// <summary>
        /// Passes its work as the Hide callback. In that callback the foreground fades to full
        /// opacity in 0.2 s. At full cover it destroys the character, switches to GAME and pops the
        /// pause button from scale 0 to 1 in 0.1 s. The foreground then fades out in 0.2 s and is
        /// destroyed. The state change happens while the foreground fully covers the view.
        /// </summary>
        public virtual void OnRestart()
		{
            Hide(() =>
            {
                controller.environment.foreground.Create(true);
                // Stops any running foreground tween first, so this fade sequence is the only one
                // driving the foreground.
                controller.environment.foreground.StopTweens(false);
                controller.environment.foreground.Sequence(
                    Tweener_Color.Fade(controller.environment.foreground, 0.2f, 1),
                    Tweener_Misc.Finish(controller.environment.foreground, () =>
                    {
                        // The character is destroyed before ChangeState(GAME), so the new game
                        // state starts without the previous character.
                        controller.character.Destroy(true);

                        controller.ChangeState(Controller.State.GAME);

                        // The pause button is created and enabled here, after the state change,
                        // and scales up from 0 while the foreground is fading away.
                        controller.screens.game.buttons.pause.Create(true);
                        controller.screens.game.buttons.pause.SetInteractions(true);
                        Node_Scale.SetScale(controller.screens.game.buttons.pause, 0);
                        controller.screens.game.buttons.pause.Sequence(
                            Tweener_Scale.Scale(controller.screens.game.buttons.pause, 0.1f, 1)
                        );
                    }),
                    Tweener_Color.Fade(controller.environment.foreground, 0.2f ,0),
                    Tweener_Misc.Finish(controller.environment.foreground, () => {
                        controller.environment.foreground.Destroy(true);
                    })
                );
            });
		}
        /// <summary>
        /// Opens the review page through Media; the screen stays shown.
        /// </summary>
        public virtual void OnRate()
        {
            Media.OpenReview();
        }
        /// <summary>
        /// The STORE state change is passed as the Hide callback instead of being called directly.
        /// </summary>
        public virtual void OnStore()
        {
            Hide(() =>
            {
                controller.ChangeState(Controller.State.STORE);
            });
        }
        /// <summary>
        /// Same pattern as OnStore, with the MORE state.
        /// </summary>
        public virtual void OnMore()
        {
            Hide(() =>
            {
                controller.ChangeState(Controller.State.MORE);
            });
        }
        /// <summary>
        /// Shows the random-unlock popup for BALL items with an empty completion callback, then
        /// hides the interstitial. The unlock1 button stays on screen.
        /// </summary>
        public virtual void OnUnlock1()
        {
            controller.popups.unlock.random.Show(Item.Type.BALL, () =>
            {
                
            });
            Ad.Hide(Ad.Type.INTERSTITIAL);
        }
        /// <summary>
        /// Only hides the interstitial.
        /// </summary>
        public virtual void OnUnlock2()
        {
            Ad.Hide(Ad.Type.INTERSTITIAL);
        }
        /// <summary>
        /// Requests a rewarded ad, then hides the interstitial right after the request. The first
        /// callback handles the result; the second shows the process popup when its flag is true
        /// and hides it when false.
        /// </summary>
        public virtual void OnVideo()
        {
            Ad.Show(Ad.Type.REWARDED, state =>
            {
                // On success, the video button is replaced by the rate button in the same slot.
                // The currency promotion popup is shown with 50. The video button sinks and fades
                // out, and is destroyed when its move ends. The rate button is then placed 200
                // below the video button's current y and rises by 200 after 0.5 s. Example: video
                // at -150 puts rate at -350, and it ends at -150.
                if (state)
                {
                    controller.popups.currency.promotion.Show(50);

                    // Reads y before the video button starts sinking, so the rate button's slot
                    // comes from the button's resting position, not a point mid-exit.
                    float y = Node_Position.GetPositionY(buttons.video);
                    buttons.video.SetInteractions(false);
                    buttons.video.StopTweens(false);
                    buttons.video.Spawn(
                        buttons.video.Sequence(
                            Tweener_Move.MoveBy(buttons.video, 0.2f, 0, -100).SetEase(DG.Tweening.Ease.InElastic, 0f, 0.6f),
                            Tweener_Misc.Finish(buttons.video, () =>
                            {
                                buttons.video.Destroy(true);
                            })
                        ),
                        buttons.video.Sequence(
                            Tweener_Color.Fade(buttons.video, 0.2f, 0).SetEase(DG.Tweening.Ease.InElastic, 0f, 0.6f)
                        )
                    );
                    buttons.rate.Create(true);
                    Node_Color.SetFade(buttons.rate, 0f);
                    Node_Position.SetPosition(buttons.rate, 0, y - 200);
                    buttons.rate.SetInteractions(true);
                    buttons.rate.Spawn(
                        buttons.rate.Sequence(
                            Tweener_Delay.Delay(buttons.rate, 0.5f),
                            Tweener_Move.MoveBy(buttons.rate, 0.6f, 0, 200).SetEase(DG.Tweening.Ease.OutElastic, 0f, 0.6f)
                        ),
                        buttons.rate.Sequence(
                            Tweener_Delay.Delay(buttons.rate, 0.5f),
                            Tweener_Color.Fade(buttons.rate, 0.6f, 1).SetEase(DG.Tweening.Ease.OutElastic, 0f, 0.6f)
                        )
                    );
                }
                else
                {
                    // On failure, shakes the button: 10, -20, 20 and -10 on x add up to 0, so it
                    // ends where it started after 0.4 s.
                    buttons.video.Sequence(
                        Tweener_Move.MoveBy(buttons.video, 0.1f, 10, 0).SetEase(DG.Tweening.Ease.InSine),
                        Tweener_Move.MoveBy(buttons.video, 0.1f, -20, 0).SetEase(DG.Tweening.Ease.InSine),
                        Tweener_Move.MoveBy(buttons.video, 0.1f, 20, 0).SetEase(DG.Tweening.Ease.InSine),
                        Tweener_Move.MoveBy(buttons.video, 0.1f, -10, 0).SetEase(DG.Tweening.Ease.InSine)
                    );
                }
            }, state =>
            {
                if (state)
                {
                    controller.popups.process.Show();
                }
                else
                {
                    controller.popups.process.Hide();
                }
            });
            Ad.Hide(Ad.Type.INTERSTITIAL);
        }
        /// <summary>
        /// Same swap as OnVideo, driven by the SHARE process popup instead of an ad. A success
        /// shows the promotion popup with 150 and puts rate in the share button's slot. A failure
        /// shakes the share button by the zero-sum offsets 10, -20, 20, -10.
        /// </summary>
        public virtual void OnShare()
        {
            controller.popups.process.Show(Process.Type.SHARE, state =>
            {
                if (state)
                {
                    controller.popups.currency.promotion.Show(150);

                    float y = Node_Position.GetPositionY(buttons.share);
                    buttons.share.SetInteractions(false);
                    buttons.share.StopTweens(false);
                    buttons.share.Spawn(
                        buttons.share.Sequence(
                            Tweener_Move.MoveBy(buttons.share, 0.2f, 0, -100).SetEase(DG.Tweening.Ease.InElastic, 0f, 0.6f),
                            Tweener_Misc.Finish(buttons.share, () =>
                            {
                                buttons.share.Destroy(true);
                            })
                        ),
                        buttons.share.Sequence(
                            Tweener_Color.Fade(buttons.share, 0.2f, 0).SetEase(DG.Tweening.Ease.InElastic, 0f, 0.6f)
                        )
                    );
                    buttons.rate.Create(true);
                    Node_Color.SetFade(buttons.rate, 0f);
                    Node_Position.SetPosition(buttons.rate, 0, y - 200);
                    buttons.rate.SetInteractions(true);
                    buttons.rate.Spawn(
                        buttons.rate.Sequence(
                            Tweener_Delay.Delay(buttons.rate, 0.5f),
                            Tweener_Move.MoveBy(buttons.rate, 0.6f, 0, 200).SetEase(DG.Tweening.Ease.OutElastic, 0f, 0.6f)
                        ),
                        buttons.rate.Sequence(
                            Tweener_Delay.Delay(buttons.rate, 0.5f),
                            Tweener_Color.Fade(buttons.rate, 0.6f, 1).SetEase(DG.Tweening.Ease.OutElastic, 0f, 0.6f)
                        )
                    );
                }
                else
                {
                    buttons.share.Sequence(
                        Tweener_Move.MoveBy(buttons.share, 0.1f, 10, 0).SetEase(DG.Tweening.Ease.InSine),
                        Tweener_Move.MoveBy(buttons.share, 0.1f, -20, 0).SetEase(DG.Tweening.Ease.InSine),
                        Tweener_Move.MoveBy(buttons.share, 0.1f, 20, 0).SetEase(DG.Tweening.Ease.InSine),
                        Tweener_Move.MoveBy(buttons.share, 0.1f, -10, 0).SetEase(DG.Tweening.Ease.InSine)
                    );
                }
            });
            Ad.Hide(Ad.Type.INTERSTITIAL);
        }
        /// <summary>
        /// A success does nothing visible. A failure shakes share1 with the same zero-sum 0.4 s
        /// offsets. share1 is not removed, so it can be used again.
        /// </summary>
        public virtual void OnSmallShare()
        {
            controller.popups.process.Show(Process.Type.SHARE, state =>
            {
                if (state)
                {
                }
                else
                {
                    buttons.share1.Sequence(
                        Tweener_Move.MoveBy(buttons.share1, 0.1f, 10, 0).SetEase(DG.Tweening.Ease.InSine),
                        Tweener_Move.MoveBy(buttons.share1, 0.1f, -20, 0).SetEase(DG.Tweening.Ease.InSine),
                        Tweener_Move.MoveBy(buttons.share1, 0.1f, 20, 0).SetEase(DG.Tweening.Ease.InSine),
                        Tweener_Move.MoveBy(buttons.share1, 0.1f, -10, 0).SetEase(DG.Tweening.Ease.InSine)
                    );
                }
            });
            Ad.Hide(Ad.Type.INTERSTITIAL);
        }
        /// <summary>
        /// Switches to WHEEL at once without calling Hide, unlike OnStore and OnMore, then hides
        /// the interstitial.
        /// </summary>
        public virtual void OnWheel()
        {
            controller.ChangeState(Controller.State.WHEEL);
            Ad.Hide(Ad.Type.INTERSTITIAL);
        }
        /// <summary>
        /// Opens the publisher's Facebook page through Media; the screen stays shown.
        /// </summary>
        public virtual void OnFacebook()
        {
            Media.OpenPublisherFacebook();
        }
        /// <summary>
        /// Opens the publisher's Twitter page through Media; the screen stays shown.
        /// </summary>
        public virtual void OnTwitter()
        {
            Media.OpenPublisherTwitter();
        }
        /// <summary>
        /// Opens the publisher's Instagram page through Media; the screen stays shown.
        /// </summary>
        public virtual void OnInstagram()
        {
            Media.OpenPublisherInstagram();
        }
        /// <summary>
        /// Reads unlock1's vertical position only when its states.create flag is set; otherwise y
        /// stays 0.
        /// </summary>
        public virtual void OnUpdateData()
        {
            float y = 0;

            if (buttons.unlock1.states.create)
            {
                y = Node_Position.GetPositionY(buttons.unlock1);
            }
        }
    }
}
