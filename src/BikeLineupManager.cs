/*
 * Exposes one shared static BikeData lineup, which other code reaches through data.
 */
using UnityEngine;
using fgl.SimpleJSON;

public class BikeLineupManager
{
    public static BikeData data = new BikeData();
    
    public BikeLineupManager(){
    }

    public static Sprite GetIcon(int index)
    {
        // GetIcon and IsLocked look bikes up by ID, while IsEqualToSelected takes an array index.
        // An unknown ID gives an empty BikeRecord.
        return data.GetBikeByID(index).BikeGarageRecord.GetIconSprite(data.GetBikeByID(index));
    }
    
    public static bool IsLocked(int index){
        return data.GetBikeByID(index).IsLocked(); 
    }

    public static int LengthOfBikes() {
        return data.Length;
    }
    
    public static bool IsEqualToSelected(int index){
        return (data.GetBike(index) == data.GetSelected());
    }
}
