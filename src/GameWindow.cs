using UnityEngine;
using UnityEngine.UI;

//to change conditional text shown on window with opacity
public class GameWindow : MonoBehaviour
{
    //if time is reached, restrat the game
    public float timer = 3f;

    //tag the only message's text
    public Text message;

    //instance of window game
    public static GameWindow instance;

    //background tinted behind the message
    public GameObject background;

    public void Awake()
    {
        instance = this;
    }

    //function to clear
    public void clear()
    {
        message.text = "";
        // A fully transparent tint hides the background. Components are divided by 255 to get
        // Color's 0 to 1 range.
        background.GetComponent<SpriteRenderer>().color = new Color(255 / 255f, 203 / 255f, 203 / 255f, 0f);
    }

    //if win, message with golden text colour
    public void Win()
    {
        // The Text component needs rich text enabled for the color tags to render.
        message.text = "<color=yellow>Congratulations! You Won!</color>";
        background.GetComponent<SpriteRenderer>().color = new Color(255 / 255f, 203 / 255f, 203 / 255f, 0.8f);
        // Each end screen is called every frame while it shows. It counts 3 seconds down by frame
        // time, then restarts the game and resets the timer.
        timer -= Time.deltaTime;
        if (timer <= 0.0f)
        {
            //ParticleManager.instance.Restart is to initiallise the game variables
            ParticleManager.instance.Restart();
            //restart time
            timer = 3f;
        }
    }

    //if lose due to filled in certain number of debris
    public void LoseDebris5()
    {
        message.text = "<color=black>Opps! Debris are filled in the storage!</color>";
        background.GetComponent<SpriteRenderer>().color = new Color(255 / 255f, 203 / 255f, 203 / 255f, 0.8f);
        // Uses the same shared 3-second countdown as Win. The timer is not reset when a different
        // end screen is shown.
        timer -= Time.deltaTime;
        if (timer <= 0.0f)
        {
            //ParticleManager.instance.Restart is to initiallise the game variables
            ParticleManager.instance.Restart();
            //restart time
            timer = 3f;
        }
    }

    //if space fighter has been destroyed
    public void LoseDestroy()
    {
        message.text = "<color=red>Opps! Space Fighter has been destroyed!</color>";
        background.GetComponent<SpriteRenderer>().color = new Color(255 / 255f, 203 / 255f, 203 / 255f, 0.8f);
        timer -= Time.deltaTime;
        if (timer <= 0.0f)
        {
            //ParticleManager.instance.Restart is to initiallise the game variables
            ParticleManager.instance.Restart();
            //restart time
            timer = 3f;
        }
    }

    //if spcae fighter has been fully accumupated with particles no room for uffalable falling
    public void LoseFull()
    {
        // The hex colour in the tag sets the text colour only; the background tint matches the
        // other end screens.
        message.text = "<color=#FFA500>Opps! Ionisedparticles are not successfully lined in the storage!</color>";
        background.GetComponent<SpriteRenderer>().color = new Color(255 / 255f, 203 / 255f, 203 / 255f, 0.8f);
        timer -= Time.deltaTime;
        if (timer <= 0.0f)
        {
            //ParticleManager.instance.Restart is to initiallise the game variables
            ParticleManager.instance.Restart();
            //restart time
            timer = 3f;
        }
    }
}
