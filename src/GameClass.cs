/*
 * Base MonoBehaviour that gathers helpers shared by game objects such as GameEntity, which derives
 * from it. It turns the EntityType and EntityClass enums into English labels and gives shortcuts
 * to the managers hung off the static GameManager.gameManager instance. It also finds the building
 * selected by the building manager's position index. The rest formats numbers for display: large
 * values are scaled to a named power of a thousand, and integers get an ordinal suffix.
 */
using UnityEngine;

public class GameClass : MonoBehaviour {

    /// <summary>
    /// Returns true with no condition checked.
    /// </summary>
    public bool IsInAndroidMode() {
        return true;
    }

    /// <summary>
    /// Maps each listed EntityType to a fixed English label, taking the plural form when plural is
    /// true; a value without a case falls out of the switch and yields an empty string rather than
    /// an error.
    /// </summary>
    public string GetEntityTypeName(EntityType typeName, bool plural) {
        switch (typeName) {
            case EntityType.Person:
                if (plural) { return "People"; } else { return "Person"; }
            case EntityType.Building:
                if (plural) { return "Buildings"; } else { return "Building"; }
            case EntityType.Vehicle:
                if (plural) { return "Vehicles"; } else { return "Vehicle"; }
            case EntityType.Mayor:
                if (plural) { return "Mayors"; } else { return "Mayor"; }
        }
        return string.Empty;
    }

    /// <summary>
    /// Same scheme for EntityClass: Services keeps its spelling as the plural and Service is the
    /// singular, and any value without a case returns an empty string.
    /// </summary>
    public string GetEntityClassName(EntityClass className, bool plural) {
        switch (className) {
            case EntityClass.Business:
                if(plural){ return "Businesses"; }else{ return "Business"; }
            case EntityClass.Resident:
                if (plural) { return "Residents"; } else { return "Resident"; }
            case EntityClass.Restaurant:
                if (plural) { return "Restaurants"; } else { return "Restaurant"; }
            case EntityClass.Services:
                if (plural) { return "Services"; } else { return "Service"; }
        }
        return string.Empty;
    }

    /// <summary>
    /// GetGameManager returns the static GameManager.gameManager itself; the accessors below each
    /// read one field of it, so they throw a NullReferenceException if that instance is not yet
    /// assigned, and they return whatever reference it holds at call time.
    /// </summary>
    public GameManager GetGameManager() {
        return GameManager.gameManager;
    }

    public SaveManager GetSaveManager() {
        return GameManager.gameManager.saveManager;
    }

    public CameraManager GetCameraManager() {
        return GameManager.gameManager.cameraManager;
    }

    public BuildingManager GetBuildingManager() {
        return GameManager.gameManager.buildingManager;
    }

    public LevelManager GetLevelManager() {
        return GameManager.gameManager.levelManager;
    }

    public PersonManager GetPersonManager() {
        return GameManager.gameManager.personManager;
    }

    public VehicleManager GetVehicleManager() {
        return GameManager.gameManager.vehicleManager;
    }

    public PrizeManager GetPrizeManager() {
        return GameManager.gameManager.prizeManager;
    }

    public PatriotismManager GetPatriotismManager() {
        return GameManager.gameManager.patriotismManager;
    }

    public MayorManager GetMayorManager() {
        return GameManager.gameManager.mayorManager;
    }

    public UIManager GetUIManager() {
        return GameManager.gameManager.uiManager;
    }

    public SoundManager GetSoundManager() {
        return GameManager.gameManager.soundManager;
    }

    public TutorialManager GetTutorialManager() {
        return GameManager.gameManager.tutorialManager;
    }

    public Flurry GetFlurryManager() {
        return GameManager.gameManager.flurryManager;
    }

    /// <summary>
    /// Returns the placed entity at the building manager's buildingPosition, cast to
    /// BuildingEntity, or null when nothing is placed or the position equals the list count; e.g.
    /// with 3 placed entities a position of 3 gives null and 1 gives the second entry.
    /// </summary>
    public BuildingEntity GetActiveBuilding() {
        if (GetBuildingManager().placedEntities.Count > 0 && GetBuildingManager().placedEntities.Count != GetBuildingManager().buildingPosition) {
            return (BuildingEntity)GetBuildingManager().placedEntities[GetBuildingManager().buildingPosition];
        }
        return null;
    }

    /// <summary>
    /// Picks the format for an already scaled value: below 10 one decimal ("N1"), otherwise none
    /// ("N0"), so 2.5 prints as 2.5 and 25.4 as 25.
    /// </summary>
    private string GetDecimalPoints (int number) {
        if (number < 10) {
            return "N1";
        } else {
            return "N0";
        }
    }

