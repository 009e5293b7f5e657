/*
 * Tracks a car's progress around a looping chain of waypoints and drives its race effects.
 * GetWaypoints builds the route list and sets up the lap labels, and Start sets up the same labels
 * and caches the wheel colliders. Update handles player NOS, per-wheel splash objects, camber,
 * boost visuals and the rank label. LateUpdate moves currentWaypoint, counts laps and toggles the
 * wrong-way image, and the trigger and collision callbacks stop the car at the finish, apply
 * power-ups and jumps, play sounds and respawn through Spawn. LateUpdate indexes waypoints, so
 * GetWaypoints must fill the list before the first LateUpdate; power-up and game state is shared
 * through GameManager.GMInstance.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
public class RankingScript : MonoBehaviour
{
    public Image Rank;
    public Text Name;
    public Text RankDisp;
    public GameObject waypointContainer;
    [HideInInspector]
    public List<GameObject> waypoints = new List<GameObject>();    // Store waypoints
    /// <summary>
    /// Target waypoint; LateUpdate either steps it by one or snaps it to the nearest waypoint.
    /// </summary>
    public int currentWaypoint = 0;
    /// <summary>
    /// Zero-based; Update shows it plus one, so 0 displays as 1.
    /// </summary>
    [HideInInspector]
    public int currentrank;
    /// <summary>
    /// Zero-based lap; the final lap is maxlap - 1, so with maxlap 3 the final lap is currentLap 2,
    /// labelled "3".
    /// </summary>
    public int currentLap = 0;
    /// <summary>
    /// Armed when the target passes the middle waypoint, and a lap only counts while it is set, so
    /// reaching the last waypoint without passing halfway adds nothing.
    /// </summary>
    [HideInInspector]
    public bool lap;
    public int maxlap;

    public GameObject GameOverCollider;
    public Text Lap, MaxLap;
    public bool AICar;
    /// <summary>
    /// Highest index accepted as forward progress; a new target below it starts the wrong-way check
    /// instead of replacing it.
    /// </summary>
    [HideInInspector]
    public int LastWayPoint = 0;
    public Image WrongWay;
    /// <summary>
    /// 0 means no backward step is pending; otherwise it holds the index from the previous backward
    /// step, compared against the next one.
    /// </summary>
    [HideInInspector]
    public int wrongPoint = 0;
    /// <summary>
    /// Dot of the car's forward vector with the unit vector toward waypoints[LastWayPoint], so it
    /// lies between -1 and 1.
    /// </summary>
    [HideInInspector]
    public float direction;
    public string CarName;
    public int CarNumber;

    public bool Registerd;
    public RCC_CarControllerV3 Controller;
    public GameObject[] Boost;

    /// <summary>
    /// Rebuilt every Update as the number of wheels whose ground hit is tagged "Ride", so it ranges
    /// 0 to 4.
    /// </summary>
    public int WheelOnWater;
    public GameObject FrontLeftWheelWater, FrontRightWheelWater, RearLeftWheelWater, RearRightWheelWater;

    /// <summary>
    /// Cached in Start from the controller's wheel objects; Update reads them every frame.
    /// </summary>
    WheelCollider FrontLeftWheel, RearLeftWheel, RearRightWheel, FrontRightWheel;

    /// <summary>
    /// GetComponentsInChildren returns the container itself plus all active descendants,
    /// grandchildren included, in hierarchy order, so the container is skipped and hierarchy order
    /// becomes the route order.
    /// </summary>
    public void GetWaypoints()
    {
        // Lap total comes from the PlayerPrefs key "Lap", so it has to be saved before this runs.
        maxlap = PlayerPrefs.GetInt("Lap");

        if (MaxLap)
        {
            MaxLap.text = maxlap.ToString();
        }
        // Label is one-based: currentLap 0 shows 1.
        Lap.text = (currentLap + 1).ToString();
        // Kept off until LateUpdate sees the final lap.
        GameOverCollider.SetActive(false);
        if (Name)
        {
            Name.text = transform.name;
        }
        Transform[] waypointTransforms = waypointContainer.GetComponentsInChildren<Transform>();
        waypoints = new List<GameObject>();
        foreach (Transform waypointTransform in waypointTransforms)
        {
            if (waypointTransform != waypointContainer.transform)
                waypoints.Add(waypointTransform.gameObject);
        }
    }

    public bool Jump;

    /// <summary>
    /// Repeats GetWaypoints' label setup but leaves the waypoint list untouched; it also hides
    /// boost and splash objects and caches the wheel colliders.
    /// </summary>
    void Start()
    {
        maxlap = PlayerPrefs.GetInt("Lap");

        if (MaxLap)
        {
            MaxLap.text = maxlap.ToString();
        }

        for (int i = 0; i < Boost.Length; i++)
        {
            Boost[i].SetActive(false);
        }

        Lap.text = (currentLap + 1).ToString();
        GameOverCollider.SetActive(false);
        if (Name)
        {
            Name.text = transform.name;
        }

        // Each wheel collider is read through the RCC controller on this same object, which
        // Controller is then set to.
        FrontLeftWheel = GetComponent<RCC_CarControllerV3>().FrontLeftWheelCollider.GetComponent<WheelCollider>();
        FrontRightWheel = GetComponent<RCC_CarControllerV3>().FrontRightWheelCollider.GetComponent<WheelCollider>();
        RearLeftWheel = GetComponent<RCC_CarControllerV3>().RearLeftWheelCollider.GetComponent<WheelCollider>();
        RearRightWheel = GetComponent<RCC_CarControllerV3>().RearRightWheelCollider.GetComponent<WheelCollider>();

        Controller = gameObject.GetComponent<RCC_CarControllerV3>();

        FrontLeftWheelWater.SetActive(false);
        FrontRightWheelWater.SetActive(false);
        RearLeftWheelWater.SetActive(false);
        RearRightWheelWater.SetActive(false);
    }

    /// <summary>
    /// 1 shows g, 2 hides it, and any other value leaves it unchanged.
    /// </summary>
    public void WheelWaterFunc(int i, GameObject g)
    {
        switch (i)
        {
            case 1:
                g.SetActive(true);
                break;
            case 2:
                g.SetActive(false);
                break;
        }
    }

    void Update()
    {
        // Only the player car drives NOS, from either flag: PowerOn is set the moment a power-up
        // is touched, and isPower is set 1.5 seconds later by Timer.
        if (!AICar)
        {
            if (GameManager.GMInstance.isPower || GameManager.GMInstance.PowerOn)
            {
                Controller.useNOS = true;
                Controller.boostInput = 20;
                Controller.NOS();
                Controller.NOSSound.gameObject.SetActive(true);

                // Guarded so the clip is not restarted every frame while boosting.
                if (!Controller.NOSSound.isPlaying)
                {
                    Controller.NOSSound.Play();
                }
            }
            else
            {
                Controller.useNOS = false;
                Controller.boostInput = 0;
                Controller.NOS();
                Controller.NOSSound.gameObject.SetActive(false);
                // Turns off the depth-of-field effect that the power-up pickup enables in
                // OnTriggerEnter.
                Camera.main.GetComponent<DepthOfFieldDeprecated>().enabled = false;
            }
        }



        WheelHit hit;
        // Reset before the four wheel checks so the count reflects only this frame.
        WheelOnWater = 0;
        // A wheel shows its splash object only while its ground hit is tagged "Ride"; an airborne
        // wheel hides it directly.
        if (FrontLeftWheel.GetGroundHit(out hit))
        {
            if (hit.collider.tag == "Ride")
            {
                WheelWaterFunc(1, FrontLeftWheelWater);
                WheelOnWater++;
            }
            else
            {
                WheelWaterFunc(2, FrontLeftWheelWater);
            }
        }
        else
        {
            FrontLeftWheelWater.SetActive(false);
        }

        if (FrontRightWheel.GetGroundHit(out hit))
        {
            if (hit.collider.tag == "Ride")
            {
                WheelWaterFunc(1, FrontRightWheelWater);
                WheelOnWater++;
            }
            else
            {
                WheelWaterFunc(2, FrontRightWheelWater);
            }
        }
        else
        {
            FrontRightWheelWater.SetActive(false);
        }

        if (RearLeftWheel.GetGroundHit(out hit))
        {
            if (hit.collider.tag == "Ride")
            {
                WheelWaterFunc(1, RearLeftWheelWater);
                WheelOnWater++;
            }
            else
            {
                WheelWaterFunc(2, RearLeftWheelWater);
            }
        }
        else
        {
            RearLeftWheelWater.SetActive(false);
        }

        if (RearRightWheel.GetGroundHit(out hit))
        {
            if (hit.collider.tag == "Ride")
            {
                WheelWaterFunc(1, RearRightWheelWater);
                WheelOnWater++;
            }
            else
            {
                WheelWaterFunc(2, RearRightWheelWater);
            }
        }
        else
        {
            RearRightWheelWater.SetActive(false);
        }

        if (RankDisp)
        {
            RankDisp.text = (currentrank + 1).ToString();
        }

        // Boost visuals are only updated once the race has started.
        if (GameManager.GMInstance.StartGame)
        {
            if (AICar)
            {
                // AI boost shows only with all four wheels off the ground and hides as soon as a
                // rear wheel lands; with both rears airborne but a front grounded it is left as it
                // was.
                if (!RearLeftWheel.isGrounded && !RearRightWheel.isGrounded)
                {
                    if (!FrontLeftWheel.isGrounded && !FrontRightWheel.isGrounded)
                    {
                        for (int i = 0; i < Boost.Length; i++)
                        {
                            Boost[i].SetActive(true);
                        }
                    }
                }
                else
                {
                    for (int i = 0; i < Boost.Length; i++)
                    {
                        Boost[i].SetActive(false);
                    }
                }
            }

            if (!AICar)
            {
                // && binds tighter than ||, so each test is (both wheels airborne) || PowerOn;
                // with PowerOn set, boost shows even on the ground.
                if (!RearLeftWheel.isGrounded && !RearRightWheel.isGrounded || GameManager.GMInstance.PowerOn)
                {
                    if (!FrontLeftWheel.isGrounded && !FrontRightWheel.isGrounded || GameManager.GMInstance.PowerOn)
                    {
                        for (int i = 0; i < Boost.Length; i++)
                        {
                            Boost[i].SetActive(true);
                        }
                    }
                }
                else
                {
                    for (int i = 0; i < Boost.Length; i++)
                    {
                        Boost[i].SetActive(false);
                    }
                }
            }
        }


        // One wheel on a "Ride" surface is enough to set camber 90 on all four; none sets all back
        // to 0.
        if (WheelOnWater > 0)
        {
            FrontLeftWheel.GetComponent<RCC_WheelCollider>().camber = 90;
            FrontRightWheel.GetComponent<RCC_WheelCollider>().camber = 90;
            RearLeftWheel.GetComponent<RCC_WheelCollider>().camber = 90;
            RearRightWheel.GetComponent<RCC_WheelCollider>().camber = 90;
        }
        else
        {
            FrontLeftWheel.GetComponent<RCC_WheelCollider>().camber = 0;
            FrontRightWheel.GetComponent<RCC_WheelCollider>().camber = 0;
            RearLeftWheel.GetComponent<RCC_WheelCollider>().camber = 0;
            RearRightWheel.GetComponent<RCC_WheelCollider>().camber = 0;
        }
    }
    /// <summary>
    /// Started by the power-up pickup; after 1.5 seconds it sets the flag Update reads, stops the
    /// pickup animation and adds 3 to TimeLeft.
    /// </summary>
    IEnumerator Timer()
    {
        yield return new WaitForSeconds(1.5f);
        GameManager.GMInstance.isPower = true;
        GameManager.GMInstance.PowerUp.GetComponent<Animator>().enabled = false;
        GameManager.GMInstance.TimeLeft += 3;
    }

    /// <summary>
    /// Within 2 units of the target, the target steps to the next index, and only the wrap from the
    /// last index runs the wrong-way check. Otherwise the target snaps to the nearest waypoint, and
    /// only that path handles laps. Distances use the waypoint's x and z at the car's own y, in the
    /// car's local space, so height is ignored.
    /// </summary>
    void LateUpdate()
    {
        // Store the vector to the target waypoint
        Vector3 relativeWaypointPosition = transform.InverseTransformPoint(new Vector3(waypoints[currentWaypoint].transform.position.x, transform.position.y, waypoints[currentWaypoint].transform.position.z));
        // check the distance to the waypoint to determine when to move on to the next one
        if (relativeWaypointPosition.magnitude <= 2)
        {
            // After wrapping to 0, the forward check passes only when LastWayPoint is also 0; any
            // other value goes to the wrong-way branch.
            if (currentWaypoint == waypoints.Count - 1)
            {
                // loop through the waypoints, looping when they run out
                currentWaypoint = 0;
                if (currentWaypoint >= LastWayPoint)
                {
                    if (WrongWay)
                    {
                        WrongWay.enabled = false;
                    }
                    LastWayPoint = currentWaypoint;
                }
                else
                {
                    if (WrongWay)
                    {
                        if (wrongPoint == 0)
                        {
                            wrongPoint = currentWaypoint;
                            // A negative dot product means the last confirmed waypoint lies behind
                            // the car's facing. Here the first backward step only records
                            // wrongPoint, and the warning stays hidden.
                            Vector3 to = (waypoints[LastWayPoint].transform.position - transform.position).normalized;
                            direction = Vector3.Dot(to, transform.forward);
                            if (direction < 0)
                            {
                                WrongWay.enabled = false;
                            }
                            else
                            {
                                WrongWay.enabled = false;
                            }
                        }
                        else
                        {
                            // A step to the same or a lower index shows the warning only if
                            // waypoints[LastWayPoint] lies behind the car; a higher index clears
                            // the pending state and becomes LastWayPoint.
                            if (wrongPoint >= currentWaypoint)
                            {
                                wrongPoint = currentWaypoint;
                                Vector3 to = (waypoints[LastWayPoint].transform.position - transform.position).normalized;
                                direction = Vector3.Dot(to, transform.forward);
                                if (direction < 0)
                                {
                                    WrongWay.enabled = true;
                                }
                                else
                                {
                                    WrongWay.enabled = false;
                                }
                            }
                            else
                            {
                                wrongPoint = 0;
                                WrongWay.enabled = false;
                                LastWayPoint = currentWaypoint;
                            }
                        }
                    }
                }
            }
            else
                currentWaypoint = currentWaypoint + 1;
        }
        else
        {
            // Measured the same way as the target distance so they can be compared.
            float[] distances = new float[waypoints.Count];

            for (int i = 0; i < waypoints.Count; i++)
            {
                Vector3 relativePosition = transform.InverseTransformPoint(new Vector3(waypoints[i].transform.position.x, transform.position.y, waypoints[i].transform.position.z));
                 distances[i] = relativePosition.magnitude;
            }

            float min = Mathf.Min(distances);

            // On the final lap the game-over collider is enabled and lap stays disarmed. Otherwise
            // lap is armed when the pre-snap target is the middle index, such as 5 for 10
            // waypoints (10/2, integer division).
            if (currentLap == maxlap - 1)
            {
                lap = false;
                GameOverCollider.SetActive(true);
            }
            else if(currentLap != maxlap - 1 && currentWaypoint == waypoints.Count/2)
            {
                lap = true;
            }

            // Every index equal to min is processed in turn, so on a tie the highest such index
            // ends as currentWaypoint.
            for (int i = 0; i < waypoints.Count; i++)
            {
                if (min == distances[i])
                {
                    // Being nearest the last waypoint is treated as crossing the line: the target
                    // wraps to 0 and an armed lap is counted.
                    if (i == waypoints.Count - 1)
                    {
                        currentWaypoint = 0;
                        if (currentWaypoint >= LastWayPoint)
                        {
                            LastWayPoint = currentWaypoint;
                            if (WrongWay)
                            {
                                WrongWay.enabled = false;
                            }
                        }
                        else
                        {
                            if (WrongWay)
                            {
                                if (wrongPoint == 0)
                                {
                                    wrongPoint = currentWaypoint;
                                    Vector3 to = (waypoints[LastWayPoint].transform.position - transform.position).normalized;
                                    direction = Vector3.Dot(to, transform.forward);
                                    if (direction < 0)
                                    {
                                        WrongWay.enabled = false;
                                    }
                                    else
                                    {
                                        WrongWay.enabled = false;
                                    }
                                }
                                else
                                {
                                    if (wrongPoint >= currentWaypoint)
                                    {
                                        wrongPoint = currentWaypoint;
                                        Vector3 to = (waypoints[LastWayPoint].transform.position - transform.position).normalized;
                                        direction = Vector3.Dot(to, transform.forward);
                                        if (direction < 0)
                                        {
                                            WrongWay.enabled = true;
                                        }
                                        else
                                        {
                                            WrongWay.enabled = false;
                                        }
                                    }
                                    else
                                    {
                                        wrongPoint = 0;
                                        WrongWay.enabled = false;
                                        LastWayPoint = currentWaypoint;
                                    }
                                }
                            }
                        }

                        // Clearing lap means that staying nearest the last waypoint over several
                        // frames adds only one lap until halfway is passed again.
                        if (lap)
                        {
                            currentLap = currentLap + 1;
                            Lap.text = (currentLap + 1).ToString();
                            lap = false;
                        }
                    }
                    else
                    {
                        // With LastWayPoint 6, a snap to 5 records wrongPoint 5 with the warning
                        // hidden, and a later snap to 4 shows it if the car faces away. A snap to
                        // 7 then makes 7 the new LastWayPoint and leaves wrongPoint at 4.
                        currentWaypoint = i;
                        if (currentWaypoint >= LastWayPoint)
                        {
                            LastWayPoint = currentWaypoint;
                            if (WrongWay)
                            {
                                WrongWay.enabled = false;
                            }
                        }
                        else
                        {
                            if (WrongWay)
                            {
                                if (wrongPoint == 0)
                                {
                                    wrongPoint = currentWaypoint;
                                    Vector3 to = (waypoints[LastWayPoint].transform.position - transform.position).normalized;
                                    direction = Vector3.Dot(to, transform.forward);
                                    if (direction < 0)
                                    {
                                        WrongWay.enabled = false;
                                    }
                                    else
                                    {
                                        WrongWay.enabled = false;
                                    }
                                }
                                else
                                {
                                    if (wrongPoint >= currentWaypoint)
                                    {
                                        wrongPoint = currentWaypoint;
                                        Vector3 to = (waypoints[LastWayPoint].transform.position - transform.position).normalized;
                                        direction = Vector3.Dot(to, transform.forward);
                                        if (direction < 0)
                                        {
                                            WrongWay.enabled = true;
                                        }
                                        else
                                        {
                                            WrongWay.enabled = false;
                                        }
                                    }
                                    else
                                    {
                                        wrongPoint = 0;
                                        WrongWay.enabled = false;
                                        LastWayPoint = currentWaypoint;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Places the car level, 1 unit above its target, resets the controller, then faces the next
    /// waypoint; the modulo wraps, so target 9 of 10 looks at index 0.
    /// </summary>
    public void Spawn()
    {
        transform.rotation = Quaternion.identity;
        transform.position = new Vector3(waypoints[currentWaypoint].transform.position.x, waypoints[currentWaypoint].transform.position.y + 1, waypoints[currentWaypoint].transform.position.z);
        gameObject.GetComponent<RCC_CarControllerV3>().ResetCar();
        transform.LookAt(waypoints[(currentWaypoint + 1) % waypoints.Count].transform);
    }

    void OnTriggerEnter(Collider other)
    {
        // The finish only stops the car when it is already on the final lap. GameOver is called
        // only for the player car, and only when no Rank image is assigned.
        if (other.gameObject.tag == "finish")
        {
            print("KKK");
            if (currentLap == maxlap - 1)
            {
                gameObject.GetComponent<RCC_CarControllerV3>().speed = 0;
                gameObject.GetComponent<RCC_CarControllerV3>().brakeInput = 1;
                gameObject.GetComponent<RCC_CarControllerV3>().engineRunning = false;
                gameObject.GetComponent<RCC_CarControllerV3>().canControl = false;
                if (!AICar && !Rank)
                {
                    GameManager.GMInstance.gameover = true;
                    GameManager.GMInstance.GameOver();
                }
            }
        }
        else if (other.gameObject.tag == "PowerUp")
        {
            // Only the player car takes power-ups. The pickup is destroyed, PowerOn starts NOS in
            // Update at once, and Timer sets isPower later.
            if(!AICar)
            {
                GameManager.GMInstance.PowerUpSFX.Play();
                GameManager.GMInstance.PowerUp.SetActive(true);
                GameManager.GMInstance.PowerUp.GetComponent<Animator>().enabled = true;
                GameManager.GMInstance.PowerOn = true;
                Destroy(other.gameObject);
                Camera.main.GetComponent<DepthOfFieldDeprecated>().enabled = true;
                StartCoroutine(Timer());
            }
        }
        else if (other.gameObject.tag == "Ride")
        {
            // After leaving a "Jump" trigger, entering "Ride" levels pitch and roll, keeps yaw and
            // pushes forward once; clearing Jump limits this to one push per jump.
            if(!AICar)
            {
                GameManager.GMInstance.waterSplash.Play();
                if (Jump)
                {
                    transform.eulerAngles = new Vector3(0, transform.eulerAngles.y, 0);
                    gameObject.GetComponent<Rigidbody>().AddForce(transform.forward * 50);
                    Jump = false;
                }
            }
        }
    }

    public void OnTriggerExit(Collider Other)
    {
        // Arms the forward push that the next "Ride" trigger applies to the player car.
        if (Other.gameObject.tag == "Jump")
        {
            if (!AICar)
            {
                Jump = true;
            }
        }
    }

    public void OnCollisionEnter(Collision collision)
    {
        // Collisions do nothing once gameover is set; a "Mountain" hit respawns any car, AI
        // included, at its current target.
        if (!GameManager.GMInstance.gameover)
        {
            if (!AICar)
            {
                if (collision.gameObject.tag == "Vibrate")
                {
                    Handheld.Vibrate();
                }
                else if(collision.gameObject.tag == "Boat" )
                {
                    GameManager.GMInstance.boatCollision.Play();
                }
            }
            if(collision.gameObject.tag == "Mountain")
            {
                Spawn();
            }
        }
    }

    public void OnCollisionExit(Collision collision)
    {
        // The speed-breaker sound plays for the player car when contact ends, not when it begins.
        if(collision.gameObject.tag == "SpeedBreaker")
        {
            if(!AICar)
            {
                GameManager.GMInstance.speedBreaker.Play();
            }
        }
    }
}
