using UnityEngine;

/// <summary>
/// ScenesMusic
///
/// BGM再生管理
/// </summary>
public class ScenesMusic
{
    //
    // 定数
    //

    private const bool LOG_BGM = false;

    //
    // メンバ
    //

    // BGMコントローラ：音楽再生
    private BGMController _bgmController;

    // フェードアウト用
    private BGMController _stopController;

    // 監督者：音楽（BGM）の適用中断中
    private int _inhibit;
    // チャンネル
    private int _channel;
    // ポーズ
    private int _paused;
    // 設定
    private ScenesMusicSetting[] _setting;

    /// <summary>
    /// ScenesMusic
    ///
    /// 音楽（BGM）管理構築
    /// </summary>
    /// <param name="channels">チャンネル</param>
    public ScenesMusic(int channels)
    {
        // 設定：初期化
        _setting = new ScenesMusicSetting[channels];
    }

    /// <summary>
    /// disable
    ///
    /// 音楽（BGM）の適用中断
    /// </summary>
    public void disable()
    {
        _inhibit++;
    }

    /// <summary>
    /// enable
    ///
    /// 音楽（BGM）の適用中断 解除
    /// </summary>
    public void enable()
    {
        _inhibit--;
    }

    /// <summary>
    /// isPlaying
    /// 
    /// 音楽（BGM）の再生中の状態を確認する
    /// </summary>
    /// <returns>再生中か</returns>
    public bool isPlaying()
    {
        // 音楽再生制御クラスのチェック
        // （オーディオソースとクリップが割り当てられていない場合は無い）
        if (_bgmController != null)
        {
            return _bgmController.IsPlaying;
        }

        // 再生が止まっている
        return false;
    }

    /// <summary>
    /// setChannel
    /// </summary>
    /// <param name="ch">チャンネル</param>
    public void setChannel(int ch)
    {
        // 変更なし
        if (_channel == ch)
        {
            return;
        }

        // BGMの停止
        stop();

        // チャンネルの更新
        _channel = ch;

        // 再生シグナルの有効化
        _setting[ch]._playsig = true;
    }

    /// <summary>
    /// play
    ///
    /// 音楽の再生
    /// </summary>
    /// <param name="ch">チャンネル</param>
    /// <param name="path">ファイル名</param>
    public void play(int ch, string path)
    {
        // パスの差異があれば
        if (_setting[ch]._path != path)
        {
            // 停止
            stop();
        }

        // パスの更新
        _setting[ch]._path = path;

        // 再生シグナルの有効化
        _setting[ch]._playsig = true;
    }

    /// <summary>
    /// stop
    ///
    /// 音楽の停止
    /// </summary>
    /// <param name="ch">チャンネル</param>
    public void stop(int ch)
    {
        // パスの削除
        _setting[ch]._path = null;

        // 再生シグナルの無効化
        _setting[ch]._playsig = false;

        // 再生中のチャンネルならBGMの停止
        if (_channel == ch)
        {
            stop();
        }
    }

    /// <summary>
    /// stop
    ///
    /// 音楽の停止
    /// </summary>
    public void stop()
    {
        if( _bgmController != null )
        {
            _stopController = _bgmController;
            _bgmController = null;
        }
    }

    /// <summary>
    /// pause
    ///
    /// 一時停止
    /// </summary>
    public void pause()
    {
        // 一時停止：インクリメント
        _paused++;

        // 再生中ではない：音楽再生制御クラスの存在チェック
        // （オーディオソースとクリップが割り当てられていない場合は無い）
        if (_bgmController == null)
        {
            return;
        }

        // 再生停止：一時停止する
        _bgmController.Pause();
    }

    /// <summary>
    /// unpause
    ///
    /// 一時停止解除
    /// </summary>
    public void unpause()
    {
        // 一時停止解除：デクリメント
        _paused--;

        // 停止中・一時停止中
        if (_inhibit > 0 || _paused > 0)
        {
            return;
        }

        // オーディオソースとクリップが割り当てられていない場合は無い
        if (_bgmController == null)
        {
            return;
        }

        _bgmController.Unpause();
    }

    public void SetLoop( bool isloop )
    {
        _setting[_channel].isLoop = isloop;
    }

    public float getVolume()
    {
        if (_bgmController == null)
        {
            return 0.0f;
        }
        return _bgmController.Volume;
    }

    public void setVolume( float val )
    {
        if (_bgmController == null)
        {
            return;
        }
        _bgmController.Volume = val;
    }

    /// <summary>
    /// update
    ///
    /// 音楽（BGM）監督者作業確認
    /// </summary>
    /// <param name="dt"></param>
    public void update(int dt)
    {
        if(_stopController != null)
        {
            _stopController.Stop();
            _stopController.Release();
            _stopController = null;
        }
        // フリーズ中：処理しない
        if (_inhibit > 0)
        {
            return;
        }
        // ポーズ中：処理しない
        if (_paused > 0)
        {
            return;
        }

        // 音楽再生制御クラスがインスタンス化されている
        if (_bgmController != null)
        {
            // ループ再生：再生が終わっていれば先頭から再生し直す
            if ((_bgmController.IsPlaying == false) && (_setting[_channel].isLoop == true))
            {
                //次回再生の設定
                _bgmController.Rewind();
                _bgmController.Play();
            }
            return;
        }

        // アクセスを減らす
        int channel = _channel;
        
        // 音楽再生シグナルが無効
        if(_setting[channel]._playsig == false)
        {
            return;
        }

        // ファイル名(パス)が空
        if(string.IsNullOrEmpty(_setting[channel]._path))
        {
            _setting[channel]._playsig = false;
            return;
        }
        
        // 音楽
        _bgmController = SoundManager.Instance.PreserveBGM(_setting[channel]._path);
        _bgmController.Play();
        _setting[channel]._playsig = false;
    }
}
