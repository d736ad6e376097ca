using System;
using DG.Tweening;
using UnityEngine;
using System.Collections.Generic;

namespace Melvero.Application.Entities
{
	/// <summary>
	/// Partical wheel.
	/// </summary>
	public class WheelParticle : Entity
	{
		#region fields

		// спрайты для частиц колеса
		[Header ("WheelParticle sprites")]
		public List<Sprite>	sprites;
		
		#endregion


		#region manipulations

		// конструктор объекта
		public WheelParticle () {}

		// действия после создания
		protected override void OnCreate ()
		{
			// обработка создания
			base.OnCreate ();
		}

		// действия перед уничтожением
		protected override void OnDestroy ()
		{
			// обработка уничтождения
			base.OnDestroy ();
		}

		// установить спрайт
		public virtual void SetSprite ()
		{
			// устанавливаем случайный спрайт
			this.SetSprite (sprites.Random <Sprite> ());
		}

		#endregion
	}
}
