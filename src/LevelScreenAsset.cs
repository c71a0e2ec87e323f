/*
 * Serializable bundle of sprites, a background manager and a world type for one level screen.
 */
using System.Collections.Generic;
using System;

[Serializable]
public class LevelScreenAsset 
{
	public List<UISprite> sprites;

	public BackgroundManager backgroundManager;
	public CustomItemType worldType = CustomItemType.Default;
}
