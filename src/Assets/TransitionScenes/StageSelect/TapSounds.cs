/// <summary>
/// Sound effect index constants; NORMAL_BUTTON is index 0.
/// </summary>
public static class TapSounds
{
    // 各シーンが最初に読み込むSE（MainGame/se/select）
    public const int NORMAL_BUTTON = 0;
}
