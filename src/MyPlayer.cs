/*
 * Drives a player that moves forward by itself and turns in 90-degree steps from the arrow keys or
 * from touches. A camera object follows it at a fixed diagonal offset. Each Update reads input and
 * reacts only to new presses, eases the heading toward toAngle, steps forward scaled by speed, and
 * adds a fading push from speederDirection. Start builds the player's wedge mesh through
 * MeshBuilder and loads the lives count. Die, DeathAfterAnimation, InitializePosition and
 * WaitingRespawn run the death and respawn sequence, using a waypoint and heading picked from
 * Game.currentLevelManager by UpdateRespawnPoint or InitializePlayerRotation. DidFinishLevel slows
 * the car and scores the round from the lives used.
 */
using System;
using System.Collections;
using UnityEngine;

public class MyPlayer : BaseClass
{
    public BaseClass cam;

    public Transform transformer;

    /// <summary>
    /// Scales forward step, turn rate and camera follow rate; starts at 0.8.
    /// </summary>
    private float speed = 0.8f;

    public Material mat;

    /// <summary>
    /// Captured from speed in CreatePlayer, so 0.8 at start; WaitingRespawn restores it after a
    /// respawn.
    /// </summary>
    private float initialSpeed;

    public int nextZone = 1;

    public int numLives;

    public bool inputStarted = false;

    public BaseClass particles;

    public bool RestartedPlayer = false;

    public AudioSource xplode;

    public AudioSource skid;

    public AudioSource speedSfx;

    public AudioSource stopCarSound;

    public Vector3 spawnPosition;

    public float playerRotation;

    public bool isSlowDown;

    private int counterLoop;

    private int loopInterval;

    public bool[] completedZones;

    public int completedZoneIndex;

    public int zoneGroup;

    public int activeSpeederCount;

    /// <summary>
    /// World-space push applied at 4 units per second times its length; it fades only while
    /// activeSpeederCount is zero.
    /// </summary>
    public Vector3 speederDirection;

    /// <summary>
    /// Target heading in degrees, changed in steps of 90. Update may shift it by 360 for a short
    /// while so the turn takes the shorter way round.
    /// </summary>
    public float toAngle = 0f;

    /// <summary>
    /// Pressed state of each side on the previous frame, used so that a held key or touch turns
    /// only once.
    /// </summary>
    public bool wasLeft = false;

    public bool wasRight = false;

    public bool hasTappedLeft;

    public bool hasTappedRight;

    public FadeOut fLeft;

    public FadeOut fRight;

    /// <summary>
    /// Any assignment, whatever its value, sets activeSpeederCount to zero.
    /// </summary>
    public bool isOnSpeeder
    {
        get
        {
            return this.activeSpeederCount > 0;
        }
        set
        {
            this.activeSpeederCount = 0;
        }
    }

    private void Start()
    {
        this.CreatePlayer();
        this.numLives = EncryptedPlayerPrefs.GetInt("Lives", 0);
        if (EncryptedPlayerPrefs.GetInt("unlimited_lives", 0) == 1)
        {
            // With unlimited_lives set, the stored lives count is replaced by 1.
            this.numLives = 1;
        }
        this.completedZones = new bool[12];
    }

