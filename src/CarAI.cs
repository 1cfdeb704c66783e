/*
 * Drives the player's car along the z axis and runs the level around it. Each frame Update sums
 * the distance travelled, turns accelerator and brake input into speed, and moves and tilts the
 * car by phone tilt or the on-screen wheel. It also tops up traffic, coins and bombs on timers. UI
 * buttons only set the acclerator and Break flags, which Update reads. The run ends through
 * gameCompleat once MaxDistance is passed, or through OnCollisionEnter on a fast hit with traffic,
 * and both report to the Gamemanager found by name in Start. Spawn timers are coroutines that
 * clear the newtrafic, coininstance and bombinstance flags so Update spawns again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class CarAI : MonoBehaviour
{
  
    private float change_speed;
    public GameObject car_body;
    [HideInInspector]
    public bool acclerator;
    [HideInInspector]
    public bool Break;
    private float steering_routation;
    public Text acclaration_12;
    public Transform[] target;
    public Transform[] trafic;
    public Transform[] coin;
    public Transform Bomb;
    /// <summary>
    /// True while a traffic wait is running; the trafic_time coroutine clears it after sec
    /// seconds.
    /// </summary>
    bool newtrafic;
    public target_collision left_1, center_1, right_1;
    bool left, center, right;
    /// <summary>
    /// Summed from frame-to-frame position changes, so sideways steering also counts toward it.
    /// </summary>
    float distanceTravelled;// number of meters we have traveled
    Vector3 lastPosition;
    public float MaxDistance;
    [HideInInspector]
    public bool lastLevel;
    public GameObject brokenGlass;
    public Slider distance_slider;
    Gamemanager gamemanager;
    [HideInInspector]
    public bool gameover;
    public AudioClip breaksound;
    public AudioClip clapingSound;
    AudioSource hit_sound;
    public Transform finishLine;
    public GameObject[] falres;
    [HideInInspector]
    public int sA;
    public GameObject[] steering;
    RectTransform Carbody;
    float carBodyPosition;
    /// <summary>
    /// Delay in seconds between traffic spawns, rewritten every frame by traficFrequency.
    /// </summary>
    float sec;
    float steeringRoutation;
    bool finishline;
    public bool tiltControl;
    mainSreering mainsteering_Script;
    public GameObject manCamere;
    public GameObject mainstering;
    float firstPosition;
    float secondPosition;
    float difference;
    bool coininstance, bombinstance;
    [HideInInspector]
    public bool gamecompleat;
    public GameObject fireEfect;
    [HideInInspector]
    public bool psusepress = true;
    bool active;
    public float Minspeed = 0.5f;
    public float Maxspeed = 10f;
    public float speed = 0.5f;
    float max_steering = 80f;
    /// <summary>
    /// False while the brake is held; it drives the brake zoom of the car body and the 0.8 per
    /// second brake deceleration.
    /// </summary>
    bool break_size = true;
    /// <summary>
    /// Index of the flare currently shown; it starts at 1, so flare 1 is the first one visible.
    /// </summary>
    int flare = 1;
    // Start is called before the first frame update
    void Start()
    {
        // Starts the endless flare cycle, which at once hides every flare but the current one.
        activeFlares();
        Carbody = car_body.GetComponent<RectTransform>();
        // Starting x of the car body, the centre to which the tilt and wheel offsets are added.
        carBodyPosition = car_body.transform.position.x;
        gamemanager = GameObject.Find("Game manager").GetComponent<Gamemanager>();
        distance_slider.maxValue = MaxDistance;
        // Seeds the distance sum so the first frame adds nothing.
        lastPosition = transform.position;
        left = left_1.collision;
        right = right_1.collision;
        center = center_1.collision;
        hit_sound = GetComponent<AudioSource>();
        mainsteering_Script = mainstering.GetComponent<mainSreering>();
    }

    // Update is called once per frame
    void Update()
    {
        distanceTravelled += Vector3.Distance(transform.position, lastPosition);
        lastPosition = transform.position;
        distance_slider.value = distanceTravelled;
        // On the last level the slider is pinned to its minimum, and the finish checks below are
        // skipped.
        if (lastLevel)
        {
            distance_slider.value = distance_slider.minValue;
        }

        // Runs every frame past MaxDistance, so gameCompleat keeps slowing the car; its own flag
        // makes the one-time effects happen only once.
        if (distanceTravelled > MaxDistance && !lastLevel && !gameover)
        {
            gameCompleat();
        }
        // Spawns the finish line once, when 200 units remain, placing it 190 ahead of the car;
        // with MaxDistance 1000 this happens once more than 800 has been travelled.
        if (distanceTravelled + 200 > MaxDistance && !lastLevel && !finishline)
        {
            print("at finish point point");
            finishline = true;
            Instantiate(finishLine, new Vector3(0, 0, transform.position.z + 190), Quaternion.identity);
        }
        // Accelerating adds 0.3 per second up to Maxspeed, so going from 0.5 to 10 takes about 32
        // seconds. Meanwhile the body shrinks by 0.005 per frame down to about 0.97.
        if (acclerator == true && Maxspeed > speed)
        {
            speed = speed + 0.3f * Time.deltaTime;
            if (Carbody.transform.localScale.x > 0.97)
            {
                Carbody.transform.localScale = new Vector3(Carbody.transform.localScale.x - 0.005f, Carbody.transform.localScale.y - 0.005f, 1f);
            }
        }//when acclarator button is not pressed car will go down slowly
        // Applies only while coasting, not braking: speed falls 0.04 per second toward Minspeed
        // while the body grows back toward 1.01.
        if (acclerator == false && Minspeed < speed && Break == false)
        {
            speed = speed - 0.04f * Time.deltaTime;
            if (Carbody.transform.localScale.x < 1.01f)
            {
                Carbody.transform.localScale = new Vector3(Carbody.transform.localScale.x + 0.005f, Carbody.transform.localScale.y + 0.005f, 1f);
            }
        }
        // Runs in the same frames as the coasting step and pulls the scale down whenever it passes
        // 1, so a released accelerator settles the body near normal size.
        if (break_size == true && acclerator == false)
        {
            if (Carbody.transform.localScale.x > 1f)
            {
                Carbody.transform.localScale = new Vector3(Carbody.transform.localScale.x - 0.005f, Carbody.transform.localScale.y - 0.005f, 1f);
            }
        }
        // While braking the body grows to about 1.09 and speed drops 0.8 per second, but only
        // while speed is above Minspeed.
        if (break_size == false)
        {
            if (Carbody.transform.localScale.x < 1.09f)
            {
                Carbody.transform.localScale = new Vector3(Carbody.transform.localScale.x + 0.005f, Carbody.transform.localScale.y + 0.005f, 1f);
            }
            if (Break == true && Minspeed < speed)
            {
                speed = speed - 0.8f * Time.deltaTime;
            }
        }
        // The speedometer shows speed times 50, so 0.5 reads 25 and a Maxspeed of 10 reads 500.
        acclaration_12.text = Mathf.RoundToInt(speed * 50).ToString();
        // After a crash, speed drops 0.01 per frame rather than per second, and the car slides
        // forward that far each frame. Starting from the 0.5 set in OnCollisionEnter, the slide
        // lasts 50 frames. The camera rolls 5 degrees per frame until it is past 90.
        if (gameover == true)
        {
            speed = speed - 0.01f;
            if (speed > 0)
            {
                transform.Translate(0, 0, speed);
            }
            if (manCamere.transform.eulerAngles.z < 90)
            {
                manCamere.transform.Rotate(0, 0, 5);
            }
        }
        // In tilt mode the wheel script is switched off, and Input.acceleration.x drives the
        // sideways movement, the wheel and the body lean.
        if (tiltControl)
        {
            if (mainsteering_Script.enabled == true)
            {
                mainsteering_Script.enabled = false;
            }
            if (psusepress == false && gameover == false && speed > 0)
            {
                // The sideways move is per frame and not scaled by deltaTime; the forward move is
                // speed times 30 units per second.
                transform.Translate(Input.acceleration.x * 0.5f, 0, speed * Time.deltaTime * 30);
                if (steering[sA].transform.rotation.z < 30)
                {
                    if (steering[sA].transform.rotation.z > -20)
                    {
                        steringRoutation();
                    }
                }
            }
            car_body.transform.localEulerAngles = new Vector3(0, 0, Input.acceleration.x * 8);
            // A tilt of 0.5 moves the body 5 units along x from its start and leans it 4 degrees.
            Carbody.position = new Vector3(carBodyPosition + Input.acceleration.x * 10, car_body.transform.position.y, car_body.transform.position.z);
        }
        // Wheel mode re-enables the wheel script and steers from the wheel's rotation.
        if (tiltControl == false)
        {
            if (mainsteering_Script.enabled == false)
            {
                mainsteering_Script.enabled = true;
                mainsteering_Script = mainstering.GetComponent<mainSreering>();
            }
            if (psusepress == false && gameover == false && speed > 0)
            {
                // wheelTurn is the z component of the wheel's rotation quaternion, not an angle, so it
                // stays within -1 to 1. For example, 0.2 moves the car 0.1 toward negative x per
                // frame, leans the body 0.8 degrees and turns the wheel to 10 degrees.
                float wheelTurn = mainstering.transform.rotation.z;
                transform.position = new Vector3(transform.position.x + wheelTurn * -0.5f, transform.position.y, transform.position.z + speed * Time.deltaTime * 30);
                car_body.transform.localEulerAngles = new Vector3(0, 0, wheelTurn * 4);
                Carbody.position = new Vector3(carBodyPosition + wheelTurn * 4, car_body.transform.position.y, car_body.transform.position.z);
                if (steering[sA].transform.rotation.z < 30)
                {
                    if (steering[sA].transform.rotation.z > -20)
                    {
                        steering[sA].transform.localEulerAngles = new Vector3(0, 0, wheelTurn * 50);
                    }
                }
            }
        }
        // Each spawner runs only when its flag is clear and the game is not over; the spawner sets
        // the flag and its coroutine clears it.
        if (newtrafic == false && gameover == false)
        {
            trafic_instanshhate();
        }
        if (coininstance == false && gameover == false)
        {
            newCoin();
        }
        if (bombinstance == false && gameover == false)
        {
            newBomb();
        }
        // Runs last, so the sec it picks applies to the next traffic wait, not to one started
        // earlier in this frame.
        traficFrequency();
    }
    /// <summary>
    /// Press and release handlers for the UI buttons; they only set flags that Update reads.
    /// </summary>
    public void acclerator_dwn()
    {
        acclerator = true;
    }
    public void acclerator_up()
    {
        acclerator = false;
    }
    /// <summary>
    /// Braking also starts hit_sound, which stops when the brake is released.
    /// </summary>
    public void Break_dwn()
    {
        Break = true;
        break_size = false;
        hit_sound.Play();
    }
    public void Break_up()
    {
        Break = false;
        break_size = true;
        hit_sound.Stop();
    }
    /// <summary>
    /// Picks one of the first five trafic prefabs and a random lane, and spawns the car 20 units
    /// past that lane's target, but only if the lane's target_collision reports collision true.
    /// Otherwise nothing spawns and newtrafic stays false, so Update tries again next frame. A wait
    /// of sec seconds is started only after a spawn.
    /// </summary>
    public void trafic_instanshhate()
    {
        // The lane flags are read again here so that each spawn sees their current values.
        left = left_1.collision;
        right = right_1.collision;
        center = center_1.collision;
        int number_of_car = Random.Range(0, 5);
        int number_of_lane = Random.Range(0, 3);
        if (number_of_lane == 0)
        {
            if (left == true)
            {
                Instantiate(trafic[number_of_car], new Vector3(target[number_of_lane].position.x, 0, target[number_of_lane].position.z + 20), Quaternion.identity);
                newtrafic = true;
            }
        }
        if (number_of_lane == 1)
        {
            if (center == true)
            {
                Instantiate(trafic[number_of_car], new Vector3(target[number_of_lane].position.x, 0, target[number_of_lane].position.z + 20), Quaternion.identity);
                newtrafic = true;
            }
        }
        if (number_of_lane == 2)
        {
            if (right == true)
            {
                Instantiate(trafic[number_of_car], new Vector3(target[number_of_lane].position.x, 0, target[number_of_lane].position.z + 20), Quaternion.identity);
                newtrafic = true;
            }
        }
        if (newtrafic == true)
        {
            StartCoroutine(trafic_time(sec));
        }
    }
    /// <summary>
    /// Clears newtrafic after the given delay, which lets Update spawn the next car.
    /// </summary>
    IEnumerator trafic_time(float sec)
    {
        yield return new WaitForSeconds(sec);
        newtrafic = false;
    }
    /// <summary>
    /// Ends the run on hitting an object tagged trafic above speed 0.8, unless the level is already
    /// complete; slower bumps are ignored.
    /// </summary>
    void OnCollisionEnter(Collision other)
    {
        if (other.gameObject.tag == "trafic" && gamecompleat == false && speed > 0.8f)
        {
            print(speed);
            gameover = true;
            // Resets speed to 0.5 so the crash slide in Update always starts from the same value.
            speed = 0.5f;
            gamemanager.gameover();

        }
    }
    /// <summary>
    /// Rotates the wheel from tilt only when the tilt has changed by more than 0.005 since the last
    /// call, which ignores small jitter. The angle is -80 degrees per unit of tilt, relative to the
    /// car, so a tilt of 0.25 gives -20 degrees.
    /// </summary>
    void steringRoutation()
    {
        secondPosition = Input.acceleration.x;
        difference = secondPosition - firstPosition;
        firstPosition = secondPosition;
        if (difference > 0.005f)
        {
            steering[sA].transform.rotation = transform.rotation * Quaternion.Euler(0, 0, -Input.acceleration.x * max_steering);
        }
        if (difference < -0.005f)
        {
            steering[sA].transform.rotation = transform.rotation * Quaternion.Euler(0, 0, -Input.acceleration.x * max_steering);
        }
    }
    /// <summary>
    /// Spawns a random coin prefab at a random lane's target, offset 2 along x in lane 0 and 3 in
    /// the others. It then waits 1.5 seconds before allowing the next coin.
    /// </summary>
    public void newCoin()
    {
        int number_of_coin = Random.Range(0, coin.Length);
        int number_of_lane = Random.Range(0, 3);
        if (number_of_lane == 0)
        {
            Instantiate(coin[number_of_coin], new Vector3(target[number_of_lane].position.x + 2, 0.5f, target[number_of_lane].position.z), Quaternion.identity);
            coininstance = true;
        }
        if (number_of_lane == 1)
        {
            Instantiate(coin[number_of_coin], new Vector3(target[number_of_lane].position.x + 3, 0.5f, target[number_of_lane].position.z), Quaternion.identity);
            coininstance = true;
        }
        if (number_of_lane == 2)
        {
            Instantiate(coin[number_of_coin], new Vector3(target[number_of_lane].position.x + 3, 0.5f, target[number_of_lane].position.z), Quaternion.identity);
            coininstance = true;
        }
        StartCoroutine(coin_time());

    }
    IEnumerator coin_time()
    {
        yield return new WaitForSeconds(1.5f);
        coininstance = false;

    }
    /// <summary>
    /// Spawns Bomb 1.5 toward negative x and 15 ahead of a random lane's target; a new bomb comes
    /// at most every 15 seconds.
    /// </summary>
    public void newBomb()
    {
        int number_of_lane = Random.Range(0, 3);
        if (number_of_lane == 0)
        {
            Instantiate(Bomb, new Vector3(target[number_of_lane].position.x - 1.5f, 0.2f, target[number_of_lane].position.z + 15), Quaternion.identity);
            bombinstance = true;
        }
        if (number_of_lane == 1)
        {
            Instantiate(Bomb, new Vector3(target[number_of_lane].position.x - 1.5f, 0.2f, target[number_of_lane].position.z + 15), Quaternion.identity);
            bombinstance = true;
        }
        if (number_of_lane == 2)
        {
            Instantiate(Bomb, new Vector3(target[number_of_lane].position.x - 1.5f, 0.2f, target[number_of_lane].position.z + 15), Quaternion.identity);
            bombinstance = true;
        }
        StartCoroutine(bomb_time());

    }
    IEnumerator bomb_time()
    {
        yield return new WaitForSeconds(15);
        bombinstance = false;

    }
    /// <summary>
    /// Called every frame once the car is past MaxDistance. Each call lowers speed by deltaTime,
    /// and the fire effect turns on once speed is below 0.1. The clapping sound and levelCompleat
    /// run only on the first call.
    /// </summary>
    void gameCompleat()
    {
        speed = speed - Time.deltaTime;
        if (speed < 0.1f)
        {
            fireEfect.SetActive(true);
        }
        if (gamecompleat == false)
        {
            gamecompleat = true;
            hit_sound.PlayOneShot(clapingSound);
            gamemanager.levelCompleat();
        }
    }
    /// <summary>
    /// Picks the traffic delay from speed, with shorter delays from level 3 on. Below 1 gives 3 or
    /// 2 seconds, between 1 and 2 gives 2.5 or 1.5, and above 2 gives 1 or 0.5. Speed of exactly 1
    /// or 2 matches no branch, so sec keeps its previous value.
    /// </summary>
    void traficFrequency()
    {
        if (gamemanager.level_loaded < 3)
        {
            if (speed < 1)
            {
                sec = 3f;
            }
            if (speed > 1 && speed < 2)
            {
                sec = 2.5f;
            }
            if (speed > 2)
            {
                sec = 1f;
            }
        }
        else
        {
            print(gamemanager.level_loaded);
            if (speed < 1)
            {
                sec = 2f;
            }
            if (speed > 1 && speed < 2)
            {
                sec = 1.5f;
            }
            if (speed > 2)
            {
                sec = 0.5f;
            }
        }
        print("speed" + sec);
    }
    /// <summary>
    /// Hides every flare except index flare and starts the next 2.5 second step; with three flares the
    /// one shown goes 1, 2, 0, 1 and so on.
    /// </summary>
    void activeFlares()
    {
        active = false;

        StartCoroutine(falreTime());
        for (int i = 0; i < falres.Length; i++)
        {
            if (flare != i)
            {
                falres[i].SetActive(false);
            }
        }

    }

    /// <summary>
    /// After 2.5 seconds, advances flare with wraparound and shows that flare, then calls activeFlares,
    /// which hides the rest and schedules the next step, so the cycle never ends.
    /// </summary>
    IEnumerator falreTime()
    {
        yield return new WaitForSeconds(2.5f);
        flare = flare + 1;
        if (flare == falres.Length)
        {
            flare = 0;
        }
        falres[flare].SetActive(true);
        activeFlares();

    }

}
