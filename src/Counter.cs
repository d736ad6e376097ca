using System;
using UnityEngine;

namespace Melvero.Application
{
	/// <summary>
	/// Счетчик очков и валюты.
	/// </summary>
	public class Counter : Melvero.Application.Entities.Entity
	{
		#region fields
		
		// значения счетчика
		[Header ("Counter values")]
		public Values values;
		
		// настройки счетчика
		[Header ("Counter settings")]
		public int revives;
		
		// оставшиеся возрождения
		[HideInInspector] public int revivesLeft;
		
		// время начала полета
		protected float time;
		
		// идет ли полет
		protected bool flight;
		
		// сообщено ли о лучшем результате
		protected bool best;
		
		// определяем структуру значений
		[Serializable]
		public struct Values
		{
			public Score score;
			public Currency currency;
		}
		
		// определяем структуру очков
		[Serializable]
		public struct Score
		{
			public int current;
			public int best;
		}
		
		// определяем структуру валюты
		[Serializable]
		public struct Currency
		{
			public int current;
		}
		
		#endregion


		#region manipulations
		
		// действия при загрузке
		protected virtual void Awake ()
		{
			// загружаем сохраненные значения
			this.values.score.best = Storage.GetInt ("counter.best");
			// The best score and the currency persist between sessions under these keys. The
			// current score is not saved.
			this.values.currency.current = Storage.GetInt ("counter.currency");
		}
		
		// добавить очки
		public virtual void OnScore (int n)
		{
			// увеличиваем очки
			this.values.score.current += n;
			
			// обновляем лучший результат
			if (this.values.score.current > this.values.score.best)
			{
				// сохраняем лучший результат
				this.values.score.best = this.values.score.current;
				// Saved every time the best is beaten, not only when the game ends.
				Storage.SetInt ("counter.best", this.values.score.best);
				Storage.Save ();
				
				// сообщаем окружению один раз за игру
				if (!this.best)
				{
					// OnGame clears this flag only for a new game, not after a revive, so OnBest
					// fires at most once per game.
					this.best = true;
					this.controller.environment.OnBest ();
				}
			}
		}
		
		// добавить валюту
		public virtual void OnCurrency (int n)
		{
			// изменяем и сохраняем валюту
			this.values.currency.current += n;
			// A negative n spends. Nothing here stops the total from going below zero.
			Storage.SetInt ("counter.currency", this.values.currency.current);
			Storage.Save ();
		}
		
		// начать отсчет полета
		public virtual void OnTimeStart ()
		{
			// Calling this again restarts the clock, and the earlier start is lost.
			this.time = Time.time;
			this.flight = true;
		}
		
		// завершить отсчет полета
		public virtual void OnTimeFinish ()
		{
			// Without a start, or after OnLose, finishing adds nothing.
			if (this.flight)
			{
				// завершаем полет
				this.flight = false;
				
				// добавляем очки за время в воздухе
				this.OnScore ((int) (100.0f * (Time.time - this.time)));
			}
		}
		
		// действия при начале меню
		public virtual void OnMenu ()
		{
		}
		
		// действия при начале игры
		public virtual void OnGame ()
		{
			// начинаем новую игру, если не возрождение
			if (this.controller.previous != Controller.State.REVIVE)
			{
				// сбрасываем очки и возрождения
				this.values.score.current = 0;
				this.revivesLeft = this.revives;
				this.best = false;
				
				// сбрасываем серию
				this.controller.controllers.streak.Reset ();
			}
		}
		
		// действия при завершении игры
		public virtual void OnFinish ()
		{
		}
		
		// действия при начале возраждения
		public virtual void OnRevive ()
		{
			// используем возрождение
			this.revivesLeft--;
		}
		
		// действия при переходе в магазин
		public virtual void OnStore ()
		{
		}
		
		// действия при переходе в аренду
		public virtual void OnRent ()
		{
		}
		
		// действия при выборе способа получения валюты
		public virtual void OnMore ()
		{
		}
		
		// действия при переходе к колесу
		public virtual void OnWheel ()
		{
		}
		
		// действия при захвате экрана
		public virtual void OnCapture ()
		{
		}
		
		// действия при продвижении
		public virtual void OnPromotion ()
		{
		}
		
		// действия при проигрыше
		public virtual void OnLose ()
		{
			// завершаем полет без очков
			this.flight = false;
		}
		
		// обновить меню
		public virtual void UpdateMenu ()
		{
		}
		
		// обновить подготовку
		public virtual void UpdatePrepare ()
		{
		}
		
		// обновить игру
		public virtual void UpdateGame ()
		{
			// показываем очки на игровом экране
			if (this.controller.screens.game.states.create)
				this.controller.screens.game.texts.score.SetData (this.values.score.current);
		}
		
		// обновить финиш
		public virtual void UpdateFinish ()
		{
		}
		
		// обновить возрождение
		public virtual void UpdateRevive ()
		{
		}
		
		// обновить магазин
		public virtual void UpdateStore ()
		{
		}
		
		// обновить аренду
		public virtual void UpdateRent ()
		{
		}
		
		// обновить больше
		public virtual void UpdateMore ()
		{
		}
		
		// обновить колесо
		public virtual void UpdateWheel ()
		{
		}
		
		// обновить захват
		public virtual void UpdateCapture ()
		{
		}
		
		// обновить продвижение
		public virtual void UpdatePromotion ()
		{
		}
		
		#endregion
	}
}
