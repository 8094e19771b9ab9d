/*
 * Holds the setup of one purchasable game entity, whose kind is given by entityType, and derives
 * its behaviour from that setup: the price of its nth copy, its saved slot and unlock state, and
 * the totals and display lines of its bonuses. Bonuses are parallel arrays sharing one index.
 * bonusType[x] names the kind, bonusAmount[x] gives its size, and bonusClass, bonusEntity or
 * bonusEntityType at x names the target when the kind needs one. Saving uses GetSaveManager() with
 * keys built from enum names, and cost reductions come from GetLevelManager(), both inherited from
 * GameClass. Subclasses hook in through OnReset, UpdateValues and the virtual text methods.
 */
using System;
using UnityEngine;

public class GameEntity : GameClass {

    public int maxAmount = 5; // default max amount of this building
    public string entityName;
    public string entityNamePlural;
    public bool patriotism = false;
    public int patriotismOrder = 0;
    public int patriotismCost = 0;
    public bool prize = false;
    public int prizeWeighting = 0;
    public bool costsCash = false;
    public int cashCost = 0;
    /// <summary>
    /// Slot index of this entity; together with entityType it forms the save key, so Building and 3
    /// give "Building3ID".
    /// </summary>
    public int entityNumber;
    public EntityType entityType;
    public EntityID entityID;
    public EntityClass entityClass;
    public string entityDesc;

    public bool possibleEntity = true;

    public Vector3 iconOffset = new Vector3(0, -0.7f, 2.4f);
    public Vector3 iconRotation = new Vector3(0, 0, 0);

    /// <summary>
    /// Multiplies the base price in GetCost, so 0 makes every copy free and 2 doubles it.
    /// </summary>
    public float entityCostModifier;

    /// <summary>
    /// Parallel bonus arrays, one bonus per index x, read as bonusType[x] with bonusAmount[x].
    /// bonusClass[x] is read for StatBonus, ReduceCostClass and IncreaseChance, bonusEntity[x] for
    /// BuildingBonus, and bonusEntityType[x] for ReduceCostType and IncreaseMax. Each of these
    /// arrays must therefore reach every index whose type reads it.
    /// </summary>
    public BonusType[] bonusType;
    public EntityClass[] bonusClass;
    public EntityID[] bonusEntity;
    public EntityType[] bonusEntityType;
    public float[] bonusAmount;

    public Transform holder;

    public int GetEntityNumber () {
        return entityNumber;
    }

    /// <summary>
    /// Clears this slot by saving 0 under its key, then runs the subclass OnReset hook and stops
    /// every coroutine running on this component.
    /// </summary>
    public void ResetEntity() {
        GetSaveManager().SaveData(Enum.GetName(typeof(EntityType), entityType) + entityNumber + "ID", 0);
        OnReset();
        StopAllCoroutines();
    }

    public virtual void OnReset() {
        // override for specific entity
    }

    /// <summary>
    /// Raises newModifier to the power numberToCheck - 1 by repeated multiplication, so (3, 10)
    /// gives 100, and any numberToCheck of 1 or less returns 1.
    /// </summary>
    public double GetModifier(int numberToCheck, float newModifier) {
        double mod = 1;
        for (int x = 1; x < numberToCheck; x++) {
            mod = mod * newModifier;
        }
        return mod;
    }

    public int GetPatriotismCost() {
        return patriotismCost;
    }

