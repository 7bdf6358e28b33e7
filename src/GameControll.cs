/*
 * Runs one gameplay scene. Start reads MadLevel.arguments ("A1" to "A10") to place the player and
 * switch on that level's objects. Each frame, Update handles sprint and mana, the countdown, the
 * score labels and that level's win check. A win starts Wait_Success, which saves TotalScore in
 * PlayerPrefs and marks the level complete in MadLevelProfile. Running out of time or PlayerDead
 * opens the fail window through wait_fail. The start, pause, success and fail canvases share
 * Time.timeScale and the Cfpp object, so coroutines time their changes around the panel
 * animations.
 */
using UnityEngine;
using System.Collections;
using System;
using MadLevelManager;
using System.Linq;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Vector3 = UnityEngine.Vector3;


public class GameControll : MonoBehaviour
{
    public GameObject Camel;
    /// <summary>
    /// Start indexes this array with the static inappurchase.count, so it needs at least count + 1
    /// entries.
    /// </summary>
    public Material[] Camelmaterial;

    /// <summary>
    /// Update writes only the labels for the current level, each showing its matching count field.
    /// </summary>
    public Text CowleveL1;
    public Text GoatLevel2, FoxLevel2;
    public Text HumanLevel3;
    public Text BullLevel4, HorseLevel4;
    public Text Dachschundlevel5, GermanLevel5;
    public Text PigLevel6, WolfLevel6;
    public Text SheepLevel7, GoatLevel7;
    public Text CowLevel9, BullLevel9;
    public Text HorseLevel10, WolfLevel10;

    public Text Timetxt;
    private bool completed;

    // Level Animals
    public GameObject[] AnimalInfo;
    /// <summary>
    /// LevelToOpen, LeveltextStatment and Player_Position are indexed by level number minus one (A1
    /// uses 0, A10 uses 9). AnimalInfo has its own layout, from 0 for A1 up to 15 and 16 for A10,
    /// so it needs 17 entries.
    /// </summary>
    public GameObject[] LevelToOpen;
    public GameObject[] LeveltextStatment;

    public GameObject MainCamera;

    public GameObject Player_On;

    public GameObject[] Player_Position;

    // canvase
    public Canvas StartCanvas;

    public Canvas SuccessWind;
    /// <summary>
    /// Copy of the TotalScore preference. Update refreshes it every frame, and Wait_Success uses it
    /// as the base when it adds the level reward.
    /// </summary>
    int ScoreLevel;
    public Text LevelScore;

    public Canvas FailWind;
    public Text FailScore;

    public Canvas PauseWind;
    public GameObject miniMap;
    public Text PauseScore;

    //Animal Code
    [HideInInspector]
    public int Fox_Count, Cow_Count, Sheep_Count, Hen_Count, Dachshund_Count, Bull_Count, Horse_Count, GermanShepherd, Wolf_Count, Human_Count, Goat_Count, Pig_Count, Buffallo_Count;
    public GameObject PanelPause, PanelSuccess, PanelFail, QuestCanvas;
    /// <summary>
    /// playanim picks the quest panel animation each frame. Update reads PlayerDead and runs its
    /// fail branch on every frame it is true.
    /// </summary>
    public bool playanim, PlayerDead;
    public GameObject healthScriptP, Cfpp;

    /// <summary>
    /// RunAdd is the sprint toggle flipped by the Jump button. starttime lets the countdown run; Ok
    /// sets it and Wait_Success clears it.
    /// </summary>
    public bool RunAdd;
    public bool starttime;

    public GameObject Di;
    public Text MenuScore;

    //Camel find
    public Transform MateToFind;
    /// <summary>
    /// Distance between CamelMale and MateToFind, recomputed each frame only in level A8.
    /// </summary>
    public float dist;
    public Transform CamelMale;

    public AudioClip sound_touch;
    AudioSource audio;
    private AudioClip defaultClip;



