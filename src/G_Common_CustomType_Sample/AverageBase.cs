/*
 * Averaging accumulators for float samples share one interface of reset, entry and getAverage.
 * LoadAverage keeps a running weighted sum of every entry until reset. The moving variants keep
 * only the latest entries in a fixed ring buffer: entryLow stores each sample struct at the
 * cursor, raises the fill count until the buffer is full and wraps the cursor to zero, and
 * getAverage sums over the filled slots. New instances start at zero without calling reset.
 */
using UnityEngine;

public class AverageBase
{
	public AverageBase()
	{
	}
	
	public virtual void reset()
	{
	}
	
	public virtual void entry(float val,float wgt = 1f)
	{
	}
	
	public virtual float getAverage()
	{
		return 0f;
	}
}

public class LoadAverage:AverageBase
{
	float _val;
	float _wgt;

	public LoadAverage()
	{
	}
	
	public override void reset()
	{
		_val = 0f;
		_wgt = 0f;
	}
	
	public override void entry(float val,float wgt = 1f)
	{
		_val += val;
		_wgt += wgt;
	}
	
	public override float getAverage()
	{
		// Guards the empty case; otherwise, for example, entry(4,1) then entry(8,3) gives 12/4 =
		// 3.
		if(_wgt == 0f) return 0f;
		return (_val / _wgt);
	}
}

public struct MovingElement
{
	public float	_val;
	
	public MovingElement(float val)
	{
		_val = val;
	}
}

public struct MovingLoadElement
{
	public float	_val;
	public float	_wgt;
	
	public MovingLoadElement(float val,float wgt)
	{
		_val = val;
		_wgt = wgt;
	}
}

public class MovingAverageBase<T>:AverageBase
{
	protected T[]	_buf;
	protected int	_size;
	protected int	_used;
	protected int	_loc;
	
	public MovingAverageBase(int buffer)
	{
		_buf = new T[buffer];
		_size = _buf.Length;
	}
	
	public override void reset()
	{
		_used = 0;
		_loc = 0;
	}
	
	protected void entryLow(ref T ent)
	{
		_buf[_loc++] = ent;
		// _used only grows, so once the buffer has wrapped it stays at _size; with a buffer of 3,
		// four entries leave _used 3, _loc 1 and slot 0 overwritten.
		if(_used < _loc) _used = _loc;
		
		if(_size <= _loc) _loc = 0;
	}
}

public class MovingAverage : MovingAverageBase<MovingElement>
{
	public MovingAverage(int buffer) : base(buffer)
	{}
	
	/// <summary>
	/// The weight argument is discarded, so every sample counts equally.
	/// </summary>
	public override void entry(float val,float dummy = 1f)
	{
		MovingElement ent = new MovingElement(val);
		entryLow(ref ent);
	}
	
	public override float getAverage()
	{
		if(_used == 0) return 0f;
		float sum = 0f;
		for(int i = 0;i < _used;i++)
		{
			sum += _buf[i]._val;
		}
		return (sum / _used);
	}
}

public class MovingLoadAverage : MovingAverageBase<MovingLoadElement>
{
	public MovingLoadAverage(int buffer) : base(buffer)
	{}
	
	public override void entry(float val,float wgt)
	{
		MovingLoadElement ent = new MovingLoadElement(val,wgt);
		entryLow(ref ent);
	}
	
	public override float getAverage()
	{
		float sum_val = 0f;
		float sum_wgt = 0f;
		for(int i = 0;i < _used;i++)
		{
			sum_val += _buf[i]._val;
			sum_wgt += _buf[i]._wgt;
		}
		
		if(sum_wgt == 0f) return 0f;
		return (sum_val / (float)sum_wgt);
	}
}