    /// <summary>
    /// Price of copy number n: a base of 420, or 320 for people and 360 for vehicles, whose
    /// exponent also starts two higher. The base is multiplied by entityCostModifier, by 10^(n +
    /// startModifier - 1) and by 1 + n²/20. The result is then cut by the level manager's
    /// percentage reductions for this class and type.
    /// </summary>
    public double GetCost(int numberToCheck) {
        double entityCost = 420;
        int startModifier = 0;
        switch (entityType) {
            case EntityType.Person:
                entityCost = 320;
                startModifier = 2;
                break;
            case EntityType.Vehicle:
                entityCost = 360;
                startModifier = 2;
                break;
        }
        double startFactor = 1;
        // With n = 2 and a modifier of 1, a building costs 420 × 10 × 1.2 = 5,040, while a person
        // with n = 0 costs 320 × 10 × 1 = 3,200.
        if (numberToCheck > 0) {
            startFactor = 1 + ((float)numberToCheck * numberToCheck) / 20f;
        }
        entityCost = entityCost * entityCostModifier * GetModifier(numberToCheck + startModifier, 10) * startFactor;
        float reduceCost = GetLevelManager().GetTotalReduceCostByClass(entityClass) + GetLevelManager().GetTotalReduceCostByType(entityType);
        // reduceCost is a percentage: 25 keeps 75% of the price, so 5,040 becomes 3,780.
        entityCost = (entityCost / 100) * (100 - reduceCost);
        return entityCost;
    }

    public void SetEntityNumber(int newEntityNumber) {
        entityNumber = newEntityNumber;
    }

    public string GetEntityName() {
        return entityName;
    }

    public string GetEntityDesc() {
        return entityDesc;
    }

    /// <summary>
    /// Joins the texts of the first three bonuses with line breaks; bonuses past index 2 are not
    /// shown, and an entity with no bonuses gives an empty string.
    /// </summary>
    public virtual string GetEntityText() {
        if (bonusType.Length > 0){
            if (bonusType.Length > 1) {
                if (bonusType.Length > 2) {
                    return GetBonusText(0) + "\n" + GetBonusText(1) + "\n" + GetBonusText(2);
                } else {
                    return GetBonusText(0) + "\n" + GetBonusText(1);
                }
            } else {
                return GetBonusText(0);
            }
        } else {
            return string.Empty;
        }
    }

    /// <summary>
    /// By default a prize shows only the first bonus line.
    /// </summary>
    public virtual string GetPrizeText() {
        return GetEntityText1();
    }

    /// <summary>
    /// GetEntityText1, 2 and 3 each return the bonus line at index 0, 1 or 2, or an empty string
    /// when the entity has fewer bonuses.
    /// </summary>
    public virtual string GetEntityText1() {
        if (bonusType.Length > 0) {
            return GetBonusText(0);
        } else {
            return string.Empty;
        }
    }

    public virtual string GetEntityText2() {
        if (bonusType.Length > 1) {
            return GetBonusText(1);
        } else {
            return string.Empty;
        }
    }

    public virtual string GetEntityText3() {
        if (bonusType.Length > 2) {
            return GetBonusText(2);
        } else {
            return string.Empty;
        }
    }

    public EntityID GetEntityID() {
        return entityID;
    }

    /// <summary>
    /// Writes this entity's ID under another slot's key; SaveEntity writes to its own
    /// entityNumber's key, and ResetEntity writes 0 to that same key.
    /// </summary>
    public void SaveSpecificEntity(int newEntityNumber) {
        GetSaveManager().SaveData(Enum.GetName(typeof(EntityType), entityType) + newEntityNumber + "ID", (int)entityID);
    }

    public void SaveEntity() {
        GetSaveManager().SaveData(Enum.GetName(typeof(EntityType), entityType) + entityNumber + "ID", (int)entityID);
    }

    /// <summary>
    /// Unlock state is stored per entity ID under the enum's name, apart from slot keys, and
    /// IsEntityUnlocked counts only a stored 1 as unlocked.
    /// </summary>
    public virtual void UnlockEntity() {
         GetSaveManager().SaveData(Enum.GetName(typeof(EntityID), entityID), 1);
    }

    public bool IsEntityUnlocked() {
        if (GetSaveManager().GetSaveData(Enum.GetName(typeof(EntityID), entityID)) == 1) {
            return true;
        } else {
            return false;
        }
    }

