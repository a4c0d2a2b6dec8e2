// One entry of a furniture or dress choice: its name, price, unlock level and material, and whether it is bought and selected.
using System;
using UnityEngine;

namespace Supermarket
{
	[Serializable]
	public class FurnitureData {

		public string furniture_name;
		public int furniture_price;
		public int furniture_unlocklevel;
		// A Resources path; empty for room furniture.
		public string furniture_material;
		public bool furniture_is_slelect;

		public string GetFurnitureName(){
			return furniture_name;
		}

		public bool GetFurnitreIsUnlock(){
			return PlayerPrefsKey.GetGameCurrentLevelData () >= furniture_unlocklevel;
		}

		// Free entries count as bought.
		public bool GetFurnitreIsBuy(){
			return furniture_price == 0 || PlayerPrefs.GetInt ("FurnitureBuy_" + furniture_name, 0) == 1;
		}

		public void SetFurntureIsBuy(){
			PlayerPrefs.SetInt ("FurnitureBuy_" + furniture_name, 1);
		}

		public bool GetFurnitreIsSelect(){
			return furniture_is_slelect;
		}

		// The saved selected flag; until one is saved, the flag set on the entry stays.
		public void SpecificInit(){
			furniture_is_slelect = PlayerPrefs.GetInt ("FurnitureSelect_" + furniture_name, furniture_is_slelect ? 1 : 0) == 1;
		}
	}
}
