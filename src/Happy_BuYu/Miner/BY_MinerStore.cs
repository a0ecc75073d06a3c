/*
 * Holds shop data and fills the UI of a shop item. BY_MinerStoreProp is a plain property holder
 * for one shop entry. BY_MinerStoreItem fills its public widget fields from the item's GameObject
 * through Tools.SetUIFieldValue. For energy items only, it then writes the name, icon, price icon,
 * price amount and click handler.
 */
using PokerCommon.Util;
using Sdk;
using UnityEngine;
using PokerUtil;

namespace Happy_BuYu.Miner
{
	public class BY_MinerStoreProp
	{
		private const string TAG = "BY_MinerStoreProp ";

		private int id;
		private int number;
		private string icon;
		private int type;
		/// <summary>
		/// Jagged array of included items; no shape is enforced here.
		/// </summary>
		private int[][] includeItems;
		private int price;
		private int showType;

		private string note;
		private string multinationalName;

		public int Id
		{
			get
			{
				return id;
			}

			set
			{
				id = value;
			}
		}

		public int Number
		{
			get
			{
				return number;
			}

			set
			{
				number = value;
			}
		}

		public string Icon
		{
			get
			{
				return icon;
			}

			set
			{
				icon = value;
			}
		}

		public int Type
		{
			get
			{
				return type;
			}

			set
			{
				type = value;
			}
		}

		public int[][] IncludeItems
		{
			get
			{
				return includeItems;
			}

			set
			{
				includeItems = value;
			}
		}

		public int Price
		{
			get
			{
				return price;
			}

			set
			{
				price = value;
			}
		}

		public int ShowType
		{
			get
			{
				return showType;
			}

			set
			{
				showType = value;
			}
		}

		public string Note
		{
			get
			{
				return note;
			}

			set
			{
				note = value;
			}
		}

		public string MultinationalName
		{
			get
			{
				return multinationalName;
			}

			set
			{
				multinationalName = value;
			}
		}
	}

	public class BY_MinerStoreItem
	{
		private const string TAG = "BY_MinerStoreItem ";

		public enum StoreType
		{
			Type_Prop = 1,
			Type_Energy,
		}

		private GameObject go_Store;
		public StoreType type;
		public MinerStoreData storeData;

        // CTR 需挂载相应的控件,用于其他脚本 根据type访问到对应的控件
        public UIButton btn_Price;
        public UISprite spr_MoneyIcon;
        public UILabel lab_Price;
		public UISprite spr_Icon;
        public UILabel lab_Name;

		/// <summary>
		/// Renames the object using the row's num. Only Type_Energy rows fill the widgets; for a
		/// prop-type row, only the type is set.
		/// </summary>
		public BY_MinerStoreItem(GameObject go,MinerStoreData  _storeData)
        {
            Tools.SetUIFieldValue(go, this);
			go_Store = go;
			storeData = _storeData;
			go.name = "CloneItem_Energy_" + _storeData.num;
            if (_storeData != null)
            {
				type = _storeData.type;
                if (type == StoreType.Type_Energy)
                {
                    // includeItemsArr[1] is shown as the energy amount, followed by the word for
                    // stamina.
                    lab_Name.text = _storeData.includeItemsArr[1] + "体力";
                    UI_MinerEnergyExchange.self.AddClick(btn_Price.gameObject);
                    PicLib.SetUISpriteByNum(spr_Icon, _storeData.icon);
                    // price[0] is a prop number whose icon is drawn at 40 by 40 as the currency,
                    // and price[1] is the amount shown next to it.
                    PicLib.SetUISpriteByNum(spr_MoneyIcon, Happy_BuYu.GlobalVO.BY_PropManage.GetPropIconName(_storeData.price[0]), true, 40, 40);
                    lab_Price.text = _storeData.price[1].ToString();
                }
            }
        }
	}
}
