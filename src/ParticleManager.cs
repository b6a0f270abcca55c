using System;
using System.Collections.Generic;
using UnityEngine;

//Particle Manager
public class ParticleManager : MonoBehaviour
{
    //Particle prefabs of different colours
    public List<ParticleParent> particlePrefabs = new List<ParticleParent>();
    /// <summary>
    /// Every live falling or resting piece. Any piece destroyed elsewhere must also be removed
    /// here, or BuildGrid and the checks will hit destroyed objects.
    /// </summary>
    public List<ParticleParent> particleList = new List<ParticleParent>();
    public List<ParticleParent> DebrisInStorageList = new List<ParticleParent>();

    //at each 2 seconds, there will be particles add to fall from the top position
    public float timer = 2f;

    //required game variables to update each frame
    public int DebrisInStorage;
    /// <summary>
    /// Index of the previous prefab, used so two pieces in a row never share a prefab.
    /// </summary>
    public int lastP;
    public float PlayTime = 0;
    public int DH;
    public int IPG;
    public float Scores;
    public int R;
    public int G;
    public int B;
    public int RGB;

    //instance
    public static ParticleManager instance;

    //instance building
    private void Awake()
    {
        instance = this;
    }

    //each frame update
    void Update()
    {
        //if user press r, restart
        if (Input.GetKeyDown(KeyCode.R))
        {
            Restart();
        }
        
        //if in-game, major functions to update and display including win&lose, desbris destory, particle building, matching and check, adding and falling
        if (GameManager.instance.currentGameState == GameState.inGame)
        {
            // The return value is ignored here; GameManager reacts to it separately. This is the
            // first of two win/lose checks each frame.
            CheckWinLose();

            // At most one debris is destroyed per frame, because DebrisCheck stops at the first
            // hit.
            ParticleParent cleanP = DebrisCheck();
            if (cleanP != null)
            {
                particleList.Remove(cleanP);
                Destroy(cleanP.gameObject);
            }

            PlayTime += Time.deltaTime;

            // The grid is rebuilt from positions every frame, so matching always sees current
            // cells.
            ParticleParent[][] grid = BuildGrid();

            ParticleCheckMatch(grid);

            timer -= Time.deltaTime;
            if (timer <= 0.0f)
            {
                AddPiece();

                // A new piece every 2 seconds, counted only while inGame.
                timer = 2.0f;
            }
        }
    }

    //restart
    public void Restart()
    {
        //initial the space fighter's postion
        SpaceFighter.instance.transform.position = new Vector2(4, 12);

        //saft try avoid missing reference
        try
        {
            // Objects already destroyed can throw here, and the catches let Restart still reset
            // the counters below.
            foreach (ParticleParent particle in particleList)
            {
                Destroy(particle.gameObject);
            }
        }
        //try-catch avoid listing deleting missing reference null
        catch (NullReferenceException e)
        {
           
        }
        catch (MissingReferenceException e)
        {

        }


        //clear all the number
        particleList.Clear();
        PlayTime = 0;
        DH = 0;
        IPG = 0;
        Scores = 0;
        R = 0;
        G = 0;
        B = 0;
        RGB = 0;
        // DebrisInStorageList and lastP are not cleared.
        DebrisInStorage = 0;

        //initalise the game state to in game
        GameManager.instance.currentGameState = GameState.inGame;

        //clear the conditional text
        GameWindow.instance.clear();
    }

    //building the grid state for good matching process and accuracy
    public ParticleParent[][] BuildGrid()
    {
        // 5 columns (x 0 to 8 in steps of 2) by 12 rows.
        ParticleParent[][] grid = new ParticleParent[5][];
        for (int i = 0; i < grid.Length; i++)
        {
            grid[i] = new ParticleParent[12];
        }
        try
        {
            //go through all ParticleParent in the list to instatiate iteratively
            //locate the debirs in space fighter storage
            foreach (ParticleParent particle in particleList)
            {
                try
                {
                    int tempX = (int)Math.Round((particle.transform.position.x / 2), 0);
                    // Adding 0.49 biases y upward before rounding. For example, y = 4 gives 2 +
                    // 0.49 = 2.49, which rounds to 2, and y = 3 gives 1.5 + 0.49 = 1.99, which
                    // rounds to 2. An x or y outside the grid throws IndexOutOfRange, which is not
                    // caught.
                    int tempY = (int)Math.Round(0.49 + (particle.transform.position.y / 2), 0);
                    // When two particles fall in the same cell, the later one in the list wins.
                    grid[tempX][tempY] = particle;
                }
                catch (MissingReferenceException)
                {
                }
            }

            //count the debris in space fighter storage
            DebrisInStorage = 0;
            foreach (ParticleParent particle in particleList)
            {
                if (particle.type == 4){
                    // Debris below y = 9 counts as stored. It is re-placed in the grid and
                    // tallied; 5 or more loses.
                    if (particle.transform.position.y < 9)
                    {
                        try
                        {
                            int tempX = (int)Math.Round((particle.transform.position.x / 2), 0);
                            int tempY = (int)Math.Round(0.49 + (particle.transform.position.y / 2), 0);
                            grid[tempX][tempY] = particle;
                            DebrisInStorage += 1;
                        }
                        catch (MissingReferenceException)
                        {
                        }
                    }
                        
                }
            }
        }
        catch (MissingReferenceException)
        {
        }
        return grid;
    }

