/*
 * A flick on the target, while the game runs and the selected item has uses left, is passed to the
 * director to sharpen and count; the target then turns 90 degrees toward the flick and hops.
 * Update turns the object toward targetAngle by up to rotateSpeed a frame and moves the hop by a
 * speed that drops 0.01 each frame until it lands back at baseY.
 */
using UnityEngine;

/// <summary>
/// フリックで削る対象（ターゲットのPrefab）。削り判定を行い、回転しながら跳ねる
/// </summary>
public class SharpenObject : MonoBehaviour, IFlickReceiver
{
	private const float TURN_ANGLE = 90f;							// 1回のフリックで回す角度
	private const float GRAVITY = 0.01f;							// 跳ねの1フレームごとの減速
	[HideInInspector] public float hardness;						// 硬度
	private MainGameDirector director;
	private float angle;											// 現在の角度
	private float targetAngle;										// 回転先の角度
	private float jump;												// 跳ねの速度
	private float baseY;											// 跳ねる前の高さ
	private bool isJump;

	void Start(){
		director = GameObject.Find("MainGame/MainGameScript").GetComponent<MainGameDirector>();
		angle = targetAngle = transform.eulerAngles.y;
	}

	public void OnFlickReceive( GameObject obj, Vector2 startPos, Vector2 endPos, TouchManager.flickDir dir ){
		ItemScrollController item = director._itemScrollView.GetComponent<ItemScrollController>();
		if( director.isPause || director.isResult || item.useCountList[item.selectItemIndex] <= 0 ){
			return;
		}
		director.SharpenCalc( item, this, dir, GameObject.Find("MainGame/Slicer") );
		director.CountFlick( 1 );

		// フリックした方向へ回し、跳ねさせる
		targetAngle += endPos.x < startPos.x ? TURN_ANGLE : -TURN_ANGLE;
		// Only a new hop records baseY, so a flick in mid-air keeps the ground height.
		if( !isJump ){
			baseY = transform.localPosition.y;
			jump = GameManager.sharedInstance.jumpSpeed;
			isJump = true;
		}
	}

	void Update(){
		float speed = GameManager.sharedInstance.rotateSpeed;
		angle = Mathf.Max( angle - speed, Mathf.Min( angle + speed, targetAngle ) );
		transform.SetRotationY( angle );
		if( isJump ){
			transform.ChangePositionY( jump );
			jump -= GRAVITY;
			if( transform.localPosition.y <= baseY ){
				transform.SetPositionY( baseY );
				isJump = false;
			}
		}
	}
}
