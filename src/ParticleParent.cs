using UnityEngine;

//Particle Parent Class
public class ParticleParent : MonoBehaviour
{
    //integer value to reprent each colour's corresponding different numbers
    public int type;
    //boolean value to check if the particle can move or not
    //if other particle's up is current particle then ture else false to cannot keep falling
    public bool fallable;
    //boolean to check if a particle is collied with its Shooter SF
    public bool collisionWithSF;

    //always false in the current version
    public bool CheckAttach()
    {
        // Always returns false.
        return false;
    }
}
