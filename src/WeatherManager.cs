using System;
using LuaFramework;

/// <summary>
/// The main level's weather: CreateEffect picks one, records it on PlayerData and has the Lua UI
/// show its effect.
/// </summary>
public class WeatherManager
{
    // Weather ids are the index here plus one; 0 is no weather.
    private static readonly string[] Effects = { "Rain", "Snow", "Fog", "Leaves" };
    private static WeatherManager instance;

    public static WeatherManager GetInstance()
    {
        if (instance == null)
        {
            instance = new WeatherManager();
        }
        return instance;
    }

    public void CreateEffect()
    {
        int index = UnityEngine.Random.Range(0, Effects.Length);
        PlayerData playerData = PlayerData.GetInstance();
        playerData.currentWeatherID = index + 1;
        playerData.weatherChangeTime = DateTime.Now;
        Util.CallMethod("WeatherCtrl", "ShowEffect", Effects[index]);
    }
}
