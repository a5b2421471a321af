/*
 * Defines the record for one stage and builds the stage list from up to 48 JSON resources: six
 * areas of eight stages, at paths numbered from 1. Ids are given in order only to stages that
 * load, so a missing file leaves no gap. For example, if Area_1/stage_3 is absent, Area_1/stage_4
 * gets id 2. AllOpenData builds the same list but marks every stage cleared, open and unlocked.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

// ｽﾃｰｼﾞﾃﾞｰﾀの本体 1ﾌｧｲﾙ分
public class StageInfo
{
    public int id;                  // ID
    public string name;             // 名前
    public string description;      // 説明
    public int area;                // area_no エリア
    public int stage;               // stage_no ステージ
    public float hardness;          // 難しさ
    public float dropRate;          // てきのでる頻度?
    /// <summary>
    /// Created empty so that CreateData can append one entry per JSON element.
    /// </summary>
    public List<int> dropItem = new List<int>();     // ドロップアイテムID
    /// <summary>
    /// These arrays have fixed sizes of 3 and 2, and CreateData writes into them by index. A longer
    /// JSON array throws IndexOutOfRangeException, and a shorter one leaves the rest at 0.
    /// </summary>
    public float[] color = new float[3];    // ステージのテーマカラー
    public string bgImagePath;      // 背景イメージのパス
    public string bg2ImagePath;     // 背景イメージ2のパス
    public string fgImagePath;      // 前景イメージ
    public string texturePath;      // ワインの種類
    public int star;                // 獲得できるスター数
    public float[] goodBounds = new float[2];   // 難易度別成功確率:Good
    public float[] betterBounds = new float[2]; // 難易度別成功確率:Better
    public float[] bestBounds = new float[2];   // 難易度別成功確率:Best
    public bool isOpen;             // 開放されてるかどうか
    public bool isClear;            // 探索済みかどうか
    public bool isLock;             // アンロックされてるかどうか
    public int needStar;            // アンロックに必要なスターの数
    public int row;                 // row 格子の幅
    public int column;              // column 格子の高さ
    public int damageCount;         // 最大ダメージ回数
    public string bgmPath;          // bgmパス
}


// 全ﾌｧｲﾙﾃﾞｰﾀを読み込み、ﾘｽﾄに格納する
public class ReadStageInfo
{
    // 初期化
    public static List<StageInfo> InitData()
    {
        List<StageInfo> dataList = new List<StageInfo>();
        int id = 0;

        for (int area = 0; area < 6; area++)
        {
            for (int stage = 0; stage < 8; stage++)
            {
                // For example, area 0 and stage 0 read "Stage/Area_1/stage_1".
                Dictionary<string, object> json = JsonReader.Read("Stage/Area_" + (area + 1) + "/stage_" + (stage + 1));

                // idを含めて生成することに変更
                StageInfo data = CreateData(json, id);
                if (data == null)
                    continue;
                dataList.Add(data);

                // The id only advances after a stage is added, which keeps the ids dense.
                id++;
            }
        }

        return dataList;
    }

    // ｽﾃｰｼﾞをすべて開放し、探索済みにする
    public static List<StageInfo> AllOpenData()
    {
        List<StageInfo> dataList = new List<StageInfo>();
        int id = 0;

        for (int area = 0; area < 6; area++)
        {
            for (int stage = 0; stage < 8; stage++)
            {
                Dictionary<string, object> json = JsonReader.Read("Stage/Area_" + (area + 1) + "/stage_" + (stage + 1));

                // idを含めて生成することに変更
                StageInfo data = CreateData(json, id);
                if (data == null) continue;

                data.isClear = true;
                data.isOpen = true;
                data.isLock = false;

                dataList.Add(data);
                id++;
            }
        }

        return dataList;
    }

    // 1ﾌｧｲﾙずつﾃﾞｰﾀを読み込む
    public static StageInfo CreateData(Dictionary<string, object> json, int id)
    {
        if (json == null) return null;

        StageInfo data = new StageInfo();

        long areaNo = (long)json["area_no"];
        long stageNo = (long)json["stage_no"];
        // Read as double, so the reader must supply a double for hardness and drop_ratio.
        double hardness = (double)json["hardness"];
        double dropRate = (double)json["drop_ratio"];
        IList dropItem = (IList)json["drop_item"];
        IList color = (IList)json["color"];
        IList goodBounds = (IList)json["good_bounds"];
        IList betterBounds = (IList)json["better_bounds"];
        IList bestBounds = (IList)json["best_bounds"];
        long star = (long)json["star"];
        long isOpen = (long)json["is_open"];
        long isClear = (long)json["is_clear"];
        long needStar = (long)json["need_star"];
        long row = (long)json["row"];
        long column = (long)json["column"];

        // Not read from the JSON, so every stage gets a damageCount of 0.
        long damageCount = 0;

        data.name = (string)json["name"];
        // Always empty, because no description key is read.
        data.description = "";
        data.area = (int)areaNo;
        data.stage = (int)stageNo;
        data.hardness = (float)hardness;
        data.dropRate = (float)dropRate;
        for (int i = 0; i < dropItem.Count; i++)
        {
            // Each element is turned into a string and parsed, so it only needs to print as a
            // whole number. A value such as 1.5 makes int.Parse throw.
            data.dropItem.Add(int.Parse(dropItem[i].ToString()));
        }
        for (int i = 0; i < color.Count; i++)
        {
            data.color[i] = float.Parse(color[i].ToString());
        }
        for (int i = 0; i < goodBounds.Count; i++)
        {
            data.goodBounds[i] = float.Parse(goodBounds[i].ToString());
        }
        for (int i = 0; i < betterBounds.Count; i++)
        {
            data.betterBounds[i] = float.Parse(betterBounds[i].ToString());
        }
        for (int i = 0; i < bestBounds.Count; i++)
        {
            data.bestBounds[i] = float.Parse(bestBounds[i].ToString());
        }
        data.bgImagePath = (string)json["bg_image"];
        data.bg2ImagePath = (string)json["bg2_image"];
        data.fgImagePath = (string)json["fg_image"];
        data.texturePath = (string)json["texture"];
        data.bgmPath = (string)json["bgm"];
        data.star = (int)star;

        // Unlike the scenario loader, only exactly 1 counts as true here. For example, 2 gives a
        // closed stage.
        if (isOpen == 1) data.isOpen = true;
        else data.isOpen = false;

        if (isClear == 1) data.isClear = true;
        else data.isClear = false;

        data.needStar = (int)needStar;
        // The lock follows needStar, not isOpen. For example, 0 stars needed gives an unlocked
        // stage, and 5 gives a locked one.
        if (data.needStar == 0) data.isLock = false;
        else data.isLock = true;

        data.row = (int)row;
        data.column = (int)column;

        data.damageCount = (int)damageCount;

        // The id comes from the caller's counter, not from the JSON.
        data.id = id;


        return data;
    }
}
