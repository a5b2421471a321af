/*
 * Tests TransitionManager and TransitionField through a field F whose hooks append its name and an
 * event to a shared log. The log uses < for init with the previous field and > for halt with the
 * next, plus :break, :cont, :work, :wait and :bot. Each test starts with the manager stepped to
 * field a and then reads the log one 16 ms update at a time.
 */
using System;
using Xunit;

public class TransitionRuleTests : GameTest
{
	public class F : TransitionField
	{
		/// <summary>
		/// The log is static and shared by all fields, so the order of hooks across fields shows in
		/// one string.
		/// </summary>
		public static string Log = "";
		public Action Work;
		public float P;
		readonly string _n;
		public F(string n) { _n = n; }
		public override string ToString() { return _n; }
		protected override void onInit(TransitionField prev) { Log += _n + "<" + prev + " "; }
		protected override void onHalt(TransitionField next) { Log += _n + ">" + next + " "; }
		protected override void onBreak() { Log += _n + ":break "; }
		protected override void onCont() { Log += _n + ":cont "; }
		protected override void onWork(int dt) { Log += _n + ":work "; if (Work != null) Work(); }
		protected override void onWait(int dt) { Log += _n + ":wait "; }
		protected override bool onBot(int dt) { Log += _n + ":bot "; return true; }
		protected override float onDetectProgress() { return P; }
	}

	readonly TransitionManager _m = new TransitionManager();
	readonly F _a = new F("a");

	public TransitionRuleTests()
	{
		F.Log = "";
		// Stepping here logs "a< " at once, with the null previous field printed as nothing. Tick
		// clears the log, so only a test that reads before ticking sees it.
		_m.stepTo(_a);
	}

	string Tick()
	{
		F.Log = "";
		_m.update(16);
		return F.Log;
	}

	[Fact]
	public void ModalChildPutsItsParentToWaitUntilItCloses()
	{
		F b = new F("b");
		Assert.True(_a.addModal(b));
		Assert.Equal("a< a:break b< ", F.Log);
		Assert.False(_a.Active);
		Assert.True(_a.Busy && b.OnModal && b.Parent == _a && b.Active);
		Assert.False(_a.addModal(b));
		// A modal child works first, and its parent only waits.
		Assert.Equal("b:work a:wait ", Tick());
		b.close();
		Assert.Equal("b> a:cont a:work ", Tick());
		Assert.True(b.Finished && _a.Active);
	}

	[Fact]
	public void ModelessChildFollowsItsParentAndEndsWithIt()
	{
		F c = new F("c");
		Assert.True(_a.addModeless(c));
		Assert.True(_a.Active && c.Active && !c.OnModal);
		Assert.Equal("c:work a:work ", Tick());
		_a.addModal(new F("b"));
		Assert.False(c.Active);
		_a.close();
		Assert.False(c.Busy);
		// Children halt before their parent: c, then the modal b, then a.
		Assert.EndsWith("c> b> a> ", Tick());
		Assert.True(_a.Finished && c.Finished);
		Assert.Equal("", Tick());
		_a.close();
		Assert.Contains("is already closed", Lines[Lines.Count - 1]);
		Assert.False(_a.addModeless(new F("d")));
	}

	[Fact]
	public void StepEndsTheChildrenAndStartsTheNextField()
	{
		F c = new F("c"), d = new F("d");
		_a.addModeless(c);
		_a.stepTo(d);
		_a.stepTo(new F("e"));
		Assert.Contains("is not work to step", Lines[Lines.Count - 1]);
		Assert.False(_a.Busy || c.Busy);
		// A field-level step waits for the next update, halts the modeless child first, and then
		// hands over from a to d.
		Assert.EndsWith("c> a>d d<a ", Tick());
		Assert.Equal("d:work ", Tick());
		_m.stepTo(new F("f"));
		Assert.Equal("d>f f<d ", Tick());
	}

	[Fact]
	public void ManagerRunsFieldsAddedBeforeItsMainOneRestartsHaltedOnesAndAsksTheBot()
	{
		TransitionManager m = new TransitionManager();
		F b = new F("b");
		m.addModal(b);
		F.Log = "";
		m.update(16);
		Assert.Equal("b:work ", F.Log);
		_a.close();
		Tick();
		_m.stepTo(_a);
		Assert.Equal("a:work ", Tick());
		_m.Bot = true;
		Assert.Equal("a:bot a:work ", Tick());
	}

	[Fact]
	public void ExclusiveChildHoldsStepAndCloseUntilReleased()
	{
		F c = new F("c");
		_a.addModeless(c);
		c.Exclusive = true;
		_a.stepTo(new F("d"));
		Assert.Contains("cannot step", Lines[Lines.Count - 1]);
		_a.close();
		Assert.Equal("c:work ", Tick());
		Assert.False(_a.Finished);
		c.Exclusive = false;
		Assert.EndsWith("c> a> ", Tick());
	}

	[Fact]
	public void UpdateIsNotReenteredAndProgressCountsTheModalChildren()
	{
		_a.Work = () => _m.update(16);
		Assert.Equal("a:work ", Tick());
		// The nested update is refused and logged, so a works once per tick.
		Assert.Contains("reentered", Lines[Lines.Count - 1]);
		_a.P = 0.25f;
		Assert.Equal(0.25f, _a.Progress);
		F b = new F("b") { P = 0.5f };
		_a.addModal(b);
		// Progress reads 0.25 alone and 0.5 with modal b at 0.5; it reads 1 once b closes and
		// again after a finishes.
		Assert.Equal(0.5f, _a.Progress);
		b.close();
		Assert.Equal(1f, _a.Progress);
		_a.close();
		Tick();
		Assert.Equal(1f, _a.Progress);
	}
}