    //function to falling new particle on top
    public void AddPiece()
    {
        //ensure variety of colours by last time and random number
        int randomPiece = UnityEngine.Random.Range(0, 4);
        // Rerolls until the index differs from the last one. This needs at least two prefabs, or
        // the loop never ends.
        while(randomPiece == lastP)
        {
            randomPiece = UnityEngine.Random.Range(0, 4);
        }
        lastP = randomPiece;

        //instance each new particle
        ParticleParent newPiece = Instantiate(particlePrefabs[randomPiece]);
        //set parent
        newPiece.transform.SetParent(transform, false);
        // Every piece spawns at lane x = 4, height 22.
        newPiece.transform.position = new Vector2(4, 22);

        //add it to the list for processing and dealing
        particleList.Add(newPiece);
        //mark the number of IPG
        if (newPiece.type != 4)
        {
            // IPG counts generated coloured particles; debris is excluded.
            IPG += 1;
        }
    }

    //Match of particles processing
    public void ParticleCheckMatch(ParticleParent[][] grid)
    {
        //three in a row - S:15
        for (int i = 0; i < 3; i++)
        {
            // Row match: red, green and blue left to right in columns i, i+1 and i+2. Empty cells
            // throw NullReference, which is caught, skipping that cell.
            for (int j = 0; j < 12; j++)
            {
                try
                {
                    if (grid[i][j].type == 1 && grid[i + 1][j].type == 2 && grid[i + 2][j].type == 3)
                    {
                        //avoid casting exception out of range
                        if (j >= 2)
                        {
                            // Loops over each of the three columns, checking whether that column
                            // also holds a vertical triple ending at row j.
                            bool columnMatched = false;
                            for (int k = 0; k < 3; k++)
                            {
                                if (grid[i+k][j].type == grid[i+k][j-1].type &&grid[i+k][j].type == grid[i+k][j-2].type)
                                {
                                    columnMatched = true;
                                    particleList.Remove(grid[i][j]);
                                    particleList.Remove(grid[i + 1][j]);
                                    particleList.Remove(grid[i + 2][j]);
                                    particleList.Remove(grid[i + k][j-1]);
                                    particleList.Remove(grid[i + k][j-2]);

                                    // Destroy is deferred to the end of the frame, so the grid
                                    // entries stay readable for the type checks below.
                                    Destroy(grid[i][j].gameObject);
                                    Destroy(grid[i + 1][j].gameObject);
                                    Destroy(grid[i + 2][j].gameObject);
                                    Destroy(grid[i + k][j-1].gameObject);
                                    Destroy(grid[i + k][j-2].gameObject);

                                    // The combined row-and-column case adds 20 points.
                                    Scores += 20f;
                                    RGB += 1;
                                    if (grid[i + k][j].type == 1)
                                    {
                                        R += 1;
                                    }
                                    else if (grid[i + k][j].type == 2)
                                    {
                                        G += 1;
                                    }
                                    if (grid[i + k][j].type == 3)
                                    {
                                        B += 1;
                                    }
                                }
                                else if (k == 2 && !columnMatched)
                                {
                                    // A row with no matching column under it scores once, after
                                    // its last column is checked.
                                    particleList.Remove(grid[i][j]);
                                    particleList.Remove(grid[i + 1][j]);
                                    particleList.Remove(grid[i + 2][j]);

                                    Destroy(grid[i][j].gameObject);
                                    Destroy(grid[i + 1][j].gameObject);
                                    Destroy(grid[i + 2][j].gameObject);

                                    Scores += 15f;
                                    RGB += 1;
                                }
                            }
                        }
                        else
                        {
                            particleList.Remove(grid[i][j]);
                            particleList.Remove(grid[i + 1][j]);
                            particleList.Remove(grid[i + 2][j]);

                            Destroy(grid[i][j].gameObject);
                            Destroy(grid[i + 1][j].gameObject);
                            Destroy(grid[i + 2][j].gameObject);

                            Scores += 15f;
                            RGB += 1;
                        }
                    }
                }
                catch (NullReferenceException e)
                {

                }
            }
        }
        
        //three-match in a line - S: 10 and condition on R, G, B and RGB
        for (int i = 0; i < 5; i++)
        {
            for (int j = 0; j < 10; j++)
            {
                try
                {
                    // Vertical triple of one colour in column i, rows j to j+2. Debris (type 4)
                    // never matches. j stops at 9 so j+2 stays within the 12 rows.
                    if (grid[i][j].type == grid[i][j+1].type && grid[i][j].type == grid[i][j+2].type && grid[i][j].type !=4)
                    {
                        particleList.Remove(grid[i][j]);
                        particleList.Remove(grid[i][j + 1]);
                        particleList.Remove(grid[i][j + 2]);

                        Destroy(grid[i][j].gameObject);
                        Destroy(grid[i][j+1].gameObject);
                        Destroy(grid[i][j+2].gameObject);

                        Scores += 10f;
                        // Credits the colour counter for the matched column.
                        switch (grid[i][j].type)
                        {
                            case 1:
                                R += 1;
                                break;
                            case 2:
                                G += 1;
                                break;
                            case 3:
                                B += 1;
                                break;
                        }
                    }
                }
                catch (NullReferenceException e)
                {

                }
            }
        }
    }