    private void Update()
    {
        // Before the game starts, the camera only eases toward the default offset position from
        // GetCamPos(0).
        if (!Game.instance.started)
        {
            this.cam.tc.position = Vector3.Lerp(this.cam.tc.position, this.GetCamPos(0), Game.deltaTime * 8f);
            return;
        }
        if (!Game.instance.running)
        {
            return;
        }
        if (this.isSlowDown)
        {
            // Speed eases toward zero and snaps to it below 0.03, which ends the slowdown.
            this.speed = Mathf.Lerp(this.speed, 0f, Game.deltaTime * 2f);
            if (this.speed < 0.03f)
            {
                this.speed = 0f;
                this.isSlowDown = false;
            }
        }
        else
        {
            // Grows by 0.002 per second of play; above 1.8 it is eased back, so 1.8 acts as a soft
            // ceiling.
            this.speed += Game.deltaTime / 500f;
            if (this.speed > 1.8f)
            {
                this.speed = Mathf.Lerp(this.speed, 1.8f, Game.deltaTime * 8f);
            }
        }
        bool turnLeft = false;
        bool turnRight = false;
        // inputStarted becomes true at the end of the first running frame, so input on that frame
        // is ignored.
        if (this.inputStarted)
        {
            if (Input.GetKey(KeyCode.LeftArrow))
            {
                turnLeft = true;
                this.hasTappedLeft = true;
            }
            if (Input.GetKey(KeyCode.RightArrow))
            {
                turnRight = true;
                this.hasTappedRight = true;
            }
            for (int i = 0; i < Input.touchCount; i++)
            {
                Touch touch = Input.touches[i];
                // Unity's touch y starts at the bottom, so only the lower three quarters of the
                // screen steer: the left half turns left and the right half turns right.
                if (touch.position.y <= Screen.height * 0.75f)
                {
                    if (touch.position.x <= Screen.width / 2f)
                    {
                        turnLeft = true;
                        this.hasTappedLeft = true;
                    }
                    else
                    {
                        turnRight = true;
                        this.hasTappedRight = true;
                    }
                }
            }
            // Once either side has been used, both fade-out objects are told to fade.
            if (this.hasTappedLeft || this.hasTappedRight)
            {
                this.fRight.fade = true;
                this.fLeft.fade = true;
            }
        }
        // Raw states are saved before suppression. If left is held for three frames, toAngle drops
        // by 90 only on the first frame.
        bool leftPressed = turnLeft;
        bool rightPressed = turnRight;
        if (this.wasLeft)
        {
            turnLeft = false;
        }
        if (this.wasRight)
        {
            turnRight = false;
        }
        this.wasLeft = leftPressed;
        this.wasRight = rightPressed;
        if (turnLeft)
        {
            this.skid.Play();
            this.toAngle -= 90f;
        }
        if (turnRight)
        {
            this.skid.Play();
            this.toAngle += 90f;
        }
        // Wraps into the range 0 to 360; for example 0 minus 90 gives 270.
        if (this.toAngle < 0f)
        {
            this.toAngle += 360f;
        }
        else if (this.toAngle >= 360f)
        {
            this.toAngle -= 360f;
        }
        float currentAngle = this.tc.eulerAngles.y;
        if (currentAngle < 0f)
        {
            currentAngle += 360f;
        }
        else if (currentAngle > 360f)
        {
            currentAngle -= 360f;
        }
        // Picks the nearer of toAngle and toAngle plus or minus 360. With a current angle of 350
        // and a target of 0, the target becomes 360, so the car turns 10 degrees forward instead
        // of 350 back.
        float angleDiff = Mathf.Abs(currentAngle - this.toAngle);
        if (Mathf.Abs(currentAngle - (this.toAngle - 360f)) < angleDiff)
        {
            this.toAngle -= 360f;
        }
        else if (Mathf.Abs(currentAngle - (this.toAngle + 360f)) < angleDiff)
        {
            this.toAngle += 360f;
        }
        // The lerp factor is deltaTime*15*speed, so the car cannot turn while speed is zero.
        this.tc.eulerAngles = new Vector3(0f, Mathf.Lerp(currentAngle, this.toAngle, Game.deltaTime * 15f * this.speed), 0f);
        this.transformer.eulerAngles = this.tc.eulerAngles;
        // TransformPoint of a local forward offset of deltaTime*5*speed; at speed 1 and 60 fps
        // that offset is about 0.083 units.
        Vector3 step = this.transformer.TransformPoint(new Vector3(0f, 0f, Game.deltaTime * 5f * this.speed));
        this.tc.position += step;
        this.tc.position += this.speederDirection * Game.deltaTime * 4f;
        if (!this.isOnSpeeder)
        {
            this.speederDirection = Vector3.Lerp(this.speederDirection, Vector3.zero, Game.deltaTime * 8f);
        }
        this.inputStarted = true;
        float camOffset = 0f;
        float camHeight = 0f;
        // Wrapped again because the shortest-path shift may have left toAngle outside 0 to 360.
        if (this.toAngle < 0f)
        {
            this.toAngle += 360f;
        }
        else if (this.toAngle >= 360f)
        {
            this.toAngle -= 360f;
        }
        // The exact comparisons rely on toAngle staying on multiples of 90. Heading 0 gives offset
        // 1.5 and height 1.8, while heading 180 gives -1.5 and -1.8.
        if (this.toAngle == 0f || this.toAngle == 90f)
        {
            camOffset = 1.5f;
        }
        else
        {
            camOffset = -1.5f;
        }
        if (this.toAngle == 0f || this.toAngle == 270f)
        {
            camHeight = 1.8f;
        }
        else
        {
            camHeight = -1.8f;
        }
        // Below speed 0.15 the camera stays still; above it, the follow rate grows with speed.
        if (this.speed > 0.15f)
        {
            this.cam.tc.position = Vector3.Lerp(this.cam.tc.position, this.GetCamPos(camOffset) + new Vector3(0f, camHeight, 0f), Game.deltaTime * 3f * this.speed);
        }
    }

