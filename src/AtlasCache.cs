/*
 * Finds a sprite by name in an atlas that is loaded once per type from Resources; no match gives
 * null.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public static class AtlasCache {

	#region Types
	public enum eType
	{
		Achievement
	}
	#endregion

	#region Members
	private static Dictionary<eType, Sprite[]> atlases = new Dictionary<eType, Sprite[]>();
	#endregion

	#region Implements

	public static Sprite GetAtlasSprite(string atlasName, string spriteName, eType type)
	{
		Sprite[] sprites;
		// The cache is keyed by type only, so a later atlasName with the same type gets the first
		// atlas.
		if (!atlases.TryGetValue(type, out sprites))
		{
			sprites = Resources.LoadAll<Sprite>(atlasName);
			atlases[type] = sprites;
		}
		return sprites.FirstOrDefault(s => s.name == spriteName);
	}

	#endregion
}
