using UnityEngine;

namespace Melvero.Application
{
	/// <summary>
	/// Управление.
	/// </summary>
	public class Control : Melvero.Application.Entities.Entity
	{
		#region fields
		
		// настройки управления
		[Header ("Control settings")]
		public float sensitivity;
		public float range;
		
		// последнее положение указателя
		protected float x;
		
		#endregion


		#region manipulations
		
		// действия при начале меню
		public virtual void OnMenu ()
		{
		}
		
		// действия при начале игры
		public virtual void OnGame ()
		{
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
		}
		
		// обновить меню
		public virtual void UpdateMenu ()
		{
			// нажатие переводит к подготовке
			if (Input.GetMouseButtonDown (0))
				this.controller.screens.menu.Hide (() => this.controller.ChangeState (Controller.State.PREPARE));
		}
		
		// обновить подготовку
		public virtual void UpdatePrepare ()
		{
			// отпускание начинает игру
			if (Input.GetMouseButtonUp (0))
				this.controller.screens.prepare.Hide (() => this.controller.ChangeState (Controller.State.GAME));
		}
		
		// обновить игру
		public virtual void UpdateGame ()
		{
			// сдвигаем персонажа, пока указатель зажат
			if (Input.GetMouseButton (0) && !Input.GetMouseButtonDown (0) && !this.controller.IsPause ())
			{
				float x = this.controller.character.GetPositionX () + (Input.mousePosition.x - this.x) * this.sensitivity;
				this.controller.character.SetPositionX (Math.Range (x, -this.range, this.range));
			}
			
			// запоминаем положение указателя
			this.x = Input.mousePosition.x;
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
