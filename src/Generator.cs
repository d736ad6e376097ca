using System;
using DG.Tweening;
using UnityEngine;
using Melvero.Application.Generators;

namespace Melvero.Application
{
	/// <summary>
	/// Generator.
	/// </summary>
	public class Generator : Melvero.Application.Entities.Entity
	{
		#region fields
		
		// ссылка на компоненты
		[Header ("Generator refrences")]
		public Components components;
		
		// настройки генератора
		[Header ("Generator settings")]
		public float distance;
		
		// определяем структуру компонентов
		[Serializable]
		public struct Components
		{
			// определяем компоненты
			public Plate plate;
		}
		
		#endregion


		#region manipulations
		
		// действия при начале меню
		public virtual void OnMenu ()
		{
			// меняем состояние контроллера
			switch (controller.previous)
			{
				// Menu entry resets only from NONE, GAME or PROMOTION, matching the environment's
				// menu reset.
				case Controller.State.NONE:
				case Controller.State.GAME:
				case Controller.State.PROMOTION:
				{
					// сбрасываем генератор
					Reset ();
					
					// выходим
					break;
				}
			}
		}
		
		// действия при начале подготовки
		public virtual void OnPrepare ()
		{
		}
		
		// действия при начале игры
		public virtual void OnGame ()
		{
			// меняем состояние контроллера
			switch (controller.previous)
			{
				// Entering a game from FINISH or REVIVE clears the track and zeroes all component
				// positions; from the menu the track built there is kept.
				case Controller.State.FINISH:
				case Controller.State.REVIVE:
				{
					// сбрасываем генератор
					Reset ();

					// выходим
					break;
				}
			}
		}
	
		// действия при завершении игры
		public virtual void OnFinish ()
		{
		}
		
		// действия при начале возраждения
		public virtual void OnRevive ()
		{
		}
		
		// действия при переходе в магазин
		public virtual void OnStore ()
		{
		}
		
		// действия при переходе в аренду
		public virtual void OnRent ()
		{
		}
		
		// действия при выюоре способа получения валюты
		public virtual void OnMore ()
		{
		}
		
		// действия при выюоре способа получения валюты
		public virtual void OnWheel ()
		{
		}
		
		// действия при выюоре способа получения валюты
		public virtual void OnCapture ()
		{
		}
		
		// действия при выюоре способа получения валюты
		public virtual void OnPromotion ()
		{
		}
		
		// сбросить генератор
		public virtual void Reset ()
		{
			// очищаем трассу прошлого забега
			controller.elements.Clear ();

			// меняем состояния каждого совойства
 			foreach (Transform child in transform)
 			{
 				// обновляем состояния компонентов
 				child.GetComponent <Melvero.Application.Generators.Components> ().Reset ();
 			}
		}
		
		// обновить меню
		public virtual void UpdateMenu ()
		{
   			// генерируем компоненты
			this.UpdateComponents ();
		}

		// обновить подготовку
		public virtual void UpdatePrepare ()
		{
	   		// генерируем компоненты
	    	this.UpdateComponents ();
		}
		
		// обновить игру
		public virtual void UpdateGame ()
		{
			
   			// генерируем компоненты
			this.UpdateComponents ();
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
		
		// обновить больше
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
		
		// обновить больше
		public virtual void UpdateCapture ()
		{
		}
		
		// обновить больше
		public virtual void UpdatePromotion ()
		{
		}
		
		// обновить компоненты
		public virtual void UpdateComponents ()
		{
			// генерируем, пока есть компоненты для генерации
			bool completion = false;
			// Every pass calls Create on each child and repeats while any State () is true, so
			// each Create must advance position or clear active or the loop never ends. Each child
			// needs a Components, here and in Reset.
			while (!completion)
			{
				// определяем переменную
				completion = true;

				// меняем состояния каждого совойства
				for (int i = 0; i < transform.childCount; i++)
				{
					// определяем компонент
					Generators.Components component = transform.GetChild (i).GetComponent <Generators.Components> ();
				
		 			// создаем компонент
					component.Create ();
				
					// генерируем компоненты
					if (component.State ())
					{
						// продолжаем генерацию
						completion = false;
					}
				}
			}
		}
		
		#endregion
	}
}
