/*
 * Accumulates an amount as a numerator over a mixed denominator, the product of an input and an
 * output denominator, and hands it out in whole output units while carrying any remainder. Amounts
 * enter through add or repay. extract then removes and returns the whole units, and the extract
 * overloads do both in one call. Denominators and their derived bounds live in a shared ConstWork
 * that changeDenom replaces.
 */
using UnityEngine;

public struct FixedReduce
{
	/////////////////////////////////////////////////////////
	// Constant Definition

	internal class ConstWork
	{
		/// <summary>
		/// Derived once per denominator pair: _denom_m scales every stored numerator, and the
		/// others are the bounds extract compares with.
		/// </summary>
		internal readonly int _denom_i;
		internal readonly int _denom_o;
		internal readonly int _denom_i2;
		internal readonly int _denom_im;
		internal readonly int _denom_im2;
		internal readonly int _denom_m;

		internal ConstWork( int denom_i, int denom_o )
		{
			_denom_i = denom_i;
			_denom_o = denom_o;
			_denom_i2 = denom_i + denom_i;
			_denom_im = - _denom_i;
			_denom_im2 = - _denom_i2;
			_denom_m = denom_i * denom_o;
		}
	}

	/////////////////////////////////////////////////////////
	// Member Variable

	FixedPoint _leap;
	ConstWork _const;

	/////////////////////////////////////////////////////////
	// Public Method

	public FixedReduce( int denom_i, int denom_o )
	{
		_const = new ConstWork( denom_i, denom_o );
		_leap = FixedPoint.Zero;
	}

	FixedReduce( ConstWork cw, FixedPoint leap )
	{
		_const = cw;
		_leap = leap;
	}

	/// <summary>
	/// The copy shares the same ConstWork. changeDenom assigns a fresh one, so changing one copy
	/// leaves the other's denominators alone.
	/// </summary>
	public FixedReduce clone()
	{
		return new FixedReduce( _const, _leap );
	}

	public override int GetHashCode()
	{
		return _leap.getWhole();
	}

	public int getInDenom()
	{
		return _const._denom_i;
	}

	public int getOutDenom()
	{
		return _const._denom_o;
	}

	public int getMixDenom()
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

	public int getMixNumer()
	{
		return _leap.getWhole();
	}

	public int getInNumer()
	{
		return _leap.getWhole() / _const._denom_o;
	}

	public int getOutNumer()
	{
		return _leap.getWhole() / _const._denom_i;
	}

	public void cleanup()
	{
		_leap.set( 0, 0f );
	}

	public void changeDenom( int denom_i, int denom_o )
	{
		// Ratio of the new to the old mixed denominator, read before _const is replaced; going
		// from 10×1 to 20×3 gives 6.
		var mul = (float)denom_i * denom_o / _const._denom_m;
		_leap.mul( 0, mul );
		_const = new ConstWork( denom_i, denom_o );
	}

	public void add( int whole )
	{
		_leap.add( whole * _const._denom_m );
	}

	public void add( int whole, int numer )
	{
		// numer counts 1/denom_i steps, so multiplying it by denom_o puts it over denom_m.
		_leap.add( whole * _const._denom_m + numer * _const._denom_o );
	}

	public void add( int whole, int numer, float frag )
	{
		_leap.add( whole * _const._denom_m + numer * _const._denom_o, frag * _const._denom_o );
	}

	public void add( FixedPoint val )
	{
		_leap.add( val.getWhole() * _const._denom_o, val.getLeap() * _const._denom_o );
	}

	public void repay( int val )
	{
		_leap.add( val * _const._denom_i );
	}

	public int extract()
	{
		// Returns how many whole multiples of denom_i the numerator holds, truncating toward zero,
		// and leaves the remainder with its sign. With denom_i 10, a numerator of 37 returns 3 and
		// keeps 7, and -25 returns -2 and keeps -5.
		int	whole = _leap.getWhole();
	
	//  in/out
		//	+
		if( whole >= _const._denom_i2 )
		{
			int ret = whole / _const._denom_i;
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
			int ret = - whole / _const._denom_i;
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

	public int extract( int whole )
	{
		add(whole);
		return extract();
	}

	public int extract( int whole, int numer )
	{
		add(whole,numer);
		return extract();
	}

	public int extract( int whole, int numer, float frag )
	{
		add(whole,numer,frag);
		return extract();
	}

	public int extract( FixedPoint val )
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
