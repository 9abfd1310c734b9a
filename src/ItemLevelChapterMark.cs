/*
 * A chapter marker whose single sprite switches between two images, depending on whether it marks
 * the current chapter.
 */
namespace BeldeVia
{
	using UnityEngine;
	
	public class ItemLevelChapterMark : WindowItem
	{
		public ItemLevelChapterMark(WindowBase owner, GameObject parent, string rename) : base(owner, parent, rename)
		{
			mSpriteMark = Sprite("Sprite_Mark");
		}
		
		public override string PrefabName
		{
			get
			{
				return "ItemLevelChapterMark";
			}
		}
		
		#region METHODS
		public void SetItemMark(bool isCurChapter)
		{
			if (isCurChapter)
			{
				mSpriteMark.spriteName = "ui_tt_fy";
			}
			else
			{
				mSpriteMark.spriteName = "ui_tt_fy_1";
			}
			// Resizes the sprite to the native pixel size of whichever image was just chosen.
			mSpriteMark.MakePixelPerfect();
		}
		#endregion

		#region UI
		UISprite mSpriteMark;
		#endregion
	}
}
