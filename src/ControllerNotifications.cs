using UnityEngine;

namespace Melvero.Application
{
	/// <summary>
	/// Контроллер уведомлений.
	/// </summary>
	public class ControllerNotifications : Melvero.Application.Entities.Entity
	{
		#region fields
		
		// ссылки на узлы уведомлений
		[Header ("Notifications references")]
		public Node score;
		public Node mission;
		
		// определяем перечисление уведомлений
		public enum Type
		{
			SCORE,
			MISSION
		}
		
		#endregion


		#region manipulations
		
		// показать уведомление
		public virtual void Show (Type type)
		{
			// выбираем узел уведомления
			Node node = (type == Type.SCORE) ? this.score : this.mission;
			
			// создаем узел
			node.Create (true);
			
			// уничтожаем узел через время
			node.StopTweens (false);
			node.Sequence (
				Tweener_Delay.Delay (node, 2.0),
				Tweener_Misc.Finish (node, () => node.Destroy (true))
				);
		}
		
		#endregion
	}
}
