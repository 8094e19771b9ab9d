/*
 * Stores mayor phrases and returns one chosen uniformly at random.
 */
using UnityEngine;

public class MayorEntity : GameEntity
{
    public string[] randomMayorPhrases;

    public string GetRandomMayorPhrase()
    {
        return randomMayorPhrases[Random.Range(0, randomMayorPhrases.Length)];
    }
}
