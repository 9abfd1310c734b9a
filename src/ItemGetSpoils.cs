/*
 * Shows one reward in a list: the constructor finds the icon, quality frame, name label and count
 * label among the item's children and fills them directly from its arguments.
 */
namespace BeldeVia
{
	using UnityEngine;
	
	public class ItemGetSpoils : WindowItem
	{
		public ItemGetSpoils(WindowBase owner, GameObject parent, string rename,
		string icon,
		string quality,
		string name,
		uint num) : base(owner, parent, rename)
		{
			mSprite_Icon = Sprite("Sprite_SpoilsIcon");
			mSprite_Quality = Sprite("Sprite_SpoilsQuality");
			mLabel_Name = Label("Label_SpoilsName");
			mLabel_Num = Label("Label_SpoilsNum");

			mSprite_Quality.spriteName = quality;
			mSprite_Icon.spriteName = icon;
			mLabel_Name.text = name;
			// A count of 1 leaves the label empty, while a count of 5 shows "5".
			mLabel_Num.text = (num == 1) ?string.Empty:num.ToString();
		}
		
		public override string PrefabName
		{
			get
			{
				return "ItemGetSpoils";
			}
		}

		#region UI
		UISprite mSprite_Icon;
		UISprite mSprite_Quality;
		UILabel mLabel_Name;
		UILabel mLabel_Num;
		#endregion
	}
}
