/*
 * Keeps one persistent sound manager with three BGM controllers and, when SE or voice clips are
 * registered, Polyphony SE and Polyphony voice controllers, all built on this GameObject. Each
 * frame it passes RealDateTime's delta time to every controller and, when _se is non-empty, pushes
 * the mute flag and volume fields onto them, so the fade coroutines only change those fields.
 * Callers play directly by path or index, or reserve a controller with a Preserve method, which
 * marks it IsAllocated so free-slot searches skip it until Release. _bgmPlayingLine picks the
 * active BGM line.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class SoundManager : MonoBehaviour
{
    private const bool LOG_SE = false;
    private const bool LOG_TRANSIT = false;
    /// <summary>
    /// Starting pool size; Awake creates Polyphony SE and voice controllers.
    /// </summary>
    public const int SIMULTANEOUS = 25;
	private const float DEFAULT_VOLUME = 1.0f;

	/// <summary>
	/// Set in Awake by the first manager; later ones destroy themselves.
	/// </summary>
	public static SoundManager Instance = null;
	public float Progress { get; set; }
	public bool isFadeEnd { get; set; }

	GameManager gameManager = GameManager.sharedInstance;

	#region Property
	#region BGM
	[SerializeField, Range( 0.0f, 1.0f )] float _BGMVolume1 = DEFAULT_VOLUME;
	[SerializeField, Range( 0.0f, 1.0f )] float _BGMVolume2 = DEFAULT_VOLUME;
    [SerializeField] bool _isBGM_Loop = true;
	bool _isBGMPlaying = true;
	
	public float VolumeBGM1 {
		get { return _BGMVolume1; }
		set { _BGMVolume1 = value; }
	}

	public float VolumeBGM2 {
		get { return _BGMVolume2; }
		set { _BGMVolume2 = value; }
	}

	public bool isBGMPlaying {
		get { return _isBGMPlaying; }
		set { _isBGMPlaying = value; }
	}
	
	AudioSource _bgmSource;
	int _indexBGM;
	int _indexSE;
	int _indexVOICE;
	int _bgmPlayingLine;
	WWW www;
	#endregion

	#region SE
	[SerializeField, Range( 0.0f, 1.0f )] float _SEVolume = DEFAULT_VOLUME;
	[SerializeField] List<SoundEffect> _se = new List<SoundEffect>(); public List<SoundEffect> SEGet { get{ return _se; } }
	bool _isSEPlaying = true;

	public float VolumeSE {
		get { return _SEVolume; }
		set { _SEVolume = value; }
	}
	
	public bool isSEPlaying {
		get { return _isSEPlaying; }
		set { _isSEPlaying = value; }
	}
	#endregion

	#region VOICE
	[SerializeField, Range( 0.0f, 1.0f )] float _VOICEVolume = DEFAULT_VOLUME;
	[SerializeField] AudioClip[] _VOICE;
	bool _isVOICEPlaying = true;

	public float VolumeVOICE {
		get { return _VOICEVolume; }
		set { _VOICEVolume = value; }
	}

	public bool isVOICEPlaying {
		get { return _isVOICEPlaying; }
		set { _isVOICEPlaying = value; }
	}		
	#endregion
	#endregion

	private static GameObject _goMyself;
	private bool _paused;
	private int polyphony = SIMULTANEOUS;

	/// <summary>同時発音数.</summary>
	public int Polyphony {
		get { return polyphony; }
		set { polyphony = value; }
	}

	BGMController[] _bgmCtrlArr = new BGMController[3];
	List<SEController> _seCtrlList = new List<SEController>();
	List<VoiceController> _voiceCtrlList = new List<VoiceController>();

	[SerializeField] bool _isMute;
	[SerializeField] bool _isPause;
    public delegate void string_int_Delegate(string name, int id);
    public string_int_Delegate handler;

	[Serializable]
	public class SoundEffect
	{
		public AudioClip 	clip;
		public string 		filename;
		/// <summary>
		/// Priority numbers compare inversely: PlaySE and PreserveSE evict a busy controller only
		/// when its number is larger than the new clip's.
		/// </summary>
		public int 			priority = 128;
	}


	void Awake()
	{
		// A second manager logs a warning and destroys itself, leaving the existing Instance in
		// place.
		if(Instance != null) { Debug.LogWarning("SoundManager dubbed"); Destroy(gameObject); return;}
		Instance = this;
		if (_goMyself == null){
			// The first manager survives scene loads; _goMyself is static, so the check spans
			// scenes.
			DontDestroyOnLoad(gameObject);
			_goMyself = gameObject;
		} else {
			Destroy(gameObject);
		}

		isFadeEnd = true;
		this._bgmPlayingLine = 0;
		Progress = 0.0f;
		
		// BGM用のAudioSource生成
		for(int i=0;i<_bgmCtrlArr.Length;++i) { _bgmCtrlArr[i] = new BGMController(gameObject); }

		// With no SE and no voice clip registered, the SE and voice pools stay empty, so methods
		// that index them, such as PlaySE reading _seCtrlList[0], need at least one registered
		// clip.
		if(_se.Count != 0 || _VOICE.Length != 0) {

			// 25同時発音数
			for(int i=0;i<Polyphony;++i) { _seCtrlList.Add(new SEController(gameObject)); }
			
			// Voice用
			for(int i=0;i<Polyphony;++i) { _voiceCtrlList.Add(new VoiceController(gameObject)); }
			
		}
	}

	void OnDestroy()
	{
		// Only the registered manager clears Instance, so a destroyed duplicate does not erase the
		// live one.
		if(this != Instance) { return;}
		Instance = null;
	}

	void OnApplicationPause(bool pause)
	{
		// Repeated notifications of the same state are ignored, so Sleep and Resume calls stay
		// paired.
		if(_paused == pause) return;
		this._paused = pause;

		if(pause) {
			foreach(BGMController ctrl in _bgmCtrlArr) { ctrl.Sleep(); }
			foreach(SEController ctrl in _seCtrlList) { ctrl.Sleep(); }
			foreach(VoiceController ctrl in _voiceCtrlList) { ctrl.Sleep(); }
		} else {
			foreach(BGMController ctrl in _bgmCtrlArr) { ctrl.Resume(); }
			foreach(SEController ctrl in _seCtrlList) { ctrl.Resume(); }
			foreach(VoiceController ctrl in _voiceCtrlList) { ctrl.Resume(); }
		}
	}

	void Update()
	{
		int deltaTime = RealDateTime.Instance.DeltaTime;
		foreach(BGMController ctrl in _bgmCtrlArr) { ctrl.Update(deltaTime); }
		foreach(SEController ctrl in _seCtrlList)  { ctrl.Update(deltaTime); }
		foreach(VoiceController ctrl in _voiceCtrlList)  { ctrl.Update(deltaTime);}
		
		if (www != null){
			// While a WWW download is set, _bgmSource starts once its clip has loaded and is idle,
			// and Progress mirrors the download's progress.
			if (_bgmSource.clip != null && !_bgmSource.isPlaying && _bgmSource.clip.loadState == AudioDataLoadState.Loaded){
				_bgmSource.Play();
			}
			Progress = www.progress;
		}

		// Stop, mute and volume settings reach the controllers only when at least one SE is
		// registered; the fades depend on this.
		if(_se.Count != 0) {
			// サウンド再生を途中で止める処理
			if(!this._isBGMPlaying) { this.StopBGM(false);}
			
			// ミュートになった場合
			foreach(BGMController ctrl in _bgmCtrlArr) { ctrl.IsMute = _isMute; }
			foreach(SEController  ctrl in _seCtrlList)  { ctrl.IsMute = _isMute; }
			foreach(VoiceController ctrl in _voiceCtrlList)  { ctrl.IsMute = _isMute;}

			// ボリューム変更
			foreach(BGMController ctrl in _bgmCtrlArr) { ctrl.Volume = (ctrl == _bgmCtrlArr[0]) ? _BGMVolume1 : _BGMVolume2; }
			// Only idle, reserved SE controllers take the global SE volume, so a playing SE keeps
			// the VolumeSE * vol that PlaySE gave it.
			foreach(SEController  ctrl in _seCtrlList)  { if(ctrl.IsPlaying == false) if(ctrl.IsAllocated == true) ctrl.Volume = _SEVolume; }
			foreach(VoiceController ctrl in _voiceCtrlList)  { ctrl.Volume = _VOICEVolume;}
		}
	}

	void OnValidate()
	{

	}

	#region BGM
	/// <summary>BGMを再生（Resources直パス）.</summary>
	/// <param name="path">Resources直パス.</param>
	public void PlayBGM(string path)
	{
		if(!_isBGMPlaying) {
			Debug.Log("再生設定がOFFになっています");
			return;
		}

		// Plays only on the active line, and only when that line is idle and not reserved;
		// otherwise nothing happens.
		if(_bgmCtrlArr[this._bgmPlayingLine].IsPlaying) { return; }
		if(_bgmCtrlArr[this._bgmPlayingLine].IsAllocated) {
			Debug.Log("BGMコントローラ 他の用途で占有されている");
			return;
		}

		var clip = Resources.Load(path) as AudioClip;
		if(clip == null) {
			Debug.LogError("無効なサウンドデータ: " + path);
			return;
		}

		_bgmCtrlArr[this._bgmPlayingLine].SetClip(clip);
		_bgmCtrlArr[this._bgmPlayingLine].Play();
	}

	/// <summary>BGMコントローラ確保.</summary>
	/// <returns></returns>
	public BGMController PreserveBGM()
	{
		// Returns the first controller that is neither playing nor reserved and marks it reserved;
		// the caller holds it until Release.
		foreach(BGMController ctrl in _bgmCtrlArr) {
			if(ctrl.IsPlaying ) { continue; }
			if(ctrl.IsAllocated) { continue; }
			
			ctrl.IsAllocated = true;
			return ctrl;
		}

		Debug.LogWarning("空いているBGMコントローラーがありません");
		return null;
	}
	
	/// <summary>BGM再生.</summary>
	/// <param name="clip">AudioClip.</param>
	public BGMController PreserveBGM(AudioClip clip)
	{
		BGMController ctrl = PreserveBGM();
		if(ctrl == null) { return null; }
		ctrl.SetClip(clip);
		return ctrl;
	}

	/// <summary>BGM再生.</summary>
	/// <param name="path">Resources直パス</param>
	public BGMController PreserveBGM(string path)
	{
		var clip = Resources.Load(path) as AudioClip;
		if(clip == null) {
			Debug.LogError("無効なサウンドデータ: " + path);
			return null;
		}
		return PreserveBGM( clip );
	}

	/// <summary>BGM停止.</summary>
	/// <param name="fadeout">フェードアウト設定.</param>
	/// <param name="duration">フェードアウト時間.</param>
	public void StopBGM(bool fadeout, float duration = 1.0f)
	{
		if(fadeout == true) {
			// The string names the private Fadeout coroutine below.
			HeCoroutine.Start(Instance, "Fadeout", duration);
		} else {
			_bgmCtrlArr[this._bgmPlayingLine].Stop();
		}
	}

	/// <summary>BGM切替.</summary>
	/// <param name="crossfade">クロスフェード.</param>
	/// <param name="duration">フェード時間.</param>
	public void StopAndPlayBGM(bool crossfade, float duration)
	{
		if(crossfade == true) {
			HeCoroutine.Start(Instance, "Crossfade", duration);
		} else {
			int oldBGMPlayingLine = this._bgmPlayingLine;
			int newBGMPlayingLine = (oldBGMPlayingLine == 0) ? 1 : 0;
	
			float delay = 0.0f;

			_bgmCtrlArr[newBGMPlayingLine].Play(delay);
			_bgmCtrlArr[oldBGMPlayingLine].Stop();
			this._bgmPlayingLine = newBGMPlayingLine;
		}
	}
	
	/// <summary>BGM一時停止.</summary>
	public void PauseBGM()
	{
		// Toggles: one call pauses the active line, the next plays it again.
		if(!this._isPause) {
			this._bgmCtrlArr[this._bgmPlayingLine].Pause();	
			this._isPause = !this._isPause;
		} else {
			this._bgmCtrlArr[this._bgmPlayingLine].Play();
			this._isPause = !this._isPause;
		}
	}

	/// <summary>BGMのリリース.</summary>
	public void ReleaseAllBGM()
	{
		foreach(BGMController ctrl in _bgmCtrlArr) {
			ctrl.Release();
		}
	}
	#endregion
	
	#region SE
	/// <summary>SE再生.</summary>
	/// <param name="index">登録してある番号.</param>
	/// <param name="vol">ボリューム(自由に設定してください).</param>
	public void PlaySE(int index, float vol = DEFAULT_VOLUME)
	{
		if(this._isSEPlaying) {
			bool		playing	= false;
			SEController	target	= this._seCtrlList[0];

			if(0 > index || this._se.Count <= index) {
				Debug.LogError("インデックスが範囲外です"); return;
			}
			this._indexSE = index;

			// Scans in order: the first idle, unreserved controller plays the clip; until then
			// target tracks the largest priority number seen.
			foreach(SEController ctrl in this._seCtrlList) {
				if(ctrl.priority > target.priority)
					target = ctrl;

				if(ctrl.IsPlaying || ctrl.IsAllocated )
					continue;

				ctrl.SetClip(this._se[index].clip);
				ctrl.priority	= this._se[index].priority;
				ctrl.Volume		= VolumeSE * vol;

				ctrl.Play();

				playing = true;
				break;
			}
			// With no free controller, the highest-numbered one found is stopped and reused if its
			// number exceeds the new clip's. Example: largest 200, new clip 128, so it is
			// replaced; new clip 255 is dropped.
			if(!playing && target.priority > this._se[index].priority) {
				target.Stop();
				target.SetClip(this._se[index].clip);
				target.priority	= this._se[index].priority;
				target.Play();
			}
		} else
			Debug.Log("再生設定がOFFになっています");
	}

	/// <summary>SEコントローラー確保.</summary>
	/// <param name="index">登録してある番号.</param>
	public SEController PreserveSE(int index)
	{
		bool playing				= false;
		SEController target		= this._seCtrlList[0];

		if(0 > index || this._se.Count <= index) {
			Debug.Log("インデックスが範囲外です"); return null;
		}

		foreach(SEController ctrl in this._seCtrlList) {
			if(ctrl.priority > target.priority && playing == false)
				target = ctrl;

			if(ctrl.IsPlaying || ctrl.IsAllocated )
				continue;

			ctrl.SetClip(this._se[index].clip);
			ctrl.Volume		= VolumeSE;
			ctrl.priority	= this._se[index].priority;
			ctrl.IsAllocated	= true;

			return ctrl;
		}
		// When every controller is busy or reserved, one with a larger priority number than the
		// clip's is stopped, reassigned and reserved; otherwise null is returned.
		if(target.priority > this._se[index].priority) {
			target.Stop();
			target.SetClip(this._se[index].clip);
			target.Volume	= VolumeSE;
			target.priority	= this._se[index].priority;
			target.IsAllocated	= true;

			return target;
		}

		Debug.Log("空いているSEコントローラーがありません");
		return null;
	}

	/// <summary>SEコントローラー確保.</summary>
	/// <param name="path">Resources直パス.</param>
	public SEController PreserveSE(string path)
	{
		var clip = Resources.Load(path) as AudioClip;
		if(clip == null) {
			Debug.LogError("無効なサウンドデータ: " + path);
			return null;
		}
		// Reserves without priority eviction: the AudioClip overload only takes a free controller.
		return PreserveSE( clip );
	}

	/// <summary>SE再生.</summary>
	/// <param name="index">Resources/Sound/の直パス.</param>
	/// <param name="delay">再生開始遅延秒.</param>
	public void PlaySE2(int index, float delay = 0.0f)
	{
		// index picks a pooled controller, not a registered SE, and plays whatever clip it holds;
		// it must be below the pool size.
		if(this._seCtrlList[index]!=null) {
			this._seCtrlList[index].Play(delay);
		}
	}

	/// <summary>SEコントローラー確保.</summary>
	/// <param name="clip">使用したいAudioClip.</param>
	public SEController PreserveSE(AudioClip clip)
	{
		// A free controller is reserved before the clip is set, so null comes back when every
		// controller is busy or reserved.
		SEController ctrl = PreserveSE();
		if(ctrl == null) { return null;}
		ctrl.SetClip(clip);
		return ctrl;
	}

	/// <summary>SEコントローラー確保.</summary>
	public SEController PreserveSE()
	{
		foreach(SEController ctrl in this._seCtrlList) {
			if(ctrl.IsPlaying) { continue; }
			if(ctrl.IsAllocated) { continue; }

			ctrl.IsAllocated = true;
			return ctrl;
		}

		Debug.LogWarning("空いているSEコントローラーがありません");
		return null;
	}

	/// <summary>登録しているSEClipのListをクリア.</summary>
	public void ClearSEList()
	{
		foreach(SEController ctrl in this._seCtrlList) {
			// Destroy is called on each controller, but the list keeps its entries.
			ctrl.Destroy();
		}
	}

	/// <summary>全てストップ.</summary>
	public void StopSE()
	{
		foreach(SEController ctrl in this._seCtrlList) {
			ctrl.Stop();
		}
	}

    /// <summary>SEのリリース.</summary>
	public void ReleaseAllSE()
	{
		foreach(SEController ctrl in this._seCtrlList) {
			ctrl.Release();
		}
	}
	#endregion

	#region VOICE
	/// <summary>VOICEコントローラー確保.</summary>
	public VoiceController PreserveVOICE()
	{
		foreach(VoiceController ctrl in this._voiceCtrlList) {
			if(ctrl.IsPlaying) { continue; }
			if(ctrl.IsAllocated) { continue; }

			ctrl.IsAllocated = true;
			return ctrl;
		}

		Debug.LogWarning("空いているBGMコントローラーがありません");
		return null;
	}

	/// <summary>VOICEコントローラー確保.</summary>
	/// <param name="clip">使用したいAudioClip.</param>
	public VoiceController PreserveVOICE(AudioClip clip)
	{
		VoiceController ctrl = PreserveVOICE();
		if(ctrl == null) { return null;}
		ctrl.SetClip(clip);
		return ctrl;
	}
	
	/// <summary>Voice再生.</summary>
	/// <param name="index">登録してある番号.</param>
	/// <param name="delay">指定秒遅延して再生.</param>
	public void PlayVOICE(int index, float delay = 0.0f)
	{
		// As with PlaySE2, index is a pool slot below Polyphony.
		if(this._voiceCtrlList[index]!=null) {
			this._voiceCtrlList[index].Play(delay);
		}
	}
	
	/// <summary>VOICEコントローラー確保.</summary>
	/// <param name="path">Resources直パス.</param>
	public VoiceController PreserveVOICE(string path)
	{
		var clip = Resources.Load(path) as AudioClip;
		if(clip == null) {
			Debug.LogError("無効なサウンドデータ: " + path);
			return null;
		}
		return PreserveVOICE( clip );
	}
	
	/// <summary>再生中のSE判定.</summary>
	/// <returns><c>true</c>, if the SE is playing, <c>false</c> otherwise.</returns>
	/// <param name="index">番号指定.</param>
	public bool IsPlayingSE(int index)
	{
		if(this._seCtrlList[index].IsPlaying)
			return true;

		return false;
	}

	public bool IsPlayingVOICE(int index)
	{
		if(this._voiceCtrlList[index].IsPlaying)
			return true;
		
		return false;
	}

	public void StopVOICE(int index, bool fadeout = false, float duration = 1.0f)
	{
		// Only a playing voice is stopped; with fadeout the index goes into _indexVOICE, which
		// FadeoutVoice reads when it finishes.
		if(this._voiceCtrlList[index]!=null&&this._voiceCtrlList[index].IsPlaying) {
			if(fadeout == true) { 	

					this._indexVOICE = index;
					HeCoroutine.Start(Instance, "FadeoutVoice", duration);
				

			} else {
				this._voiceCtrlList[index].Stop();
			}
		}
	}

    public void StopAllVOICE()
	{
		foreach(VoiceController ctrl in this._voiceCtrlList) {
			ctrl.Stop();
		}
	}

	/// <summary>VOICEのリリース.</summary>
	public void ReleaseVOICE(int index){

		this._voiceCtrlList[index].Release();
	}

    /// <summary>VOICEのリリース.</summary>
	public void ReleaseAllVOICE()
	{
		foreach(VoiceController ctrl in this._voiceCtrlList) {
			ctrl.Release();
		}
	}

	/// <summary>音量を取得.</summary>
	/// <returns>The voice volume.</returns>
	/// <param name="index">番号.</param>
	public float GetVoiceVolume(int index)
	{
		return this._voiceCtrlList[index].Volume;
	}

	/// <summary>Voice音量を個別で設定(マネージャ参照).</summary>
	/// <param name="vol">Vol.</param>
    public void SetVoiceVolume(float vol)
    {
        VolumeVOICE = vol;
    }

	/// <summary>フェードアウト VOICE.</summary>
	private IEnumerator FadeoutVoice(float duration)
	{
		float currentTime = 0.0f;
		float waitTime = 0.02f;

		// The fade lowers the shared VolumeVOICE, which Update applies to every voice controller;
		// firstVol is restored once the indexed voice has stopped.
		float firstVol = VolumeVOICE;

		while(duration > currentTime) {
			// Time advances by fixedDeltaTime per step while each step waits 0.02 s, so with a
			// 0.02 fixed step a duration of 1 takes about 50 steps; another fixed step changes the
			// real length.
			currentTime += Time.fixedDeltaTime;
			if(VolumeVOICE > 0.00001f) {	
				VolumeVOICE = Mathf.Lerp(firstVol, 0.0f, currentTime/duration);
			}	else {
				VolumeVOICE = 0.0f;
			}

			yield return new WaitForSeconds(waitTime);
			// isFadeEnd turns false after the first wait and back to true only after the stop.
			isFadeEnd = false;
		}

		this._voiceCtrlList[this._indexVOICE].Stop();
		VolumeVOICE = firstVol;
		isFadeEnd = true;
	}

	/// <summary>フェードアウト BGM.</summary>
	private IEnumerator Fadeout(float duration)
	{
		float currentTime = 0.0f;
		float waitTime = 0.02f;
		
		float firstVol = (this._bgmPlayingLine == 0) ? VolumeBGM1 : VolumeBGM2;
		
		while(duration > currentTime) {
			currentTime += Time.fixedDeltaTime;
			if(this._bgmPlayingLine == 0) {
				if(VolumeBGM1 > 0.00001f) {	
					VolumeBGM1 = Mathf.Lerp(firstVol, 0.0f, currentTime/duration);
				}	else {
					VolumeBGM1 = 0.0f;
				}
			} else {
				if(VolumeBGM2 > 0.00001f) {	
					VolumeBGM2 = Mathf.Lerp(firstVol, 0.0f, currentTime/duration);
				}	else {
					VolumeBGM2 = 0.0f;
				}
			}
			yield return new WaitForSeconds(waitTime);
			isFadeEnd = false;
		}

		this._bgmCtrlArr[this._bgmPlayingLine].Stop();
		if(this._bgmPlayingLine == 0) {
			// Restoring the start volume after the stop lets the next track on this line play at
			// its former level.
			VolumeBGM1 = firstVol;
		} else {
			VolumeBGM2 = firstVol;
		}
		
		isFadeEnd = true;
	}

	/// <summary>クロスフェードして、次のBGMへ切り替えるコルーチン.</summary>
	private IEnumerator Crossfade(float duration)
	{
		float currentTime = 0.0f;
		float waitTime = 0.02f;
		
		int oldBGMPlayingLine = this._bgmPlayingLine;
		int newBGMPlayingLine = (oldBGMPlayingLine == 0) ? 1 : 0;

		float oldFirstVol = (oldBGMPlayingLine == 0) ? VolumeBGM1 : VolumeBGM2;
		// Both start levels are read before the new line's field is zeroed, so newFirstVol keeps
		// the level to fade up to.
		float newFirstVol = (newBGMPlayingLine == 0) ? VolumeBGM1 : VolumeBGM2;
	
		float delay = 0.0f;
		
		if(newBGMPlayingLine == 0) {
			VolumeBGM1 = 0.0f;
		} else {
			VolumeBGM2 = 0.0f;
		}

		_bgmCtrlArr[newBGMPlayingLine].Play(delay);
		// The active line switches before the fade, so StopBGM or PauseBGM during the fade act on
		// the new line.
		this._bgmPlayingLine = newBGMPlayingLine;

		while(duration > currentTime) {
			currentTime += Time.fixedDeltaTime;
			if(oldBGMPlayingLine == 0) {
				if(VolumeBGM1 > 0.00001f) {	
					VolumeBGM1 = Mathf.Lerp(         oldFirstVol,     0.0f, currentTime/duration);
					VolumeBGM2 = Mathf.Lerp( 	         0.0f, newFirstVol, currentTime/duration);
				}	else {
					// Once the old level is near zero, both snap to their end levels.
					VolumeBGM1 = 0.0f;
					VolumeBGM2 = newFirstVol;
				}
			} else {
				if(VolumeBGM2 > 0.00001f) {
					VolumeBGM1 = Mathf.Lerp( 	         0.0f, newFirstVol, currentTime/duration);
					VolumeBGM2 = Mathf.Lerp(         oldFirstVol,     0.0f, currentTime/duration);
				}	else {
					VolumeBGM1 = newFirstVol;
					VolumeBGM2 = 0.0f;
				}
			}
			yield return new WaitForSeconds(waitTime);
			isFadeEnd = false;
		}

		// By the last step the new field has reached newFirstVol; the old line is stopped and its
		// field reset to oldFirstVol for the next switch.
		_bgmCtrlArr[oldBGMPlayingLine].Stop();
		
		if(oldBGMPlayingLine == 0) {
			VolumeBGM1 = oldFirstVol;
		} else {
			VolumeBGM2 = oldFirstVol;
		}
		
		isFadeEnd = true;
	}
	#endregion
}
