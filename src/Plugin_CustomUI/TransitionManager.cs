/*
 * Builds a tree of transition nodes driven by a per-frame update. Each TransitionField moves from
 * Born to Busy on start, sits in Wait while it has modal children, and ends in Halt on stop. Modal
 * children suspend their parent's own work until they drain, while modeless children run alongside
 * it. Requests are deferred: stepTo stores a successor and close sets an end signal, and the
 * parent's update later calls checkNext, which stops the node and either puts its successor in the
 * same queue slot or drops it. TransitionManager holds one main field plus independent sub fields
 * and threads one bot flag through every update.
 */
using UnityEngine;
using System.Collections.Generic;

public class TransitionField
{
	enum Phase : int
	{
		Born = 0,
		Busy,
		Wait,
		Halt
	}
	
	Phase _phase;
	/// <summary>
	/// Set by destroy and consumed by checkNext, which then stops the node; while set, Busy and
	/// Active are false.
	/// </summary>
	internal bool _sigEnd;
	/// <summary>
	/// Successor requested by stepTo; it starts only when checkNext runs, and until then this node
	/// is neither Busy nor Active.
	/// </summary>
	internal TransitionField _step = null;
	/// <summary>
	/// Tracks whether onEnabled has fired without a matching onDisabled, so each hook fires once
	/// per change.
	/// </summary>
	bool _enabled;
	internal bool _in_update;
	internal bool _in_stop;
	internal TransitionField _parent = null;
	/// <summary>
	/// While this node or any descendant is Exclusive, stepTo and stop refuse and checkNext keeps
	/// this node in place.
	/// </summary>
	public bool Exclusive;
	Queue<TransitionField> _modal = new Queue<TransitionField>();
	Queue<TransitionField> _modeless = new Queue<TransitionField>();
	bool _on_modal = false;
	/// <summary>
	/// Share of Progress taken from onDetectProgress; the rest comes from modal children when
	/// _modal_total is above 0.
	/// </summary>
	protected float ProgressWeight = 0f;
	/// <summary>
	/// StepWeight is how much of Distance one stepTo covers, _range_done is how far the chain has
	/// got, and _modal_weight is this node's weight in the parent's _modal_total.
	/// </summary>
	protected float StepWeight = 1f;
	protected float Distance = 1f;
	internal float _range_done = 0f;
	/// <summary>
	/// _modal_total sums the weights given to addModal; _modal_done collects credit from modal
	/// children that close or step, capped at _modal_total.
	/// </summary>
	internal float _modal_total = 0f;
	internal float _modal_done = 0f;
	internal float _modal_weight = 1f;
	
	public TransitionField Parent
	{
		get{return _parent;}
	}
	
	/// <summary>
	/// このインスタンスが稼働中であればtrue
	/// 待機中のインスタンスも稼働中と判定される
	/// </summary>
	public bool Busy
	{
		get
		{
			// Wait counts as busy; a pending step, an end signal or a non-busy parent makes the
			// whole subtree not busy at once.
			if(_sigEnd)
				return false;
			if(_step != null)
				return false;
			if((Parent != null) && (Parent.Busy == false))
				return false;
			return (_phase == Phase.Busy) || (_phase == Phase.Wait);
		}
	}
	
	/// <summary>
	/// このインスタンスが稼働状態であればtrue
	/// モーダルを持っている間は待機中と判定される
	/// </summary>
	public bool Active
	{
		get
		{
			if(_sigEnd)
				return false;
			if(_step != null)
				return false;

			if(Parent != null)
			{
				// A modal child's parent sits in Wait, so the child checks the parent's Busy; a
				// modeless child inherits the parent's Active and so pauses while the parent has a
				// modal.
				if(_on_modal)
				{
					// モーダルでここに来た場合、親のBusy状態を見る
					if(Parent.Busy == false)
						return false;	// 親が稼働していなければfalse
				}
				else
				{
					// モードレスの場合は親のActiveを引き継ぐ
					return Parent.Active;
				}
			}

			return _phase == Phase.Busy;
		}
	}

	/// <summary>
	/// このインスタンスが停止済みであればtrue
	/// </summary>
	public bool Finished
	{
		get
		{
			return _phase == Phase.Halt;
		}
	}

	/// <summary>
	/// このインスタンスが親のモーダルに座っていればtrue
	/// </summary>
	public bool OnModal
	{
		get{return _on_modal;}
	}

