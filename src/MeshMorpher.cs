/*
 * Animates a face mesh by blending vertices between two key meshes of m_Meshes, while vertices in
 * the eye region blend between two meshes of eye_Meshes under a separate weight. Other scripts
 * steer it through the static morpNo and morpFlag; Update then chains the start key to the
 * previous end key and advances a shared time from 0 to LimitTime. Reaching the limit in morpNo 2
 * or 3 flips to the other, and after more than five rounds it returns to morpNo 0, possibly
 * entering a later form based on EndChikuwa.ChikuwaEatCount. A blink timer wraps each frame:
 * _FaceMabatakiBefore sets EL_Frame for SetMorph, and _FaceMabatakiAfter schedules the next phase.
 */
using UnityEngine;

// a component that changes between a series of meshes
// all the key meshes need to have the same number and order of vertices

[RequireComponent(typeof(MeshFilter))]
public class MeshMorpher : MonoBehaviour {
    //テクスチャを差し替える用	
    public Texture ChangeTex;

    public  Animation a;
    public string animeS;
   
    //visible in the edito
    public Mesh[] m_Meshes; //Meshes
    /// <summary>
    /// Indexed with the same vertex index as m_Meshes in SetComplexMorph, so each needs at least as
    /// many vertices as the first main mesh, and esrc + 1 needs at least two entries.
    /// </summary>
    public Mesh[] eye_Meshes; //Meshes
    public WrapMode m_WrapMode;
    /// <summary>
    /// Seconds for the morph time to grow by 1: each frame adds deltaTime / m_OneLoopLength, so at
    /// the default 0.1 a transition to LimitTime 1 takes a tenth of a second.
    /// </summary>
    public float m_OneLoopLength = 0.1f;
    public float eye_OneLoopLength = 1f;

    //Static variables
    public static int morpNo;
    /// <summary>
    /// Progress of the current transition, from 0 up to LimitTime, passed on as the blend weight
    /// between keys SNo and ENo.
    /// </summary>
    public static float m_AutomaticTime;
    public static float EyeFloat;


    /// <summary>
    /// Set to request a retarget; Update clears it and reads morpNo in the same frame.
    /// </summary>
    public static bool morpFlag = false;
    public static bool initFlag = false;
    public static bool damegaFlag = false;
    //private variables
    private bool m_AnimateAutomatically = true;
    /// <summary>
    /// Per-instance mesh whose vertices are rewritten every frame; Awake assigns it only after the
    /// null and count checks pass.
    /// </summary>
    private Mesh m_Mesh;
    private Mesh eye_Mesh;


    /// <summary>
    /// Time in milliseconds, on the same scale as nt, at which the current blink phase ends.
    /// </summary>
    private float dwMabatakiTime;
    private float EyeOpenMin;
    /// <summary>
    /// Blink phase: 0 holds the eyes at EyeOpenMax, 1 closes toward EyeOpenMin, -1 opens back to
    /// EyeOpenMax.
    /// </summary>
    private int MabatakiMode;
    private float dwMabatakiSpeed;
    private int bMabatakiFlags;
    /// <summary>
    /// Eye openness from the blink code; Update passes 1 - EL_Frame as the eye weight, so fully
    /// open eyes give 0.
    /// </summary>
    private float EL_Frame;
    private int bMabatakiFrequency = 30;
    private int MabatakiCnt;
    private int MabatakiCnt2;

    /// <summary>
    /// Key mesh indices the face blends from and to; a retarget copies ENo into SNo so the new
    /// transition starts from the shape just reached.
    /// </summary>
    private int SNo;
    private int ENo;


    private float EyeOpenMax = 1.0f;
    
    //力入れた時(MAX値更新)
    private float LimitTime = 1.0f;
    /// <summary>
    /// Lower bound on the eye blend weight, eased each call toward a target chosen by morpNo and
    /// the form flags.
    /// </summary>
    private float EYE_Max;

    //モグモグ回数判定
    private int MoguMoguCount;

