using UnityEngine;

public class PlayerController1 : MonoBehaviour {

    //----Little Ability----
    public float jumpForce;

    //眻⻌桶⻌mdzㄩ⻌璪
    public void Jump()
    {
        // Jumps only from the ground, so each landing allows one jump.
        if (Player1.isGrounded)
        {
            Player1.rigid.AddRelativeForce(Vector2.up * jumpForce, ForceMode2D.Impulse);
            Player1.isGrounded = false;
        }
    }
}
