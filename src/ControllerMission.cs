using System.Collections.Generic;
using UnityEngine;
using Melvero.Application.Misc;

namespace Melvero.Application
{
	/// <summary>
	/// Контроллер миссий.
	/// </summary>
	public class ControllerMission : Melvero.Application.Entities.Entity
	{
		#region fields
		
		// список миссий
		[Header ("Mission settings")]
		public List<Mission> missions;
		
		#endregion


		#region manipulations
		
		// получить текущую миссию
		public virtual Mission GetCurrentMission ()
		{
			// загружаем миссию и ее прогресс
			Mission mission = this.missions[Storage.GetInt ("mission.index") % this.missions.Count];
			mission.progress = Storage.GetInt ("mission.progress");
			mission.state = (mission.progress >= mission.goal) ? Mission.State.COMPLETE : Mission.State.NORMAL;
			
			// возвращаем миссию
			return mission;
		}
		
		// действия при сборе валюты
		public virtual void OnCurrency (int n)
		{
			this.OnProgress (Mission.Type.CURRENCY, n);
		}
		
		// действия при прыжке
		public virtual void OnJump (int n)
		{
			this.OnProgress (Mission.Type.JUMP, n);
		}
		
		// действия при ускорении
		public virtual void OnBoost (int n)
		{
			this.OnProgress (Mission.Type.BOOST, n);
		}
		
		// перейти к следующей миссии
		public virtual void Next ()
		{
			// сохраняем индекс следующей миссии и сбрасываем прогресс
			Storage.SetInt ("mission.index", (Storage.GetInt ("mission.index") + 1) % this.missions.Count);
			Storage.SetInt ("mission.progress", 0);
			Storage.Save ();
		}
		
		// продвинуть текущую миссию
		protected virtual void OnProgress (Mission.Type type, int n)
		{
			// определяем текущую миссию
			Mission mission = this.GetCurrentMission ();
			
			// выполняем, если миссия считает это действие
			if (mission.type == type && mission.state == Mission.State.NORMAL)
			{
				// сохраняем прогресс
				mission.progress = Math.Min (mission.progress + n, mission.goal);
				Storage.SetInt ("mission.progress", mission.progress);
				Storage.Save ();
				
				// завершаем миссию
				if (mission.progress >= mission.goal)
				{
					mission.state = Mission.State.COMPLETE;
					this.controller.environment.OnMissionComplete ();
				}
			}
		}
		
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
		
		#endregion
	}
}