    /// <summary>
    /// Sums bonusAmount over every Happiness entry, keeping fractions; an entity with no such entry
    /// gives 0.
    /// </summary>
    public float GetBonusHappiness () {
        float total = 0;
        if (bonusType.Length > 0) {
            for (int x = 0; x < bonusType.Length; x++) {
                if (bonusType[x] == BonusType.Happiness) {
                    total += bonusAmount[x];
                }
            }
        }
        return total;
    }

    /// <summary>
    /// Each matching amount is cut to an int before it is added, so 2.5 and 2.5 sum to 4, not 5.
    /// The same cut applies in the tap, street value, flag, increase max, add cash and increase
    /// chance totals.
    /// </summary>
    public float GetBonusPerSecValue() {
        float total = 0;
        if (bonusType.Length > 0) {
            for (int x = 0; x < bonusType.Length; x++) {
                if (bonusType[x] == BonusType.PerSecBonus) {
                    total += (int) bonusAmount[x];
                }
            }
        }
        return total;
    }

    public float GetBonusTapValue() {
        float total = 0;
        if (bonusType.Length > 0) {
            for (int x = 0; x < bonusType.Length; x++) {
                if (bonusType[x] == BonusType.TapBonus) {
                    total += (int) bonusAmount[x];
                }
            }
        }
        return total;
    }

    /// <summary>
    /// The total is kept as an int and widened to float on return.
    /// </summary>
    public float GetBonusStreetValue() {
        int total = 0;
        if (bonusType.Length > 0) {
            for (int x = 0; x < bonusType.Length; x++) {
                if (bonusType[x] == BonusType.BonusStreetValue) {
                    total += (int) bonusAmount[x];
                }
            }
        }
        return total;
    }

    public int GetBonusFlag() {
        int total = 0;
        if (bonusType.Length > 0) {
            for (int x = 0; x < bonusType.Length; x++) {
                if (bonusType[x] == BonusType.BonusFlags) {
                    total += (int) bonusAmount[x];
                }
            }
        }
        return total;
    }

    /// <summary>
    /// Only StatBonus entries whose bonusClass equals the given class count, and amounts keep their
    /// fractions, as in the building bonus and both reduce cost totals.
    /// </summary>
    public float GetBonusStatBonus(EntityClass classBonus) {
        float total = 0;
        if (bonusType.Length > 0) {
            for (int x = 0; x < bonusType.Length; x++) {
                if (bonusType[x] == BonusType.StatBonus) {
                    if (bonusClass[x] == classBonus) {
                        total += bonusAmount[x];
                    }
                }
            }
        }
        return total;
    }

    /// <summary>
    /// Matches BuildingBonus entries by their bonusEntity against the given ID.
    /// </summary>
    public float GetBuildingSpecficBonus(EntityID buildingType) {
        float total = 0;
        if (bonusType.Length > 0) {
            for (int x = 0; x < bonusType.Length; x++) {
                if (bonusType[x] == BonusType.BuildingBonus) {
                    if (bonusEntity[x] == buildingType) {
                        total += bonusAmount[x];
                    }
                }
            }
        }
        return total;
    }

    /// <summary>
    /// Sums ReduceCostType amounts whose bonusEntityType equals typeToCheck; the values are
    /// percentages, as the matching text "Reduce ... cost by N%" shows.
    /// </summary>
    public float GetReduceCostByType(EntityType typeToCheck) {
        float total = 0;
        if (bonusType.Length > 0) {
            for (int x = 0; x < bonusType.Length; x++) {
                if (bonusType[x] == BonusType.ReduceCostType ) {
                    if (bonusEntityType[x] == typeToCheck) {
                        total += bonusAmount[x];
                    }
                }
            }
        }
        return total;
    }

    public float GetReduceCostByClass(EntityClass classToCheck) {
        float total = 0;
        if (bonusType.Length > 0) {
            for (int x = 0; x < bonusType.Length; x++) {
                if (bonusType[x] == BonusType.ReduceCostClass ) {
                    if (bonusClass[x] == classToCheck) {
                        total += bonusAmount[x];
                    }
                }
            }
        }
        return total;
    }

