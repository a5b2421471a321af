/*
 * Saves and loads GameManager.sharedInstance.uData as JSON in save.json under the persistent data
 * folder; IncludeFields is needed because UserData holds public fields, not properties.
 */
using UnityEngine;
using System;
using System.IO;
using System.Text.Json;

// ｾｰﾌﾞﾃﾞｰﾀの読み書き
public class DataManager
{
    static readonly JsonSerializerOptions _options = new JsonSerializerOptions { IncludeFields = true };

    static string FilePath
    {
        get { return Path.Combine(Application.persistentDataPath, "save.json"); }
    }

    // 読み込めたらtrue
    public static bool LoadData()
    {
        // A missing file or bad JSON throws before the assignment, so uData is left as it was and
        // false is returned.
        try
        {
            GameManager.sharedInstance.uData = JsonSerializer.Deserialize<UserData>(File.ReadAllText(FilePath), _options);
            return true;
        }
        catch (Exception)
        {
            return false;
        }
    }

    public static void SaveData()
    {
        File.WriteAllText(FilePath, JsonSerializer.Serialize(GameManager.sharedInstance.uData, _options));
    }

    public static void RemoveData()
    {
        File.Delete(FilePath);
    }
}
