/*
 * Keeps a number as an int whole part plus a float fraction; set, the two-argument add and mul
 * call carry so the fraction's integer part moves into the whole, while the one-argument add and
 * sub change only the whole.
 */
using System;

// 整数部と [0,1) の端数で表す数値
public struct FixedPoint
{
	public static readonly FixedPoint Zero = new FixedPoint();

	int _whole;
	float _leap;

	public int getWhole()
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

	public void set( int whole, float leap )
	{
		_whole = whole;
		_leap = leap;
		carry();
	}

	public void add( int whole )
	{
		_whole += whole;
	}

	public void add( int whole, float leap )
	{
		_whole += whole;
		_leap += leap;
		carry();
	}

	public void sub( int whole )
	{
		_whole -= whole;
	}

	public void mul( int whole, float leap )
	{
		double v = ( _whole + (double)_leap ) * ( whole + (double)leap );
		double w = Math.Floor( v );
		set( (int)w, (float)( v - w ) );
	}

	// 端数の整数分を整数部へ繰り上げる
	void carry()
	{
		// A leap of -0.25 floors to -1, which lowers whole by 1 and leaves leap at 0.75.
		float w = (float)Math.Floor( _leap );
		_whole += (int)w;
		_leap -= w;
	}
}
