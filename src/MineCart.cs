/*
 * Moves the cart along x at moveSpeed, adds gravity each frame, and lets Jump launch it only when
 * grounded.
 */
using UnityEngine;

[RequireComponent(typeof(CharacterController2D))]
public class MineCart : MonoBehaviour
{
    private CharacterController2D _controller;

    public float gravity = -31f;
    public float jumpVel = 26f;
    public float moveSpeed = 12.5f;
    public float jumpHeight = 3f;

    void Awake()
    {
        _controller = GetComponent<CharacterController2D>();
    }

    // Use this for initialization
    void Start()
    {
    }


    // Update is called once per frame
    void Update()
    {        
        Vector3 velocity = _controller.velocity;
        velocity.x = moveSpeed;

        // we can only jump whilst grounded
        if (Input.GetButtonDown("Jump") && _controller.isGrounded)
            velocity.y = Mathf.Sqrt(2f * jumpHeight * -gravity);

        velocity.y += gravity * Time.deltaTime;

        _controller.move(velocity * Time.deltaTime);
    }
}