    public bool AdsTrig;
    /// <summary>
    /// Countdown in seconds: 300 by default and 120 in A8. It is reduced inside convertToHHMMSS, so
    /// it only falls while Update is calling that method.
    /// </summary>
    float interval = 300;
    /// <summary>
    /// Static, so the number of Ok presses survives scene reloads for the life of the process, and
    /// the ad cadence in Ok carries over between levels.
    /// </summary>
    static int okPresses;
    /// <summary>
    /// One-shot latch for the win checks in Update: 0 until the level's goal is met, then 1 for the
    /// rest of the scene.
    /// </summary>
    int levelWon;
    /// <summary>
    /// Static bonus added to the level reward in Wait_Success. Start resets it because a static
    /// keeps its value across scene loads.
    /// </summary>
    public static int LevelScoreOnCollision = 0;
    /// <summary>
    /// Whole seconds left, floored from interval in convertToHHMMSS.
    /// </summary>
    float sec;
    void Start()
    {
        // timeScale is global and survives scene loads, and this class sets it to 0 while paused
        // and to 0.4 on a win, so a new scene starts by putting it back to 1.
        Time.timeScale = 1;

        audio = GetComponent<AudioSource>();
        audio.volume = 1;
        // Kept so waitSeconds can put the original looping clip back.
        defaultClip = audio.clip;



        // Each canvas field is replaced by the Canvas on its own GameObject, and the success, fail
        // and pause windows then start hidden. The start canvas is handled by wait_strt instead.
        StartCanvas = StartCanvas.GetComponent<Canvas>();
        SuccessWind = SuccessWind.GetComponent<Canvas>();
        SuccessWind.enabled = false;
        FailWind = FailWind.GetComponent<Canvas>();
        FailWind.enabled = false;
        PauseWind = PauseWind.GetComponent<Canvas>();
        PauseWind.enabled = false;

        // Hides the start canvas at once and shows it again after 3 seconds of scaled time.
        StartCoroutine(wait_strt());

        // Every level object is switched off first, so only the set chosen below for the current
        // level ends up active.
        for (int i = 0; i < LevelToOpen.Length; i++)
        {
            LevelToOpen[i].SetActive(false);

        }

        for (int i = 0; i < LeveltextStatment.Length; i++)
        {
            LeveltextStatment[i].SetActive(false);

        }

        for (int i = 0; i < AnimalInfo.Length; i++)
        {
            AnimalInfo[i].SetActive(false);

        }

        LevelScoreOnCollision = 0;

        Camel.GetComponent<SkinnedMeshRenderer>().material = Camelmaterial[inappurchase.count];

        // The success camera stays off until a win turns it on in Update, and Cfpp stays off until
        // Ok.
        MainCamera.SetActive(false);
        Timetxt.text = "00:00";
        Cfpp.SetActive(false);
        // Each argument string is checked separately. An argument that matches none leaves the
        // player where the scene placed it and every level object off.
        if (MadLevel.arguments == "A1")
        {
            Player_On.transform.position = Player_Position[0].transform.position;
            LevelToOpen[0].SetActive(true);
            AnimalInfo[0].SetActive(true);
            LeveltextStatment[0].SetActive(true);
        }
        if (MadLevel.arguments == "A2")
        {
            Player_On.transform.position = Player_Position[1].transform.position;
            AnimalInfo[1].SetActive(true);
            AnimalInfo[2].SetActive(true);
            LeveltextStatment[1].SetActive(true);
            LevelToOpen[1].SetActive(true);
        }
        if (MadLevel.arguments == "A3")
        {
            Player_On.transform.position = Player_Position[2].transform.position;
            AnimalInfo[3].SetActive(true);
            LevelToOpen[2].SetActive(true);
            LeveltextStatment[2].SetActive(true);
        }
        if (MadLevel.arguments == "A4")
        {
            Player_On.transform.position = Player_Position[3].transform.position;
            AnimalInfo[4].SetActive(true);
            AnimalInfo[5].SetActive(true);
            LevelToOpen[3].SetActive(true);
            LeveltextStatment[3].SetActive(true);

        }
        if (MadLevel.arguments == "A5")
        {
            Player_On.transform.position = Player_Position[4].transform.position;
            AnimalInfo[6].SetActive(true);
            AnimalInfo[7].SetActive(true);
            LevelToOpen[4].SetActive(true);
            LeveltextStatment[4].SetActive(true);
        }
        if (MadLevel.arguments == "A6")
        {
            Player_On.transform.position = Player_Position[5].transform.position;
            AnimalInfo[8].SetActive(true);
            AnimalInfo[9].SetActive(true);
            LevelToOpen[5].SetActive(true);
            LeveltextStatment[5].SetActive(true);
        }
        if (MadLevel.arguments == "A7")
        {
            Player_On.transform.position = Player_Position[6].transform.position;
            AnimalInfo[10].SetActive(true);
            AnimalInfo[11].SetActive(true);
            LevelToOpen[6].SetActive(true);
            LeveltextStatment[6].SetActive(true);
        }
        if (MadLevel.arguments == "A8")
        {
            // A8 is the only level with a shorter limit, 120 seconds, and it is won by distance
            // instead of by counts.
            interval = 120;
            AnimalInfo[12].SetActive(true);
            LeveltextStatment[7].SetActive(true);
            LevelToOpen[7].SetActive(true);
            Player_On.transform.position = Player_Position[7].transform.position;
        }
        if (MadLevel.arguments == "A9")
        {
            Player_On.transform.position = Player_Position[8].transform.position;
            AnimalInfo[13].SetActive(true);
            AnimalInfo[14].SetActive(true);
            LevelToOpen[8].SetActive(true);
            LeveltextStatment[8].SetActive(true);
        }
        if (MadLevel.arguments == "A10")
        {
            Player_On.transform.position = Player_Position[9].transform.position;
            AnimalInfo[15].SetActive(true);
            AnimalInfo[16].SetActive(true);
            LevelToOpen[9].SetActive(true);
            LeveltextStatment[9].SetActive(true);
        }

    }


