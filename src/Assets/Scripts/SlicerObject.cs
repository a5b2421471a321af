using UnityEngine;

/// <summary>
/// 左右の削り量から頂点の位置と星の数を決めるクラス（MainGame/Slicer）
/// </summary>
public class SlicerObject : MonoBehaviour
{
	private const float TARGET_HEIGHT = 2.4f;						// ターゲットの高さ（中心が0）
	[HideInInspector] public int getStar;							// 現在の星の数
	private float tipY = TARGET_HEIGHT / 2f;						// 頂点の高さ
	private MainGameDirector director;

	void Start(){
		director = GameObject.Find("MainGame/MainGameScript").GetComponent<MainGameDirector>();
	}

	/// <summary>
	/// 削り量を左右どちらかに加える
	/// </summary>
	public void SetSlicer( float value, bool isRight ){
		// 切り口は45°の斜面 y = 上端 - 左の削り量 + x と y = 上端 - 右の削り量 - x で、頂点はその交点。
		// 片側を value 削ると頂点は反対側へ value/2、下へ value/2 動く
		tipY -= value / 2f;
		director._vertexCube.transform.localPosition += new Vector3( isRight ? -value / 2f : value / 2f, -value / 2f, 0f );

		// 判定範囲と同じ単位（高さの比 - 0.5）で星を決める
		float pos = tipY / TARGET_HEIGHT;
		if( pos >= director.bestBound_Start && pos <= director.bestBound_End ){
			getStar = 3;
		} else if( pos >= director.betterBound_Start && pos <= director.betterBound_End ){
			getStar = 2;
		} else if( pos >= director.goodBound_Start && pos <= director.goodBound_End ){
			getStar = 1;
		} else {
			getStar = 0;
		}
		for( int i=0; i<3; i++ ){
			director._header.transform.FindChild("Main/Img_Star/" + (i+1) + "/Img").gameObject.SetActive( i < getStar );
		}
		director.SwitchFinishButton( getStar > 0 );

		// 削り切ったら終了（浮動小数の誤差を許す）
		if( tipY <= -TARGET_HEIGHT / 2f + 0.0001f ){
			director.EndGame( false, true );
		}
	}
}