    /// <summary>
    /// Adds up IncreaseMax entries for the given type, so negative amounts lower the total.
    /// </summary>
    public int GetIncreaseMax(EntityType typeToCheck) {
        int total = 0;
        if (bonusType.Length > 0) {
            for (int x = 0; x < bonusType.Length; x++) {
                if (bonusType[x] == BonusType.IncreaseMax ) {
                    if (bonusEntityType[x] == typeToCheck) {
                        total += (int)bonusAmount[x];
                    }
                }
            }
        }
        return total;
    }

    public int GetAddCash() {
        int total = 0;
        if (bonusType.Length > 0) {
            for (int x = 0; x < bonusType.Length; x++) {
                if (bonusType[x] == BonusType.AddCash) {
                    total += (int) bonusAmount[x];
                }
            }
        }
        return total;
    }

    /// <summary>
    /// The total is built as an int, so only the whole part of each amount counts before it is
    /// returned as a float.
    /// </summary>
    public float GetIncreaseChance(EntityClass classToCheck) {
        int total = 0;
        if (bonusType.Length > 0) {
            for (int x = 0; x < bonusType.Length; x++) {
                if (bonusType[x] == BonusType.IncreaseChance ) {
                    if (bonusClass[x] == classToCheck) {
                        total += (int)bonusAmount[x];
                    }
                }
            }
        }
        return total;
    }

    public virtual void UpdateValues() { }

    /// <summary>
    /// Sends one bonus index to the formatter for its type, and a type without a case gives an
    /// empty string. The index must lie within bonusType, and each formatter reads the same index
    /// from the parallel arrays.
    /// </summary>
    public string GetBonusText(int bonusNumber) {
        string returnString = string.Empty;
        switch (bonusType[bonusNumber]) {
            case BonusType.Happiness:
                returnString = GetHappinessText(bonusNumber);
                break;
            case BonusType.StatBonus:
                returnString = GetStatBonusText(bonusNumber);	
                break;
            case BonusType.BuildingBonus:
                returnString = GetBuildingBonusText (bonusNumber);
                break;
            case BonusType.BonusStreetValue:
                returnString = GetStreetValueText (bonusNumber);
                break;
            case BonusType.DoubleNextBuilding:
                returnString = GetDoubleNextBuildingText ();
                break;
            case BonusType.BonusFlags:
                returnString = GetBonusFlagText(bonusNumber);
                break;
            case BonusType.TapBonus:
                returnString = GetPerTapText(bonusNumber);
                break;
            case BonusType.PerSecBonus:
                returnString = GetPerSecText(bonusNumber);
                break;
            case BonusType.IncreaseChance:
                returnString = GetIncreaseChanceText(bonusNumber);
                break;
            case BonusType.AddCash:
                returnString = GetAddCashText(bonusNumber);
                break;
            case BonusType.ReduceCostType:
                returnString = GetReduceCostTypeText(bonusNumber);
                break;
            case BonusType.IncreaseMax:
                returnString = GetIncreaseMaxText(bonusNumber);
                break;
            case BonusType.ReduceCostClass:
                returnString = GetReduceCostClassText(bonusNumber);
                break;
        }
            
        return returnString;
    }

    /// <summary>
    /// Positive amounts show green with a plus sign, while zero and negative ones show red with the
    /// number as is, so -1 shows "-1" and 0 a red "0". The add cash, per sec, per tap, happiness,
    /// stat bonus and increase chance texts follow the same rule.
    /// </summary>
    private string GetIncreaseMaxText(int bonusNumber) {
        if (bonusAmount[bonusNumber] > 0) {
            return "<color=#00ff00ff>+" + bonusAmount[bonusNumber] + "</color> max no. of " + GetEntityTypeName(bonusEntityType[bonusNumber], true);
        } else {
            return "<color=#ff0000>" + bonusAmount[bonusNumber] + "</color> max no. of " + GetEntityTypeName(bonusEntityType[bonusNumber], true);
        }
    }

