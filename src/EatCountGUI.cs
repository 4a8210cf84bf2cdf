/*
 * Runs the timed stage's HUD as a state machine in playMode: 0 waiting, 10 countdown, 1 play, 2
 * results, 3 reset. StartStage, the stage button's handler, starts the countdown or, from results,
 * advances to the next stage or the title. Update derives the remaining time and draws it and the
 * scores as one sprite per digit. After time-up it tallies the round's eats into a running total,
 * and during play it picks random input prompts. State is shared through static fields of this
 * class, EndChikuwa, ChikuwaCamera, MeshMorpher and moveObject.
 */
using UnityEngine;

public class EatCountGUI : MonoBehaviour
{
    public UISlicedSprite StartStageUI;
    public BoxCollider StartStageBoxCollider;

    public UISprite StartCountUI;

    public Transform TimeUpTransPos;
    public Transform WakuTransPos;
    public Transform HiScoreTransPos;
    public Transform FontTransPos;
    public UISprite FontUI;

    public Transform[] OrderTrans;
    public UISprite[] TimeCountUI;
    public UISprite[] ScoreCountUI;
    public UISprite[] ResultCountUI;
    public UISprite[] HiScoreCountUI;
    float start_time;
    public static int playMode;
    public static bool gameStartFlag;
    public static bool spGameModeFlag;
    public static int spGameModeNo;
    /// <summary>
    /// Holds the Time.time at which result mode or the current prompt began; result-mode timings
    /// count from it.
    /// </summary>
    float tenmetsuCount;
    public static bool sp_flag;
    public static string debug_str = "";
    public static string debug_str_before = "";
    public static string debug_str2 = "";
    public static float sp_kosu_count;
    public static int roop_right_or_left;
    public static bool roop_right_flag;
    public static bool roop_left_flag;
    public static int en_total_count;
    public static int move_rightleft_updown;
    public static int step_clear_count;
    public static int step_font_no;
    public static bool step_font_flag;
    public static float step_font_time;
    public static float step_font_time2;
    public static bool step_ok_flag;
    public static float step_stroke;
    float timeup_score_effect;
    public GameObject main_bgm;
    public GameObject game_bgm;
    public AudioClip game_start;
    public AudioClip game_end;
    public AudioClip se_00;
    int countDownInt;
    int before_countDownInt;
    float time_scale;
    float se_00_count;
    bool showNextButton;
    float scoreCountTime;
    /// <summary>
    /// Round lengths in hundredths of a second: 3000 is 30.00 s for stages 0 and 1, and 4500 is
    /// 45.00 s for later stages.
    /// </summary>
    private static float game_count_time = 3000.0f;
    private static float game_count_time_2 = 4500.0f;
    int hiscore;

    void Awake()
    {
        StartCountUI.enabled = false;
        StartCountUI.spriteName = "1";

        // Panels are hidden by parking them off-screen at x = 10000 and shown by moving them back
        // near the origin.
        TimeUpTransPos.localPosition = new Vector3(10000.0f, 0.0f, 0.0f);
        WakuTransPos.localPosition = new Vector3(10000.0f, 0.0f, 0.0f);
        HiScoreTransPos.localPosition = new Vector3(10000.0f, 0.0f, 0.0f);
        FontTransPos.localPosition = new Vector3(10000.0f, 0.0f, 0.0f);

        ScoreCountUI[0].spriteName = "0";
        ScoreCountUI[1].spriteName = "0";
        ScoreCountUI[2].spriteName = "0";

        ResultCountUI[0].spriteName = "0";
        ResultCountUI[1].spriteName = "0";
        ResultCountUI[2].spriteName = "0";

        HiScoreCountUI[0].spriteName = "0";
        HiScoreCountUI[1].spriteName = "0";
        HiScoreCountUI[2].spriteName = "0";

        SetOrderTransMain(-1);
    }

    // Use this for initialization
    void Start()
    {
        // PlayerPrefs.GetInt returns 0 for a missing key, so a first run has no high score and its
        // panel stays hidden.
        hiscore = PlayerPrefs.GetInt("hisocre");
        Application.targetFrameRate = 60;
        Time.timeScale = 1.0f;
        time_scale = 0.0f;
        // Static fields keep their values across scene loads, so each one is reset here for a new
        // session.
        playMode = 0;
        gameStartFlag = false;
        spGameModeFlag = false;
        tenmetsuCount = 0.0f;
        sp_flag = false;
        sp_kosu_count = 0.0f;
        roop_right_or_left = 0;
        roop_right_flag = false;
        roop_left_flag = false;
        en_total_count = 0;
        move_rightleft_updown = 0;
        timeup_score_effect = 0.0f;

        step_clear_count = 0;
        step_font_flag = false;
        step_ok_flag = false;
        step_stroke = 0.0f;
        main_bgm.audio.loop = true;
        game_bgm.audio.loop = true;
        main_bgm.audio.Play();
        se_00_count = 0.0f;
        showNextButton = false;
        spGameModeNo = 0;
    }