    void Play_ButtonClickSound()
    {
        // Plays the tap clip as a one-shot at this object's position, apart from the looping
        // AudioSource.
        AudioSource.PlayClipAtPoint(sound_touch, transform.position);
    }
    /// <summary>
    /// Waits 0.1 scaled seconds, then restarts the stored default clip on loop.
    /// </summary>
    IEnumerator waitSeconds()
    {
        yield return new WaitForSeconds(.1f);
        audio.clip = defaultClip;
        audio.loop = true;
        audio.Play();
    }

    IEnumerator wait_strt()
    {
        StartCanvas.enabled = false;
        // WaitForSeconds counts scaled time, so this 3-second delay stretches if timeScale is
        // lowered.
        yield return new WaitForSeconds(3f);
        StartCanvas.enabled = true;

    }

    /// <summary>
    /// Start button handler: shows an interstitial when okPresses is a multiple of 3, then starts
    /// the timer, enables Cfpp and hides the start canvas. Example: at 0 the ad shows and the count
    /// becomes 1; at 1 and 2 it only counts up; at 3 the ad shows again.
    /// </summary>
    public void Ok()
    {
        if (okPresses % 3 == 0)
        {
            ConsoliAds.Instance.ShowInterstitial(0);
            okPresses++;
        }
        else
        {
            okPresses++;
        }
      
        Play_ButtonClickSound();

        starttime = true;
        Cfpp.SetActive(true);
        StartCanvas.enabled = false;
    }

    /// <summary>
    /// Formats seconds as MM:SS, or HH:MM:SS from one hour up, and also subtracts Time.deltaTime
    /// from interval as a side effect. Example: 125.7 gives s = 5.7, m = 2, h = 0, so "02:05", and
    /// 3725 gives "01:02:05". The uint casts drop fractions, so 59.9 shows as "00:59".
    /// </summary>
    public string convertToHHMMSS(float seconds)
    {
        interval -= Time.deltaTime;
        sec = Mathf.FloorToInt(interval);

        float s = seconds % 60;
        float m = Mathf.Floor((seconds % 3600) / 60);
        float h = Mathf.Floor(seconds / 3600);
        string hourFormat = h == 0 ? string.Empty : doubleDigitFormat((uint)h) + ":";
        string minuteFormat = m > 0 ? doubleDigitFormat((uint)m) : "00";
        string secondsFormat = s > 0 ? ":" + doubleDigitFormat((uint)s) : ":00";
        return hourFormat + minuteFormat + secondsFormat;
    }

    /// <summary>
    /// Pads a single digit with a leading zero: 7 becomes "07" and 12 stays "12".
    /// </summary>
    private static string doubleDigitFormat(uint value)
    {
        if (value > 9)
            return value.ToString();
        return "0" + value.ToString();
    }
    void Update()
    {


        // Escape goes through the same guards as the pause button.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            PauseButton();
        }

