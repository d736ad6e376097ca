using System;
using DG.Tweening;
using UnityEngine;
using Melvero.Platform;
using Melvero.Application.Popups;

namespace Melvero.Application
{
	/// <summary>
	/// Окружение.
	/// </summary>
	public class Environment : Melvero.Application.Entities.Entity
	{
		#region fields
	
		// ссылка на узлы
		[Header ("Environment references")]
		public Node background;
		public Node foreground;
		public Node control;
		public Node parent;
		
		// ссылки на компоненты игрового объекта
		[Header ("Environment audio references")]
		public Environment.Audio audio;
		
		// настройки окружения
		[Header ("Environment settings")]
		public Scheme schemeBackground;
		public Scheme schemeElements;
		public Index index;
		
		// определяем перечисления для аудио-окружения
		[Serializable]
		public struct Audio
		{
			public AudioSource menu;
			public AudioSource game;
		}
		
		// структура цветовой схемы
		[Serializable]
		public struct Scheme
		{
			// параметры цветовой схемы
			public float	hue;
			/// <summary>
			/// Hue, saturation and value are 0..1, as Color.HSVToRGB expects; Reset applies the
			/// fixed scheme via UpdateColor (false).
			/// </summary>
			public float	saturation;
			public float	value;
		}
		
		// структура индексов окружения
		public struct Index
		{
			/// <summary>
			/// Index has no [Serializable], so Unity neither saves nor shows it; UpdateIndexes
			/// fills it at run time.
			/// </summary>
			public int		selectBall;
			public int		selectPlate;
			
			public int		ball;
			public int		plate;
		}
		
		#endregion


		#region manipulations
		
		// действия при начале меню
		public virtual void OnMenu ()
		{
			// обновляем индексы окружения
			this.UpdateIndexes ();
		
			// устанавливаем позиции
			parent.SetPosition (0.0f, 0.0f, 0.0f);
			controller.cameras.parent.SetPosition (0.0f, 0.0f, 0.0f);
			controller.cameras.main.StopTweens (false);
			// Camera position (0, 9, -2) and field 70 match OnGame after PREPARE; change both
			// together.
			controller.cameras.main.SetPosition (0.0f, 9.0f, -2.0f);
			
			// меняем состояние контроллера
			switch (controller.previous)
			{
				// Reset runs only when coming from NONE, GAME or PROMOTION; other previous states
				// return to the menu with track and colours untouched.
				case Controller.State.NONE:
				case Controller.State.GAME:
				case Controller.State.PROMOTION:
				{
					// сбрасываем окружение
					Reset ();
					
					// выходим
					break;
				}
			}
			
			// меняем состояния остальных контроллеров
			controller.character.OnMenu ();
			controller.controllers.mission.OnMenu ();
			controller.generator.OnMenu ();
			controller.control.OnMenu ();
			controller.counter.OnMenu ();
			
			// переходим к рейтингу игры
			this.controller.popups.process.Show (Process.Type.PROMOTION, (bool state) =>
				{
					// показываем меню
					this.controller.screens.menu.Show (() => Melvero.Platform.Ad.OnMenu ());
				}
				);

			// устанавливаем значения камеры
			controller.cameras.main.SetField (70.0);
		}
		
		// действия при начале подготовки
		public virtual void OnPrepare ()
		{
			// обновляем индексы окружения
			this.UpdateIndexes ();
			
			// показываем экран подготовки
			this.controller.screens.prepare.Show (() => { });
			
			// меняем состояния остальных контроллеров
			controller.character.OnPrepare ();
			
			// анимируем цвет фона
			this.controller.environment.background.Sequence (Tweener_Color.Fade (this.controller.environment.background, 0.5, 0.5));
		}
		
