using System;
using UnityEngine;

//Grey particle class, inheriting from ParticleParent
public class Grey : ParticleParent
{
    //grey particle rigid body
    private Rigidbody2D rigidBody;
    //grey particle instance
    public static Grey instance;
    //grey particle's velocity
    Vector2 speed = new Vector2(0, -2);

    private void Awake()
    {
        //set this grey particle to be fallable
        //ParticleParent.build in variable type&instance
        fallable = true;
        // Type 4 marks debris. Matching skips it, and DebrisCheck and storage counting look for
        // it.
        type = 4;
        instance = this;
        rigidBody = GetComponent<Rigidbody2D>();
    }

    //FixedUpdate is called once per physics step
    void FixedUpdate()
    {
        if (GameManager.instance.currentGameState == GameState.inGame)
        {
            //the grey particle keeps falling at constant speed in its lane
            rigidBody.freezeRotation = true;
            // Unlike the coloured particles, debris ignores its distance to the fighter and is
            // driven down at full speed every step.
            rigidBody.velocity = speed;
            float x = rigidBody.transform.position.x;
            float y = rigidBody.transform.position.y;
            // Lane snap: x is rounded to the nearest multiple of 2.
            rigidBody.transform.position = new Vector2((float)Math.Round(x / 2) * 2, y);
        }
        //when paused
        else
        {
            rigidBody.freezeRotation = false;
            // Paused debris is held still.
            rigidBody.velocity = new Vector2(0, 0);
        }
    }

    //To avoid particles' collisions that due to the controlling like SF's collision on particles
    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (GameManager.instance.currentGameState == GameState.inGame)
        {
            //if another particle collides with the current grey one, snap it to the grid
            if (collision.gameObject.tag == "Particle")
            {
                float x = rigidBody.transform.position.x;
                float y = rigidBody.transform.position.y;
                //correct the position to accuracy
                rigidBody.transform.position = new Vector2((float)Math.Round(x / 2) * 2, (float)Math.Round(y / 2) * 2);
                //set the particle cannot fall for interations with particles
                fallable = false;
            }
            else
            {
                fallable = true;
            }
        }
    }
}