    public Vector3 GetCamPos(float offset = 0f)
    {
        // Camera sits 21 units toward +x and 21 toward -z at height 17; offset is added to both x
        // and z, sliding it along that diagonal.
        return new Vector3(this.tc.position.x + 21f + offset, 17f, this.tc.position.z - 21f + offset);
    }

    public void InitCam(float offset = 0f)
    {
        this.cam.tc.position = this.GetCamPos(offset);
    }

    /// <summary>
    /// Coroutine: waits 1.5 seconds while the car slows, then scores the round. With 0 to 3 lives
    /// used the score is 600 minus 120 per life (2 lives gives 360), and 4 or more gives 120.
    /// </summary>
    public IEnumerator DidFinishLevel()
    {
        Game.dontUseSpeeder = true;
        Game.gameWin = true;
        Game.instance.player.isSlowDown = true;
        Game.instance.player.stopCarSound.Play();
        yield return new WaitForSeconds(1.5f);
        this.isSlowDown = false;
        if (Game.usedLivesInRound >= 4)
        {
            Game.instance.score = 120;
        }
        else if (Game.usedLivesInRound < 4)
        {
            switch (Game.usedLivesInRound)
            {
                case 0:
                    Game.instance.score = 600;
                    break;
                case 1:
                    Game.instance.score = 480;
                    break;
                case 2:
                    Game.instance.score = 360;
                    break;
                case 3:
                    Game.instance.score = 240;
                    break;
            }
        }
        Game.instance.gameOver = true;
        yield break;
    }