    // Update is called once per frame
    void Update()
    {
        int time_int = 0;
        // Remaining time is kept in hundredths: time_scale is elapsed seconds times 100, so 12.5 s
        // into a 30 s round gives 3000 - 1250 = 1750, shown as 17.50. Outside play mode time_scale
        // is not updated and the display holds.
        if (ChikuwaCamera.stageMainNo <= 1)
        {
            if (playMode == 1)
            {
                time_scale = (Time.time - start_time) * 100.0f;
                if (Input.touchCount == 4)
                {
                    time_scale = game_count_time;
                }
            }
            time_int = (int)(game_count_time - time_scale);
        }
        else
        {
            if (playMode == 1)
            {
                time_scale = (Time.time - start_time) * 100.0f;
                if (Input.touchCount == 4)
                {
                    time_scale = game_count_time_2;
                }
            }
            time_int = (int)(game_count_time_2 - time_scale);
        }

        // Time at or below 0 (four touches set it to 0) clamps to 0 and switches to result mode
        // just once, since later frames see playMode 2.
        if (time_int <= 0)
        {
            time_int = 0;
            if (playMode != 3 && playMode != 2)
            {
                playMode = 2;
                tenmetsuCount = Time.time;
                game_bgm.audio.Stop();
                PlayAudioClip(game_end, transform.position, 1.0f);
                TimeUpTransPos.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
                SetOrderTransMain(-1);
            }
        }

        // Splits time_int into four decimal digits: 1750 gives 1, 7, 5, 0.
        int num_1 = time_int / 1000;
        int num_2 = (time_int - num_1 * 1000) / 100;
        int num_3 = (time_int - num_1 * 1000 - num_2 * 100) / 10;
        int num_4 = time_int - num_1 * 1000 - num_2 * 100 - num_3 * 10;
        // The digits stop updating 3 s into result mode, which freezes the display at zero.
        if (playMode != 2 || Time.time - tenmetsuCount < 3.0f)
        {
            TimeCountUI[0].spriteName = "" + num_1;
            TimeCountUI[1].spriteName = "" + num_2;
            TimeCountUI[2].spriteName = "" + num_3;
            TimeCountUI[3].spriteName = "" + num_4;
        }

        // Two seconds after time-up, the round's eats move one per 0.1 s into
        // ChikuwaEatCount_total, so 5 eats take about 0.5 s. The high score is saved only on
        // stages above MaxStageNo - 2; with MaxStageNo = 3 that is stage 2 only.
        if (playMode == 2 && Time.time - tenmetsuCount >= 2.0f)
        {
            if (!showNextButton)
            {
                scoreCountTime += Time.deltaTime;
                if (scoreCountTime >= 0.1f)
                {
                    scoreCountTime = 0.0f;
                    if (EndChikuwa.ChikuwaEatCount > 0)
                    {
                        EndChikuwa.ChikuwaEatCount_total += 1;
                        if (ChikuwaCamera.stageMainNo > ChikuwaCamera.MaxStageNo - 2)
                        {
                            if (hiscore < EndChikuwa.ChikuwaEatCount_total)
                            {
                                hiscore = EndChikuwa.ChikuwaEatCount_total;
                                PlayerPrefs.SetInt("hisocre", hiscore);
                            }
                        }
                    }
                    // The decrement runs even when the count is already 0, so a round with no eats
                    // reaches the clamp below on the first tick and shows the button at once.
                    EndChikuwa.ChikuwaEatCount -= 1;
                    if (EndChikuwa.ChikuwaEatCount <= 0)
                    {
                        EndChikuwa.ChikuwaEatCount = 0;
                        showNextButton = true;
                        SetOrderTransMain(-1);
                        // With MaxStageNo = 3, stages 0 and 1 offer Next Stage and stage 2 offers
                        // GoTitle.
                        if (ChikuwaCamera.stageMainNo < ChikuwaCamera.MaxStageNo - 1)
                        {
                            StartStageUI.enabled = true;
                            StartStageUI.color = Color.white;
                            StartStageUI.spriteName = "Next Stage";
                            StartStageBoxCollider.enabled = true;
                        }
                        else
                        {
                            StartStageUI.enabled = true;
                            StartStageUI.color = Color.white;
                            StartStageUI.spriteName = "GoTitle";
                            StartStageBoxCollider.enabled = true;
                        }
                    }
                }
            }
        }

        // The score is capped at 999 so three digit sprites can show it. num_1 is then 0 and only
        // the lower three digits are drawn, so 123 gives 1, 2, 3.
        int score = EndChikuwa.ChikuwaEatCount;
        if (score > 999)
        {
            score = 999;
        }
        num_1 = score / 1000;
        num_2 = (score - num_1 * 1000) / 100;
        num_3 = (score - num_1 * 1000 - num_2 * 100) / 10;
        num_4 = score - num_1 * 1000 - num_2 * 100 - num_3 * 10;
        timeup_score_effect = 0.0f;
        ScoreCountUI[0].spriteName = "" + num_2;
        ScoreCountUI[1].spriteName = "" + num_3;
        ScoreCountUI[2].spriteName = "" + num_4;

        if (playMode == 2 && Time.time - tenmetsuCount >= 2.0f)
        {
            // The total keeps growing across stages, because the reset in mode 3 clears only
            // ChikuwaEatCount.
            score = EndChikuwa.ChikuwaEatCount_total;
            if (score > 999)
            {
                score = 999;
            }
            num_1 = score / 1000;
            num_2 = (score - num_1 * 1000) / 100;
            num_3 = (score - num_1 * 1000 - num_2 * 100) / 10;
            num_4 = score - num_1 * 1000 - num_2 * 100 - num_3 * 10;
            timeup_score_effect += Time.deltaTime;
            if (timeup_score_effect >= 1.0f)
            {
                timeup_score_effect = 1.0f;
            }
            ResultCountUI[0].spriteName = "" + num_2;
            ResultCountUI[1].spriteName = "" + num_3;
            ResultCountUI[2].spriteName = "" + num_4;
        }

        // The high-score panel appears once a score above zero exists, and Update never moves it
        // back off-screen.
        if (hiscore > 0)
        {
            HiScoreTransPos.localPosition = new Vector3(160.0f, -238.0f, 0.0f);
            score = hiscore;
            if (score > 999)
            {
                score = 999;
            }
            num_1 = score / 1000;
            num_2 = (score - num_1 * 1000) / 100;
            num_3 = (score - num_1 * 1000 - num_2 * 100) / 10;
            num_4 = score - num_1 * 1000 - num_2 * 100 - num_3 * 10;
            HiScoreCountUI[0].spriteName = "" + num_2;
            HiScoreCountUI[1].spriteName = "" + num_3;
            HiScoreCountUI[2].spriteName = "" + num_4;
        }

        //playMode		0: main_mode 	1: play_mode 	2: result_mode 10: （カウントダウン中）
        if (playMode == 0)
        {
        }
        else if (playMode == 10)
        {
            // Adding 0.4 s brings the first step at 0.6 s: countDownInt is 1 at 0.6 s, 2 at 1.6 s,
            // 3 at 2.6 s and 4 at 3.6 s, which starts play.
            countDownInt = (int)(Time.time - start_time + 0.4f);
            if (countDownInt > 3)
            {
                countDownInt = 0;
                // Play starts with a fresh start_time, so the round timer excludes the countdown.
                playMode = 1;
                start_time = Time.time;
                ChikuwaCamera.mainCase = 1;
                game_bgm.audio.Play();
                StartCountUI.enabled = false;
                StartCountUI.spriteName = "1";
            }
            else
            {
                // Each step plays the tick once. The digit shown is 4 - countDownInt, giving 3, 2,
                // 1, each appearing 0.25 s after its tick.
                if (before_countDownInt != countDownInt)
                {
                    before_countDownInt = countDownInt;
                    PlayAudioClip(se_00, transform.position, 0.2f);
                    se_00_count = Time.time;
                }
                if ((countDownInt > 0) && (Time.time - se_00_count >= 0.25f))
                {
                    se_00_count = 0.0f;
                    StartCountUI.enabled = true;
                    StartCountUI.spriteName = "" + (4 - countDownInt);
                }
            }
        }
        else if (playMode == 2)
        {
            // The first 2 s of result mode keep the time-up banner; after that the results frame
            // replaces it and the menu music resumes.
            sp_flag = false;
            if (Time.time - tenmetsuCount < 2.0f)
            {
            }
            else
            {
                TimeUpTransPos.localPosition = new Vector3(10000.0f, 0.0f, 0.0f);
                if (!main_bgm.audio.isPlaying)
                {
                    main_bgm.audio.Play();
                }
                WakuTransPos.localPosition = new Vector3(0.0f, 60.0f, 0.0f);
            }
        }
        else if (playMode == 3)
        {
            // Reset after Next Stage: returns to mode 0 and raises flags for other classes to
            // restore the morph, IK and camera. showNextButton is cleared so the next results
            // tally runs.
            time_scale = 0.0f;
            playMode = 0;
            MeshMorpher.initFlag = true;
            EndChikuwa.ChikuwaEatCount = 0;
            moveObject.ikResetFlag = true;
            MeshMorpher.morpFlag = true;
            MeshMorpher.morpNo = 0;
            ChikuwaCamera.mainCase = 3;
            gameStartFlag = true;
            spGameModeFlag = false;
            tenmetsuCount = 0.0f;
            showNextButton = false;
        }
        else
        {
            // Reached with playMode 1 or any unlisted value. It checks the current prompt: while
            // the matching static input field holds the expected value, sp_flag is set and
            // sp_kosu_count gathers frame time. Each case also shows its own prompt through
            // SetOrderTransMain.
            if (spGameModeFlag)
            {
                switch (spGameModeNo)
                {
                    case 0:
                        if (debug_str == "up" || debug_str == "down")
                        {
                            sp_flag = true;
                            sp_kosu_count += Time.deltaTime;
                        }
                        else
                        {
                            sp_flag = false;
                        }
                        SetOrderTransMain(1);
                        break;
                    case 1:
                        if (debug_str == "right" || debug_str == "left")
                        {
                            sp_flag = true;
                            sp_kosu_count += Time.deltaTime;
                        }
                        else
                        {
                            sp_flag = false;
                        }
                        SetOrderTransMain(0);
                        break;
                    case 2:
                        if (roop_right_flag)
                        {
                            sp_flag = true;
                            sp_kosu_count += Time.deltaTime;
                        }
                        else
                        {
                            sp_flag = false;
                        }
                        SetOrderTransMain(3);
                        break;
                    case 3:
                        if (roop_left_flag)
                        {
                            sp_flag = true;
                            sp_kosu_count += Time.deltaTime;
                        }
                        else
                        {
                            sp_flag = false;
                        }
                        SetOrderTransMain(2);
                        break;
                    case 4:
                        if (debug_str == "upright" || debug_str == "downleft")
                        {
                            sp_flag = true;
                            sp_kosu_count += Time.deltaTime;
                        }
                        else
                        {
                            sp_flag = false;
                        }
                        SetOrderTransMain(4);
                        break;
                    case 5:
                        if (debug_str == "upleft" || debug_str == "downright")
                        {
                            sp_flag = true;
                            sp_kosu_count += Time.deltaTime;
                        }
                        else
                        {
                            sp_flag = false;
                        }
                        SetOrderTransMain(5);
                        break;
                    case 6:
                        if (debug_str == "renzoku")
                        {
                            sp_flag = true;
                            sp_kosu_count += Time.deltaTime;
                        }
                        else
                        {
                            sp_flag = false;
                        }
                        SetOrderTransMain(6);
                        break;
                }
            }
            else
            {
                // Picks a new prompt different from the previous one: stage 0 draws from 0 to 3
                // and later stages from 0 to 6, leaving out the current number. With a previous
                // number of 4 the candidates are 0, 1, 2, 3, 5, 6, and Random.Range(0, 6) picks
                // one of the six.
                sp_kosu_count = 0.0f;
                sp_flag = false;
                spGameModeFlag = true;
                tenmetsuCount = Time.time;
                if (ChikuwaCamera.stageMainNo == 0)
                {
                    int[] candidates = new int[3];
                    int count = 0;
                    for (int i = 0; i < 4; i++)
                    {
                        if (spGameModeNo == i)
                        {
                            continue;
                        }
                        candidates[count] = i;
                        count++;
                    }
                    spGameModeNo = candidates[Random.Range(0, 3)];
                }
                else
                {
                    int[] candidates = new int[6];
                    int count = 0;
                    for (int i = 0; i < 7; i++)
                    {
                        if (spGameModeNo == i)
                        {
                            continue;
                        }
                        candidates[count] = i;
                        count++;
                    }
                    spGameModeNo = candidates[Random.Range(0, 6)];
                }
                step_ok_flag = false;
                step_font_time = Time.time;
            }

            // Shows the rating named by step_font_no and hides it once more than 1 s has passed
            // since step_font_time2.
            if (step_font_flag)
            {
                FontTransPos.localPosition = new Vector3(0.0f, 254.0f, 0.0f);
                switch (step_font_no)
                {
                    case 0:
                        FontUI.spriteName = "Perfect";
                        break;
                    case 1:
                        FontUI.spriteName = "Cool";
                        break;
                    case 2:
                        FontUI.spriteName = "Nice";
                        break;
                    case 3:
                        FontUI.spriteName = "Good";
                        break;
                }

                if (Time.time - step_font_time2 > 1.0f)
                {
                    step_font_flag = false;
                    FontTransPos.localPosition = new Vector3(10000.0f, 0.0f, 0.0f);
                }
            }
        }
    }