        // Jump toggles sprint on and off instead of having to be held.
        if (ControlFreak2.CF2Input.GetButtonDown("Jump"))
        {
            RunAdd = !RunAdd;
        }
        if (RunAdd)
        {
            // Mana drains only while a stick axis is past the 0.1 dead zone, so standing still
            // with sprint on costs nothing. The drain is 0.004 per frame and is not scaled by
            // time.
            if (Player_On.GetComponent<StatusC>().mana > 0)
            {
                if (ControlFreak2.CF2Input.GetAxis("Horizontal") > 0.1f || ControlFreak2.CF2Input.GetAxis("Horizontal") < -0.1f || ControlFreak2.CF2Input.GetAxis("Vertical") > 0.1f || ControlFreak2.CF2Input.GetAxis("Vertical") < -0.1f)
                {
                    Player_On.GetComponent<StatusC>().mana -= 0.004f;
                    Player_On.GetComponent<CharacterMotorC>().movement.maxForwardSpeed = 15;
                    Player_On.GetComponent<CharacterMotorC>().movement.maxSidewaysSpeed = 15;
                }
            }
        }
        else
        {
            // With sprint off, mana regains 0.04 per frame while it is below 50. The last step can
            // pass 50 slightly, so 49.98 becomes 50.02.
            if (Player_On.GetComponent<StatusC>().mana < 50)
            {
                Player_On.GetComponent<StatusC>().mana += 0.04f;
            }
        }
        // The walking speeds are restored when sprint is off or mana is empty.
        if (!RunAdd || Player_On.GetComponent<StatusC>().mana <= 0)
        {
            Player_On.GetComponent<CharacterMotorC>().movement.maxForwardSpeed = 10;
            Player_On.GetComponent<CharacterMotorC>().movement.maxSidewaysSpeed = 10;
        }
        // Animator.Play is called every frame with the state for the current playanim value, so
        // the quest panel follows the flag that animplay toggles.
        if (playanim)
        {
            QuestCanvas.GetComponent<Animator>().Play("Left");
        }
        if (!playanim)
        {
            QuestCanvas.GetComponent<Animator>().Play("Right");
        }
        // The clock runs only after Ok sets starttime, and it stops when Wait_Success clears it or
        // interval reaches zero.
        if (interval > 0 && starttime)
        {
            Timetxt.text = convertToHHMMSS(interval);
        }
        // Time out: disables the health bar and the player's attack, animation and input
        // components, then starts the fail sequence. Setting interval to exactly 0 makes both this
        // test and the countdown test false, so the block runs once.
        if (interval < 0)
        {
            healthScriptP.GetComponent<HealthBarC>().enabled = false;
            Player_On.GetComponent<AttackTriggerC>().enabled = false;
            Player_On.GetComponent<PlayerAnimationC>().enabled = false;
            Player_On.GetComponent<PlayerInputControllerC>().enabled = false;
            playanim = false;
            PanelFail.GetComponent<Animator>().Play("Up");
            interval = 0;
            Timetxt.text = "00:00";
            StartCoroutine(wait_fail());
        }

        // The labels are refreshed from PlayerPrefs each frame, so a change to TotalScore from any
        // method shows up on the next frame.
        ScoreLevel = PlayerPrefs.GetInt("TotalScore");

        LevelScore.text = ScoreLevel.ToString();
        FailScore.text = ScoreLevel.ToString();
        PauseScore.text = ScoreLevel.ToString();

        MenuScore.text = ScoreLevel.ToString();

        // This branch has no latch of its own and runs on every frame that PlayerDead is true,
        // starting wait_fail by name each time.
        if (PlayerDead)
        {

            healthScriptP.GetComponent<HealthBarC>().enabled = false;
            Player_On.GetComponent<AttackTriggerC>().enabled = false;
            Player_On.GetComponent<PlayerAnimationC>().enabled = false;
            Player_On.GetComponent<PlayerInputControllerC>().enabled = false;
            playanim = false;
            PanelFail.GetComponent<Animator>().Play("Up");
            StartCoroutine("wait_fail");
        }

        // Each level block shows its live counts. This class only reads the count fields and never
        // raises them.
        if (MadLevel.arguments == "A1")
        {
            CowleveL1.text = Cow_Count.ToString();
            // levelWon works as a one-shot latch. Each win check needs levelWon == 0 and then sets
            // it to 1, so Wait_Success starts only once. The counts must be exactly equal, so
            // overshooting a target never completes the level.
            if (Cow_Count == 1 && levelWon == 0)
            {
                // A win slows time to 0.4, switches to MainCamera and closes the quest panel.
                // Wait_Success puts timeScale back to 1 in its first step.
                Time.timeScale = 0.4f;
                MainCamera.SetActive(true);
                playanim = false;

                StartCoroutine("Wait_Success");

                levelWon = 1;


            }
        }