		// действия при начале игры
		public virtual void OnGame ()
		{
			// выполняем, если игра не на паузе
			if (!controller.IsPause ())
			{
				// анимируем цвет фона
				this.controller.environment.background.Sequence (Tweener_Color.Fade (this.controller.environment.background, 0.5, 0.0));
		
				// меняем состояние контроллера
				switch (controller.previous)
				{
					// Only a game entered from PREPARE resets the environment, reloads indexes and
					// repositions; the whole method does nothing while paused.
					case Controller.State.PREPARE:
					{
						// сбрасываем окружение
						Reset ();
						
						// обновляем индексы окружения
						UpdateIndexes ();
						
						// устанавливаем значения камеры
						controller.cameras.main.SetField (70.0);
						
						// устанавливаем позиции
						parent.SetPosition (0.0f, 0.0f, 0.0f);
						controller.cameras.main.SetPosition (0.0f, 9.0f, -2.0f);

						// выходим
						break;
					}
				}
				
				// создаем игровой экран
				this.controller.screens.game.Show (() => {
					// показываем рекламу
					Melvero.Platform.Ad.OnGame ();
				});

				// меняем состояния остальных контроллеров
				controller.controllers.mission.OnGame ();
				controller.character.OnGame ();
				controller.generator.OnGame ();
				controller.control.OnGame ();
				controller.counter.OnGame ();
			}
		}
	
		// действия при завершении игры
		public virtual void OnFinish ()
		{
			// меняем состояния контроллеров
			controller.character.OnFinish ();
			controller.controllers.mission.OnFinish ();
			controller.generator.OnFinish ();
			controller.control.OnFinish ();
			controller.counter.OnFinish ();
			
			// меняем состояние контроллера
			switch (controller.previous)
			{
				// Any previous state not listed below shows the finish screen at once; the listed
				// ones show it only from the ad callback.
				default:
				{
					// создаем игровой экран
					this.controller.screens.finish.Show (null);

					// выходим
					break;
				}
				
				case Controller.State.GAME:
				case Controller.State.LOSE:
				case Controller.State.REVIVE:
				case Controller.State.CAPTURE:
				{
					// показываем рекламу
					Melvero.Platform.Ad.OnFinish ((bool state) =>
						{
							 // создаем игровой экран
							this.controller.screens.finish.Show (null);
						},
						(bool state) => {
							// The second ad callback toggles the process popup: true shows it,
							// false hides it.
							if (state)
								this.controller.popups.process.Show (null);
							else
								this.controller.popups.process.Hide (null);
						}
					);

					// выходим
					break;
				}
			}
		}
		
		// действия при начале возраждения
		public virtual void OnRevive ()
		{
			// показываем экран возрождения
			this.controller.screens.revive.Show (() => { });

			// меняем состояния остальных контроллеров
			controller.character.OnRevive ();
			controller.controllers.mission.OnRevive ();
			controller.generator.OnRevive ();
			controller.control.OnRevive ();
			controller.counter.OnRevive ();
		}
		
		// действия при переходе в магазин
		public virtual void OnStore ()
		{
			// показываем экран магазина
			this.controller.screens.store.Show (() => { });
			
			// меняем состояния остальных контроллеров
			controller.character.OnStore ();
			controller.controllers.mission.OnStore ();
			controller.generator.OnStore ();
			controller.control.OnStore ();
			controller.counter.OnStore ();
		}
		
		// действия при переходе в аренду
		public virtual void OnRent ()
		{
			// меняем состояния остальных контроллеров
			controller.character.OnRent ();
			controller.controllers.mission.OnRent ();
			controller.generator.OnRent ();
			controller.control.OnRent ();
			controller.counter.OnRent ();
		}
		
		// действия при выюоре способа получения валюты
		public virtual void OnMore ()
		{
			// показываем экран больше
			this.controller.screens.more.Show (() => { });
			
			// меняем состояния остальных контроллеров
			controller.character.OnMore ();
			controller.controllers.mission.OnMore ();
			controller.generator.OnMore ();
			controller.control.OnMore ();
			controller.counter.OnMore ();
		}
		
		// действия при выюоре способа получения валюты
		public virtual void OnWheel ()
		{
			// показываем экран колеса
			this.controller.screens.wheel.Show (() => { });
			
			// меняем состояния остальных контроллеров
			controller.character.OnWheel ();
			controller.controllers.mission.OnWheel ();
			controller.generator.OnWheel ();
			controller.control.OnWheel ();
			controller.counter.OnWheel ();
		}
		
		// действия при выюоре способа получения валюты
		public virtual void OnCapture ()
		{
			// показываем экран захвата
			this.controller.screens.capture.Show (() => { });
			
			// меняем состояния остальных контроллеров
			controller.character.OnCapture ();
			controller.controllers.mission.OnCapture ();
			controller.generator.OnCapture ();
			controller.control.OnCapture ();
			controller.counter.OnCapture ();
		}
		
