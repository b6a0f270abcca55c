using System;
using UnityEngine;

//Red particle class, inheriting from ParticleParent
public class Red : ParticleParent
{
    //red particle rigid body
    private Rigidbody2D rigidBody;
    //red particle instance
    public static Red instance;
    //red particle's velocity
    Vector2 speed = new Vector2(0, -2);


    private void Awake()
    {
        //ParticleParent.build in variable type&instance
        //set this red particle to be fallable 
        fallable = true;
        // Type 1 is read as red in matching and scoring.
        type = 1;
        // Holds only the latest red particle.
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
            /*to avoid physical collisions that triggered by user's controlling both vertically and horizontally*/
            /*if SF is close to red particles left or right, they do not move away from the lines*/
            float redx = rigidBody.transform.position.x;
            float redy = rigidBody.transform.position.y;
            float SFx = SpaceFighter.instance.transform.position.x;
            float SFy = SpaceFighter.instance.transform.position.y;
            float xx = redx - SFx;
            float yy = redy - SFy;
            // Distance to the fighter. Beyond 2.6 the particle falls at constant speed; nearer, it
            // stops unless it is already touching the fighter.
            float length = (float)Math.Sqrt(xx * xx + yy * yy);
            if (length > 2.6)
            {
                //constant velocity shows the red particle is on falling down
                rigidBody.velocity = speed;
            }
            else if (collisionWithSF == false)
            {
                rigidBody.velocity = new Vector2(0, 0);
            }
            //correct postion according to the lines
            float x = rigidBody.transform.position.x;
            float y = rigidBody.transform.position.y;
            // Forces x onto an even lane every step, and keeps y.
            rigidBody.transform.position = new Vector2((float)Math.Round(x / 2) * 2, y);
        }
        //when paused
        else
        {
            rigidBody.freezeRotation = false;
            // Halts movement outside inGame.
            rigidBody.velocity = new Vector2(0, 0);
        }
    }

    /*To avoid particles' collisions that due to the controlling like SF's collision on particles*/
    /*specific each particle to check if they get collision with SF and decide if they can move to the current positions*/
    private void OnCollisionEnter2D(Collision2D collision)
    {
        // a boolean value to check if red collides with its shooter SF
        if (collision.gameObject.tag == "Player" && rigidBody.transform.position.y <= 13.1)
        {
            // Counts as fighter contact only at or below height 13.1.
            collisionWithSF = true;
        }
        else
        {
            collisionWithSF = false;
        }
        if (GameManager.instance.currentGameState == GameState.inGame)
        {
            /*to real-time control red particle, ensure player manipulating the space fighter in vertical and horizontal directions*/
            /*if the red particle is not above the space fighter, move it one lane aside to avoid collision with SF*/
            if (collision.gameObject.tag == "Player" && (transform.position.y <= SpaceFighter.instance.transform.position.y + 1.58f))
            {
                Vector2 Shooterposition = SpaceFighter.instance.transform.position;
                // Move one lane away from the fighter. The 0.2 and 7.8 limits keep the lane
                // between x = 0 and x = 8.
                if (Shooterposition.x > transform.position.x && transform.position.x >= 0.2)
                {
                    //only when red particle at the left side of the SF and not at the left border, it just move to the left side of its initial lanes
                    rigidBody.transform.position = new Vector2(rigidBody.transform.position.x - 2, rigidBody.transform.position.y);
                }
                else if (Shooterposition.x < transform.position.x && transform.position.x <= 7.8)
                {
                    //only when red particle at the right side of the SF and not at the right border, it just move to the right side of its initial lanes
                    rigidBody.transform.position = new Vector2(rigidBody.transform.position.x + 2, rigidBody.transform.position.y);
                }
                // Released to fall after the sideways push.
                fallable = true;
            }

            //if another particle collides with the current red one, snap it to the grid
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
