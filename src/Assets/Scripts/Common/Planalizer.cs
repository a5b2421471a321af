/*
 * Smooths a stream of values through a load average and releases the difference gradually. Each
 * call emits the weighted average plus a share _unjit of the pending deviation in _jit, and forces
 * out whatever exceeds ±_thres.
 */
using UnityEngine;

public class Planalizer
{
	/////////////////////////////////////////////////////////
	// Member Variable

	AverageBase _mla;
	float _jit;
	float _unjit;
	float _thres;

	/////////////////////////////////////////////////////////
	// Public Method

	public Planalizer( int mbuf, float unjit, float thres )
	{
		if( mbuf < 1 )
		{
			_mla = new LoadAverage();
		}
		else
		{
			_mla = new MovingLoadAverage( mbuf );
		}
		_unjit = unjit;
		_thres = thres;
	}

	public void reset( float jit = 0 )
	{
		_jit = jit;
		_mla.reset();
	}

	public float getJitter()
	{
		return _jit;
	}

	public float extract( float val, float wgt )
	{
		_mla.entry(val,wgt);
		var	ret = _mla.getAverage() * wgt;
		// Holds input not yet emitted, so the output total plus _jit stays equal to the input
		// total plus the starting _jit.
		_jit += val - ret;
		var unret = _jit * _unjit;
		ret += unret;
		_jit -= unret;
		if( _jit > _thres )
		{
			var thres = _jit - _thres;
			ret += thres;
			_jit = _thres;
		}
		else if( _jit < -_thres )
		{
			var thres = _jit + _thres;
			ret += thres;
			_jit = -_thres;
		}
		return ret;
	}

	public int extractInt( int val, int wgt )
	{
		var	ret = extract( val, wgt );
		var	r2 = Mathf.Floor( ret + 0.5f );
		// Rounding error goes back into _jit: 2.6 emits 3 and adds -0.4.
		_jit += ret - r2;
		return (int)r2;
	}
}
