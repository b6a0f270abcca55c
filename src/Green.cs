using System;
using UnityEngine;

//Green particle class, inheriting from ParticleParent
public class Green : ParticleParent
{
    //green particle rigid body
    private Rigidbody2D rigidBody;
    //green particle instance
    public static Green instance;
    //green particle's velocity
    Vector2 speed = new Vector2(0, -2);

    private void Awake()
    {
        //set this green particle to be fallable
        //ParticleParent.build in variable type&instance
        fallable = true;
        // Type 2 is read as green by the matching code.
        type = 2;
        // Holds only the most recently woken green particle.
        instance = this;
        rigidBody = GetComponent<Rigidbody2D>();
    }

    //FixedUpdate is called once per physics step
    void FixedUpdate()
    {
        if (GameManager.instance.currentGameState == GameState.inGame)
        {
            //lock rotation while in game
            rigidBody.freezeRotation = true;
            //to avoid physical collisions that triggered by user's controlling both vertically and horizontally
            //if SF is close to green particles left or right, they do not move away from the lines
            float greenx = rigidBody.transform.position.x;
            float greeny = rigidBody.transform.position.y;
            float SFx = SpaceFighter.instance.transform.position.x;
            float SFy = SpaceFighter.instance.transform.position.y;
            float xx = greenx - SFx;
            float yy = greeny - SFy;
            // Distance to the fighter. Over 2.6 the particle falls at a constant speed; within it,
            // the particle stops unless it is touching the fighter.
            float length = (float)Math.Sqrt(xx * xx + yy * yy);
            if (length > 2.6)
            {
                //constant velocity shows the green particle is on falling down
                rigidBody.velocity = speed;
            }
            else if (collisionWithSF == false)
            {
                rigidBody.velocity = new Vector2(0, 0);
            }
            //correct postion according to the lines
            float x = rigidBody.transform.position.x;
            float y = rigidBody.transform.position.y;
            // Keeps x on the even lanes (0, 2, 4, 6, 8); y is untouched so the fall continues.
            rigidBody.transform.position = new Vector2((float)Math.Round(x / 2) * 2, y);
        }
        //when paused
        else
        {
            rigidBody.freezeRotation = false;
            // When not inGame, velocity is zeroed each step so particles hold still.
            rigidBody.velocity = new Vector2(0, 0);
        }
    }

    //To avoid particles' collisions that due to the controlling like SF's collision on particles
    //collides with its own shooter to check it to move up
    private void OnCollisionEnter2D(Collision2D collision)
    {
        // a boolean value to check if green collides with its shooter SF
        if (collision.gameObject.tag == "Player" && rigidBody.transform.position.y <= 13.1)
        {
            collisionWithSF = true;
        }
        else
        {
            // Any contact other than the fighter below 13.1 clears the fighter-contact flag.
            collisionWithSF = false;
        }
        if (GameManager.instance.currentGameState == GameState.inGame)
        {
            //to real-time control green particle, ensure player manipulating the space fighter in vertical and horizontal directions
            //if the green particle is not above the space fighter, move it one lane aside to avoid collision with SF
            if (collision.gameObject.tag == "Player" && (transform.position.y <= SpaceFighter.instance.transform.position.y + 1.58f))
            {
                Vector2 Shooterposition = SpaceFighter.instance.transform.position;
                // Shift one lane away from the fighter, bounded so x stays between 0 and 8.
                if (Shooterposition.x > transform.position.x && transform.position.x >= 0.2)
                {
                    //only when green particle at the left side of the SF and not at the left border, it just move to the left side of its initial lanes
                    rigidBody.transform.position = new Vector2(rigidBody.transform.position.x - 2, rigidBody.transform.position.y);
                }
                else if (Shooterposition.x < transform.position.x && transform.position.x <= 7.8)
                {
                    //only when green particle at the right side of the SF and not at the right border, it just move to the right side of its initial lanes
                    rigidBody.transform.position = new Vector2(rigidBody.transform.position.x + 2, rigidBody.transform.position.y);
                }
                // After being shifted aside, the particle may fall again.
                fallable = true;
            }

            //if another particle collides with the current green one, snap it to the grid
            else if (collision.gameObject.tag == "Particle")
            {
                float x = rigidBody.transform.position.x;
                float y = rigidBody.transform.position.y;
                //correct the position to accuracy
                rigidBody.transform.position = new Vector2((float)Math.Round(x / 2) * 2, (float)Math.Round(y / 2) * 2);
                //set the particle cannot fall for interations with particles
                fallable = false;
            }
        }     
    }

}
