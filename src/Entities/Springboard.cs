using DG.Tweening;
using UnityEngine;

namespace Melvero.Application.Entities
{
	/// <summary>
	/// Представление прыгучки.
	/// </summary>
	public class Springboard : Element
	{
		#region fields
	
		// ссылки на узлы
		[Header ("Springboard references")]
		public Node element;
		
		#endregion
	

		#region manipulations
	
		// конструктор объекта
		public Springboard () {}
			
		// действия после создания
		protected override void OnCreate ()
		{
			// Adds only the element node reference; creation and destruction go straight to
			// Element.
			base.OnCreate ();
		}
		
		// действия перед уничтожением
		protected override void OnDestroy ()
		{
			base.OnDestroy ();
		}
		
		#endregion
	}
}
