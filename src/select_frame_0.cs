using UnityEngine;

/// <summary>
/// On each left click the point is converted to world space. A downward ray is cast only if a 2D
/// collider lies under that point.
/// </summary>
public class select_frame_0 : MonoBehaviour {
    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        // 左クリックされた瞬間
        if (Input.GetMouseButtonDown(0))
        {
            // マウスのポジションを取得
            Vector2 point = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            // 取得したポジションに2DColliderがあるか
            Collider2D collider2d = Physics2D.OverlapPoint(point);
            // 2DCollider があれば
            if (collider2d)
            {
                // マウスの位置から座標軸に Ray を飛ばす
                RaycastHit2D hit = Physics2D.Raycast(point, -Vector2.up);

                if (hit)
                {
                }
            }
        }
    }
}