    /// <summary>
    /// Form flags set once ChikuwaEatCount exceeds 9 and 19; they choose the resting key in case 0
    /// and the EYE_Max target.
    /// </summary>
    private bool type2Flag;
    private bool peaceFlag;
    //********************************************************************
    public void SetComplexMorph(int srcIndex, int dstIndex,float t, int esrcIndex, int edstIndex, float et) {
        // Each vertex whose source eye mesh y is above 18.5 takes the eye meshes' blend at et; the
        // rest take the main meshes' blend at t, so t 0.25 places a vertex a quarter of the way
        // from source to destination.
        Vector3[] src_vertices_eyes = eye_Meshes[esrcIndex].vertices;
        Vector3[] dst_vertices_eyes = eye_Meshes[edstIndex].vertices;

        Vector3[] src_vertices = m_Meshes[srcIndex].vertices;
        Vector3[] dst_vertices = m_Meshes[dstIndex].vertices;
        
        // Sized from m_Mesh, so every source array must have at least that many vertices or the
        // indexing throws.
        Vector3[] lerped_vertices = new Vector3[m_Mesh.vertexCount];
        
        for (int i = 0; i < lerped_vertices.Length; i++) {
            if (src_vertices_eyes[i].y > 18.5f) {
                lerped_vertices[i] = Vector3.Lerp(src_vertices_eyes[i], dst_vertices_eyes[i], et);
            } else {
                lerped_vertices[i] = Vector3.Lerp(src_vertices[i], dst_vertices[i], t);
            }
        }

        //vertices assigned
        m_Mesh.vertices = lerped_vertices;

        //なんか更新
        m_Mesh.RecalculateBounds();

    }

    //********************************************************************
    public void SetMorph(int sno, int eno ,float t, float et) {
        int src = (int)t;
        src = Mathf.Clamp(src, 0, m_Meshes.Length - 2);

        //瞬き
        int esrc = (int)et;
        // esrc is the whole part of et, clamped so esrc + 1 stays a valid index; the fraction et -
        // esrc is later raised to at least EYE_Max, so et 0.1 with EYE_Max 0.4 blends at 0.4.
        esrc = Mathf.Clamp(esrc, 0, eye_Meshes.Length - 2);

        //目が閉じないようにする
        float eet = et - esrc;
        //目の最大開閉値を出す型別設定をして
        //モグモグモードの時

        if (morpNo == 1 || morpNo == 4 || morpNo == 5) {
            //第一形態か最終形態のとき
            if (peaceFlag) {
                // Lerp at deltaTime * 10 closes about a sixth of the gap per frame at 60 fps;
                // morpNo 1, 4 or 5 aim at 0.6 or 0.4, the rest at 0.5, 0.3 or 0.2.
                EYE_Max = Mathf.Lerp(EYE_Max, 0.6f, Time.deltaTime * 10f);
            } else {
                EYE_Max = Mathf.Lerp(EYE_Max, 0.4f, Time.deltaTime * 10f);
            }
        } else {
            if (peaceFlag) {
                // Once the texture has changed, the final form uses the higher target.
                if (EndChikuwa.ChikuwaTexChangeFlag) {                    
                    EYE_Max = Mathf.Lerp(EYE_Max, 0.5f, Time.deltaTime * 10f);
                } else {
                    EYE_Max = Mathf.Lerp(EYE_Max, 0.3f, Time.deltaTime * 10f);
                }
                
            }
            else {
                EYE_Max = Mathf.Lerp(EYE_Max, 0.2f, Time.deltaTime*10f);
            }
        }

        //求めたエー値をそこに当てはめる
        eet = Mathf.Clamp(et - esrc, EYE_Max, 1.0f);

        //目の更新値(他スクリプト用)
        EyeFloat = eet;

        //メッシュモーフ更新
        SetComplexMorph(sno, eno, t, esrc, esrc + 1, eet);
    }

    //********************************************************************
    // Use this for initialization
    void Start() {
        //first play
        a.Play(animeS);

        //初期化
        type2Flag = false;
        // Update calls Start again when initFlag is set, so these resets also return a running
        // character to its first form; SNo, ENo and MoguMoguCount are left as they are.
        peaceFlag = false;

        //ちくわ変身モーション時
        EndChikuwa.ChikuwaTexChangeFlag = false;
        EndChikuwa.ChikuwaEatCount = 0;
        // moveObject.chikuwaMode follows the form: 0 here, 1 for the second form and 2 for the
        // final one.
        moveObject.chikuwaMode = 0;
    }

    //********************************************************************

