/*
 * A window that only names its prefab, "WndGoogleSaveCloud", and adds no behaviour of its own.
 */
using UnityEngine;

namespace BeldeVia
{
	public sealed class WndGoogleSaveCloud : Window<WndGoogleSaveCloud>
	{
		public override string PrefabName
		{
			get
			{
				return "WndGoogleSaveCloud";
			}

		}

	}

}