        if (MadLevel.arguments == "A2")
        {
            GoatLevel2.text = Goat_Count.ToString();
            FoxLevel2.text = Fox_Count.ToString();
            // Both targets must match in the same frame, as with Fox 2 and Goat 2. Fox 3 with Goat
            // 2 never wins.
            if (Fox_Count == 2 && Goat_Count == 2 && levelWon == 0)
            {
                Time.timeScale = 0.4f;
                MainCamera.SetActive(true);
                playanim = false;

                StartCoroutine("Wait_Success");

                levelWon = 1;
            }
        }

        if (MadLevel.arguments == "A3")
        {
            HumanLevel3.text = Human_Count.ToString();
            if (Human_Count == 3 && levelWon == 0)
            {
                Time.timeScale = 0.4f;
                MainCamera.SetActive(true);
                playanim = false;

                StartCoroutine("Wait_Success");

                levelWon = 1;
            }
        }

        if (MadLevel.arguments == "A4")
        {
            BullLevel4.text = Buffallo_Count.ToString();
            HorseLevel4.text = Horse_Count.ToString();
            //Level  Complete if  last animal found
            if (Buffallo_Count == 2 && Horse_Count == 2 && levelWon == 0)
            {
                Time.timeScale = 0.4f;
                MainCamera.SetActive(true);
                playanim = false;
                StartCoroutine("Wait_Success");

                levelWon = 1;
            }
        }
        if (MadLevel.arguments == "A5")
        {
            GermanLevel5.text = GermanShepherd.ToString();
            Dachschundlevel5.text = Dachshund_Count.ToString();
            if (GermanShepherd == 2 && Dachshund_Count == 2 && levelWon == 0)
            {
                Time.timeScale = 0.4f;
                MainCamera.SetActive(true);
                playanim = false;
                StartCoroutine("Wait_Success");

                levelWon = 1;
            }
        }
        if (MadLevel.arguments == "A6")
        {

            WolfLevel6.text = Wolf_Count.ToString();
            PigLevel6.text = Pig_Count.ToString();
            // A6 uses different targets for its two animals: 2 wolves and 3 pigs.
            if (Wolf_Count == 2 && Pig_Count == 3 && levelWon == 0)
            {
                Time.timeScale = 0.4f;
                MainCamera.SetActive(true);
                playanim = false;
                StartCoroutine("Wait_Success");

                levelWon = 1;
            }
        }