		// действия при выюоре способа получения валюты
		public virtual void OnPromotion ()
		{
			// переходим к рейтингу игры
			this.controller.popups.process.Show (Process.Type.PROMOTION, (bool state) =>
				{
					// показываем экран продвижения
					this.controller.screens.promotion.Show (() => {
						// меняем состояния остальных контроллеров
						controller.character.OnPromotion ();
						// Controllers change state only after the promotion screen finishes
						// showing, which itself waits on the process popup.
						controller.controllers.mission.OnPromotion ();
						controller.generator.OnPromotion ();
						controller.control.OnPromotion ();
						controller.counter.OnPromotion ();
					});
				}
				);
		}
		
		// действия при входе в паузу
		public virtual void OnPause ()
		{
			// выключаем камеру, персонажа и платформы
			this.controller.cameras.main.Pause ();
			this.controller.character.Pause ();
			this.controller.elements.Pause ();
			
			// обновляем игровые элементы
			this.controller.control.UpdateGame ();
		
			// переключаемся на экран игры
			switch (this.controller.state)
			{
				// Only GAME gets the game screen pause and pause popup; other states just freeze
				// camera, character and elements.
				case Controller.State.GAME:
				{
					// обрабатываем паузу у экран
					this.controller.screens.game.OnPause (false);
					
					// обрабатываем паузу у окна паузы
					this.controller.popups.pause.Show (null);
					
					// выходим
					break;
				}
			}
		}
		
		// действия при выходе из паузы
		public virtual void OnResume ()
		{
			// включаем камеру, персонажа и платформы
			this.controller.cameras.main.Resume ();
			this.controller.character.Resume ();
			this.controller.elements.Resume ();
			
			// переключаемся на экран подготовки и игры
			switch (this.controller.state)
			{
				// Resume reaches the game screen from PREPARE as well as GAME.
				case Controller.State.GAME:
				case Controller.State.PREPARE:
				{
					// обрабатываем снятите паузы у экрана
					this.controller.screens.game.OnResume ();
					
					// выходим
					break;
				}
			}
		}
		
		// действия при проигрыше
		public virtual void OnLose ()
		{
			// меняем состояния остальных контроллеров
			controller.character.OnLose ();
			// Character is told first, then counter, control and the game screen; after a 0.1
			// delay the game screen hides and its callback chooses the next state.
			controller.counter.OnLose ();
			controller.control.OnLose ();
			
			// обрабатываем проигрыш у экрана
			this.controller.screens.game.OnLose ();
			
			// начинаем отсчет для экрана финиша
			this.Sequence (
				Tweener_Delay.Delay (this, 0.1),
				Tweener_Misc.Finish (this, () =>
					{
						// скрываем экран игры
						this.controller.screens.game.Hide (() =>
						{
							// есть интернет
							if (Internet.Status () != Melvero.Platform.Internet.Type.NONE)
							{
								// разрешено возраждение
								if ((controller.counter.revivesLeft > 0) && controller.counter.values.score.current >= 200)
								{
									// переходим к возрождению
									controller.ChangeState (Controller.State.REVIVE);
								}
								
								// требуется экран продвижения
								else if (controller.screens.promotion.State ())
								{
									// Reached when revive is refused: revive needs a connection,
									// revivesLeft above zero and a current score of at least 200,
									// so score 199 with one revive left comes here.
									controller.ChangeState (Controller.State.PROMOTION);
								}
								
								// возраждения не разранешено
								else
								{
									// анализируем состояние миссии
									switch (this.controller.controllers.mission.GetCurrentMission ().state)
									{
										// миссия не завершена
										case Melvero.Application.Misc.Mission.State.NORMAL:
										{
											// выполнили необходимое количество миссий
											if (controller.screens.finish.counterShareButtonElapsed >= controller.screens.finish.counterShareButton - 1)
											{
												// переходим к захвату экрана
												controller.ChangeState (Controller.State.CAPTURE);
											}
											
											// выполнили не необходимое количество миссий
											else
											{
												// переходим к экрану финиша
												controller.ChangeState (Controller.State.FINISH);
											}
										
											// выходим
											break;
										}
										
										// миссия завершена
										case Melvero.Application.Misc.Mission.State.COMPLETE:
										{
											// переходим к экрану завершения миссии
											this.controller.popups.currency.mission.Show (null);
											// With counterShareButton 3, capture follows once
											// counterShareButtonElapsed reaches 2; a completed
											// mission shows the mission popup without a state
											// change, and any other mission state changes nothing.
											break;
										}
									}
								}
							}
							
							// нет интернета
							else
							{
								// требуется экран продвижения
								if (controller.screens.promotion.State ())
								{
									controller.ChangeState (Controller.State.PROMOTION);
								}
								
								else
								{
									// анализируем состояние миссии
									switch (this.controller.controllers.mission.GetCurrentMission ().state)
									{
										// миссия не завершена
										case Melvero.Application.Misc.Mission.State.NORMAL:
										{
											// выполнили необходимое количество миссий
											if (controller.screens.finish.counterShareButtonElapsed >= controller.screens.finish.counterShareButton - 1)
											{
												// переходим к захвату экрана
												controller.ChangeState (Controller.State.CAPTURE);
											}
											
											// выполнили не необходимое количество миссий
											else
											{
												// переходим к экрану финиша
												controller.ChangeState (Controller.State.FINISH);
											}
										
											// выходим
											break;
										}
										
										// миссия завершена
										case Melvero.Application.Misc.Mission.State.COMPLETE:
										{
											// переходим к экрану завершения миссии
											this.controller.popups.currency.mission.Show (null);
											// The offline mission branch matches the online one
											// minus revive; a change to either belongs in both.
											break;
										}
									}
								}
							}
						} );
					} )
				);
		}
		
