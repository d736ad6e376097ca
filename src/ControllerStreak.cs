namespace Melvero.Application
{
	/// <summary>
	/// Контроллер серии идеальных приземлений.
	/// </summary>
	public class ControllerStreak : Melvero.Application.Entities.Entity
	{
		#region fields
		
		// индекс серии
		protected int index;
		
		#endregion


		#region manipulations
		
		// продлить серию
		public virtual void UpdateIndex ()
		{
			this.index++;
		}
		
		// сбросить серию
		public virtual void Reset ()
		{
			this.index = 0;
		}
		
		// получить индекс серии
		public virtual int GetIndex ()
		{
			return this.index;
		}
		
		#endregion
	}
}