        if (MadLevel.arguments == "A7")
        {

            GoatLevel7.text = Goat_Count.ToString();
            SheepLevel7.text = Sheep_Count.ToString();
            if (Goat_Count == 3 && Sheep_Count == 3 && levelWon == 0)
            {
                Time.timeScale = 0.4f;
                MainCamera.SetActive(true);
                playanim = false;
                StartCoroutine("Wait_Success");

                levelWon = 1;
            }
        }
        if (MadLevel.arguments == "A8")
        {

            // A8 is won once the two transforms come within 10 world units of each other.
            dist = Vector3.Distance(CamelMale.position, MateToFind.position);
            if (dist < 10 && levelWon == 0)
            {
                Time.timeScale = 0.4f;
                MainCamera.SetActive(true);
                playanim = false;
                StartCoroutine("Wait_Success");

                levelWon = 1;
            }
        }
        if (MadLevel.arguments == "A9")
        {

            // Cow_Count is also used by A1, but the counts are instance fields and so start again
            // at 0 on each scene load.
            CowLevel9.text = Cow_Count.ToString();
            BullLevel9.text = Bull_Count.ToString();
            if (Cow_Count == 3 && Bull_Count == 3 && levelWon == 0)
            {
                Time.timeScale = 0.4f;
                MainCamera.SetActive(true);
                playanim = false;
                StartCoroutine("Wait_Success");

                levelWon = 1;
            }
        }
        if (MadLevel.arguments == "A10")
        {

            HorseLevel10.text = Horse_Count.ToString();
            WolfLevel10.text = Wolf_Count.ToString();
            if (Horse_Count == 3 && Wolf_Count == 3 && levelWon == 0)
            {
                Time.timeScale = 0.4f;
                MainCamera.SetActive(true);
                playanim = false;
                StartCoroutine("Wait_Success");

                levelWon = 1;
            }
        }
    }
    /// <summary>
    /// Shows the fail window at once and hides Cfpp after 3 scaled seconds.
    /// </summary>
    IEnumerator wait_fail()
    {
        FailWind.enabled = true;
        yield return new WaitForSeconds(3f);
        Cfpp.SetActive(false);
    }
    /// <summary>
    /// Win sequence, started by name from Update. It stops the timer and player control, then plays
    /// the head attack. It returns timeScale to 1 so the 3-second wait is not stretched by the 0.4
    /// slow motion. It then saves TotalScore as ScoreLevel + 200 + LevelScoreOnCollision (a total
    /// of 1000 with a 50 bonus becomes 1250), shows the success window 0.5 seconds later and marks
    /// the level completed.
    /// </summary>
    IEnumerator Wait_Success()
    {


        starttime = false;
        PanelSuccess.GetComponent<Animator>().Play("Down");
        healthScriptP.GetComponent<HealthBarC>().enabled = false;
        Player_On.GetComponent<AttackTriggerC>().enabled = false;
        Player_On.GetComponent<PlayerAnimationC>().enabled = false;
        Player_On.GetComponent<PlayerInputControllerC>().enabled = false;
        Player_On.GetComponent<Animation>().Stop("Attack Bite");
        Player_On.GetComponent<Animation>().Play("Attack Head");
        Time.timeScale = 1;
        yield return new WaitForSeconds(3f);
        Cfpp.SetActive(false);

        PlayerPrefs.SetInt("TotalScore", (ScoreLevel + 200 + LevelScoreOnCollision));
        ScoreLevel = PlayerPrefs.GetInt("TotalScore");
        StartCoroutine(Wait_SuccessShow());
        MarkLevelCompleted();

    }
    /// <summary>
    /// Toggles which side the quest panel shows; Update plays that side every frame.
    /// </summary>
    public void animplay()
    {
        Play_ButtonClickSound();
        playanim = !playanim;
    }

    /// <summary>
    /// Shows an interstitial and slides the success panel up, then Wait_SuccessDisable loads the
    /// Madlevel scene 3 seconds later.
    /// </summary>
    public void Nextlevel()
    {
        ConsoliAds.Instance.ShowInterstitial(1);
        Play_ButtonClickSound();
        PanelSuccess.GetComponent<Animator>().Play("Up");

        StartCoroutine(Wait_SuccessDisable());
    }

    public void HomeButton()
    {

        Play_ButtonClickSound();
        // Loads the scene at once; the click sound is a one-shot started just before the change.
        SceneManager.LoadScene("MainMenu");
    }


    /// <summary>
    /// Fail window with time at half speed, a 1-second delay, then the window and the panel's Up
    /// animation.
    /// </summary>
    IEnumerator Wait_FailWind()
    {
        Time.timeScale = .5f;

        yield return new WaitForSeconds(1f);
        FailWind.enabled = true;
        PanelFail.GetComponent<Animator>().Play("Up");

    }

    public void PauseButton()
    {
        Play_ButtonClickSound();
        // Pause opens only when no other panel is showing. This also blocks Escape while the
        // start canvas waits for Ok.
        if (!SuccessWind.enabled && !FailWind.enabled && !PauseWind.enabled && !StartCanvas.enabled)
        {
            PanelPause.GetComponent<Animator>().Play("Right");
            PauseWind.enabled = true;
            Cfpp.SetActive(false);
            healthScriptP.GetComponent<HealthBarC>().enabled = false;
            miniMap.SetActive(false);
            // Time is frozen only after the panel's Animation clip length, so the slide-in can
            // finish first; WaitForSeconds would never end if timeScale were already 0.
            StartCoroutine(Wait_pauseCanvas());
        }

    }

    /// <summary>
    /// Reloads the active scene by name after an interstitial. Start then resets timeScale,
    /// LevelScoreOnCollision and the panels for a fresh attempt.
    /// </summary>
    public void Restart()
    {
        ConsoliAds.Instance.ShowInterstitial(2);
        Play_ButtonClickSound();
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);

    }

    public void RateUrl()
    {
        Play_ButtonClickSound();
        // Opens a store page through Application.OpenURL after the click sound.
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.camel.rampage");
    }

    /// <summary>
    /// Slides the pause panel back out; Wait_DisablePause restores time and the HUD.
    /// </summary>
    public void Resume()
    {

        Play_ButtonClickSound();
        PanelPause.GetComponent<Animator>().Play("Left");
        StartCoroutine(Wait_DisablePause());



    }

    IEnumerator Wait_pauseCanvas()
    {
        yield return new WaitForSeconds(PanelPause.GetComponent<Animation>().clip.length);
        Time.timeScale = 0;
    }
    IEnumerator Wait_DisablePause()
    {
        // timeScale must be back to 1 before the wait, because WaitForSeconds counts scaled time
        // and would never finish at 0. The health bar, Cfpp, minimap and pause window return only
        // after the panel's clip length.
        Time.timeScale = 1;
        yield return new WaitForSeconds(PanelPause.GetComponent<Animation>().clip.length);
        healthScriptP.GetComponent<HealthBarC>().enabled = true;
        Cfpp.SetActive(true);
        PauseWind.enabled = false;
        miniMap.SetActive(true);
    }
    IEnumerator Wait_SuccessShow()
    {
        // The short delay lets the success panel's Down animation begin before the window appears.
        yield return new WaitForSeconds(0.5f);
        SuccessWind.enabled = true;
    }
    IEnumerator Wait_SuccessDisable()
    {
        // 3 seconds lets the success panel's Up animation play before the scene changes.
        yield return new WaitForSeconds(3f);
        SceneManager.LoadScene("Madlevel");

    }

    /// <summary>
    /// Adds a 200-point reward straight to TotalScore. The menu label is set now, and Update keeps
    /// it in sync afterwards.
    /// </summary>
    public void ifVideoWatched()
    {
       

        PlayerPrefs.SetInt("TotalScore", PlayerPrefs.GetInt("TotalScore") + 200);
        MenuScore.text = PlayerPrefs.GetInt("TotalScore").ToString();
    }
    public void ifVideoNotWatched()
    {
    }

    public void watchVideo()
    {
        Play_ButtonClickSound();
    }

    /// <summary>
    /// Records completion in the MadLevel profile and sets completed, which WaitForAnimation reads
    /// to decide whether to advance.
    /// </summary>
    void MarkLevelCompleted()
    {
        // Mark level as completed.
        MadLevelProfile.SetCompleted(MadLevel.currentLevelName, true);

        completed = true;
    }



    /// <summary>
    /// After 2 seconds, a completed level continues into its extension if it can, else loads the
    /// next level in the group, else the select screen. A level not marked completed always goes to
    /// the select screen.
    /// </summary>
    IEnumerator WaitForAnimation()
    {
        yield return new WaitForSeconds(2f);

        if (completed)
        {
            if (MadLevel.hasExtension && MadLevel.CanContinue())
            {
                // load extension
                MadLevel.Continue();
            }
            else if (MadLevel.HasNextInGroup(MadLevel.Type.Level))
            {
                // load next
                MadLevel.LoadNextInGroup(MadLevel.Type.Level);
            }
            else
            {
                // back to level select
                LoadLevelSelectScreen();
            }
        }
        else
        {
            // do not progress
            LoadLevelSelectScreen();
        }
    }


    /// <summary>
    /// Prefers a level named MainLevel in the active configuration. Otherwise it picks, from the
    /// current group, the Type.Other level with the lowest order, and logs an error if the group
    /// has none.
    /// </summary>
    public void LoadLevelSelectScreen()
    {
        if (MadLevel.activeConfiguration.FindLevelByName("MainLevel") != null)
        {
            MadLevel.LoadLevelByName("MainLevel");
        }
        else
        {
            // a more universal way to do it using group, will fit almost any workflow

            string currentGroup = MadLevel.currentGroupName;

            // find the group from configuration
            MadLevelConfiguration.Group group = MadLevel.activeConfiguration.FindGroupByName(currentGroup);

            // find all levels of the group
            IOrderedEnumerable<MadLevelConfiguration.Level> levels = from level in MadLevel.activeConfiguration.levels
                                                                     where level.groupId == @group.id && level.type == MadLevel.Type.Other
                                                                     orderby level.order
                                                                     select level;

            // FirstOrDefault gives null when no level matches, which leads to the error log below.
            MadLevelConfiguration.Level firstLevel = levels.FirstOrDefault();
            if (firstLevel != null)
            {
                // found level, go
                MadLevel.LoadLevelByName(firstLevel.name);
            }
            else
            {
                Debug.LogError("Cannot found level to get back to :-(");
            }

        }
    }



}
