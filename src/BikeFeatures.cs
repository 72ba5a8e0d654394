/*
 * Stores one bike's perks, filled from table cells by the lineup reader through the setters and
 * read by game code through the getter methods.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;


/// <summary>
/// Perk values parsed from table text, with a period for decimals whatever the locale. Empty cells
/// keep the defaults; text that fails to parse sets the field to 0 or false.
/// </summary>
public class BikeFeatures{
    
    /// <summary>
    /// Zero and false are the defaults, and they stay in place for empty cells.
    /// </summary>
    private double _mpWinBonus;
    private bool _magnetTrigger;
    private int _coinsForFlips;
    private double _coinsInBonus;
    private bool _unlocksBonusSpin;
    private double _coinsInSp;
    private double _coinsInMp;
    private int _mpRestarts;
    private bool _invicibility;

    public BikeFeatures(){
        
    }
    
    #region Setters

    public void SetMpWinBonus(string data){
        if(data == string.Empty) return;
        // Decimal fields accept forms such as 1e2 or -0.5 because NumberStyles.Float allows
        // exponents and signs, but thousands separators fail and give 0.
        Double.TryParse (data, NumberStyles.Float, CultureInfo.InvariantCulture, out _mpWinBonus);
    }
    
    public void SetMagnet(string data){
        if(data == string.Empty) return;
        int intMag = 0;
        // The integer setters parse with the current culture. Only a value of exactly 1 turns a
        // flag on, so 2 or -1 leave it off.
        Int32.TryParse(data, out intMag);
        _magnetTrigger = (intMag == 1);
    }
    
    public void SetCoinsForFlips(string data){
        if(data == string.Empty) return;
        Int32.TryParse (data, out _coinsForFlips);
    }
    
    public void SetCoinsInBonus(string data){
        if(data == string.Empty) return;
        Double.TryParse (data, NumberStyles.Float, CultureInfo.InvariantCulture, out _coinsInBonus);
    }
    
    public void SetBonusSpin(string data){
        if(data == string.Empty) return;
        int intSpin = 0;
        Int32.TryParse (data, out intSpin);
        _unlocksBonusSpin = (intSpin == 1);
    }

    public void SetCoinsInSp(string data) {
        if(data == string.Empty) return;
        Double.TryParse(data, NumberStyles.Float, CultureInfo.InvariantCulture, out _coinsInSp);
    }

    public void SetCoinsInMp(string data) {
        if(data == string.Empty) return;
        Double.TryParse(data, NumberStyles.Float, CultureInfo.InvariantCulture, out _coinsInMp);
    }
    
    public void SetMpRestarts(string data){
        if(data == string.Empty) return;
        Int32.TryParse(data, out _mpRestarts);
    }
    
    public void SetInvicibility(string data){
        if(data == string.Empty) return;
        int intInvicibility = 0;
        Int32.TryParse (data, out intInvicibility);
        _invicibility = (intInvicibility == 1);
    }
    

    #endregion
    
    #region LineupFeatureFunctions
    
    // get trigger
    public bool HasExtraSpin(){
        return _unlocksBonusSpin;
    }

    public int GetExtraRestarts(){
        if(_mpRestarts == 0){
            return 0;
        }
        // Stored value minus 3; for example, 5 gives 2 extra restarts, while 0 gives 0. Values 1
        // or 2 give a negative result.
        return (_mpRestarts - 3);
    }

    // calculate win compensation
    public double GetMpWinBonus(){
        return _mpWinBonus;
    }
    
    public double GetExtraSpCoins(){
        return _coinsInSp;
    }

    public double GetExtraForFlips() {
        // The stored integer is returned widened to double.
        return _coinsForFlips;
    }
    
    public double GetExtraMpCoins(){
        return _coinsInMp;
    }
    
    // get powerup list for level generator
    public List<string> GetPowerUpsList(){
		// Builds a new list on each call, adding "magnet" and then "invincibility" for each
		// enabled flag. The list is empty when neither is on.
		List<string> powerUpList = new List<string>();
		if(_magnetTrigger){
            powerUpList.Add("magnet");
		}
        if(_invicibility){
            powerUpList.Add("invincibility");
		}
        return powerUpList;
    }
    
    
    // get Invincible state
    public bool IsInvincible(){
        return _invicibility;
    }
    
    // get Magnet state
    public bool IsMagnetic(){
        return _magnetTrigger;
    }
    
    // get bonus Coins
    public double GetExtraBonusCoins(){
        return _coinsInBonus;
    }

    #endregion
}
