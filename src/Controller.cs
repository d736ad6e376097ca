using System;
using UnityEngine;
using Melvero.Application.Screens;
using Melvero.Application.Popups;

namespace Melvero.Application
{
	/// <summary>
	/// Контроллер игры.
	/// </summary>
	public class Controller : MonoBehaviour
	{
		#region fields
		
		// ссылки на компоненты игры
		[Header ("Controller references")]
		public Environment environment;
		public Cameras cameras;
		public Melvero.Application.Entities.Character character;
		public Controllers controllers;
		public Generator generator;
		public Control control;
		public Counter counter;
		public Elements elements;
		public Screens screens;
		public Popups popups;
		public RenderTexture shareRenderTexture;
		
		// текущее и предыдущее состояния контроллера
		[HideInInspector] public State state;
		/// <summary>
		/// The state before the latest ChangeState. More and Store read it to return where they
		/// came from.
		/// </summary>
		[HideInInspector] public State previous;
		
		// состояние паузы
		protected bool pause;
		
		// определяем перечисление состояний
		public enum State
		{
			/// <summary>
			/// The default value, held until Start switches to MENU. It has no handler in
			/// ChangeState or Update.
			/// </summary>
			NONE,
			MENU,
			PREPARE,
			GAME,
			LOSE,
			FINISH,
			REVIVE,
			STORE,
			RENT,
			MORE,
			WHEEL,
			CAPTURE,
			PROMOTION
		}
		
		// определяем структуру камер
		[Serializable]
		public struct Cameras
		{
			public Node main;
			public Node parent;
		}
		
		// определяем структуру контроллеров
		[Serializable]
		public struct Controllers
		{
			public ControllerMission mission;
			public ControllerStreak streak;
			public ControllerStore store;
			public ControllerNotifications notifications;
		}
		
		// определяем структуру экранов
		[Serializable]
		public struct Screens
		{
			public Menu menu;
			public Prepare prepare;
			public Game game;
			public Finish finish;
			public Revive revive;
			public Store store;
			public More more;
			public Wheel wheel;
			public Capture capture;
			public Promotion promotion;
		}
		
		// определяем структуру окон
		[Serializable]
		public struct Popups
		{
			public Process process;
			public Pause pause;
			public Currency currency;
			public Unlock unlock;
		}
		
		// определяем структуру окон валюты
		[Serializable]
		public struct Currency
		{
			public CurrencyMission mission;
			public CurrencyPresent present;
			public CurrencyPromotion promotion;
		}
		
		// определяем структуру окон открытия
		[Serializable]
		public struct Unlock
		{
			public UnlockRandom random;
		}
		
		#endregion


		#region manipulations
		
		// действия при запуске
		protected virtual void Start ()
		{
			// переходим в меню
			this.ChangeState (State.MENU);
		}
		
		// сменить состояние
		public virtual void ChangeState (State state)
		{
			// запоминаем предыдущее состояние
			this.previous = this.state;
			// previous is taken before the overwrite. Changing to the state already held makes
			// previous equal to state.
			this.state = state;
			
			// сообщаем окружению о новом состоянии
			switch (this.state)
			{
				case State.MENU: this.environment.OnMenu (); break;
				case State.PREPARE: this.environment.OnPrepare (); break;
				case State.GAME: this.environment.OnGame (); break;
				case State.LOSE: this.environment.OnLose (); break;
				case State.FINISH: this.environment.OnFinish (); break;
				case State.REVIVE: this.environment.OnRevive (); break;
				case State.STORE: this.environment.OnStore (); break;
				case State.RENT: this.environment.OnRent (); break;
				case State.MORE: this.environment.OnMore (); break;
				case State.WHEEL: this.environment.OnWheel (); break;
				case State.CAPTURE: this.environment.OnCapture (); break;
				case State.PROMOTION: this.environment.OnPromotion (); break;
			}
		}
		
		// находится ли игра на паузе
		public virtual bool IsPause ()
		{
			return this.pause;
		}
		
		// поставить игру на паузу
		public virtual void Pause ()
		{
			// The guard keeps OnPause from running twice on repeated calls. Resume guards OnResume
			// the same way.
			if (!this.pause)
			{
				// запоминаем паузу
				this.pause = true;
				
				// сообщаем окружению
				this.environment.OnPause ();
			}
		}
		
		// снять игру с паузы
		public virtual void Resume ()
		{
			if (this.pause)
			{
				// снимаем паузу
				this.pause = false;
				
				// сообщаем окружению
				this.environment.OnResume ();
			}
		}
		
		// сбросить контроллер
		public virtual void Reset ()
		{
			// сбрасываем серию
			this.controllers.streak.Reset ();
		}
		
		// обновления
		protected virtual void Update ()
		{
			// выполняем, если игра не на паузе
			if (!this.pause)
			{
				// обновляем окружение по состоянию
				switch (this.state)
				{
					case State.MENU: this.environment.UpdateMenu (); break;
					case State.PREPARE: this.environment.UpdatePrepare (); break;
					case State.GAME: this.environment.UpdateGame (); break;
					case State.FINISH: this.environment.UpdateFinish (); break;
					case State.REVIVE: this.environment.UpdateRevive (); break;
					case State.STORE: this.environment.UpdateStore (); break;
					case State.RENT: this.environment.UpdateRent (); break;
					case State.MORE: this.environment.UpdateMore (); break;
					case State.WHEEL: this.environment.UpdateWheel (); break;
					case State.CAPTURE: this.environment.UpdateCapture (); break;
					case State.PROMOTION: this.environment.UpdatePromotion (); break;
				}
			}
		}
		
		#endregion
	}
}
