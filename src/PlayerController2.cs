using UnityEngine;

public class PlayerController2 : MonoBehaviour {

    //----Little Ability----
    public float jumpForce;

    //眻⻌桶⻌mdzㄩ⻌璪
    public void Jump()
    {
        // Uses the 3D ForceMode, so Player2.rigid must be a 3D Rigidbody.
        if (Player2.isGrounded)
        {
            Player2.rigid.AddRelativeForce(Vector3.up * jumpForce, ForceMode.Impulse);
            Player2.isGrounded = false;
        }
    }
}