    /// <summary>
    /// The reduce cost, flag, street value and building texts are always green and skip the sign
    /// check.
    /// </summary>
    private string GetReduceCostTypeText(int bonusNumber) {
        return "Reduce " + GetEntityTypeName(bonusEntityType[bonusNumber], true) + " cost by <color=#00ff00ff>" + bonusAmount[bonusNumber] + "%</color>";
    }

    private string GetReduceCostClassText(int bonusNumber) {
        return "Reduce " + GetEntityClassName(bonusClass[bonusNumber], true) + " cost by <color=#00ff00ff>" + bonusAmount[bonusNumber] + "%</color>";
    }

    private string GetAddCashText (int bonusNumber) {
        if (bonusAmount[bonusNumber] > 0) {
            return "<color=#00ff00ff>+" + bonusAmount[bonusNumber] + "</color> cash to street value";
        } else {
            return "<color=#ff0000>"+ bonusAmount[bonusNumber] +"</color> cash to street value";
        }
    }

    private string GetPerSecText(int bonusNumber) {
        if (bonusAmount[bonusNumber] > 0) {
            return "<color=#00ff00ff>+" + bonusAmount[bonusNumber] + "%</color> per sec";
        } else {
            return "<color=#ff0000>" + bonusAmount[bonusNumber] + "%</color> per sec";
        }
    }

    private string GetPerTapText(int bonusNumber) {
        if (bonusAmount[bonusNumber] > 0) {
            return "<color=#00ff00ff>+" + bonusAmount[bonusNumber] + "%</color> per tap";
        } else {
            return "<color=#ff0000>" + bonusAmount[bonusNumber] + "%</color> per tap";
        }
    }

    private string GetBonusFlagText(int bonusNumber) {
        return "Add <color=#00ff00ff>" + bonusAmount[bonusNumber] + "</color> flag to street value";
    }

    private string GetStreetValueText(int bonusNumber) {
        return "<color=#00ff00ff>+" + bonusAmount[bonusNumber] + "%</color> street value";
    }

    private string GetHappinessText(int bonusNumber) {
        if (bonusAmount[bonusNumber] > 0) {
            return "<color=#00ff00ff>+" + bonusAmount[bonusNumber] + "</color> Happiness";
        } else {
            return "<color=#ff0000>" + bonusAmount[bonusNumber] + "</color> Happiness";
        }
    }

    private string GetStatBonusText (int bonusNumber) {
        if (bonusAmount[bonusNumber] > 0) {
            return "<color=#00ff00ff>+" + bonusAmount[bonusNumber] + "% </color>" + GetEntityClassName(bonusClass[bonusNumber], true);
        } else {
            return "<color=#ff0000>" + bonusAmount[bonusNumber] + "% </color>" + GetEntityClassName(bonusClass[bonusNumber], true);
        }
    }

    private string GetIncreaseChanceText(int bonusNumber) {
        if (bonusAmount[bonusNumber] > 0) {
            return "<color=#00ff00ff>+" + bonusAmount[bonusNumber] + "%</color> 'chance' of " + GetEntityClassName(bonusClass[bonusNumber], true);
        } else {
            return "<color=#ff0000>" + bonusAmount[bonusNumber] + "%</color> 'chance' of " + GetEntityClassName(bonusClass[bonusNumber], true);
        }
    }

    /// <summary>
    /// Looks up the target entity through the building manager by its bonusEntity ID and uses its
    /// plural name, so the building manager must be available when the text is built.
    /// </summary>
    private string GetBuildingBonusText (int bonusNumber) {
        return "<color=#00ff00ff>+" + bonusAmount[bonusNumber] + "% </color>from all " + GetBuildingManager().GetSpecificEntityFromID(bonusEntity[bonusNumber]).entityNamePlural;
    }

    /// <summary>
    /// Takes no index, since this text shows no amount.
    /// </summary>
    private string GetDoubleNextBuildingText () {
        return "Double surrounding building's <color=#00ff00ff>$</color>";
    }
}
