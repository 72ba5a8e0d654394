/*
 * Holds a bike's garage display text and sprite names and looks up the matching sprites.
 */
using UnityEngine;
using fgl.SimpleJSON;

public class BikeGarageRecord {
    public string DisplayName = string.Empty;
    public string Description = string.Empty;
    public string Icon = string.Empty;
    public string GarageImage = string.Empty;
	
    public BikeGarageRecord(){
    }
    
    public Sprite GetIconSprite(BikeRecord record){
        if(Icon == string.Empty)
            return null;
        // An empty Icon gives null before any lookup. Otherwise the locked or unlocked icon folder
        // is picked from the given record's lock state.
        if(record.IsLocked())
            return LevelManager.GetSprite("visuals/Sprites/GUI_sprites/GarageIconsLocked", Icon.Trim() );
        return LevelManager.GetSprite("visuals/Sprites/GUI_sprites/GarageIconsUnlocked", Icon.Trim() );
    }
    
	public Sprite GetGarageImageSprite(){
		if(GarageImage != string.Empty)
			return LevelManager.GetSprite("visuals/Sprites/GUI_sprites/GarageChar", GarageImage.Trim() );
		return null;
	}
}
