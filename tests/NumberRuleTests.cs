/*
 * Checks the number helpers with hand-worked values. These are fixed-point sums, the FixedReduce
 * and LongFixedReduce unit extractors, Planalizer smoothing and the three averages. Each test
 * chains calls on one object, so carried remainders and jitter show in later results.
 */
using Xunit;

public class NumberRuleTests : GameTest
{
	[Fact]
	public void FixedPointCarriesTheFractionBothWays()
	{
		FixedPoint p = new FixedPoint();
		// 2 + 1.5 is kept as whole 3 and fraction 0.5.
		p.set(2, 1.5f);
		Assert.Equal((3, 0.5f), (p.getWhole(), p.getLeap()));
		// 3.5 − 0.75 borrows from the whole part: 2.75 is (2, 0.75).
		p.add(0, -0.75f);
		Assert.Equal((2, 0.75f), (p.getWhole(), p.getLeap()));
		// Doubling 2.75 gives 5.5, that is (5, 0.5).
		p.mul(2, 0f);
		Assert.Equal((5, 0.5f), (p.getWhole(), p.getLeap()));
	}

	[Fact]
	public void FixedReduceExtractsWholeUnitsAndKeepsTheRemainderBothWays()
	{
		FixedReduce r = new FixedReduce(3, 1);
		// Denominator 3: 7 → 2 with 1 left, +1 → 0 with 2 left, +1 → 1 with 0 left, −7 → −2 with
		// −1 left, −2 → −1 with 0 left.
		Assert.Equal(new[] { 2, 0, 1, -2, -1 }, new[] { r.extract(0, 7), r.extract(0, 1), r.extract(0, 1), r.extract(0, -7), r.extract(0, -2) });
		Assert.Equal(0, r.getMixNumer());
		FixedReduce s = new FixedReduce(3, 2);
		Assert.Equal(new[] { 2, 1 }, new[] { s.extract(1), s.extract(0, 1, 0.5f) });
	}

	[Fact]
	public void ChangingDenominatorsRescalesTheRemainder()
	{
		FixedReduce r = new FixedReduce(4, 1);
		Assert.Equal(0, r.extract(0, 1));
		r.changeDenom(6, 1);
		// The remainder 1/4 is rescaled to 6ths: 1 × 6 / 4 = 1.5.
		Assert.Equal(1.5f, r.getMixLeap());
		// 1.5 + 4 + 0.5 = 6 makes exactly one unit.
		Assert.Equal(1, r.extract(0, 4, 0.5f));
		LongFixedReduce l = new LongFixedReduce(10000, 1);
		// 25000005000 / 10000 = 2500000, with 5000 left.
		Assert.Equal(2500000L, l.extract(0L, 25000005000L));
		l.changeDenom(20000, 1);
		// Doubling the denominator doubles the remainder to 10000; +9999 reaches 19999, still no
		// unit, and +1 completes one.
		Assert.Equal(new[] { 0L, 1L }, new[] { l.extract(0L, 9999L), l.extract(0L, 1L) });
	}

	[Fact]
	public void PlanalizerPassesTheAverageAndClampsTheCarriedJitter()
	{
		Planalizer p = new Planalizer(0, 0f, 100f);
		// Outputs are running averages of the inputs, 10, 15 and 10; jitter is total in minus
		// total out, 30 − 35 = −5.
		Assert.Equal(new[] { 10f, 15f, 10f }, new[] { p.extract(10f, 1f), p.extract(20f, 1f), p.extract(0f, 1f) });
		Assert.Equal(-5f, p.getJitter());
		Planalizer u = new Planalizer(0, 0.5f, 100f);
		Assert.Equal(new[] { 10f, 17.5f }, new[] { u.extract(10f, 1f), u.extract(20f, 1f) });
		Planalizer t = new Planalizer(0, 0f, 2f);
		// With a limit of 2, the averages 15 and 10 are shifted to 18 and 4, so in − out stays at
		// 2 and then −2.
		Assert.Equal(new[] { 10f, 18f, 4f }, new[] { t.extract(10f, 1f), t.extract(20f, 1f), t.extract(0f, 1f) });
		Assert.Equal(-2f, t.getJitter());
		Planalizer i = new Planalizer(0, 0f, 100f);
		Assert.Equal(new[] { 5, 3 }, new[] { i.extractInt(5, 1), i.extractInt(0, 1) });
		// The average 2.5 comes out as 3, leaving jitter 5 − 8 = −3.
		Assert.Equal(-3f, i.getJitter());
	}

	[Fact]
	public void AveragesWeighTheirEntriesAndForgetTheOldest()
	{
		LoadAverage l = new LoadAverage();
		l.entry(10f, 1f);
		l.entry(20f, 3f);
		// Values over weights: (10 + 20) / (1 + 3) = 7.5.
		Assert.Equal(7.5f, l.getAverage());
		l.reset();
		Assert.Equal(0f, l.getAverage());
		MovingLoadAverage w = new MovingLoadAverage(2);
		w.entry(10f, 1f);
		w.entry(20f, 1f);
		w.entry(60f, 3f);
		// Only the last two entries count: (20 + 60) / (1 + 3) = 20.
		Assert.Equal(20f, w.getAverage());
		MovingAverage m = new MovingAverage(3);
		m.entry(1f);
		Assert.Equal(1f, m.getAverage());
		foreach (float v in new[] { 2f, 3f, 4f }) m.entry(v);
		// The window of three keeps 2, 3 and 4, giving 3.
		Assert.Equal(3f, m.getAverage());
	}
}
