/*
 * A game entity whose unlock raises a level stored through the save manager, under its entity
 * class name followed by LVL. Each level adds 5 to the permanent stat boost, so level 3 gives 15.
 */
using UnityEngine;

public class StatEntity : GameEntity {

    // Unlock Entity
    public override void UnlockEntity() {
        IncreaseLevel();
    }

    // Stat
    public void IncreaseLevel() {
        SetLevel(GetLevel() + 1);
    }

    public void SetLevel(int level) {
        GetSaveManager().SaveData(System.Enum.GetName(typeof(EntityClass), entityClass) + "LVL", level);
    }

    public int GetLevel() {
        return GetSaveManager().GetSaveData(System.Enum.GetName(typeof(EntityClass), entityClass) + "LVL");
    }

    public float GetPermanentStatBoost() {
        return GetLevel() * 5.0f;
    }

    // UI Text
    public override string GetPrizeText() {
        return entityDesc;
    }
}