    public void InitializePosition()
    {
        // On a score of 0, spawnPosition and playerRotation are first re-read from the waypoint
        // lists.
        if (Game.instance.score == 0)
        {
            this.InitializePlayerRotation();
        }
        GameObject.Find("Game").gameObject.transform.FindChild("Player").transform.position = this.spawnPosition;
        this.toAngle = this.playerRotation;
        float rotation = 0f;
        float startAngle = GameObject.Find("Game").gameObject.transform.FindChild("Player").transform.eulerAngles.y;
        float currentAngle = GameObject.Find("Game").gameObject.transform.FindChild("Player").transform.eulerAngles.y;
        // First rotation snaps the Player to a multiple of 90 chosen from the target and from
        // which band the current angle is in. For target 0 and a current angle of 185, it rotates
        // by -5 to 180.
        int targetAngle = (int)this.toAngle;
        if (targetAngle != 0)
        {
            if (targetAngle != 90)
            {
                if (targetAngle != 180)
                {
                    if (targetAngle == 270)
                    {
                        if (startAngle > 190f)
                        {
                            rotation = 0f - currentAngle;
                        }
                        else if (startAngle > 100f)
                        {
                            rotation = 90f - currentAngle;
                        }
                        else if (startAngle > 10f)
                        {
                            rotation = 180f - currentAngle;
                        }
                        else
                        {
                            rotation = 270f - currentAngle;
                        }
                    }
                }
                else if (startAngle > 190f)
                {
                    rotation = 270f - currentAngle;
                }
                else if (startAngle > 100f)
                {
                    rotation = 0f - currentAngle;
                }
                else if (startAngle > 10f)
                {
                    rotation = 90f - currentAngle;
                }
                else
                {
                    rotation = 180f - currentAngle;
                }
            }
            else if (startAngle > 190f)
            {
                rotation = 180f - currentAngle;
            }
            else if (startAngle > 100f)
            {
                rotation = 270f - currentAngle;
            }
            else if (startAngle > 10f)
            {
                rotation = 0f - currentAngle;
            }
            else
            {
                rotation = 90f - currentAngle;
            }
        }
        else if (startAngle > 190f)
        {
            rotation = 90f - currentAngle;
        }
        else if (startAngle > 100f)
        {
            rotation = 180f - currentAngle;
        }
        else if (startAngle > 10f)
        {
            rotation = 270f - currentAngle;
        }
        else
        {
            rotation = 0f - currentAngle;
        }
        GameObject.Find("Game").gameObject.transform.FindChild("Player").transform.Rotate(0f, rotation, 0f);
        currentAngle = GameObject.Find("Game").gameObject.transform.FindChild("Player").transform.eulerAngles.y;
        // Second rotation moves from the snapped angle to playerRotation. For example, from 90
        // with playerRotation 270 it rotates by 180.
        int roundedAngle = Mathf.RoundToInt(currentAngle);
        if (roundedAngle != 0)
        {
            if (roundedAngle != 90)
            {
                if (roundedAngle != 180)
                {
                    if (roundedAngle == 270)
                    {
                        rotation = this.playerRotation - 270f;
                    }
                }
                else
                {
                    rotation = this.playerRotation - 180f;
                }
            }
            else
            {
                rotation = this.playerRotation - 90f;
            }
        }
        else
        {
            rotation = this.playerRotation;
        }
        GameObject.Find("Game").gameObject.transform.FindChild("Player").transform.Rotate(0f, rotation, 0f);
        this.speed = 0f;
        Vector3 camOffset = new Vector3(21f, 17f, -21f);
        this.cam.tc.position = this.spawnPosition + camOffset;
        GameObject.Find("Game").gameObject.transform.FindChild("Player").gameObject.SetActive(true);
        // Speed stays zero for the 0.8-second wait in WaitingRespawn before initialSpeed returns.
        base.StartCoroutine(this.WaitingRespawn());
    }

    private IEnumerator WaitingRespawn()
    {
        yield return new WaitForSeconds(0.8f);
        this.speed = this.initialSpeed;
        Game.dontUseSpeeder = false;
        yield break;
    }

    public void Die()
    {
        this.isOnSpeeder = false;
        this.speed = 0f;
        this.speedSfx.Stop();
        this.xplode.Play();
        this.particles.tc.position = this.tc.position;
        this.particles.gc.SetActive(true);
        // After 0.3 seconds the coroutine hides the particles, deactivates this object and calls
        // Game.instance.OnPlayerDeath.
        base.StartCoroutine(this.DeathAfterAnimation());
        Game.instance.player.speederDirection = Vector3.zero;
    }

    private IEnumerator DeathAfterAnimation()
    {
        yield return new WaitForSeconds(0.3f);
        base.GetComponent<MeshRenderer>().enabled = true;
        this.particles.gc.SetActive(false);
        this.gc.SetActive(false);
        Game.instance.OnPlayerDeath();
        yield break;
    }

