using System.Collections.Generic;
using UnityEngine;
using Melvero.Application.Misc;

namespace Melvero.Application
{
	/// <summary>
	/// Контроллер магазина.
	/// </summary>
	public class ControllerStore : Melvero.Application.Entities.Entity
	{
		#region fields
		
		// список предметов
		[Header ("Store settings")]
		public List<Item> items;
		
		#endregion


		#region manipulations
		
		// получить индекс текущего предмета
		public virtual int GetCurrentIndex (Item.Type type)
		{
			// определяем сохраненный индекс и купленные предметы
			int index = Storage.GetInt (this.GetKey (type, "current"));
			List<Item> items = this.GetItems (type, true);
			
			// возвращаем сохраненный индекс, если он доступен
			if (index == 2001 || items.Exists (item => item.index == index))
				return index;
			
			// иначе первый купленный предмет
			return (items.Count > 0) ? items[0].index : -1;
		}
		
		// установить индекс текущего предмета
		public virtual void SetCurrentIndex (Item.Type type, int index)
		{
			// сохраняем индекс
			Storage.SetInt (this.GetKey (type, "current"), index);
			Storage.Save ();
			
			// определяем индекс текстуры
			int value = (index == 2001) ? this.GetRandomIndex (type, true) : index;
			
			// обновляем индексы окружения
			switch (type)
			{
				case Item.Type.BALL:
				{
					this.controller.environment.index.selectBall = index;
					this.controller.environment.index.ball = value;
					break;
				}
				
				case Item.Type.PLATE:
				{
					this.controller.environment.index.selectPlate = index;
					this.controller.environment.index.plate = value;
					break;
				}
			}
		}
		
		// получить случайный индекс купленного или закрытого предмета
		public virtual int GetRandomIndex (Item.Type type, bool owned)
		{
			List<Item> items = this.GetItems (type, owned);
			return (items.Count > 0) ? items.Random ().index : -1;
		}
		
		// получить количество закрытых предметов за валюту
		public virtual int GetCurrencyItemsCount (Item.Type type, bool affordable)
		{
			return this.GetCurrencyItems (type, affordable).Count;
		}
		
		// получить закрытые предметы за валюту
		public virtual List<Item> GetCurrencyItems (Item.Type type, bool affordable)
		{
			return this.GetItems (type, false).FindAll (item => item.price > 0 && (!affordable || item.price <= this.controller.counter.values.currency.current));
		}
		
		// открыть предмет
		public virtual bool Unlock (Item item)
		{
			// выполняем, если предмет закрыт и хватает валюты
			if (!this.GetItems (item.type, false).Contains (item) || item.price > this.controller.counter.values.currency.current)
				return false;
			
			// списываем валюту
			this.controller.counter.OnCurrency (-item.price);
			
			// сохраняем предмет
			item.owned = true;
			Storage.SetBool (this.GetKey (item.type, item.index.ToString ()), true);
			Storage.Save ();
			
			return true;
		}
		
		// получить купленные или закрытые предметы типа
		protected virtual List<Item> GetItems (Item.Type type, bool owned)
		{
			// обновляем купленные предметы из хранилища
			foreach (Item item in this.items)
				item.owned = item.owned || Storage.GetBool (this.GetKey (item.type, item.index.ToString ()));
			
			// выбираем предметы
			return this.items.FindAll (item => item.type == type && item.owned == owned);
		}
		
		// получить ключ хранилища
		protected virtual string GetKey (Item.Type type, string name)
		{
			return "store." + type.ToString ().ToLower () + "." + name;
		}
		
		#endregion
	}
}
