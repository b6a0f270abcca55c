using System;
using UnityEngine;
using UnityEngine.UI;

//HUD
public class HUD : MonoBehaviour
{
    /// <summary>
    /// Top line showing debris hit, particles generated, score and time.
    /// </summary>
    public Text textUP;
    public Text textDown;

    void Start()
    {
    }

    //each frame, update the number of current DH, IPG, Time, Score, R, G, B and RGB in gamewindow hud
    public void Update()
    {
        // PlayTime is rounded to whole seconds for display. Score is a float and can show .5
        // values from the 2.5-point debris bonus.
        string text1 = "DH" + ParticleManager.instance.DH.ToString() + " IPG" + ParticleManager.instance.IPG.ToString() + " S" + ParticleManager.instance.Scores.ToString() + " T" + Math.Round(ParticleManager.instance.PlayTime).ToString();
        // Counts of completed colour columns and RGB rows.
        string text2 = "R:" + ParticleManager.instance.R.ToString() + " G:" + ParticleManager.instance.G.ToString() + " B:" + ParticleManager.instance.B.ToString() + " RGB:" + ParticleManager.instance.RGB.ToString();
        textUP.text = text1;
        textDown.text = text2;
    }
}