    void StartStage()
    {
        // The button's sprite name selects the action: Next Stage, GoTitle, or any other name,
        // such as a stage label, which starts the countdown.
        if (StartStageUI.spriteName.Equals("Next Stage"))
        {
            playMode = 3;
            // After the increment the button is relabelled for the coming stage, so stage 1 gives
            // "Stage 2". The button stays enabled, so the next press falls through to the
            // countdown branch.
            ChikuwaCamera.stageMainNo++;
            showNextButton = false;
            WakuTransPos.localPosition = new Vector3(10000.0f, 0.0f, 0.0f);
            switch (ChikuwaCamera.stageMainNo)
            {
                case 0:
                    StartStageUI.spriteName = "Stage 1";
                    break;
                case 1:
                    StartStageUI.spriteName = "Stage 2";
                    break;
                case 2:
                    StartStageUI.spriteName = "Stage 3";
                    break;
            }


        }
        else if (StartStageUI.spriteName.Equals("GoTitle"))
        {
            StartStageUI.enabled = false;
            StartStageBoxCollider.enabled = false;
            Application.LoadLevel("Title");
        }
        else
        {
            // start_time is used first by the countdown and is reset again when play begins.
            start_time = Time.time;
            playMode = 10;
            main_bgm.audio.Stop();
            PlayAudioClip(game_start, transform.position, 1.0f);
            countDownInt = before_countDownInt = 0;
            StartStageUI.enabled = false;
            StartStageBoxCollider.enabled = false;
        }
    }