    void Awake() {
        //enabled
        enabled = m_AnimateAutomatically;

        MeshFilter mf = GetComponent(typeof(MeshFilter)) as MeshFilter;

        // Any unassigned key mesh stops setup before m_Mesh is assigned, leaving morphing off.
        for (int i = 0; i < m_Meshes.Length; i++) {
            if (m_Meshes[i] == null) {
                Debug.Log("MeshMorpher mesh  " + i + " has not been setup correctly");
                m_AnimateAutomatically = false;
                return;
            }
        }

        // At least two keys are needed because a transition blends a source and a destination.
        if (m_Meshes.Length < 2) {
            Debug.Log("The mesh morpher needs at least 2 source meshes");
            m_AnimateAutomatically = false;
            return;
        }

        // Starting from key 0 and reading mf.mesh gives a per-object copy, so writing its vertices
        // leaves the m_Meshes[0] asset unchanged.
        mf.sharedMesh = m_Meshes[0];
        m_Mesh = mf.mesh;

        //正当数判定
        int vertexCount = m_Mesh.vertexCount;
        // Every key must match key 0's vertex count because blending pairs vertices by index.
        for (int i = 0; i < m_Meshes.Length; i++) {
            if (m_Meshes[i].vertexCount != vertexCount) {
                Debug.Log("Mesh " + i + " doesn't have the same number of vertices as the first mesh");
                m_AnimateAutomatically = false;
                return;
            }
        }
    }


    //********************************************************************
    void Update() {
        // Back to the first form, as Start sets it up.
        if (initFlag) {
            initFlag = false;
            Start();
        }
        // Milliseconds, matching the 150 to 199 ms blink phases.
        float nt = Time.time * 1000;
        // Runs before SetMorph so this frame's EL_Frame is ready when the eye weight is computed.
        _FaceMabatakiBefore(nt);

        // False when Awake rejected the meshes; only the blink steps around this block run then.
        if (m_AnimateAutomatically) {
            // At 60 fps with the default 0.1 this adds about 0.167 per frame, reaching 1 in
            // roughly six frames.
            float newTime = Time.deltaTime / m_OneLoopLength;

            //顔の形状を変える(morpNoが遷移、それに合わせて参照先も)
            if (morpFlag) {
                morpFlag = false;

                //&値初期化
                m_AutomaticTime = 0.0f;
                LimitTime = 1.0f;

                switch(morpNo){
                case 0:
                    SNo = ENo;
                    // peaceFlag is checked first, so the final form's key 1 wins over the second
                    // form's key 2.
                    if (peaceFlag) {
                        ENo = 1;
                    } else if (type2Flag) {
                        ENo = 2;
                    } else {
                        ENo = 0;
                    }
                    MoguMoguCount = 0;
                    break;
                case 1:
                    SNo = ENo;
                    // Past 19 eaten, the morpNo 1 target becomes key 5 instead of key 1.
                    if (EndChikuwa.ChikuwaEatCount > 19) {
                        ENo = 5;
                    } else {
                        ENo = 1;
                    }
                    break;
                case 2:
                    SNo = ENo;
                    // morpNo 2 and 3 aim at keys 3 and 4; with the flip below, the face swings
                    // between them.
                    ENo = 3;
                    break;
                case 3:
                    SNo = ENo;
                    ENo = 4;
                    break;
                }
            }

            //morpが-1のときはここに入らないので凸凹で表現される。

            if (m_AutomaticTime < LimitTime) {
                // Once the time reaches LimitTime this block is skipped and the shape holds until
                // the next retarget.
                m_AutomaticTime += newTime;

                //値を上限値に近づけるとき
                if (m_AutomaticTime >= LimitTime) {
                    //上限値とする
                    m_AutomaticTime = LimitTime;

                    //コレ追加
                    if (morpNo==2) {
                        // Finishing a morpNo 2 transition queues morpNo 3 for the next frame, and
                        // the reverse below.
                        morpFlag = true;
                        morpNo = 3;
                    } else if (morpNo==3) {
                        morpFlag = true;
                        morpNo = 2;
                        //もぐもぐ完了,次の形態へ移行
                        MoguMoguCount++;
                        // The sixth completed morpNo 3 transition raises the count to 6, so the
                        // loop ends and morpNo 0, with morpFlag already set, returns the face to
                        // its resting key next frame.
                        if (MoguMoguCount > 5) {
                            //値初期化
                            MoguMoguCount = 0;
                            morpNo = 0;
                            
                            // If the count already exceeds 19 with neither flag set, both blocks
                            // below run in this pass and the later ppp1 crossfade is the one left.
                            if (!type2Flag) {
                                //第2形態
                                if (EndChikuwa.ChikuwaEatCount > 9) {
                                    type2Flag = true;
                                    a.CrossFade("pp1");
                                    moveObject.chikuwaMode = 1;
                                }
                            }
                            
                            if (!peaceFlag) {
                                //最終形態
                                if (EndChikuwa.ChikuwaEatCount > 19) {
                                    peaceFlag = true;
                                    a.CrossFade("ppp1");
                                    moveObject.chikuwaMode = 2;
                                }
                            }


                            //新形態移行時にテクスチャ変更
                            if (!EndChikuwa.ChikuwaTexChangeFlag) {
                                // Past 29 eaten the texture swaps once; the flag stops a repeat
                                // and raises the final form's eye limit.
                                if (EndChikuwa.ChikuwaEatCount > 29) {
                                    EndChikuwa.ChikuwaTexChangeFlag = true;
                                    
                                    //テクスチャ変更
                                    renderer.material.mainTexture = ChangeTex;
                                }
                            }

                        }
                    }
                }



            }
            
            // Called every frame even after the time stops, so blinking keeps updating the eyes.
            SetMorph(SNo, ENo, m_AutomaticTime ,1.0f - EL_Frame);

        }

        //瞬き操作
        _FaceMabatakiAfter(nt);
      
    }
    

