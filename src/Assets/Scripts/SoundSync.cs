/// <summary>
/// Tracks an audio source's sample position and passes the samples played since the previous call
/// through _s2f, a LongFixedReduce built from the source's Frequency and the fps, returning its
/// result as an int. change, changeFPS and reset keep _s2f and _curloc in step with the current
/// source; each extract moves _curloc up to the source's TimeSample.
/// </summary>
public class SoundSyncFrame
{
	private AudioSourceController _sound;
	private LongFixedReduce _s2f;
	private int _fps;
	private int _maxloc;
	private int _curloc;

	public SoundSyncFrame(AudioSourceController sound, int fps)
	{
		this._sound = null;
		this._fps = fps;
		change(sound);
	}

	public AudioSourceController getSound()
	{
		return _sound;
	}

	public int getFPS()
	{
		return this._fps;
	}
	
	public int getLen()
	{
		return this._maxloc;
	}

	public int getLoc()
	{
		return this._curloc;
	}

	public void changeFPS(int fps)
	{
		this._s2f.changeDenom(_sound.Frequency, fps);
		this._fps = fps;
	}

	public void change(AudioSourceController sound)
	{
		this._sound = sound;
		this._s2f = new LongFixedReduce(_sound.Frequency, _fps);
		this._maxloc = _sound.Samples;
		reset();
	}

	public void reset()
	{
		this._s2f.cleanup();
		this._curloc = this._sound.TimeSample;
	}

	public void skip(int msec)
	{
		// Example: at 44100 Hz, skip(500) adds 22050 samples, so the next extract sees that much
		// less difference; the long cast keeps Frequency * msec from overflowing int.
		this._curloc += (int)((long)this._sound.Frequency * msec / 1000);
	}

	public int extract()
	{
		int targetloc = this._sound.TimeSample;
		int difftime = targetloc - this._curloc;
		this._curloc = targetloc;
		long diffframe = this._s2f.extract( 0, difftime );
		return (int)diffframe;
	}

	public float getJitter()
	{
		return 0;
	}

   	public float getMaxJitter()
   	{
   		return 0;
   	} 
}
