/*
 * Detects single-finger flick gestures frame by frame and forwards each accepted flick to one
 * target GameObject. Began stores the start point, each Moved frame updates the offset from that
 * start and the per-frame speed, and Ended accepts the gesture only if both speed and distance
 * pass thresholds. It then sorts the direction into one of eight 45° sectors and sends it through
 * the event system to IFlickReceiver handlers. The target object and the enable flag are static,
 * so every instance shares them. With the debug menu on, each result is shown on the director's
 * debug canvas.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class TouchManager : MonoBehaviour
{
	/// <summary>
	/// Positions here are touch pixels divided by dpiRate; movePos is the offset from startPos and
	/// beforePos is the previous frame's offset, used only to compute speed.
	/// </summary>
	private Vector2 startPos = new Vector2();
	private Vector2 movePos = new Vector2();
	private Vector2 beforePos = new Vector2();

	/// <summary>
	/// Both thresholds are in the same dpi-scaled units; speed is distance moved during a single
	/// Moved frame, not per second.
	/// </summary>
	private const float flickJudgeSpeed = 13;
	private const float flickJudgeDistance = 63;

	private static TouchManager mInstance;	// static instance.
	public static TouchManager sharedInstance {	// This class is Singleton
		get {
			if ( mInstance == null ) {
				GameObject gameObject = new GameObject();
				mInstance = gameObject.AddComponent<TouchManager>();
			}
			return mInstance;
		}
	}

	/// <summary>
	/// Listed counterclockwise from right in 45° steps, matching the angle sectors tested in
	/// Update.
	/// </summary>
	public enum flickDir
	{
		right,
		rightup,
		up,
		leftup,
		left,
		leftdown,
		down,
		rightdown,
	}
	
	
	private static GameObject flickObj;
	
	private float dpiRate;
	private float speed;
	private float flickCheckCnt;

	private MainGameDirector director;

	public void SetFlickObject(GameObject obj)
	{
		flickObj = obj;
	}

	private static bool isEnable = true;

	public void SetEnable (bool value)
	{
		isEnable = value;
	}

	void Awake()
	{
		// Scales to a 160-dpi baseline, e.g. 320 dpi gives 2, so positions are halved; an unknown
		// dpi of 0 falls back to 1.
		dpiRate = Screen.dpi > 0 ? Screen.dpi / 160 : 1;
	}

	void Update ()
	{
		if (!isEnable ) return;

		if (MainGameDirector.debugMenu) {
			// director is looked up again on every frame while the debug menu is on, and is used
			// only inside debug branches.
			director = GameObject.Find ("MainGame/MainGameScript").GetComponent<MainGameDirector> ();
			this.flickCheckCnt++;
			// Clears the flick result label once 100 frames pass without a touch ending.
			if (this.flickCheckCnt >= 100) {
				this.director._debugCanvas.transform.FindChild ("Txt_Flick").GetComponent<Text> ().text = "Flick       :";
				this.flickCheckCnt = 0;
			}
		}

		if (Input.touchCount == 1) {
			var touch = Input.GetTouch (0);
			switch (touch.phase) {
				//フリック開始
				case TouchPhase.Began:
					this.startPos = touch.position / dpiRate;
					if (MainGameDirector.debugMenu) {
						this.director._debugCanvas.transform.FindChild ("Txt_Flick").GetComponent<Text> ().text = "Flick       :";
						this.flickCheckCnt = 0;
					}
					break;
				
				//フリック中
				case TouchPhase.Moved:
					// startPos is the same in both offsets, so their distance equals how far the
					// finger moved this frame; speed keeps the last Moved frame's value.
					this.beforePos = movePos;
					this.movePos = touch.position / dpiRate - this.startPos;
					this.speed = Vector2.Distance (beforePos, movePos);
					if (MainGameDirector.debugMenu) {
						this.director._debugCanvas.transform.FindChild ("Txt_NowPos").GetComponent<Text> ().text = "NowPos : " + this.movePos;
						this.director._debugCanvas.transform.FindChild ("Txt_NowSpeed").GetComponent<Text> ().text = "NowSpeed : " + this.speed;
					}
	
					break;

					//フリック終了
				case TouchPhase.Ended:
					Vector2 endPos = touch.position / dpiRate;
					// Resetting the offset makes the next gesture's first Moved speed measure from
					// its own start point.
					this.movePos = Vector2.zero;
					
					bool isFlick_Speed = false;
					bool isFlick_Distance = false;

					//距離の判定
					float Distance = Vector2.Distance(startPos, endPos);

					if (this.speed > flickJudgeSpeed) {
						isFlick_Speed = true;
					}

					if (Distance > flickJudgeDistance) {
						isFlick_Distance = true;
					}

					if (MainGameDirector.debugMenu) {
						if (isFlick_Distance) {
							this.director._debugCanvas.transform.FindChild ("Txt_Distance").GetComponent<Text> ().text = "Distance : success";
						} else {
							this.director._debugCanvas.transform.FindChild ("Txt_Distance").GetComponent<Text> ().text = "Distance : failure";
						}

						if (isFlick_Speed) {
							this.director._debugCanvas.transform.FindChild ("Txt_Speed").GetComponent<Text> ().text = "Speed    : success";
						} else {
							this.director._debugCanvas.transform.FindChild ("Txt_Speed").GetComponent<Text> ().text = "Speed    : failure";
						}
					}

					// Both tests must pass, e.g. 80 units apart with a last-frame speed of 15
					// gives a flick; 80 apart at speed 10 does not.
					if (isFlick_Speed && isFlick_Distance) {
						var dir = flickDir.right;
						
						//フリック終了とフリック開始の距離(座標はscreen依存)
						var trueStartPos = startPos * dpiRate;
						var trueEndPos = endPos * dpiRate;
						var x = trueEndPos.x - trueStartPos.x;
						var y = trueEndPos.y - trueStartPos.y;

						//フリック方向の算出
						float rad = Mathf.Atan2 (y, x);
						var angle = rad * Mathf.Rad2Deg;

						// Atan2 returns -180..180°; negatives are mapped to 180..360, e.g. x=-10,
						// y=-10 gives -135 then 225, which falls in leftdown (202.5–247.5).
						if (angle < 0) {
							angle = 360 + angle;
						}
						//方向を返す
						if (angle <= 22.5f || angle > 337.5f)
						{
							// Each sector is 45° wide and centered on a multiple of 45; right
							// wraps around 0° from 337.5 to 22.5.
							dir = TouchManager.flickDir.right;
						} else if (angle <= 67.5f && angle > 22.5f)
						{
							dir = TouchManager.flickDir.rightup;
						} else if (angle <= 112.5f && angle > 67.5f)
						{
							dir = TouchManager.flickDir.up;
						} else if (angle <= 157.5f && angle > 112.5f)
						{
							dir = TouchManager.flickDir.leftup;
						} else if (angle <= 202.5f && angle > 157.5f)
						{
							dir = TouchManager.flickDir.left;
						} else if (angle <= 247.5f && angle > 202.5f)
						{
							dir = TouchManager.flickDir.leftdown;
						} else if (angle <= 292.5f && angle > 247.5f)
						{
							dir = TouchManager.flickDir.down;
						} else if (angle <= 337.5f && angle > 292.5f)
						{
							dir = TouchManager.flickDir.rightdown;
						}

						// Calls OnFlickReceive on the IFlickReceiver handlers of the object last
						// passed to SetFlickObject; the positions passed are dpi-scaled, not raw
						// pixels.
						ExecuteEvents.Execute<IFlickReceiver> (flickObj, null, (receiveTarget, y2) => {
							receiveTarget.OnFlickReceive (flickObj, startPos, endPos, dir);
						});
						if (MainGameDirector.debugMenu) {
							string strDir = string.Empty;
							if (dir == TouchManager.flickDir.right) {
								strDir = "right";
							} else if (dir == TouchManager.flickDir.rightup) {
								strDir = "rightup";
							} else if (dir == TouchManager.flickDir.up) {
								strDir = "up";
							} else if (dir == TouchManager.flickDir.leftup) {
								strDir = "leftup";
							} else if (dir == TouchManager.flickDir.left) {
								strDir = "left";
							} else if (dir == TouchManager.flickDir.leftdown) {
								strDir = "leftdown";
							} else if (dir == TouchManager.flickDir.down) {
								strDir = "down";
							} else if (dir == TouchManager.flickDir.rightdown) {
								strDir = "rightdown";
							}
							
							this.director._debugCanvas.transform.FindChild ("Txt_Flick").GetComponent<Text> ().text = "Flick       : success";
							this.director._debugCanvas.transform.FindChild ("Txt_Dir").GetComponent<Text> ().text = "Dir : " + strDir;
						}
					} else {
						if (MainGameDirector.debugMenu) {
							this.director._debugCanvas.transform.FindChild ("Txt_Flick").GetComponent<Text> ().text = "Flick       : failure";
							this.director._debugCanvas.transform.FindChild ("Txt_Dir").GetComponent<Text> ().text = "Dir : ";
						}
					}
					// Restarts the 100-frame label timer after every ended touch, flick or not.
					this.flickCheckCnt = 0;

					break;
			}
		}
	}
}