    //********************************************************************
    
    /// <summary>
    /// 瞬き操作
    /// </summary>
    /// <param name="nt"></param>
    void _FaceMabatakiBefore(float nt) {
        float t;
        float fr;
        float o;
        float fa;

        // t is the time left in the current phase, 0 once it has passed.
        if (dwMabatakiTime < nt) {
            t = 0.0f;
        } else {
            t = dwMabatakiTime - nt;
        }

        switch (MabatakiMode) {
        case 0:
            fr = EyeOpenMax;
            break;
        case 1:
            o = EyeOpenMax - EyeOpenMin;
            // This reduces to o * t / speed + EyeOpenMin: with EyeOpenMax 1, EyeOpenMin 0, speed
            // 180 and t 90 the eye is at 0.5, falling to the minimum as t reaches 0.
            fa = o - o * (1.0f - t / dwMabatakiSpeed) + EyeOpenMin;
            if (fa < EyeOpenMin) {
                fa = EyeOpenMin;
            } else if (fa > EyeOpenMax) {
                fa = EyeOpenMax;
            }
            fr = fa;
            break;
        case -1:
        default:
            o = EyeOpenMax - EyeOpenMin;
            // The reverse ramp: t 90 of 180 gives 0.5, and t 0 gives EyeOpenMax.
            fa = o * (1.0f - t / dwMabatakiSpeed) + EyeOpenMin;
            if (fa < EyeOpenMin) {
                fa = EyeOpenMin;
            } else if (fa > EyeOpenMax) {
                fa = EyeOpenMax;
            }
            fr = fa;
            break;
        }

        // *参考36：64
        if (bMabatakiFlags == 0 || bMabatakiFlags == 2) {
            // EL_Frame is only written when bMabatakiFlags is 0 or 2.
            EL_Frame = fr;
        }
    }
    
    /// <summary>
    /// 瞬き操作
    /// </summary>
    /// <param name="nt"></param>
    void _FaceMabatakiAfter(float nt) {

        // Acts only after the phase has ended, so Before has already computed that frame's end
        // value with the same nt.
        if (dwMabatakiTime < nt) {
            switch (MabatakiMode) {
            case 0:
                // Random.Range with ints excludes the top, so phases last 150 to 199 ms.
                dwMabatakiSpeed = 150 + UnityEngine.Random.Range(0, 50);
                dwMabatakiTime = nt + dwMabatakiSpeed;

                // *参考36：92
                MabatakiCnt--;
                // When the countdown runs out, the next blink is queued after 1 to 29 more open
                // phases, and the eyes start closing over the phase just set.
                if (MabatakiCnt <= 0) {
                    MabatakiCnt = UnityEngine.Random.Range(0, bMabatakiFrequency);
                    MabatakiCnt2 = UnityEngine.Random.Range(0, 3) + 1;
                    MabatakiMode = 1;
                }
                break;
            case 1:
                // The phase time is not renewed until this count runs out, so the eyes stay at
                // EyeOpenMin for 1 to 3 frames before opening.
                MabatakiCnt2--;
                if (MabatakiCnt2 <= 0) {
                    dwMabatakiSpeed = 150 + UnityEngine.Random.Range(0, 50);
                    dwMabatakiTime = nt + dwMabatakiSpeed;
                    MabatakiCnt2 = UnityEngine.Random.Range(0, 3) + 1;
                    MabatakiMode = -1;
                }
                break;
            case -1:
                // After opening, the eyes return to the open phase.
                dwMabatakiSpeed = 150 + UnityEngine.Random.Range(0, 50);
                dwMabatakiTime = nt + dwMabatakiSpeed;
                MabatakiMode = 0;
                break;
            }
        }
    }
    
}
