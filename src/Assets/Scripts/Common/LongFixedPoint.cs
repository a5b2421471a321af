/*
 * Holds the same whole-plus-fraction number as FixedPoint but with a long whole part; the fraction
 * is normalised by carry after set, the two-argument add and mul.
 */
using System;

// 整数部と [0,1) の端数で表す数値
public struct LongFixedPoint
{
	public static readonly LongFixedPoint Zero = new LongFixedPoint();

	long _whole;
	float _leap;

	public long getWhole()
	{
		return _whole;
	}

	public float getLeap()
	{
		return _leap;
	}

	public float toFloat()
	{
		return _whole + _leap;
	}

	public void set( long whole, float leap )
	{
		_whole = whole;
		_leap = leap;
		carry();
	}

	public void add( long whole )
	{
		_whole += whole;
	}

	public void add( long whole, float leap )
	{
		_whole += whole;
		_leap += leap;
		carry();
	}

	public void sub( long whole )
	{
		_whole -= whole;
	}

	public void mul( long whole, float leap )
	{
		// Multiplies in double and then floors: 3.5 times 2.25 is 7.875, stored as whole 7 and
		// leap 0.875.
		double v = ( _whole + (double)_leap ) * ( whole + (double)leap );
		double w = Math.Floor( v );
		set( (long)w, (float)( v - w ) );
	}

	// 端数の整数分を整数部へ繰り上げる
	void carry()
	{
		float w = (float)Math.Floor( _leap );
		_whole += (long)w;
		_leap -= w;
	}
}
