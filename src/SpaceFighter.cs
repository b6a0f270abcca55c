/*
 * Moves a ship inside a fixed rectangle with the arrow keys and nudges it off tagged particles at
 * the side columns. Awake publishes the ship through a static instance and locks its rotation.
 * FixedUpdate and the collision handler act only while GameManager.instance reports inGame, and
 * FixedUpdate otherwise zeroes the velocity.
 */
using UnityEngine;
using static System.Math;

public class SpaceFighter : MonoBehaviour
{
    [SerializeField]
    float speed = 10;
    Rigidbody2D rigidBody;
    /// <summary>
    /// Set to whichever SpaceFighter last ran Awake.
    /// </summary>
    public static SpaceFighter instance;

    void Awake()
    {
        instance = this;
        rigidBody = GetComponent<Rigidbody2D>();
        rigidBody.freezeRotation = true;
    }

    void FixedUpdate()
    {
        if( GameManager.instance.currentGameState == GameState.inGame)
        {
            // One key acts per step, checked left, right, up, down, and each stops at its bound: x
            // 0.5 to 7.5, y 10.5 to 13.5.
            if (Input.GetKey(KeyCode.LeftArrow) && transform.position.x > 0.5f)
            {
                transform.Translate(Time.deltaTime * new Vector2(-speed, rigidBody.velocity.y));
            }
            else if (Input.GetKey(KeyCode.RightArrow) && transform.position.x < 7.5f)
            {
                transform.Translate(Time.deltaTime * new Vector2(speed, rigidBody.velocity.y));
            }
            else if (Input.GetKey(KeyCode.UpArrow) && transform.position.y < 13.5f )
            {
                transform.Translate(Time.deltaTime * new Vector2(rigidBody.velocity.x, speed));
            }
            else if (Input.GetKey(KeyCode.DownArrow) && transform.position.y > 10.5f)
            {
                transform.Translate(Time.deltaTime * new Vector2(rigidBody.velocity.x, -speed));
            }
            else
            {
                rigidBody.velocity = new Vector2(0, 0);
            }
            // Clears velocity within 0.1 of any bound, even while a key is held.
            if (transform.position.x < 0.6f || transform.position.x > 7.4f || transform.position.y > 13.4f || transform.position.y < 10.6f)
            {
                rigidBody.velocity = new Vector2(0, 0);
            }
        }
        else rigidBody.velocity = new Vector2(0, 0);
        
    }
    public void OnCollisionEnter2D(Collision2D collision)
    {
        if( GameManager.instance.currentGameState == GameState.inGame)
        {
            // System.Math.Round puts x 0.4 in column 0 and 7.6 in column 8; a particle level with
            // the ship matches no case.
            if (collision.gameObject.tag == "Particle" && Round(collision.gameObject.transform.position.x) == 0 && collision.gameObject.transform.position.y > transform.position.y)
            {
                // Each case shifts x 0.1 away from the particle's column and y by 0.1.
                rigidBody.transform.position = new Vector2(rigidBody.transform.position.x + 0.1f, rigidBody.transform.position.y + 0.1f);
            }
            else if (collision.gameObject.tag == "Particle" && Round(collision.gameObject.transform.position.x) == 0 && collision.gameObject.transform.position.y < transform.position.y)
            {
                rigidBody.transform.position = new Vector2(rigidBody.transform.position.x + 0.1f, rigidBody.transform.position.y - 0.1f);
            }
            else if (collision.gameObject.tag == "Particle" && Round(collision.gameObject.transform.position.x) == 8 && collision.gameObject.transform.position.y < transform.position.y)
            {
                rigidBody.transform.position = new Vector2(rigidBody.transform.position.x - 0.1f, rigidBody.transform.position.y + 0.1f);
            }
            else if (collision.gameObject.tag == "Particle" && Round(collision.gameObject.transform.position.x) == 8 && collision.gameObject.transform.position.y > transform.position.y)
            {
                rigidBody.transform.position = new Vector2(rigidBody.transform.position.x - 0.1f, rigidBody.transform.position.y - 0.1f);
            }
        }
        
    }
}
