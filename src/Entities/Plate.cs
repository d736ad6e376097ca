using DG.Tweening;
using UnityEngine;
using Melvero.Platform;

namespace Melvero.Application.Entities
{
	/// <summary>
	/// Представление платформы.
	/// </summary>
	public class Plate : Element
	{
		#region fields
	
	    // ссылки на узлы
		[Header ("Plate references")]
	    public Node decoration;
	    public Springboard springboard;
	    public Boost boost;

	    // ссылки на компоненты игрового объекта
		[Header ("Plate references")]
	    public BoxCollider collider1;
	    public BoxCollider collider2;
	
	    // скорость платформы
	    protected double speed;
	    
	    // индекс платформы
	    protected int index;
	    
		// размер платформы
	    protected int size;
		
		#endregion


		#region manipulations
	
		// конструктор объекта
		public Plate () {}
			
		// действия после создания
		protected override void OnCreate ()
		{
			// Decoration, springboard and boost nodes are removed so a new plate starts without
			// them; the texture is picked from the current environment plate index.
			base.OnCreate ();
		
			// уничтожаем узел
			decoration.Destroy (true);
			
			// добавляем платформу
			this.SetParent (controller.environment.parent, false);
			
			// уничтожаем узлы
			springboard.Destroy (true);
			boost.Destroy (true);
			
			// обновляем текстуру
			UpdateTexture ();
		}
		
		// действия перед уничтожением
		protected override void OnDestroy ()
		{
			base.OnDestroy ();
		}
	
		// действия при посадке шарика на платформу
		public virtual void OnLand (bool perfect)
		{
			// A perfect landing advances the streak and flashes the decoration; any other landing
			// resets the streak.
			if (perfect)
			{
				// обновляем индекс
				controller.controllers.streak.UpdateIndex ();
			
				// создаем узел
				decoration.Create (true);
				
				// устанавливаем параметры узла
				this.decoration.SetFade (1.0f);
				this.decoration.SetScale (1.0f, 15.63f * GetSize (), 1.0f);
				// Length and centre follow the same 15.63 per size rule as the colliders; y 0.01
				// lifts the node just above the plate top.
				this.decoration.SetPosition (0.0f, 0.01f, 15.63f * GetSize () / 2.0f);
				
				// запускаем анимацию
				this.decoration.StopTweens (false);
				// StopTweens first drops an earlier fade whose finish would destroy this fresh
				// node; then one sequence waits, fades to zero and destroys it while the other
				// widens x to 6 in parallel.
				this.decoration.Spawn (
					this.decoration.Sequence (
						Tweener_Delay.Delay (this.decoration,  0.04),
						Tweener_Color.Fade (this.decoration, 0.1, 0.0),
						Tweener_Misc.Finish (this.decoration, () => this.decoration.Destroy (true))
					),
					this.decoration.Sequence (
						Tweener_Scale.Scale (this.decoration, 0.04, 6.0f, 15.63f * GetSize (), 1.0f)
					)
				);
			}
			else
			{
				// сбрасываем счетчик
				controller.controllers.streak.Reset ();
			}
		}
		
		// включить коллайдер платформы
		public virtual void EnableColliders ()
		{
			// включаем коллайдеры
			this.collider1.enabled = true;
			this.collider2.enabled = true;
			
			// изменяем параметры коллайдеров платформы
			this.collider1.center = new Vector3 (0, -0.8f, 15.63f * GetSize () / 2.0f);
			// Both colliders run 15.63 units along z per size step, centred at half that length so
			// they start at the plate origin; size 2 gives length 31.26, centre z 15.63, while
			// collider1 sits 0.8 lower than collider2.
			this.collider1.size = new Vector3 (6, 2.0f, 15.63f * GetSize ());
			this.collider2.center = new Vector3 (0, -0, 15.63f * GetSize () / 2.0f);
			this.collider2.size = new Vector3 (6, 2.0f, 15.63f * GetSize ());
		}
		
		// отключить коллайдер платформы
		public virtual void DisableColliders ()
		{
			// отключаем коллайдеры
			this.collider1.enabled = false;
			this.collider2.enabled = false;
		}
	
		// установить скорость платформы
		public virtual void SetSpeed (double speed)
		{
			this.speed = speed;
		}
		
		// установить размер платформы
		public virtual void SetSize (int size)
		{
			this.size = size;
		}
		
		// установить индекс платформы
		public virtual void SetIndex (int index)
		{
			this.index = index;
		}
		
		// получить скорость платформы
		public virtual double GetSpeed ()
		{
			return speed;
		}
		
		// получить размер платформы
		public virtual int GetSize ()
		{
			return size;
		}
	
		// получить индекс платформы
		public virtual int GetIndex ()
		{
			return index;
		}
		
		// обновить многоплатформенный узел
		public virtual void UpdateDecoration ()
		{
			// выполняем, если платформа включена
			if (collider1.enabled)
			{
				// создаем многопатформенный узел
				if (controller.controllers.streak.GetIndex () > 0)
				{
					// Create runs only once per shown node; with collider1 enabled and a streak
					// index above zero, later calls leave the running fade to 0.5 alone.
					if (!decoration.states.create)
					{
						// создаем узел
						decoration.Create (true);
			
						// устанавливаем параметры узла
						this.decoration.SetFade (0.0);
						this.decoration.SetScale (1.0f, 15.63f * GetSize (), 1.0f);
						this.decoration.SetPosition (0.0f, 0.01f, 15.63f * GetSize () / 2.0f);
						
						// запускаем анимацию
						this.decoration.Sequence (
							Tweener_Color.Fade (this.decoration, 0.1, 0.5)
						);
					}
				}
				
				// уничтожаем многопатформенный узел
				else if (decoration.states.create)
				{
				 	// остонавливаем анимацию
				 	this.decoration.StopTweens (false);
				 	// Fade-in tweens are stopped first, so only this fade to zero runs and its
				 	// finish destroys the node.
				 	this.decoration.Sequence (
				 		Tweener_Color.Fade (this.decoration, 0.1, 0.0),
				 		Tweener_Misc.Finish (this.decoration, () => this.decoration.Destroy (true))
				 	);
				}
			}
		}
		
		// обновить текстуру
		protected virtual void UpdateTexture ()
		{
			// устанавливаем текстуру
			this.SetTexture ("Plates/" + controller.environment.index.plate);
		}

		// обновления
		protected override void Update ()
		{
			// обработка обновления
			base.Update ();
			
			// обновляем положение коллайдера платформы
			this.collider1.center = new Vector3 (
					this.collider1.center.x,
					this.collider1.center.y,
					this.collider1.center.z
				);
			this.collider2.center = new Vector3 (
					this.collider2.center.x,
					this.collider2.center.y,
					this.collider2.center.z
				);
		}
		
		#endregion
	}
}
