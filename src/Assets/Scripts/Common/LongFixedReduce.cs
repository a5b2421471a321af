/*
 * Accumulates an amount as a 64-bit numerator over a 64-bit mixed denominator (input times output
 * denominator) and releases it in whole output units while carrying the remainder. add and repay
 * load the amount, and extract takes out whole multiples of the input denominator. ConstWork holds
 * the derived bounds and is shared between clones.
 */
using UnityEngine;

public struct LongFixedReduce
{
	/////////////////////////////////////////////////////////
	// Constant Definition

	internal class ConstWork
	{
		internal readonly int _denom_i;
		internal readonly int _denom_o;
		internal readonly int _denom_i2;
		internal readonly int _denom_im;
		internal readonly int _denom_im2;
		internal readonly long _denom_m;

		internal ConstWork( int denom_i, int denom_o )
		{
			_denom_i = denom_i;
			_denom_o = denom_o;
			_denom_i2 = denom_i + denom_i;
			_denom_im = - _denom_i;
			_denom_im2 = - _denom_i2;
			// Widened to long before the multiply, so the product of two large int denominators is
			// computed in 64 bits.
			_denom_m = (long)denom_i * denom_o;
		}
	}

	/////////////////////////////////////////////////////////
	// Member Variable

	LongFixedPoint _leap;
	ConstWork _const;

	/////////////////////////////////////////////////////////
	// Public Method

	public LongFixedReduce( int denom_i, int denom_o )
	{
		_const = new ConstWork( denom_i, denom_o );
		_leap = LongFixedPoint.Zero;
	}

	LongFixedReduce( ConstWork cw, LongFixedPoint leap )
	{
		_const = cw;
		_leap = leap;
	}

	public LongFixedReduce clone()
	{
		return new LongFixedReduce( _const, _leap );
	}

	public override int GetHashCode()
	{
		return (int)_leap.getWhole();
	}

	public int getInDenom()
	{
		return _const._denom_i;
	}

	public int getOutDenom()
	{
		return _const._denom_o;
	}

	public long getMixDenom()
	{
		return _const._denom_m;
	}

	public float getMixLeap()
	{
		return _leap.toFloat();
	}

	public float getInLeap()
	{
		return _leap.toFloat() / _const._denom_o;
	}

	public float getOutLeap()
	{
		return _leap.toFloat() / _const._denom_i;
	}

	public long getMixNumer()
	{
		return _leap.getWhole();
	}

	public long getInNumer()
	{
		// Numerator expressed in 1/denom_i steps, truncated; getOutNumer gives it in output units
		// instead.
		return _leap.getWhole() / _const._denom_o;
	}

	public long getOutNumer()
	{
		return _leap.getWhole() / _const._denom_i;
	}

	public void cleanup()
	{
		_leap.set( 0L, 0f );
	}

	public void changeDenom( int denom_i, int denom_o )
	{
		// Built as two separate quotients, new over old input and new over old output denominator,
		// and read before _const is replaced; going from 10000×1 to 1000×1 gives 0.1.
		var mul = (float)denom_i / _const._denom_i * denom_o / _const._denom_o;
		_leap.mul( 0, mul );
		_const = new ConstWork( denom_i, denom_o );
	}

	public void add( long whole )
	{
		_leap.add( whole * _const._denom_m );
	}

	public void add( long whole, long numer )
	{
		_leap.add( whole * _const._denom_m + numer * _const._denom_o );
	}

	public void add( long whole, long numer, float frag )
	{
		// frag is scaled by denom_o like numer but passed separately as the float part.
		_leap.add( whole * _const._denom_m + numer * _const._denom_o, frag * _const._denom_o );
	}

	public void add( LongFixedPoint val )
	{
		_leap.add( val.getWhole() * _const._denom_o, val.getLeap() * _const._denom_o );
	}

	public void repay( int val )
	{
		// val is counted in output units, since one output unit is denom_i over denom_m, so
		// repaying what extract returned puts it back.
		_leap.add( val * _const._denom_i );
	}

	public long extract()
	{
		// whole is compared against ±denom_i and ±2×denom_i. A single unit is subtracted directly,
		// and larger amounts use truncating division, so the remainder keeps the input's sign and
		// stays below denom_i in size.
		long	whole = _leap.getWhole();
	
	//  in/out
		//	+
		if( whole >= _const._denom_i2 )
		{
			long ret = whole / _const._denom_i;
			_leap.sub( ret * _const._denom_i );
			return ret;
		}
		if( whole >= _const._denom_i )
		{
			_leap.sub( _const._denom_i );
			return 1;
		}
		//	-
		if( whole <= _const._denom_im2 )
		{
			long ret = - whole / _const._denom_i;
			_leap.add( ret * _const._denom_i );
			return -ret;
		}
		if( whole <= _const._denom_im )
		{
			_leap.add( _const._denom_i );
			return -1;
		}

		return 0;
	}

	public long extract( long whole )
	{
		add(whole);
		return extract();
	}

	public long extract( long whole, long numer )
	{
		add(whole,numer);
		return extract();
	}

	public long extract( long whole, long numer, float frag )
	{
		add(whole,numer,frag);
		return extract();
	}

	public long extract( LongFixedPoint val )
	{
		add(val);
		return extract();
	}

	public override string ToString()
	{
		var ret = _leap.getWhole() + "/" + _const._denom_m;
		var leap2 = _leap.getLeap();
		if( leap2 != 0.0 )
		{
			ret += "+" + leap2.ToString("#.000000");
		}
		return ret;
	}
}