    //check if eligible for debris destoying process; begin checking after all particle fall down
    public ParticleParent DebrisCheck()
    {
        ParticleParent temp = null;
        foreach (ParticleParent particle in particleList)
        {
            if (particle.type == 4)
            {
                try
                {
                    float debrisx = particle.transform.position.x;
                    float debrisy = particle.transform.position.y;
                    float SFx = SpaceFighter.instance.transform.position.x;
                    float SFy = SpaceFighter.instance.transform.position.y;
                    float xx = debrisx - SFx;
                    float yy = debrisy - SFy;

                    //a certain conditions must be satisfied to destory the particle
                    if (Math.Abs(xx) < 1.5811f && debrisy > SFy && (float)Math.Sqrt(xx * xx + yy * yy) < 2.52)
                    {
                        DH += 1;
                        // Each debris hit adds 2.5 points.
                        Scores += 2.5f;
                        temp = particle;
                        break;
                    }
                }
                catch (InvalidOperationException)
                {

                }
            }
        }
        return temp;
    }


    //check if eligible for win or lose condition
    public int CheckWinLose()
    {
        //1. if scores met to 100, win
        if (Scores >= 100)
        {
            // Win also counts down the shared timer, so calling this every frame drives the
            // restart.
            GameWindow.instance.Win();
            GameManager.instance.PauseGame();
            return 0;
        }
        //2. if filled debris in the storage meted to 5, lose
        if (DebrisInStorage >= 5)
        {
            GameWindow.instance.LoseDebris5();
            GameManager.instance.PauseGame();
            return 1;
        }
        //3. if SF meet a destroying situation lose
        if (CheckDestroy())
        {
            GameWindow.instance.LoseDestroy();
            GameManager.instance.PauseGame();
            return 2;
        }
        //4. if SF's five places are all filled with Ionised Particls lose
        if (CheckFull())
        {
            GameWindow.instance.LoseFull();
            GameManager.instance.PauseGame();
            return 3;
        }
        return 4;
    }

    //Check Lose Condition: storage lane full
    public bool CheckFull()
    {
        try
        {
            foreach (ParticleParent particle in particleList )
            {
                if (particle != null)
                {
                    float p_x = particle.transform.position.x;
                    int tempX = (int)Math.Round((p_x / 2), 0);
                    // The grid is rebuilt per particle, which is quadratic in the list size.
                    ParticleParent[][] grid = BuildGrid();
                    // Loses if the particle's column has rows 0 to 4 all filled while that
                    // particle rests between y = 9 and y = 11.
                    if (grid[tempX][0] != null && grid[tempX][1] != null && grid[tempX][2] != null && grid[tempX][3] != null && grid[tempX][4] != null && particle.fallable == false && particle.transform.position.y >= 9 && particle.transform.position.y <=11)
                    {
                        return true;
                    }
                }
            }
        }
        catch (MissingReferenceException)
        {
        }
        return false;
    }

    //Check Lose Condition
    public bool CheckDestroy()
    {
        //condition in case wrong clean up of debris destory of SF - not in the window after SF moving
        try
        {
            foreach (ParticleParent particle in particleList)
            {
                float p_x = particle.transform.position.x;
                float SF_x = SpaceFighter.instance.transform.position.x;
                float xx = Math.Abs(p_x - SF_x);
                // A resting particle at y of 13.5 or more, within 1.5 lanes of the fighter, counts
                // as crushing it.
                if (particle.fallable == false && particle.transform.position.y >= 13.5 && xx <= 1.5)
                {
                    return true;
                }
            }
        }
        catch (MissingReferenceException)
        {
        }
        return false;
    }

}