	/// <summary>
	/// 進捗状況を返す
	/// 自身の進度とモーダルの進度をProgressWeightで重み付けして合算する
	/// </summary>
	public float Progress
	{
		get
		{
			if(Finished == true)
				return 1f;	// 完了状態

			// 自分の進度
			float me = this.onDetectProgress();

			if(0f >= _modal_total)
				return me;		// モーダルの集計値が無い場合は自身の進度を返す

			// Example: ProgressWeight 0.5, own progress 0.2, _modal_total 2, _modal_done 1 and one
			// queued child at 0.5 with weight, StepWeight and Distance of 1 give kids 1.5/2 = 0.75
			// and a result of 0.1 + 0.375 = 0.475.
			float kids = _modal_done;
			foreach(TransitionField p in this._modal)
			{
				kids += (p.Progress * p._modal_weight * p.StepWeight)
						/ p.Distance;
			}
			if(kids > _modal_total)kids = _modal_total;

			kids /= _modal_total;

			return me * ProgressWeight + kids * (1f - ProgressWeight);
		}
	}


	/**
	 * このインスタンスを終了させる
	 */
	public void close()
	{
		if(Busy == false)
		{
			Debug.LogWarning(this.ToString()
			           + "is already closed");
			return;
		}

		Exclusive = false;
		
		// Credits the parent with the rest of the chain's distance: Distance 3, _range_done 2 and
		// weight 1 add 1/3 to the parent's _modal_done.
		if(_on_modal && (_parent != null) && (0 < Distance))
		{
			// 残りの距離をモーダルの集計に反映
			float len = Distance - _range_done;
			_range_done = Distance;
			_parent._modal_done += ((_modal_weight * len)
			                        / Distance);
			if(_parent._modal_done > _parent._modal_total)
				_parent._modal_done = _parent._modal_total;
		}
		
		// Only sets the end signal; the parent's checkNext performs the actual stop.
		destroy();
	}

	internal void destroy()
	{
		if(Busy == false)
			return;

		_sigEnd = true;

		foreach(TransitionField p in _modeless)
		{
			Debug.LogWarning(p.ToString() + "is destroied");
			p.destroy();
		}
		foreach(TransitionField p in _modal)
		{
			Debug.LogWarning(p.ToString() + "is destroied");
			p.destroy();
		}
	}

	/// <summary>
	/// Searches this node and every descendant in both queues.
	/// </summary>
	public bool inExclusive()
	{
		if(Exclusive)
			return true;

		foreach(TransitionField p in _modeless)
		{
			if(p.inExclusive())
				return true;
		}
		foreach(TransitionField p in _modal)
		{
			if(p.inExclusive())
				return true;
		}

		return false;
	}

	public void stepTo(TransitionField dst)
	{
		if(Busy == false)
		{
			Debug.LogWarning(this.ToString()
			           + "is not work to step");
			return;
		}

		if(inExclusive())
		{
			Debug.LogWarning(this.ToString()
			           + "cannot step");
			return;
		}

		if(_step != null)
		{
			Debug.LogWarning(this.ToString()
			           + "override step on" + _step.ToString());
			// A replaced pending step is detached so it can be started elsewhere.
			_step._parent = null;
			_step._on_modal = false;
			_step = null;
		}

		_step = dst;
		// The successor takes over this node's slot, with the same parent, queue kind, Distance
		// and weight, so the parent's Progress accounting continues across the chain.
		_step._parent = _parent;
		_step._on_modal = _on_modal;
		_step.Distance = Distance;
		_step._modal_weight = _modal_weight;

		// Example: StepWeight 1, Distance 3 and _range_done 2.5 clamp the successor's _range_done
		// to 3 and credit the parent weight times 0.5 divided by 3.
		float len = StepWeight;
		_step._range_done = _range_done + StepWeight;
		if(_step._range_done > Distance)
		{
			len = Distance - _range_done;
			_step._range_done = Distance;
		}

		if(_on_modal && (_parent != null) && (0 < Distance))
		{
			_parent._modal_done += ((_modal_weight * len)
			                        / Distance);
			if(_parent._modal_done > _parent._modal_total)
				_parent._modal_done = _parent._modal_total;
		}

		foreach(TransitionField p in _modeless)
		{
			p.destroy();
		}
		foreach(TransitionField p in _modal)
		{
			p.destroy();
		}
	}

	public bool addModal(TransitionField src,float weight = 1f)
	{
		if(src.Busy)
		{
			Debug.LogWarning(src.ToString()
			           + "already work on" + src.Parent);
			return false;
		}

		// The first modal moves a Busy node to Wait and calls onBreak; later ones just queue; a
		// Born or Halt node refuses.
		switch(_phase)
		{
		case Phase.Busy:
			_phase = Phase.Wait;
			onBreak();
			break;
		case Phase.Wait:
			break;
		default:
			return false;
		}

		_modal.Enqueue(src);
		src._modal_weight = weight;
		_modal_total += weight;
		src._on_modal = true;
		src._parent = this;
		src.start(null);
		return true;
	}