		// действия при достижении лучшего резульата
		public virtual void OnBest ()
		{
			// создаем уведолмение
			this.controller.controllers.notifications.Show (ControllerNotifications.Type.SCORE);
		}
		
		// действия при выполнении миссии
		public virtual void OnMissionComplete ()
		{
			// создаем уведолмение
			this.controller.controllers.notifications.Show (ControllerNotifications.Type.MISSION);
		}
	 	
		// сбросить окружение
		public virtual void Reset ()
		{
			// сбрасываем состояния контроллера окружения
			controller.Reset ();

			// обновляем цвета окружения
			this.UpdateColor (false);
		}
		
		// получить цвет заднего фона
		public virtual Color GetBackgroundColor ()
		{
			// определяем параметры
			float hue = this.schemeBackground.hue;
			float saturation = this.schemeBackground.saturation;
			float value = this.schemeBackground.value;
			
			// возвращаем цвет
			return Color.HSVToRGB (hue, saturation, value);
		}
		
		// получить цвет
		public virtual Color GetColor ()
		{
			// определяем параметры
			float hue = this.schemeElements.hue;
			float saturation = this.schemeElements.saturation;
			float value = this.schemeElements.value;
			
			// возвращаем цвет
			return Color.HSVToRGB (hue, saturation, value);
		}
		
		// получить цвет
		public virtual Color GetColor (float h)
		{
			// определяем параметры
			float saturation = this.schemeElements.saturation;
			// Keeps element saturation and value; only the hue comes from the caller.
			float value = this.schemeElements.value;
			
			// возвращаем цвет
			return Color.HSVToRGB (h, saturation, value);
		}
		
		// обновить индексы
		protected virtual void UpdateIndexes ()
		{
			// устанавливаем индексы
			this.index.selectBall = this.controller.controllers.store.GetCurrentIndex (Melvero.Application.Misc.Item.Type.BALL); 
			this.index.selectPlate = this.controller.controllers.store.GetCurrentIndex (Melvero.Application.Misc.Item.Type.PLATE);
			
			// выбираем значения
			switch (this.index.selectBall)
			{
				// A stored selection of 2001 is replaced by a random ball index; selectBall keeps
				// 2001, so every call draws again.
				case 2001: this.index.ball = this.controller.controllers.store.GetRandomIndex (Melvero.Application.Misc.Item.Type.BALL, true); break;
				default: this.index.ball = this.index.selectBall; break;
			}

			// выбираем значения
			switch (this.index.selectPlate)
			{
				// Same rule as the ball: selection 2001 draws a random plate index on each call.
				case 2001: this.index.plate = this.controller.controllers.store.GetRandomIndex (Melvero.Application.Misc.Item.Type.PLATE, true); break;
				default: this.index.plate = this.index.selectPlate; break;
			}
		}
		
