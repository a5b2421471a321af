using System.Collections.Generic;

// ｾｰﾌﾞﾃﾞｰﾀの本体
public class UserData
{
    public List<ItemInfo> item;             // ｱｲﾃﾑ
    public List<StageInfo> stage;           // ｽﾃｰｼﾞ
    public List<ScenarioInfo> scenario;     // ｼﾅﾘｵ
    public int heart;                       // ﾊｰﾄの数
    public string heartUseTime;             // ﾊｰﾄ回復の起点時刻 満タンならnull
    public int execCount;                   // 起動回数
    public bool reviewed;                   // ﾚﾋﾞｭｰ済みか
    public float stageSelectScrollPlace;    // ｽﾃｰｼﾞ選択のｽｸﾛｰﾙ位置
    public bool IsEnableSound;              // ｻｳﾝﾄﾞ有効か
    public bool tutorialClear;              // ﾁｭｰﾄﾘｱﾙｸﾘｱ済みか
}
