using DG.Tweening;
using UnityEngine;

namespace Melvero.Application.Entities
{
	/// <summary>
	/// Представление батута.
	/// </summary>
	public class Trampoline : Element
	{
		#region manipulations
		
		// конструктор объекта
		public Trampoline () {}
			
		// действия после создания
		protected override void OnCreate ()
		{
			// UpdateColor below is empty, so colour updates routed through it leave a trampoline
			// as it is.
			base.OnCreate ();
		}
		
		// действия перед уничтожением
		protected override void OnDestroy ()
		{
			base.OnDestroy ();
		}

		// обновить цвет
		protected override void UpdateColor ()
		{}		
		
		#endregion
	}
}