		// обновить цвет
		public virtual void UpdateColor (bool animation = true)
		{
		   	// генерируем параметры
		   	this.schemeBackground.hue = Math.Random (0, 1);
		   	// These random hues are used only when animating; the other branch overwrites every
		   	// scheme value with fixed ones.
		   	this.schemeElements.hue = Math.Random (0, 1);
		   	this.schemeBackground.saturation = 0.2f;
		   	this.schemeBackground.value = 0.7f;
		   	this.schemeElements.saturation = 0.5f;
		   	this.schemeElements.value = 0.7f;

		    // анимируем цвет, если требуется
			if (animation)
			{
		    	// Camera and control tween over 5.0 toward the random scheme; control alpha target
		    	// stays 0.
		    	this.controller.cameras.main.Sequence (
					Tweener_Color.Color (this.controller.cameras.main, 5.0, this.GetBackgroundColor ()),
					Tweener_Misc.Name (this.controller.cameras.main, "animation.color")
			    	);
				this.controller.control.Sequence (
					Tweener_Color.Color (this.controller.control, 5.0, this.GetColor ().r, this.GetColor ().g, this.GetColor ().b, 0.0)
			    	);
			}
			
			// не анимируем цвет, если не требуется
			else
			{
				// останавливаем анимацию камеры
				this.controller.cameras.main.StopTweens (false);
				// Running colour tweens are stopped first so a tween still in progress cannot
				// overwrite the fixed colours set below.
				this.controller.control.StopTweens (false);

				// устанавливаем устойчивые параметры цвета
				this.schemeBackground.hue = 0.0f;
		   		this.schemeBackground.saturation = 0.0f;
		   		this.schemeBackground.value = 0.4f;
		   		this.schemeElements.hue = 0.15f;
		   		this.schemeElements.saturation = 0.77f;
		   		this.schemeElements.value = 1.0f;
			   
			   	// устанавливаем цвет
			   	this.controller.cameras.main.SetColor (GetBackgroundColor ());
			   	this.controller.control.SetColor (GetColor ().r, GetColor ().g, GetColor ().b, 0.0);
			}
		}
		
		// обновить частицы
		public virtual void UpdateParticles ()
		{
			if (!controller.IsPause ())
			{
				// определяем абсолютные значения скоростей
				float speedVertical = Math.Abs (this.controller.character.GetVelocityY ());
				// Speed is the larger of the absolute vertical and forward velocities; particles
				// appear only above 50 and never while paused.
				float speedHorizontal = Math.Abs (this.controller.character.GetVelocityZ ());
					
				// определяем суммарную скорость
				float speed = Math.Max (speedVertical, speedHorizontal);

				// порождаем узлы
				if (speed > 50.0f)
				{
					// создаем ноль или более частиц
					for (int i = 0; i < speed / 50.0f; i++)
					{
						// создаем узел
						Node decoration = controller.elements.characterDecoration2.Create ();
				
						// определяем параметры частицы
						float angle = Math.Random (0.0, 360);
						// Particles start at z 50 under the camera and move by 50 times (x, y,
						// -1), ending at the camera plane. The count is i < speed / 50: speed 51
						// gives 2, speed 120 gives 3.
						float length = 50.0f;
						float r = 1.0f;
						double x = Math.Cos (angle) * r;
						double y = Math.Sin (angle) * r;
						double z = -1.0f;
				
						// устанавливаем родителя для частицы
						decoration.SetParent (controller.cameras.main, false);
						
						// определяем, круглый ли шар
						if (this.controller.character.GetBoost () && Math.Probably (20.0))
							decoration.SetColor (240.0 / 255.0, 1.0, 0, 1.0);
						else
							decoration.SetColor (1.0, 1.0, 1.0, 1.0);
				
						// устанавливаем параметры частицы
						decoration.StopTweens (false);
						decoration.SetScale (2.0, Math.Random (20.0, 40.0), 2.0);
						decoration.SetFade (0.0);
						decoration.SetPosition (0.0, 0.0, 50.0);
						// Rotation lines the long y scale up with the direction (x, y); with
						// boost, Math.Probably (20.0) picks the tinted colour, otherwise white.
						decoration.SetRotation (0.0, 0.0, Math.Rad2Deg (Math.Atan2 (y, x)) + 90);
						
						// анимируем цвет узла
						decoration.Sequence (
							Tweener_Delay.Delay (decoration, 0.2),
							Tweener_Color.Fade (decoration, 0.4, 0.8)
							);
					
						// анимируем полет узла
						decoration.Sequence (
							Tweener_Move.MoveBy (decoration, 1.0, length * x, length * y, length * z),
							Tweener_Misc.Finish (decoration, () => decoration.Destroy (true))
							);
					}
				}
			}
		}
		

