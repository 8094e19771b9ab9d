/*
 * Wraps PlayerPrefs with typed save and load calls keyed by the given string. Ints, floats and
 * strings map straight onto PlayerPrefs calls. Doubles are stored as text, because PlayerPrefs has
 * no double type.
 */
using UnityEngine;
using System;
using UnityEngine.Events;

public class SaveManager : GameClass {

    //int
    public void SaveData(string saveString, int saveValue) {
        PlayerPrefs.SetInt(saveString, saveValue);
    }

    public int GetSaveData(string saveString) {
        return PlayerPrefs.GetInt(saveString);
    }

    //double
    public void SaveDataDouble(string saveString, double value) {
        PlayerPrefs.SetString(saveString, value.ToString());
    }

    public double GetSaveDataDouble(string saveString) {
        // A missing key reads back as an empty string, which returns 0.0 instead of reaching
        // Convert.
        if (PlayerPrefs.GetString(saveString) == string.Empty) {
            return 0.0;
        } else {
            return Convert.ToDouble(PlayerPrefs.GetString(saveString));
        }
    }

    //string
    public void SaveDataString(string saveString, string saveValue) {
        PlayerPrefs.SetString(saveString, saveValue);
    }

    public string GetSaveDataString(string saveString) {
        return PlayerPrefs.GetString(saveString);
    }

    //float
    public void SaveDataFloat(string saveString, float saveValue) {
        PlayerPrefs.SetFloat(saveString, saveValue);
    }

    public float GetSaveDataFloat(string saveString) {
        return PlayerPrefs.GetFloat(saveString);
    }
}
