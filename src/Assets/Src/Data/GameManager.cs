/*
 * Holds one shared instance with the save data, the current area, stage and scenario choices, and
 * game tuning values; InitData writes first-run values into the save's simple fields and SetHeart
 * changes hearts within 0 to 5. The share message lists hold 48 stage lines, eight per area for
 * areas 1 to 6 in order, and 8 scenario lines from prologue to epilogue.
 */
using UnityEngine;

// ｹﾞｰﾑ全体で共有するﾃﾞｰﾀ
public class GameManager
{
    /// <summary>
    /// Created when the class is first used and shared by every scene.
    /// </summary>
    public static GameManager sharedInstance = new GameManager();

    public UserData uData = new UserData();     // ｾｰﾌﾞﾃﾞｰﾀ
    public int selectArea;                      // 選択中のｴﾘｱ
    public int selectStage;                     // 選択中のｽﾃｰｼﾞ(通し番号)
    public int selectScenario;                  // 選択中のｼﾅﾘｵ
    public bool isBackMainGame;                 // ﾒｲﾝｹﾞｰﾑから戻ったか
    public bool debugMode;                      // ﾃﾞﾊﾞｯｸﾞﾓｰﾄﾞ
    public float ingameTime = 60f;              // ｹﾞｰﾑ時間(秒)
    /// <summary>
    /// SharpenObject turns the target by at most this many degrees per frame toward its goal.
    /// </summary>
    public float rotateSpeed = 20f;             // ﾀｰｹﾞｯﾄの回転速度
    /// <summary>
    /// Starting upward speed of a hop per frame; SharpenObject lowers it by 0.01 each frame.
    /// </summary>
    public float jumpSpeed = 0.046f;            // ﾀｰｹﾞｯﾄの跳ねる速さ
    public bool isEnablePowerGauge;             // ﾊﾟﾜｰｹﾞｰｼﾞを使うか
    public bool isUseCharacterGauge;            // ｷｬﾗのﾊﾟﾜｰｹﾞｰｼﾞを使うか

    // ｽﾃｰｼﾞｸﾘｱのｼｪｱ文
    public static string[] STAGE_SHARE_MESSAGE_LIST = {
        "尖らせろ！ エリア1-1をクリア！", "尖らせろ！ エリア1-2をクリア！", "尖らせろ！ エリア1-3をクリア！", "尖らせろ！ エリア1-4をクリア！",
        "尖らせろ！ エリア1-5をクリア！", "尖らせろ！ エリア1-6をクリア！", "尖らせろ！ エリア1-7をクリア！", "尖らせろ！ エリア1-8をクリア！",
        "尖らせろ！ エリア2-1をクリア！", "尖らせろ！ エリア2-2をクリア！", "尖らせろ！ エリア2-3をクリア！", "尖らせろ！ エリア2-4をクリア！",
        "尖らせろ！ エリア2-5をクリア！", "尖らせろ！ エリア2-6をクリア！", "尖らせろ！ エリア2-7をクリア！", "尖らせろ！ エリア2-8をクリア！",
        "尖らせろ！ エリア3-1をクリア！", "尖らせろ！ エリア3-2をクリア！", "尖らせろ！ エリア3-3をクリア！", "尖らせろ！ エリア3-4をクリア！",
        "尖らせろ！ エリア3-5をクリア！", "尖らせろ！ エリア3-6をクリア！", "尖らせろ！ エリア3-7をクリア！", "尖らせろ！ エリア3-8をクリア！",
        "尖らせろ！ エリア4-1をクリア！", "尖らせろ！ エリア4-2をクリア！", "尖らせろ！ エリア4-3をクリア！", "尖らせろ！ エリア4-4をクリア！",
        "尖らせろ！ エリア4-5をクリア！", "尖らせろ！ エリア4-6をクリア！", "尖らせろ！ エリア4-7をクリア！", "尖らせろ！ エリア4-8をクリア！",
        "尖らせろ！ エリア5-1をクリア！", "尖らせろ！ エリア5-2をクリア！", "尖らせろ！ エリア5-3をクリア！", "尖らせろ！ エリア5-4をクリア！",
        "尖らせろ！ エリア5-5をクリア！", "尖らせろ！ エリア5-6をクリア！", "尖らせろ！ エリア5-7をクリア！", "尖らせろ！ エリア5-8をクリア！",
        "尖らせろ！ エリア6-1をクリア！", "尖らせろ！ エリア6-2をクリア！", "尖らせろ！ エリア6-3をクリア！", "尖らせろ！ エリア6-4をクリア！",
        "尖らせろ！ エリア6-5をクリア！", "尖らせろ！ エリア6-6をクリア！", "尖らせろ！ エリア6-7をクリア！", "尖らせろ！ エリア6-8をクリア！"
    };

    // ｼﾅﾘｵのｼｪｱ文
    public static string[] SCENARIO_SHARE_MESSAGE_LIST = {
        "尖らせろ！ プロローグを読んだ！",
        "尖らせろ！ 第1話を読んだ！",
        "尖らせろ！ 第2話を読んだ！",
        "尖らせろ！ 第3話を読んだ！",
        "尖らせろ！ 第4話を読んだ！",
        "尖らせろ！ 第5話を読んだ！",
        "尖らせろ！ 第6話を読んだ！",
        "尖らせろ！ エピローグを読んだ！"
    };

    // 初回起動時の値
    public static void InitData()
    {
        // Only these fields are reset; the item, stage and scenario lists are filled separately,
        // as TutorialDirector does before calling this.
        UserData data = sharedInstance.uData;
        data.heart = 5;
        data.heartUseTime = null;
        data.execCount = 0;
        data.reviewed = false;
        data.stageSelectScrollPlace = 0f;
        data.IsEnableSound = true;
        data.tutorialClear = false;
    }

    // ﾊｰﾄを増減する(0～5)
    public static void SetHeart(int diff)
    {
        // Hearts at 4 plus 3 give 5; hearts at 1 minus 2 give 0.
        sharedInstance.uData.heart = Mathf.Clamp(sharedInstance.uData.heart + diff, 0, 5);
    }
}