		// обновить меню
		public virtual void UpdateMenu ()
		{
			// обновляем состояния остальных контроллеров
			controller.character.UpdateMenu ();
			controller.generator.UpdateMenu ();
			controller.control.UpdateMenu ();
			controller.counter.UpdateMenu ();
		}

		// обновить подготовку
		public virtual void UpdatePrepare ()
		{
			// обновляем состояния остальных контроллеров
			controller.character.UpdatePrepare ();
			controller.generator.UpdatePrepare ();
			controller.control.UpdatePrepare ();
			controller.counter.UpdatePrepare ();
		}
		
		// обновить игру
		public virtual void UpdateGame ()
		{
			// обновляем состояния остальных контроллеров
			controller.character.UpdateGame ();
			// Order: character, generator, control, counter, then particles; a character whose
			// create state is off is re-created every frame.
			controller.generator.UpdateGame ();
			controller.control.UpdateGame ();
			controller.counter.UpdateGame ();
			
			// обновляем частицы
			this.UpdateParticles ();
			
			// восстанавливаем игру если разбился
			if(!controller.character.states.create)
				controller.character.Create(true);
		}
		
		// обновить финиш
		public virtual void UpdateFinish ()
		{
			// обновляем состояния остальных контроллеров
			controller.character.UpdateFinish ();
			controller.generator.UpdateFinish ();
			controller.control.UpdateFinish ();
			controller.counter.UpdateFinish ();
		}
		
		// обновить возрождение
		public virtual void UpdateRevive ()
		{
			// обновляем состояния остальных контроллеров
			controller.character.UpdateRevive ();
			controller.generator.UpdateRevive ();
			controller.control.UpdateRevive ();
			controller.counter.UpdateRevive ();
		}
		
		// обновить магазин
		public virtual void UpdateStore ()
		{
			// обновляем состояния остальных контроллеров
			controller.character.UpdateStore ();
			controller.generator.UpdateStore ();
			controller.control.UpdateStore ();
			controller.counter.UpdateStore ();
		}
		
		// обновить больше
		public virtual void UpdateRent ()
		{
			// обновляем состояния остальных контроллеров
			controller.character.UpdateRent ();
			controller.generator.UpdateRent ();
			controller.control.UpdateRent ();
			controller.counter.UpdateRent ();
		}
		
		// обновить больше
		public virtual void UpdateMore ()
		{
			// обновляем состояния остальных контроллеров
			controller.character.UpdateMore ();
			controller.generator.UpdateMore ();
			controller.control.UpdateMore ();
			controller.counter.UpdateMore ();
		}
		
		// обновить колесо
		public virtual void UpdateWheel ()
		{
			// обновляем состояния остальных контроллеров
			controller.character.UpdateWheel ();
			controller.generator.UpdateWheel ();
			controller.control.UpdateWheel ();
			controller.counter.UpdateWheel ();
		}
		
		// обновить захват
		public virtual void UpdateCapture ()
		{
			// обновляем состояния остальных контроллеров
			controller.character.UpdateCapture ();
			controller.generator.UpdateCapture ();
			controller.control.UpdateCapture ();
			controller.counter.UpdateCapture ();
		}
		
		// обновить больше
		public virtual void UpdatePromotion ()
		{
			// обновляем состояния остальных контроллеров
			controller.character.UpdatePromotion ();
			controller.generator.UpdatePromotion ();
			controller.control.UpdatePromotion ();
			controller.counter.UpdatePromotion ();
		}
		
        
		// обновления
		protected override void Update ()
		{
			// обработка обновления
			base.Update ();
			
			// обновляем цвет тумана
			RenderSettings.fogColor = this.controller.cameras.main.GetColor ();
		}
		
		#endregion
	}
}
