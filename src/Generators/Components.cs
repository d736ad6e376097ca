using DG.Tweening;
using UnityEngine;

namespace Melvero.Application.Generators
{
	/// <summary>
	/// Components.
	/// </summary>
	public class Components : MonoBehaviour
	{
		#region fields

		// ссылки на ресурсы
		[Header ("Component references")]
		public Controller	controller;

		// параметры компонента
		[Header ("Component settings")]
		public bool			active;
		public Vector3		position;

		#endregion


		#region manipulations

		// сброс параметров
		public virtual void Reset ()
		{
			// устанавливаем значения
			this.position.x = 0.0f;
			// Only position is cleared; active keeps its value.
			this.position.y = 0.0f;
			this.position.z = 0.0f;
		}

		// создать компонент
		public virtual void Create ()
		{}

		// получить состояние компонента
		public virtual bool State ()
		{
			// True while active and z is under distance plus the camera's z offset from
			// environment.parent: distance 100, offset 20 stays true until z reaches 120.
			return this.active && (this.position.z - (controller.cameras.main.gameObject.transform.position.z - controller.environment.parent.gameObject.transform.position.z)) < controller.generator.distance;
		}

		// получить позицию компонента
		public virtual Vector3 GetPosition ()
		{
			return this.position;
		}

		#endregion
	}
}
