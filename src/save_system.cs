/*
 * Stores the game's data on disk: gameplay and settings each live as JSON in their own file under
 * Application.persistentDataPath, and every save overwrites the whole file. Gameplay can be
 * created, saved, loaded, checked and deleted; settings can be saved and loaded.
 */
using System;
using System.IO;

using UnityEngine;
public static class save_system
{
    public static void delete() => File.Delete(Application.persistentDataPath + "/gameplay.data");
    public static bool exist() => File.Exists(Application.persistentDataPath + "/gameplay.data");
    public static gameplay_data create(type type, float time, int health)
    {
        gameplay_data data = new(type, time, health);
        // Writing the fresh record replaces any earlier run, so the scene loaded next reads this
        // new game.
        File.WriteAllText(Application.persistentDataPath + "/gameplay.data", JsonUtility.ToJson(data));

        return data;
    }
    public static void save_gameplay(type type, spawner spawner, control control, skills skills, player player, gun gun, enemy[] enemy, item[] item)
    {
        gameplay_data data = new gameplay_data(type, spawner, control, skills, player, gun, enemy, item);
        File.WriteAllText(Application.persistentDataPath + "/gameplay.data", JsonUtility.ToJson(data));
    }
    public static void save_settings(settings settings)
    {
        settings_data data = new(settings);
        File.WriteAllText(Application.persistentDataPath + "/settings.data", JsonUtility.ToJson(data));
    }
    public static settings_data load_settings()
    {
        string path = Application.persistentDataPath + "/settings.data";
        if (File.Exists(path))
        {
            try
            {
                settings_data data = JsonUtility.FromJson<settings_data>(File.ReadAllText(path));
                if (data != null) return data;
            }
            catch (ArgumentException) { }
        }

        // A missing file, unparsable JSON or a null result all fall back to default settings, so
        // callers always get an object.
        return new settings_data();
    }

    public static gameplay_data load_game()
    {
        string path = Application.persistentDataPath + "/gameplay.data";
        if (File.Exists(path))
        {
            try
            {
                return JsonUtility.FromJson<gameplay_data>(File.ReadAllText(path));
            }
            catch (ArgumentException) { }
        }

        // Unlike settings, a missing or unreadable gameplay file yields null, and the caller must
        // handle it.
        return null;
    }
}