    /// <summary>
    /// Divides the value by the largest power of a thousand it reaches, from 1e6 up to 1e45, and
    /// appends the long or short scale name; e.g. 2,500,000 becomes 2.5 and then "2.5 Million" (or
    /// "2.5 Mill"), while 15,600,000,000,000 becomes 15.6, printed N0 as "16 Trillion". The chain
    /// must stay ordered from largest threshold to smallest because the first match wins, and
    /// separators follow the current culture.
    /// </summary>
    public string ConvertNumberToNiceNumber(double newNumber, bool isLong = true) {
        string returnString = string.Empty;

        bool isNegative = false;

        // correct for negative
        if(newNumber < 0 ) {
            newNumber *= -1;
            isNegative = true;
        }

        double convertNumber = 0;
        // Values at or past 1e45 have no higher bracket, so the quotient is unbounded; 1e48 shows
        // as "1,000 Quattuordecillion".
        if (newNumber >= 1e45) {
            convertNumber = newNumber / 1e45;
            // The format is chosen from the truncated quotient, so 9.97 counts as 9 and prints
            // with one decimal as "10.0".
            returnString = convertNumber.ToString(GetDecimalPoints((int)convertNumber));
            if (isLong) {
                returnString += " Quattuordecillion";       
            } else {
                returnString += " Quat";
            }
        } else
        if (newNumber >= 1e42) {
            convertNumber = newNumber / 1e42;
            returnString = convertNumber.ToString(GetDecimalPoints((int)convertNumber));
            if (isLong) {
                returnString += " Tredecillion";       
            } else {
                returnString += " Tred";
            }
        } else
        if (newNumber >= 1e39) {
            convertNumber = newNumber/1e39;
            returnString = convertNumber.ToString(GetDecimalPoints((int)convertNumber));
            if (isLong) {
                returnString += " Duodecillion";       
            } else {
                returnString += " Duo";
            }
        } else 
        if (newNumber >= 1e36) {
            convertNumber = newNumber/1e36;
            returnString = convertNumber.ToString(GetDecimalPoints((int)convertNumber));
            if (isLong) {
                returnString += " Undecillion";       
            } else {
                returnString += " Unde";
            }
        } else 
        if (newNumber >= 1e33) {
            convertNumber = newNumber/1e33;
            returnString = convertNumber.ToString(GetDecimalPoints((int)convertNumber));
            if (isLong) {
                returnString += " Decillion";       
            } else {
                returnString += " Dec";
            }
        } else 
        if (newNumber >= 1e30) { 
            convertNumber = newNumber/1e30; 
            returnString = convertNumber.ToString(GetDecimalPoints((int)convertNumber));
            if (isLong) {
                returnString += " Nonillion";       
            } else {
                returnString += " Non";
            }
        } else 
        if (newNumber >= 1e27) { 
            convertNumber = newNumber/1e27; 
            returnString = convertNumber.ToString(GetDecimalPoints((int)convertNumber));
            if (isLong) {
                returnString += " Octillion";       
            } else {
                returnString += " Oct";
            }
        } else 
        if (newNumber >= 1e24) { 
            convertNumber = newNumber/1e24;
            returnString = convertNumber.ToString(GetDecimalPoints((int)convertNumber));
            if (isLong) {
                returnString += " Septillion";       
            } else {
                returnString += " Sept";
            }
        } else 
        if (newNumber >= 1e21) { 
            convertNumber = newNumber/1e21;
            returnString = convertNumber.ToString(GetDecimalPoints((int)convertNumber)); 
            if (isLong) {
                returnString += " Sextillion";       
            } else {
                returnString += " Sext";
            }
        } else 
        if (newNumber >= 1e18) { 

            convertNumber = newNumber/1e18;
            returnString = convertNumber.ToString(GetDecimalPoints((int)convertNumber)); 
            if (isLong) {
                returnString += " Quintillion";       
            } else {
                returnString += " Quint";
            }

        } else 
        if (newNumber >= 1e15) { 
            convertNumber = newNumber/1e15; 
            returnString = convertNumber.ToString(GetDecimalPoints((int)convertNumber));
            if (isLong) {
                returnString += " Quadrillion";       
            } else {
                returnString += " Quad";
            }
        } else 
        if (newNumber >= 1e12) { 
            convertNumber = newNumber/1e12; 
            returnString = convertNumber.ToString(GetDecimalPoints((int)convertNumber));
            if (isLong) {
                returnString += " Trillion";       
            } else {
                returnString += " Trill";
            }
        } else 
        if (newNumber >= 1e9) { 
            convertNumber = newNumber/1e9; 
            returnString = convertNumber.ToString(GetDecimalPoints((int)convertNumber));
            if (isLong) {
                returnString += " Billion";       
            } else {
                returnString += " Bill";
            }
        } else 
        if (newNumber >= 1e6) { 
            convertNumber = newNumber/1e6; 
            returnString = convertNumber.ToString(GetDecimalPoints((int)convertNumber));
            if (isLong) {
                returnString += " Million";       
            } else {
                returnString += " Mill";
            }
        } else {
            // Below a million the raw value is rounded to a whole number with group separators, so
            // 999,999.6 prints as "1,000,000" with no scale name.
            returnString = newNumber.ToString("N0");
        }
        if (isNegative) {
            returnString = "-" + returnString;
        }
        return returnString;
    }

    // adds st, nd, rd or th to number
    public string AddOrdinal(int num) {
        // Zero and negative numbers come back without a suffix.
        if (num <= 0) return num.ToString();

        // Numbers ending in 11, 12 or 13 take "th" before the last digit is checked, so 112 gives
        // "112th" while 21 gives "21st" and 102 gives "102nd".
        switch (num % 100) {
            case 11:
            case 12:
            case 13:
                return num + "th";
        }

        switch (num % 10) {
            case 1:
                return num + "st";
            case 2:
                return num + "nd";
            case 3:
                return num + "rd";
            default:
                return num + "th";
        }
    }
}
