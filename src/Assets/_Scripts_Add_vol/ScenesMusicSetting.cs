/// <summary>
/// ScenesMusicSetting
///
/// チャンネルごとの音楽（BGM）設定
/// </summary>
public struct ScenesMusicSetting
{
    // ファイル名(パス)
    public string _path;
    // 再生シグナル
    public bool _playsig;
    // ループ再生
    public bool isLoop;
}
