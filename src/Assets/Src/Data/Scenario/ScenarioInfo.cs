/*
 * Defines the record for one scenario and builds the scenario list from eight JSON resources,
 * scenario_0 to scenario_7. InitData keeps the open and read flags stored in each file.
 * AllOpenData overrides them so every loaded scenario is open, unlocked and read. Both methods
 * skip any index whose JSON read returns null. The list can then be shorter than eight, and later
 * list positions no longer match file indices.
 */
using UnityEngine;
using System.Collections.Generic;

// ｼﾅﾘｵﾃﾞｰﾀの本体 1ﾌｧｲﾙ分
public class ScenarioInfo
{
    public int id;                  // ID
    public int line;                // ｼﾅﾘｵの行数
    public string title;            // ｼﾅﾘｵ題
    public string text;             // 本文
    public int needStar;            // ｽﾃｰｼﾞｸﾘｱするのに必要なｽﾀｰ数
    public bool isOpen;             // 開放されてるかどうか
    /// <summary>
    /// Not stored in the JSON. CreateData sets it to the opposite of isOpen.
    /// </summary>
    public bool isLock;             // 解除されてるかどうか
    public bool isRead;             // 開放済みか
}

// 全ﾌｧｲﾙﾃﾞｰﾀを読み込み、ﾘｽﾄに格納する
public class ReadScenarioInfo
{
    // 初期化
    public static List<ScenarioInfo> InitData()
    {
        List<ScenarioInfo> dataList = new List<ScenarioInfo>();
        int num = 8;

        for (int idx = 0; idx < num; idx++)
        {
            Dictionary<string, object> json = JsonReader.Read("Stage/Scenario/scenario_" + idx);
            ScenarioInfo data = CreateData(json);
            if (data == null) continue;
            dataList.Add(data);
        }

        return dataList;
    }

    // ｼﾅﾘｵをすべて読めることにする
    public static List<ScenarioInfo> AllOpenData()
    {
        List<ScenarioInfo> dataList = new List<ScenarioInfo>();
        int num = 8;

        for (int idx = 0; idx < num; idx++)
        {
            Dictionary<string, object> json = JsonReader.Read("Stage/Scenario/scenario_" + idx);
            ScenarioInfo data = CreateData(json);
            if (data == null) continue;

            data.isLock = false;
            data.isOpen = true;
            data.isRead = true;

            dataList.Add(data);
        }

        return dataList;
    }

    // 1ﾌｧｲﾙずつﾃﾞｰﾀを読み込む
    public static ScenarioInfo CreateData(Dictionary<string, object> json)
    {
        // A null JSON gives null, and both list builders skip it.
        if (json == null) return null;

        ScenarioInfo data = new ScenarioInfo();

        // Integer fields are unboxed as long, so the reader must supply long for these keys or the
        // cast throws. A missing key makes the dictionary indexer throw.
        long id = (long)json["id"];
        long needStar = (long)json["need_star"];
        long isOpen = (long)json["is_open"];
        long isRead = (long)json["is_read"];

        data.id = (int)id;
        data.title = (string)json["title"];
        data.text = (string)json["text"];
        data.needStar = (int)needStar;

        // Any nonzero is_open counts as open. For example, 2 gives an open, unlocked scenario.
        if (isOpen == 0) data.isOpen = false;
        else data.isOpen = true;

        if (isRead == 0) data.isRead = false;
        else data.isRead = true;

        if (isOpen == 0) data.isLock = true;
        else data.isLock = false;

        return data;
    }
}