	/**
	 * インスタンスを背景（モードレス）として追加する。
	 */
	public bool addModeless(TransitionField src)
	{
		if(src.Busy)
		{
			Debug.LogWarning(src.ToString()
			           + "already work on" + src.Parent);
			return false;
		}

		// Modeless children never change this node's phase.
		switch(_phase)
		{
		case Phase.Busy:
		case Phase.Wait:
			break;
		default:
			return false;
		}

		_modeless.Enqueue(src);
		src._on_modal = false;
		src._parent = this;
		src.start(null);
		return true;
	}

	// アクティブな場合に許可するアクション等に…。
	protected bool checkActive()
	{
		if(Active)
			return true;

		Debug.LogWarning(this.ToString()
		           + "is not active");
		return false;
	}

	// アクティブではないが生きている時に許可するアクション等に…
	protected bool checkBusy()
	{
		if(Busy)
			return true;

		Debug.LogWarning(this.ToString()
		           + "is not busy");
		return false;
	}

	internal void start(TransitionField prev)
	{
		// Born runs onInit, which by default calls onReset; Busy or Halt restarts through onReset,
		// so stopped fields can be reused; Wait is left alone.
		switch(_phase)
		{
		case Phase.Born:
			_phase = Phase.Busy;
			onInit(prev);
			break;
		case Phase.Busy:
		case Phase.Halt:
			_phase = Phase.Busy;
			onReset(prev);
			break;
		default:
			return;
		}
	}

	/*
	 * 現ウィジェットの停止を処理する
	 * input:
	 *	next:	設定されている場合は次に遷移するウィジェットへの参照
	 *			next == null の場合は遷移先は決まっていない。
	 * return:
	 *		bool:
	 *			true	: 破棄を容認
	 *			false	: 親の破棄処理を中止させる
	 */
	internal bool stop(TransitionField next)
	{
		// A false result tells checkNext to keep this node running.
		if(inExclusive())
		{
			Debug.LogWarning(this.ToString()
			           + "cannot stop");
			return false;
		}

		if (_in_stop)
		{
			Debug.LogWarning(this.ToString()
		                 + "reentered");
			return false;
		}


		_in_stop = true;
		
		
		// Children are dequeued and stopped with no successor; each leaves its queue whatever its
		// own stop returns.
		while(0 < _modeless.Count)
		{
			TransitionField p = _modeless.Dequeue();
			p.stop(null);
		}
		while(0 < _modal.Count)
		{
			TransitionField p = _modal.Dequeue();
			p.stop(null);
		}

		_phase = Phase.Halt;
		
		// onDisabled runs before onHalt, and only if onEnabled had run.
		if(_enabled)
		{
			_enabled = false;
			onDisabled();
		}
		onHalt(next);

		// Detached so the field can later be added or stepped to again.
		_parent = null;
		_on_modal = false;
		_in_stop = false;

		return true;
	}


	/*
	 * インスタンスの遷移を判定する
	 * return:
	 *		遷移先のインスタンス、終了した場合はnull
	 */
	internal TransitionField checkNext()
	{
		// 排他中は遷移・廃棄できない
		if(Exclusive)
			return this;
		
		// A pending step takes priority over the end signal.
		if(_step != null)
		{
			// 次ウィジェットへ遷移する
			TransitionField n = _step;
			_step = null;

			if(n.Busy == true)
			{
				Debug.LogWarning(n.ToString()
				           + "already work on" + n.Parent);
			}

			// _step is already cleared, so a refused stop drops the step request and this node
			// stays.
			if(!stop(n))
			{
				// 廃棄作業が中止された
				return this;
			}
			// The successor receives this node as prev in onInit or onReset.
			n.start(this);
			return n;
		}
		else if(_sigEnd)
		{
			// 終了処理シグナルを捕捉した
			if(stop(null))
			{
				// If stop refuses, _sigEnd stays set and the attempt repeats next frame.
				_sigEnd = false;
				return null;
			}
		}
		
		return this;
	}