    private void CreatePlayer()
    {
        this.transformer = new GameObject("TRANSFORMER").transform;
        MeshBuilder meshBuilder = new MeshBuilder(this.gc, this.mat);
        // Rear face at z=-0.3, a sloping top running down to a narrower front edge at z=0.3, and
        // two side triangles form an open-bottomed wedge.
        meshBuilder.AddQuad(new Vector3(-0.25f, 0f, -0.3f), new Vector3(-0.25f, 0.25f, -0.3f), new Vector3(0.25f, 0.25f, -0.3f), new Vector3(0.25f, 0f, -0.3f), Color.white, 0);
        meshBuilder.AddQuad(new Vector3(-0.25f, 0.25f, -0.3f), new Vector3(-0.15f, 0f, 0.3f), new Vector3(0.15f, 0f, 0.3f), new Vector3(0.25f, 0.25f, -0.3f), Color.white, 0);
        meshBuilder.AddTri(new Vector3(-0.25f, 0.25f, -0.3f), new Vector3(-0.25f, 0f, -0.3f), new Vector3(-0.15f, 0f, 0.3f), Color.white);
        meshBuilder.AddTri(new Vector3(0.25f, 0.25f, -0.3f), new Vector3(0.15f, 0f, 0.3f), new Vector3(0.25f, 0f, -0.3f), Color.white);
        meshBuilder.Build();
        this.initialSpeed = this.speed;
    }

    public void UpdateRespawnPoint()
    {
        Vector3 position = GameObject.Find("Game").gameObject.transform.FindChild("Player").transform.position;
        double closestDistance = 0.0;
        int closestIndex = 0;
        Vector3 delta = new Vector3(position.x - this.spawnPosition.x, position.y - this.spawnPosition.y, position.z - this.spawnPosition.z);
        double distance = Math.Sqrt(Math.Pow(delta.x, 2.0) + Math.Pow(delta.y, 2.0) + Math.Pow(delta.z, 2.0));
        // Index 0 always seeds the search, even when it equals spawnPosition. Later waypoints
        // replace it only if strictly closer and not equal to the current spawn; with distances
        // A=5, B=2 (the current spawn) and C=3, C is chosen.
        for (int i = 0; i < Game.currentLevelManager.waypoints.Length; i++)
        {
            delta = new Vector3(position.x - Game.currentLevelManager.waypoints[i].x, position.y - Game.currentLevelManager.waypoints[i].y, position.z - Game.currentLevelManager.waypoints[i].z);
            distance = Math.Sqrt(Math.Pow(delta.x, 2.0) + Math.Pow(delta.y, 2.0) + Math.Pow(delta.z, 2.0));
            if (i == 0)
            {
                closestIndex = i;
                closestDistance = distance;
            }
            if (distance < closestDistance && Game.currentLevelManager.waypoints[i] != this.spawnPosition)
            {
                closestIndex = i;
                closestDistance = distance;
            }
        }
        // waypoints must be non-empty, and waypointRotations must hold an entry at the same index.
        this.spawnPosition = Game.currentLevelManager.waypoints[closestIndex];
        this.playerRotation = Game.currentLevelManager.waypointRotations[closestIndex];
    }

    public void InitializePlayerRotation()
    {
        Vector3 position = GameObject.Find("Game").gameObject.transform.FindChild("Player").transform.position;
        int index = 0;
        // Keeps the last index whose waypoint equals spawnPosition under Vector3 ==, falling back
        // to 0 if none match.
        for (int i = 0; i < Game.currentLevelManager.waypoints.Length; i++)
        {
            if (Game.currentLevelManager.waypoints[i] == (this.spawnPosition))
            {
                index = i;
            }
        }
        this.spawnPosition = Game.currentLevelManager.waypoints[index];
        this.playerRotation = Game.currentLevelManager.waypointRotations[index];
    }

    public void ResetSpeed()
    {
        this.speedSfx.Stop();
        this.speederDirection = Vector3.zero;
        this.isOnSpeeder = false;
        // With speed at zero, Update grows it again at 0.002 per second.
        this.speed = 0f;
    }
}
