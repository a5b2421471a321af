/// <summary>
/// Returns, on each extract, a frame count that moves a virtual sample position (_virtloc) toward
/// the source's real TimeSample, limited by a frame budget that _pfps derives from milliseconds of
/// _rt.RealTime. Unused budget carries over in _leaptick, _fake turns frames back into samples, and
/// an optional Planalizer reshapes the final count and reports jitter.
/// </summary>
public class MixedSoundSyncFrame
{
	public const int PLANABUF = 15;
	public const float UNJITTER = 5.0f / 100;
	
	public const float MAXJITTER = 30.0f;
	
	private const bool LOG_OUTRANGE = false;
	
	private SharedRealTime _rt;
	private SoundSyncFrame _sfps;
	private FixedReduce _pfps;
	private LongFixedReduce _fake;
	
	private int _virtloc;
	private int _realloc;
	
	private int _leaptick;
	
	private int _fps;
	private int _pasttime;
	
	private Planalizer _planar;
	private int _prev_dpt;
	private float _maxjit;
	
	public MixedSoundSyncFrame(SharedRealTime rt, AudioSourceController sound, int fps, bool plana)
	{
		if(plana)
			this._planar = new Planalizer(PLANABUF, UNJITTER, MAXJITTER);
		else
			this._planar = null;
		
		this._rt = rt;
		this._fps = fps;
		this._sfps = new SoundSyncFrame(sound, fps);
		this._pfps = new FixedReduce(1000, fps);
		
		change_self(sound);
	}
	
	public AudioSourceController getSound()
	{
		return (_sfps.getSound());
	}
	
	public int getFreq()
	{
		AudioSourceController sound = getSound();
		
		return (sound.Frequency);
	}
	
	public int getFPS()
	{
		return (this._fps);
	}
		
	public int getLen()
	{
		return (_sfps.getLen());
	}
	
	public int getLoc()
	{
		return (this._virtloc);
	}
	
	public int getRealLoc()
	{
		return (this._realloc);
	}
		
	public void changeFPS(int fps)
	{
		// Leftover budget goes to _pfps.repay and is cleared before the rate changes, so ticks
		// counted at the old fps are not paid out as frames at the new one.
		_pfps.repay(_leaptick);
		_leaptick = 0;
		
		this._sfps.changeFPS(fps);
		this._pfps.changeDenom(1000, fps);
		this._fake.changeDenom(fps, getSound().Frequency);
		this._fps = fps;
	}
	
	public void change(AudioSourceController sound)
	{
		this._sfps.change(sound);
		
		change_self(sound);
	}
	
	private void change_self(AudioSourceController sound)
	{
		this._fake = new LongFixedReduce(getFPS(), sound.Frequency);
		reset_self();
	}
		
	public void reset()
	{
		this._sfps.reset();
		
		reset_self();
	}
	
	private void reset_self()
	{
		this._pfps.cleanup();
		
		if(this._planar != null)
			this._planar.reset(0);
			
		AudioSourceController sound = getSound();
		this._virtloc = this._realloc = sound.TimeSample;
		
		this._leaptick = 0;
		
		this._prev_dpt = 0;
		
		this._maxjit = 0;
		
		this._pasttime = this._rt.RealTime;
	}
	
	public void skip(int msec)
	{
		this._pasttime += msec;
	}
	
	public int extract()
	{
		int curRT = this._rt.RealTime;
		int pasttime = curRT - this._pasttime;
		this._pasttime = curRT;

		AudioSourceController sound = getSound();
		
		// _pasttime was already moved forward, so time that passes while the source is not busy is
		// dropped, not paid out later.
		if(!sound.IsBusy) {
			return 0;
		}
		
		
		this._realloc = sound.TimeSample;
		
		int utframes = this._leaptick;
		
		utframes += this._pfps.extract(0, pasttime);
		
		int difflocre = this._realloc - this._virtloc;
		
		int diffframes = 0;
		if(difflocre > 0 && utframes > 0) {
			// Example: 4410 samples behind at 60 fps and 44100 Hz gives 4410*60/44100 = 6 frames,
			// then capped by the budget; the long cast keeps the product from overflowing.
			diffframes = (int)((long)difflocre * this._fps / sound.Frequency);
			
			if(diffframes > utframes)
				diffframes = utframes;		
		
			this._virtloc += (int)this._fake.extract(0L, diffframes);
			
			utframes -= diffframes;
		}
		
		if(diffframes < 1) {
			// With no frame yet, a lead of up to Frequency/30 samples still allows one frame: at
			// 44100 Hz, difflocre -1000 plus 1470 is 470, so one frame is emitted even if the
			// budget goes negative.
			difflocre += sound.Frequency / 30;
			if(difflocre > 0) {
				this._virtloc += (int)this._fake.extract(0, 1);
				diffframes++;
				utframes--;
			}
		}
		
		// A negative remainder shrinks the next call's budget.
		this._leaptick = utframes;
		
		if(this._planar != null) {
			diffframes = this._planar.extractInt(diffframes, pasttime);
			
			float jit = this._planar.getJitter();
			if(jit < 0) jit = -jit;
			
			if(jit > this._maxjit)
				this._maxjit = jit;
		}
		
		return (diffframes);
	}
	
	public float getJitter()
	{
		float jit = 0;
		
		if(this._planar != null)
			jit += this._planar.getJitter();
		
		return (jit);
	}
	
	public float getMaxJitter()
	{
		return (this._maxjit);
	}
}
