/*
 * Seeds three starting backgrounds into save data, then runs the base manager's initialization,
 * and places each background side by side along the x axis. BuildingManager asks this manager for
 * one more background every fourth building.
 */
using UnityEngine;

public class BackgroundManager : EntityManager
{
    public GameEntity startBackGround1;
    public GameEntity startBackGround2;
    public GameEntity startBackGround3;

    void Start()
    {
        // Seeding runs before InitializeManager so the starting slots are already written when the
        // base initialization runs.
        SaveNewBackground(1, startBackGround1);
        SaveNewBackground(2, startBackGround2);
        SaveNewBackground(3, startBackGround3);
        InitializeManager();
    }

    private void SaveNewBackground(int number, GameEntity buildingToSave)
    {
        // A stored ID of 0 counts as an empty slot, so an existing save keeps its own background
        // in that slot.
        if(GetSaveManager().GetSaveData(identifier + number + "ID") == 0)
        {
            buildingToSave.SaveSpecificEntity(number);
        }
    }

    public override GameEntity PlaceGameEntity(GameEntity gameEntityToPlace)
    {
        // Backgrounds sit 160 units apart in placement order; for example, with two already
        // placed, the new one goes to x = 320.
        Transform newEntity = (Transform)Instantiate(gameEntityToPlace.transform, new Vector3(placedEntities.Count * 160, 0, 0), Quaternion.identity);

        BackgroundEntity backgroundToReturn = newEntity.GetComponent<BackgroundEntity>();

        placedEntities.Add(backgroundToReturn);

        return backgroundToReturn;
    }
}