	/// <param name="dt">Delta time.</param>
	internal void update(int dt,ref bool bot)
	{
		switch(_phase)
		{
		case Phase.Born:
		case Phase.Halt:
			return;
		default:
			if(_in_update)
			{
				Debug.LogWarning(this.ToString()
				           + "reentered");
				return;
			}

			_in_update = true;

			// 背景ウィジェット達を処理する
			int len_modeless = _modeless.Count;
			for(int i = 0;i < len_modeless;i++)
			{
				TransitionField next = _modeless.Dequeue();
				next.update(dt,ref bot);

				TransitionField here = next.checkNext();
				if( here != null)_modeless.Enqueue(here);
			}
			
			// 前景ウィジェット達を処理する
			int len_m = _modal.Count;
			for(int i = 0;i < len_m;i++)
			{
				TransitionField next = _modal.Dequeue();
				next.update(dt,ref bot);

				TransitionField here = next.checkNext();
				if( here != null)_modal.Enqueue(here);
			}
			
			// A non-exclusive node with a pending step or end signal skips its own hooks; its
			// children were still updated above.
			if((false == this.Exclusive)
			   && (_sigEnd || (_step != null)))
			{
			}
			else
			{
				bool busy = false;
				
				switch(_phase)
				{
				case Phase.Wait:
					// 子ウィジェットが残っていないかメンテ…
					if(_modal.Count < 1)
					{
						_phase = Phase.Busy;
						busy = true;
						
						onCont();
					}
					break;
				case Phase.Busy:
					busy = true;
					break;
				}
				
				if(busy)
				{
					if(_enabled == false)
					{
						_enabled = true;
						onEnabled();
					}
					
					// bot is shared by reference across the tree: children update before their
					// parent, and once an onBot returns true no later node gets onBot this frame.
					if(bot == true)
						bot = !onBot(dt);
					onWork(dt);
				}
				else
				{
					// While waiting, onDisabled fires once and then onWait runs each frame.
					if(_enabled == true)
					{
						_enabled = false;
						onDisabled();
					}
					
					onWait(dt);
				}
			}
			
			_in_update = false;
			break;
		}
	}

	protected virtual void onInit(TransitionField prev)
	{
		onReset(prev);
	}
	protected virtual void onReset(TransitionField prev)
	{
	}
	protected virtual void onHalt(TransitionField next)
	{
	}
	protected virtual void onEnabled()
	{
	}
	protected virtual void onDisabled()
	{
	}
	protected virtual void onBreak()
	{
	}
	protected virtual void onCont()
	{
	}
	protected virtual void onWork(int dt)
	{
	}
	protected virtual void onWait(int dt)
	{
	}
	protected virtual bool onBot(int dt)
	{
		return false;
	}
	protected virtual float onDetectProgress()
	{
		return 0f;
	}
}

/// <summary>
/// Root of the tree: one main field that steps through successors, plus independent sub fields.
/// </summary>
public class TransitionManager
{
	TransitionField				_curField;
	Queue<TransitionField>		_subField = new Queue<TransitionField>();
	public bool					Bot;
	protected HeRaycastor		_raycast = new HeRaycastor(null);
	
	public TransitionManager()
	{
	}
	
	/**
	 * メインのウィジェットとして設定する
	 */
	public void stepTo(TransitionField next)
	{
		// With a main field present, the step takes effect at the next update's checkNext;
		// otherwise next starts at once.
		if(_curField != null)
		{
			_curField.stepTo(next);
		}
		else
		{
			_curField = next;
			next.start(null);
		}
	}
	public void addSub(TransitionField src)
	{
		_subField.Enqueue(src);
		src.start(null);
	}
	
	/*
	 * 新しく登録する前景ウィジェットを指名して登録できる。
	 */
	public bool addModal(TransitionField src,float weight = 1f)
	{
		// Without a main field the source runs as a sub field and weight is not passed on.
		if(_curField == null)
		{
			addSub(src);
			return true;
		}
		return _curField.addModal(src,weight);
	}
	
	/*
	 * 新しく登録する背景ウィジェットを指名して登録できる。
	 */
	public bool addModeless(TransitionField src)
	{
		if(_curField == null)
		{
			addSub(src);
			return true;
		}
		return _curField.addModeless(src);
	}

	/*
	 * update
	 * input:
	 *		int	dt:	前回フレームからの経過時間
	 */
	public void update(int dt)
	{
		// Bot is copied, so onBot results never change the public field.
		bool bot = Bot;
		
		if(_curField != null)
		{
			_curField.update(dt,ref bot);
		
			// Replaced by its successor, or null once it has ended.
			_curField = _curField.checkNext();
		}

		// Sub fields update after the main field and share the same bot copy.
		int len_sub = _subField.Count;
		for(int i = 0;i < len_sub;i++)
		{
			TransitionField next = _subField.Dequeue();
			next.update(dt,ref bot);
			TransitionField here = next.checkNext();

			if(here != null) _subField.Enqueue(here);
		}
	}
}
