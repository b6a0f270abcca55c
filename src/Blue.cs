using System;
using UnityEngine;

//Blue particle class, inheriting from ParticleParent
public class Blue : ParticleParent
{
    //blue particle rigid body
    private Rigidbody2D rigidBody;
    //blue particle instance
    public static Blue instance;
    //blue particle's velocity
    Vector2 speed = new Vector2(0, -2);

    private void Awake()
    {
        //set this blue particle to be fallable
        //ParticleParent.build in variable type&instance
        fallable = true;
        // Type 3 is what the matching code in ParticleManager reads as blue.
        type = 3;
        // The static field holds only the most recently woken blue particle.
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
            //if SF is close to blue particles left or right, they do not move away from the lines
            float bluex = rigidBody.transform.position.x;
            float bluey = rigidBody.transform.position.y;
            float SFx = SpaceFighter.instance.transform.position.x;
            float SFy = SpaceFighter.instance.transform.position.y;
            float xx = bluex - SFx;
            float yy = bluey - SFy;
            // Distance from the fighter's centre. Beyond 2.6 the particle keeps falling at the
            // fixed speed; inside it, velocity is zeroed unless the particle has touched the
            // fighter.
            float length = (float)Math.Sqrt(xx * xx + yy * yy);
            if (length > 2.6)
            {
                //constant velocity shows the blue particle is on falling down
                rigidBody.velocity = speed;
            }
            else if (collisionWithSF == false)
            {
                // Only reached within 2.6 of the fighter and without fighter contact, so the
                // particle stops instead of being pushed off its lane.
                rigidBody.velocity = new Vector2(0, 0);
            }
            //correct postion according to the lines
            float x = rigidBody.transform.position.x;
            float y = rigidBody.transform.position.y;
            // Snap x to the nearest even lane every physics step. For example, x = 3.2 gives 3.2 /
            // 2 = 1.6, which rounds to 2, so x becomes 4. Y is left free so falling continues.
            rigidBody.transform.position = new Vector2((float)Math.Round(x / 2) * 2, y);
        }
        //when paused
        else
        {
            // Outside inGame the particle is halted each step, so pausing freezes falling.
            rigidBody.freezeRotation = false;
            rigidBody.velocity = new Vector2(0, 0);
        }
    }

    //To avoid particles' collisions that due to the controlling like SF's collision on particles
    //specific each particle to check if they get collision with SF and decide if they can move to the current positions
    private void OnCollisionEnter2D(Collision2D collision)
    {
        // a boolean value to check if blue collides with its shooter SF
        if (collision.gameObject.tag == "Player" && rigidBody.transform.position.y <= 13.1)
        {
            // The 13.1 height cap keeps contacts above that height from counting as fighter
            // contact.
            collisionWithSF = true;
        }
        else
        {
            collisionWithSF = false;
        }
        // CollisionWithSF is set above whatever the game state is; only the lane shifting below
        // waits for inGame.
        if (GameManager.instance.currentGameState == GameState.inGame)
        {
            //to real-time control blue particle, ensure player manipulating the space fighter in vertical and horizontal directions
            //if the blue particle is not above the space fighter, move it one lane aside to avoid collision with SF
            if (collision.gameObject.tag == "Player" && (transform.position.y <= SpaceFighter.instance.transform.position.y + 1.58f))
            {
                Vector2 Shooterposition = SpaceFighter.instance.transform.position;
                // Bounds 0.2 and 7.8 keep the shifted x inside lanes 0 to 8. For example, a
                // particle at x = 0 is never moved to x = -2.
                if (Shooterposition.x > transform.position.x && transform.position.x  >= 0.2)
                {
                    //only when blue particle at the left side of the SF and not at the left border, it just move to the left side of its initial lanes
                    rigidBody.transform.position = new Vector2(rigidBody.transform.position.x - 2, rigidBody.transform.position.y);
                }
                else if (Shooterposition.x < transform.position.x && transform.position.x <= 7.8)
                {
                    //only when blue particle at the right side of the SF and not at the right border, it just move to the right side of its initial lanes
                    rigidBody.transform.position = new Vector2(rigidBody.transform.position.x + 2, rigidBody.transform.position.y);
                }
                // A particle pushed aside by the fighter is released to fall again.
                fallable = true;
            }

            //if another particle collides with the current blue one, snap it to the grid
            else if (collision.gameObject.tag == "Particle")
            {
                // Grid cells are 2 units wide, so both x and y snap to multiples of 2. For
                // example, y = 5.1 becomes 6.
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
