using UnityEngine;
using DG.Tweening;

public class PlayerOdometer : MonoBehaviour {

    public Transform player; //鰶漁亾Player
    private TextMesh textMesh; //氝話脥羙湿昀

    //----Property----
    private Vector3 endValue
    {
        get
        {
            var endValue = (Vector3)Player.moveDirection * 50; //鰶漁亾萸珋
            return player.position - endValue;
        }
    }

    // Use this for initialization
    void Start () {
        textMesh = GetComponent<TextMesh>();
        transform.position = endValue;
    }
	
	// Update is called once per frame
	void Update () {
        // Hides itself once the player dies, which stops further updates.
        if (Player.status == PlayerStatus.Died) gameObject.SetActive(false);
        textMesh.text = System.Convert.ToInt32(Player.accDistance).ToString(); //隅陔踉⻌凳隅
        // Anchors the text away from the player on each route.
        textMesh.anchor = Player.route == MoveRoute.cw ? TextAnchor.MiddleLeft : TextAnchor.MiddleRight; //眻⻌脦圕堰薠瘋葈伺萎恴脥羙冞竘
        // A new 0.3 s tween starts every frame, so the label eases after the player.
        transform.DOMove(endValue, 0.3f); //冞渫談砓萎恴脥羙
    }

    //訧粩婌Player⻌瘋
    public void RotateWithPlayer()
    {
        transform.rotation = Quaternion.Euler(Vector3.back * Player.rotation);
    }
}