    /// <summary>
    /// Hides every order prompt, then shows the one at index No; -1 shows none.
    /// </summary>
    void SetOrderTransMain(int No)
    {
        for (int i = 0; i < OrderTrans.Length; i++)
        {
            OrderTrans[i].localPosition = new Vector3(10000.0f, 0.0f, 0.0f);
        }

        if (0 <= No)
        {
            OrderTrans[No].localPosition = new Vector3(0.0f, 0.0f, 0.0f);
        }
    }

    /// <summary>
    /// Plays a clip from a temporary GameObject that is destroyed after the clip's length, so
    /// overlapping sounds each get their own source.
    /// </summary>
    AudioSource PlayAudioClip(AudioClip clip, Vector3 position, float volume)
    {
        GameObject go = new GameObject("One shot audio");
        go.transform.position = position;
        AudioSource source = go.AddComponent<AudioSource>();
        source.rolloffMode = AudioRolloffMode.Logarithmic;
        source.clip = clip;
        source.volume = volume;
        source.Play();
        Destroy(go, clip.length);
        return source;
    }

    /// <summary>
    /// Clears every Inspector reference when the object is destroyed.
    /// </summary>
    public void OnDestroy()
    {
        if (StartStageUI)
        {
            StartStageUI = null;
        }
        if (StartStageBoxCollider)
        {
            StartStageBoxCollider = null;
        }
        if (StartCountUI)
        {
            StartCountUI = null;
        }
        if (TimeUpTransPos)
        {
            TimeUpTransPos = null;
        }
        if (WakuTransPos)
        {
            WakuTransPos = null;
        }
        if (HiScoreTransPos)
        {
            HiScoreTransPos = null;
        }
        if (FontTransPos)
        {
            FontTransPos = null;
        }
        if (FontUI)
        {
            FontUI = null;
        }
        for (int i = 0; i < OrderTrans.Length; i++)
        {
            OrderTrans[i] = null;
        }
        for (int i = 0; i < TimeCountUI.Length; i++)
        {
            TimeCountUI[i] = null;
        }
        for (int i = 0; i < ScoreCountUI.Length; i++)
        {
            ScoreCountUI[i] = null;
        }
        for (int i = 0; i < ResultCountUI.Length; i++)
        {
            ResultCountUI[i] = null;
        }
        for (int i = 0; i < HiScoreCountUI.Length; i++)
        {
            HiScoreCountUI[i] = null;
        }
        if (main_bgm)
        {
            main_bgm = null;
        }
        if (game_bgm)
        {
            game_bgm = null;
        }
        if (game_start)
        {
            game_start = null;
        }
        if (game_end)
        {
            game_end = null;
        }
        if (se_00)
        {
            se_00 = null;
        }

    }
}
