/*
 * Drives the play map's on-screen presentation in Unity. On Awake it registers itself as
 * m_pMgr.m_pPlayMgr. On Start it applies graphics-quality settings, lays out tiles and buildings,
 * runs the tutorial check and background music, shows army counts, and then applies weather and
 * day/night. The graphics level decides which optional effects run: street lights, weather
 * children, pollen, the plain sun and the townsperson and animal staging, whose coroutines hand
 * characters to the WayPointingController on this GameObject. Weather changes pass through a cache
 * of the last applied type and intensity, army-move animations follow a hard-coded waypoint path
 * per tile, and a coroutine flies a loaded messenger pigeon past the camera and destroys it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using DigitalRuby.WeatherMaker;
using System.Text;

// 화면 연출
public class PlayMap : Mgr
{
    /// <summary>
    /// Indexed in step with m_aobjOpen, m_aobjTorch and m_pUser.m_abTileOpen by Block_OpenCheck,
    /// whose loop runs over this array's length, so those three must hold at least as many entries.
    /// </summary>
    [SerializeField] GameObject[] m_aobjBlock;      // 정비중인 블럭
    [SerializeField] GameObject[] m_aobjOpen;       // 정비 완료된 블럭
    [SerializeField] GameObject[] m_aobjTorch;      // 화톳불;
    /// <summary>
    /// Indexed by the byImgIdx value from m_pTool.m_apArmy, not by army type or level. Set_Army
    /// sets the shown count on these entries and Start_ArmyMove takes a start position from them.
    /// </summary>
    [SerializeField] Draw_Army[]  m_apArmy;         // 유닛병력
    /// <summary>
    /// Holds the WeatherMakerScript used by Change_Weather. Weather_Controller switches its direct
    /// children per graphics level and treats a child whose tag contains "Weather" as an effect
    /// dropped at MID.
    /// </summary>
    [SerializeField] GameObject   m_pobjWeahter;    // 날씨 효과
    [SerializeField] GameObject   m_pobjBlossom;    // 꽃가루 효과
    /// <summary>
    /// Needs a Light component, because NomralSun_Controller sets its intensity whenever it runs.
    /// Weather_Controller also refuses to run while this field is unset.
    /// </summary>
    [SerializeField] GameObject   m_pobjNormalSun;  // 정상 태양빛
    /// <summary>
    /// Directing_Controller sorts its direct children by tag. "Troop" children are never switched
    /// on there, "People" and "Animal" parents get spawning coroutines, and children with any other
    /// tag are simply shown or hidden.
    /// </summary>
    [SerializeField] GameObject   m_pobjDirectingGroup; // 캐릭터 연출 묶음
    /// <summary>
    /// Light_Controller toggles the children one by one, while Change_DayNight switches the whole
    /// group: shown at night and hidden by day.
    /// </summary>
    [SerializeField] GameObject   m_pobjLightGroup;     // 가로등 묶음
    /// <summary>
    /// Doubles as a busy flag. Receive_Message starts a flight only while this is null, and
    /// Letter_Directing loads it when needed and destroys it on arrival. After that, Unity's
    /// overloaded equality treats the destroyed object as null, so the next message can fly.
    /// </summary>
    [SerializeField] GameObject   m_pobjHoming_Pigeon;  // 전령비둘기
    /// <summary>
    /// Only checked for null in Letter_Directing; while it is unset, every flight loads a fresh
    /// bird.
    /// </summary>
    [SerializeField] GameObject   m_pobjDrop_Message;   // 떨어지는 메세지 (전령이 전하는)

    /// <summary>
    /// Each entry must carry a TileInfo component. Set_Build_All walks every index and Load_Build
    /// reads TileInfo from the entry.
    /// </summary>
    public Transform[]    m_atfTile;        // 타일공간 맵 존재 모든 개수


    /// <summary>
    /// Waypoint paths for army-move animations, one row per tile. Start_ArmyMove picks a row as the
    /// tile index minus ETileIdx.WEST_PLAY_0, so the row order must match the tile numbering. The
    /// thirteen rows hold between 10 and 23 points, share long common tails, and every row ends
    /// near (-1.26, 5.51, -17.655).
    /// </summary>
    Vector3[][] m_v3MakeArmyWayPosition = new Vector3[][]{
        //0,  북부전선 7번
        new Vector3[]{
            new Vector3(-88.86f,  12.08f,  71.415f),    //0
            new Vector3(-88.86f,  12.08f,  82.995f),    //0
            new Vector3(-74.685f, 12.08f,  82.995f),    //0
            new Vector3(-66.195f,  7.25f,  82.995f),    //0
            new Vector3(-56.01f,   7.25f, 104.49f),  //1
            new Vector3(-38.055f,  7.25f, 104.49f),  //2
            new Vector3(-38.055f,  7.25f,  91.035f),    //3
            new Vector3(-18.645f,  7.25f,  91.035f),    //4

           new Vector3(-16.065f,  8.84f,   91.035f),    //5
           new Vector3(-14.16f,   9.469999f,   91.035f),    //6
           new Vector3(-11.86501f,   9.469999f,   91.035f),    //7
           new Vector3(-10.23f,  9.035f,   91.035f),    //8
           new Vector3(-8.175003f,  8.119999f,   91.035f),    //9
           new Vector3(-1.260002f,    8.119999f,   91.035f),    //10
           new Vector3(-1.260002f,    8.119999f,   16.77f),    //11
           new Vector3(-1.260002f,    5.509999f,   -5.879997f),    //12
           new Vector3(-1.260002f,    5.509999f,   -17.655f),  //13
        },
        // 1,  북부전선9번
        new Vector3[]{
            new Vector3(-18.645f,  7.25f,  91.035f),    //4

           new Vector3(-16.065f,  8.84f,   91.035f),    //5
           new Vector3(-14.16f,   9.469999f,   91.035f),    //6
           new Vector3(-11.86501f,   9.469999f,   91.035f),    //7
           new Vector3(-10.23f,  9.035f,   91.035f),    //8
           new Vector3(-8.175003f,  8.119999f,   91.035f),    //9
           new Vector3(-1.260002f,    8.119999f,   91.035f),    //10
           new Vector3(-1.260002f,    8.119999f,   16.77f),    //11
           new Vector3(-1.260002f,    5.509999f,   -5.879997f),    //12
           new Vector3(-1.260002f,    5.509999f,   -17.655f),  //13
        },
        // 2, 북부8번
        new Vector3[]{
            new Vector3(-94.6f,      12.08f,  64.9f),  //0
            new Vector3(-88.86f,     12.08f,    64.9f),    //0
            new Vector3(-88.86f,      12.08f,  82.995f),    //0
            new Vector3(-74.685f,    12.08f,  82.995f),    //0
            new Vector3(-66.195f,     7.25f,  82.995f),    //0
            new Vector3(-56.01f,   7.25f, 104.49f),  //1
            new Vector3(-38.055f,  7.25f, 104.49f),  //2
            new Vector3(-38.055f,  7.25f,  91.035f),    //3
            new Vector3(-18.645f,  7.25f,  91.035f),    //4

           new Vector3(-16.065f,  8.84f,   91.035f),    //5
           new Vector3(-14.16f,   9.469999f,   91.035f),    //6
           new Vector3(-11.86501f,   9.469999f,   91.035f),    //7
           new Vector3(-10.23f,  9.035f,   91.035f),    //8
           new Vector3(-8.175003f,  8.119999f,   91.035f),    //9
           new Vector3(-1.260002f,    8.119999f,   91.035f),    //10
           new Vector3(-1.260002f,    8.119999f,   16.77f),    //11
           new Vector3(-1.260002f,    5.509999f,   -5.879997f),    //12
           new Vector3(-1.260002f,    5.509999f,   -17.655f),  //13
        },
        // 3, 북부6번
        new Vector3[]{
            new Vector3(-38.055f,   7.25f, 121.015f),    //2
            new Vector3(-38.055f,  7.25f, 104.49f),  //2
            new Vector3(-38.055f,   7.25f, 104.49f),    //2  
            new Vector3(-38.055f,  7.25f,  91.035f),    //3
            new Vector3(-18.645f,  7.25f,  91.035f),    //4

           new Vector3(-16.065f,  8.84f,   91.035f),    //5
           new Vector3(-14.16f,   9.469999f,   91.035f),    //6
           new Vector3(-11.86501f,   9.469999f,   91.035f),    //7
           new Vector3(-10.23f,  9.035f,   91.035f),    //8
           new Vector3(-8.175003f,  8.119999f,   91.035f),    //9
           new Vector3(-1.260002f,    8.119999f,   91.035f),    //10
           new Vector3(-1.260002f,    8.119999f,   16.77f),    //11
           new Vector3(-1.260002f,    5.509999f,   -5.879997f),    //12
           new Vector3(-1.260002f,    5.509999f,   -17.655f),  //13
        },
        // 4,  북부 11번
        new Vector3[]{
            new Vector3(102.61f,  11.10502f, 192.6449f),
            new Vector3(94.6f,    11.10502f, 192.6449f), //점1
            new Vector3(94.66f,  11.10502f, 172.5449f),
            new Vector3(88.66f,    11.10502f, 172.5449f),   //점2
            new Vector3(88.65999f, 11.10502f, 168.3449f),
            new Vector3(88.65999f, 7.25f,     164.0849f),    //점3
            new Vector3(88.65999f, 7.25f,     161.0849f),
            new Vector3(93.78999f, 7.25f,     161.0849f),    //점4
            new Vector3(93.78998f, 7.25f,     117.5999f),
            new Vector3(25.22498f, 7.25f,     117.6449f),    //점5
            new Vector3(25.20998f, 7.25f,     91.69492f),
            new Vector3(16.41997f, 7.25f,     91.69492f),    //점6

           new Vector3(15.77497f,  9.050035f,   91.69493f),
           new Vector3(13.56548f,   9.674036f,   91.69493f),
           new Vector3(11.88547f,   9.674036f,   91.69493f),
           new Vector3(9.729973f,  9.12504f,   91.69493f),
           new Vector3(8.445969f,  8.119999f,   91.69493f),
           new Vector3(-1.260002f,    8.119999f,   91.69494f),
           new Vector3(-1.260002f,    8.119999f,   16.77f),
           new Vector3(-1.260002f,    5.509999f,   -5.879997f),
           new Vector3(-1.260002f,    5.509999f,   -17.655f),  //13
        },
        // 5,  북부 10번
        new Vector3[]{
            new Vector3(-71.94302f, 10.01701f, 196.8f),
            new Vector3(-71.94302f, 10.01701f, 145.27f),
            new Vector3(-68.31304f, 7.25f,     141.46f),
            new Vector3(-68.31306f, 7.25f,     104.21f),
            new Vector3(-38.055f,   7.25f, 104.49f),  //2
            new Vector3(-38.055f,  7.25f,  91.035f),    //3
            new Vector3(-18.645f,  7.25f,  91.035f),    //4

           new Vector3(-16.065f,  8.84f,   91.035f),    //5
           new Vector3(-14.16f,   9.469999f,   91.035f),    //6
           new Vector3(-11.86501f,   9.469999f,   91.035f),    //7
           new Vector3(-10.23f,  9.035f,   91.035f),    //8
           new Vector3(-8.175003f,  8.119999f,   91.035f),    //9
           new Vector3(-1.260002f,    8.119999f,   91.035f),    //10
           new Vector3(-1.260002f,    8.119999f,   16.77f),    //11
           new Vector3(-1.260002f,    5.509999f,   -5.879997f),    //12
           new Vector3(-1.260002f,    5.509999f,   -17.655f),  //13
        },
        // 6,  북부 2번
        new Vector3[]{
            new Vector3(-75.3f,     7.25f,     104.21f),
            new Vector3(-68.31306f, 7.25f,     104.21f),  //2
            new Vector3(-38.055f,   7.25f, 104.49f),  //2
            new Vector3(-38.055f,  7.25f,  91.035f),    //3
            new Vector3(-18.645f,  7.25f,  91.035f),    //4

           new Vector3(-16.065f,  8.84f,   91.035f),    //5
           new Vector3(-14.16f,   9.469999f,   91.035f),    //6
           new Vector3(-11.86501f,   9.469999f,   91.035f),    //7
           new Vector3(-10.23f,  9.035f,   91.035f),    //8
           new Vector3(-8.175003f,  8.119999f,   91.035f),    //9
           new Vector3(-1.260002f,    8.119999f,   91.035f),    //10
           new Vector3(-1.260002f,    8.119999f,   16.77f),    //11
           new Vector3(-1.260002f,    5.509999f,   -5.879997f),    //12
           new Vector3(-1.260002f,    5.509999f,   -17.655f),  //13
        },
        // 7,  북부 4번
        new Vector3[]{
            new Vector3(-96.5f,     10.01701f, 196.8f),
            new Vector3(-71.94302f, 10.01701f, 196.8f),
            new Vector3(-71.94302f, 10.01701f, 145.27f),
            new Vector3(-68.31304f, 7.25f,     141.46f),
            new Vector3(-68.31306f, 7.25f,     104.21f),
            new Vector3(-38.055f,   7.25f, 104.49f),  //2
            new Vector3(-38.055f,  7.25f,  91.035f),    //3
            new Vector3(-18.645f,  7.25f,  91.035f),    //4

           new Vector3(-16.065f,  8.84f,   91.035f),    //5
           new Vector3(-14.16f,   9.469999f,   91.035f),    //6
           new Vector3(-11.86501f,   9.469999f,   91.035f),    //7
           new Vector3(-10.23f,  9.035f,   91.035f),    //8
           new Vector3(-8.175003f,  8.119999f,   91.035f),    //9
           new Vector3(-1.260002f,    8.119999f,   91.035f),    //10
           new Vector3(-1.260002f,    8.119999f,   16.77f),    //11
           new Vector3(-1.260002f,    5.509999f,   -5.879997f),    //12
           new Vector3(-1.260002f,    5.509999f,   -17.655f),  //13
        },
        // 8, 서부 5번
        new Vector3[]{
            new Vector3(104.5f,    13.05f,   60.25f),
            new Vector3(99.05f,    13.05f,   60.25f),
            new Vector3(95.28f ,    10.681f,  60.25f),
            new Vector3(37.58f,    10.68f,     60.25f),
            new Vector3(31.13f,    7.25f, 60.25f),
            new Vector3(17.03f,    7.25f, 60.25f),

           new Vector3(15.907f,  9.050035f,   60.25003f),
           new Vector3(13.8f,   9.67f,   61.04003f),
           new Vector3(11.81f,   9.67f,   61.04003f),
           new Vector3(9.949997f,  9.05f,   60.25f),
           new Vector3(8.445969f,  8.12f,   60.25f),
           new Vector3(-1.26f,    8.12f,   60.25f),
           new Vector3(-1.26f,    8.12f,   16.77f),
           new Vector3(-1.26f,    5.51f,   -5.88f),
           new Vector3(-1.26f,    5.51f,   -17.655f),
        },
        // 9, 서부 11번
        new Vector3[]{
            new Vector3(85.8f, 11.10502f,192.6449f),
            new Vector3(94.6f, 11.10502f, 192.6449f), //점1
            new Vector3(94.66f,  11.10502f, 172.5449f),
            new Vector3(88.66f,    11.10502f, 172.5449f),   //점2
            new Vector3(88.65999f, 11.10502f, 168.3449f),
            new Vector3(88.65999f, 7.25f,     164.0849f),    //점3
            new Vector3(88.65999f, 7.25f,     161.0849f),
            new Vector3(93.78999f, 7.25f,     161.0849f),    //점4
            new Vector3(93.78998f, 7.25f,     117.5999f),
            new Vector3(25.22498f, 7.25f,     117.6449f),    //점5
            new Vector3(25.20998f, 7.25f,     91.69492f),
            new Vector3(16.41997f, 7.25f,     91.69492f),    //점6

           new Vector3(15.77497f,  9.050035f,   91.69493f),
           new Vector3(13.56548f,   9.674036f,   91.69493f),
           new Vector3(11.88547f,   9.674036f,   91.69493f),
           new Vector3(9.729973f,  9.12504f,   91.69493f),
           new Vector3(8.445969f,  8.119999f,   91.69493f),
           new Vector3(-1.260002f,    8.119999f,   91.69494f),
           new Vector3(-1.260002f,    8.119999f,   16.77f),
           new Vector3(-1.260002f,    5.509999f,   -5.879997f),
           new Vector3(-1.260002f,    5.509999f,   -17.655f),  //13
        },
        // 10, 서부 2번
        new Vector3[]{
            new Vector3(102f,           7.25f,     101.9f),
            new Vector3(93.78999f,      7.25f,     101.9f),
            new Vector3(93.78998f,      7.25f,     117.5999f),
            new Vector3(25.22498f,      7.25f,     117.6449f),    //점5
            new Vector3(25.20998f,      7.25f,     91.69492f),
            new Vector3(16.41997f,      7.25f,     91.69492f),   //점6

           new Vector3(15.77497f,  9.050035f,   91.69493f),
           new Vector3(13.56548f,   9.674036f,   91.69493f),
           new Vector3(11.88547f,   9.674036f,   91.69493f),
           new Vector3(9.729973f,  9.12504f,   91.69493f),
           new Vector3(8.445969f,  8.119999f,   91.69493f),
           new Vector3(-1.260002f,    8.119999f,   91.69494f),
           new Vector3(-1.260002f,    8.119999f,   16.77f),
           new Vector3(-1.260002f,    5.509999f,   -5.879997f),
           new Vector3(-1.260002f,    5.509999f,   -17.655f),  //13
        },
        // 11, 서부 7번
        new Vector3[]{
            new Vector3(64.8f,          7.25f,     121.2f),
            new Vector3(64.8f,          7.25f,     117.5999f),

            new Vector3(25.22498f,      7.25f,     117.6449f),    //점5
            new Vector3(25.20998f,      7.25f,     91.69492f),
            new Vector3(16.41997f,      7.25f,     91.69492f),    //점6

           new Vector3(15.77497f,  9.050035f,   91.69493f),
           new Vector3(13.56548f,   9.674036f,   91.69493f),
           new Vector3(11.88547f,   9.674036f,   91.69493f),
           new Vector3(9.729973f,  9.12504f,   91.69493f),
           new Vector3(8.445969f,  8.119999f,   91.69493f),
           new Vector3(-1.260002f,    8.119999f,   91.69494f),
           new Vector3(-1.260002f,    8.119999f,   16.77f),
           new Vector3(-1.260002f,    5.509999f,   -5.879997f),
           new Vector3(-1.260002f,    5.509999f,   -17.655f),  //13
        },
        // 12, 서부 10번
        new Vector3[]{
            new Vector3(108.8f,         7.25f,     229.3f),
            new Vector3(94.6f,          7.25f,     229.3f),
            new Vector3(94.6f ,          7.25f,     223.79f),
            new Vector3(94.6f,    11.10502f, 219.28f),   //점1

            new Vector3(94.66f,  11.10502f, 172.5449f),
            new Vector3(88.66f,    11.10502f, 172.5449f),   //점2
            new Vector3(88.65999f, 11.10502f, 168.3449f),
            new Vector3(88.65999f, 7.25f,     164.0849f),    //점3
            new Vector3(88.65999f, 7.25f,     161.0849f),
            new Vector3(93.78999f, 7.25f,     161.0849f),    //점4
            new Vector3(93.78998f, 7.25f,     117.5999f),
            new Vector3(25.22498f, 7.25f,     117.6449f),    //점5
            new Vector3(25.20998f, 7.25f,     91.69492f),
            new Vector3(16.41997f, 7.25f,     91.69492f),    //점6

           new Vector3(15.77497f,  9.050035f,   91.69493f),
           new Vector3(13.56548f,   9.674036f,   91.69493f),
           new Vector3(11.88547f,   9.674036f,   91.69493f),
           new Vector3(9.729973f,  9.12504f,   91.69493f),
           new Vector3(8.445969f,  8.119999f,   91.69493f),
           new Vector3(-1.260002f,    8.119999f,   91.69494f),
           new Vector3(-1.260002f,    8.119999f,   16.77f),
           new Vector3(-1.260002f,    5.509999f,   -5.879997f),
           new Vector3(-1.260002f,    5.509999f,   -17.655f),  //13
        },
        
    };

    /// <summary>
    /// Last weather type and intensity that Change_Weather applied. Starting at -1 lets the first
    /// call through for any non-negative option values.
    /// </summary>
    int     nPrevWeather  = -1;        // 이전의 날씨제어 옵션값
    int     nPrevIntensity = -1;       // 이전의 날씨제어 강도 옵션값

	/// <summary>
	/// Registers this instance as m_pMgr.m_pPlayMgr before Start runs any of its setup.
	/// </summary>
	private void Awake()
	{
		// 플레이방식 선택
		m_pMgr.m_pPlayMgr = this;

		// 접속방식에 따른 서버 종료시 처리
		m_pInter.AutoCheck_Inter();

        // Copies the user's server number into the manager and sets the previous number to the
        // same value, so both start equal when this map loads.
        m_pMgr.m_nServerNo = m_pUser.m_shServerNo;
        m_pMgr.m_nPrevServerNo = m_pMgr.m_nServerNo;
    }

    // Use this for initialization
    void Start ()
    {
        // 출력 환경 그래픽옵션별 설정 메소드
        DirectingQuailitySetting();
        
		// 건물 세팅
		Set_Build_All();

		// 튜토리얼 처리
		m_pUser.m_pTuto.AutoCheck_Tuto();

        // 기본 배경음악 틀기
        m_pSnd.PlayBgSound(SOUND.BG_01);

        // 병력 표시
        Army2DLineSet();

        // 모든 표시 이펙트 기상 효과 표시
        Change_Weather();
        // Runs last in Start, so when m_pMgr.m_pPlay is set its choices override the quality
        // setup. By day it hides the whole street-light group and starts the character staging
        // with townspeople, even when the quality setting switched that staging off.
        Change_DayNight(m_pMgr.m_eDayNight);
    }

    /// <summary>
    /// UI 출력물 세팅 메소드
    /// </summary>
    public void Army2DLineSet()
    {
        // Steps through the enum by its underlying integer, from NEAR_ARMY up to but not including
        // MAX, so every value in that range is refreshed.
        for (EArmyType o = EArmyType.NEAR_ARMY; o < EArmyType.MAX; o++) {
            Set_Army(o);
        }
    }

    /// <summary>
    /// 클래스별 표시 방식 나누기
    /// </summary>
    /// <param name="eType"></param>
    public void Set_Army(EArmyType eType)
    {
        // Two totals, split by the parity of each soldier level's image index. Slot 0 sums levels
        // whose byImgIdx is even, and slot 1 sums those whose byImgIdx is odd.
        long[] alTotalCnt = new long[2];

        // Starts at level 1, so level 0 of SOLDIER never adds to a total.
        for (int i = 1; i < (int)SOLDIER.MAX; ++i)
        {
            // For example, levels with image indices 4 and 6 both add their counts to slot 0, and
            // a level with index 5 adds to slot 1.
            alTotalCnt[m_pTool.m_apArmy[(int)eType][i].byImgIdx % 2] += m_pUser.m_apArmyCnt[(int)eType][i].m_lTotalCnt;
        }

        for(int i= 0; i < 2; ++i)
        {
            int    nImgCnt;

            // 100명당 하나씩 표시
            nImgCnt = (int)(alTotalCnt[i] / 100);
            // Rounds up to whole images: 250 soldiers give 2 and then 3 images, 200 give exactly
            // 2, and 0 gives none.
            if ((alTotalCnt[i] % 100) > 0)
                ++nImgCnt;
            // Caps the display at 40 images: 4,200 soldiers round to 42 and are shown as 40, and
            // 3,950 round up to 40.
            if (nImgCnt > 39)
                nImgCnt = 40;

            // Total slot 0 is shown on the image of level 1 and slot 1 on the image of level 2,
            // both looked up through byImgIdx in m_apArmy.
            m_apArmy[m_pTool.m_apArmy[(int)eType][i+1].byImgIdx].Set_Cnt(nImgCnt);
        }
    }

	/// <summary>
	/// 잠겨있는 블럭 체크 및 표시
	/// </summary>
	public void Block_OpenCheck()
    {
        // The user's current HQ level; it indexes the HQ upgrade table directly.
        int nPossessBuild = m_pUser.Get_PossessBuildLV((int)EBuild.HQ);
        // Derives the highest block index that may show "Open" from the first value of the HQ
        // upgrade. A value of 30 gives (30-12)/6 = 3, and 12 gives 0. Integer division truncates
        // toward zero, so 17 also gives 0 and 5 gives -1, in which case every locked block plays
        // "None".
        int nAvailableBuild = (m_pTool.m_apBuild[(int)EBuild.HQ].apUpgrade[nPossessBuild].anValue[0] - 12) / 6;

        int		i;
        Animator anim;

        // Walks the blocks from last to first. Each tile shows exactly one of its block or its
        // open piece, and the torch follows the open piece.
        for(i = m_aobjBlock.Length-1; i > -1; --i)
        {
            m_aobjBlock[i].SetActive(!m_pUser.m_abTileOpen[i]);
            m_aobjOpen[i].SetActive(m_pUser.m_abTileOpen[i]);
            m_aobjTorch[i].SetActive(m_pUser.m_abTileOpen[i]);

			// Animation triggers apply only to locked tiles; open tiles only get the visibility
			// switch above.
			if (!m_pUser.m_abTileOpen[i])
			{
				// A block without an Animator is skipped silently.
				anim = m_aobjBlock[i].GetComponent<Animator>();
				if (anim != null)
				{
                    // Locked blocks beyond the HQ-derived index play "None", and those at or below
                    // it play "Open".
                    if (i > nAvailableBuild)
                    {
                        // Fires the trigger only when the current state is not already tagged with
                        // the same name, so repeated checks don't restart the animation.
                        if (!m_pUtil.IS_AniPlay_Tag(anim, "None"))
							anim.SetTrigger("None");
                    }
                    else
                    {
                        if (!m_pUtil.IS_AniPlay_Tag(anim, "Open"))
							anim.SetTrigger("Open");
                    }
				}
			}
		}
	}

	/// <summary>
	/// 건물 세팅
	/// </summary>
	public void Set_Build_All()
	{
		// 타일 세팅
		Block_OpenCheck();

        // 건물 세팅
		for (int i = m_atfTile.Length - 1; i > -1; --i)
			Load_Build(m_pUser.Get_TileBuildInfo(i), i);
	}
	/// <summary>
	/// 건물 세팅
	/// </summary>
	/// <param name="pInfo"></param>
	/// <param name="nTilePos"></param>
	public void Load_Build(Build_Info pInfo, int nTilePos)
	{
		// GetComponent returns null when the tile lacks TileInfo, and the next call would then
		// throw.
		TileInfo tile = m_atfTile[nTilePos].GetComponent<TileInfo>();
		tile.Set_Build(pInfo);
	}

    /// <summary>
    /// 적군 병력
    /// </summary>
    /// <param name="nTileIdx"></param>
    /// <param name="eArmy"></param>
    /// <param name="nLV"></param>
    /// <param name="nCnt"></param>
	public void Start_ArmyMove(int nTileIdx, EArmyType eArmy, int nLV, int nCnt)
    {
        // Instantiates a fresh ArmyMove prefab on each call; this method keeps no reference to it
        // afterwards.
        GameObject   obj = m_pUtil.LoadPrefab("Map/Play/ArmyMove", true);
        // The prefab must carry MakeArmyMove, which receives the army type, level, count, path and
        // start position.
        MakeArmyMove group = obj.GetComponent<MakeArmyMove>();

        // The march starts at the displayed army image for this level, found through byImgIdx just
        // as in Set_Army.
        int parentImgIdx = m_pTool.m_apArmy[(int)eArmy][nLV].byImgIdx;

        // nTileIdx must lie from WEST_PLAY_0 to WEST_PLAY_0 + 12, matching the thirteen rows of
        // the path table; anything outside throws IndexOutOfRangeException.
        group.Set_Data(eArmy, nLV, nCnt, m_v3MakeArmyWayPosition[nTileIdx - ((int)ETileIdx.WEST_PLAY_0)],
                              m_apArmy[parentImgIdx].transform.position);
    }


    //****************************************** 그래픽 옵션별 표시 효과 ********************

    /// <summary>
    /// 화면 출력물 퀄리티 설정 및 날씨별 연출효과 사용유무 판단
    /// </summary>
    public void DirectingQuailitySetting()
    {
        EOption option = EOption.GRAPHIC_MID;
        // Takes the first option flag that is set, starting at GRAPHIC_HIGH; GRAPHIC_MID is used
        // when none is set. The loop ends at GRAPHIC_LOW.
        for (EOption o = EOption.GRAPHIC_HIGH; o <= EOption.GRAPHIC_LOW; ++o)
        {
            if (m_pMgr.m_abOptionState[(int)o])
            {
                option = o;
                break;
            }
        }
        // Each level sets the Unity quality level (2, 1 or 0) and then toggles the optional
        // effects. HIGH keeps pollen and character staging, MID keeps pollen only, and LOW drops
        // both and turns on the plain sun.
        switch (option)
        {
            case EOption.GRAPHIC_HIGH:
                QualitySettings.SetQualityLevel(2);
                Light_Controller(EOption.GRAPHIC_HIGH);
                Weather_Controller(EOption.GRAPHIC_HIGH);
                Blossom_Controller(true);
                // Passes bPeople false, so no townsperson coroutine starts from here; townspeople
                // start from Change_DayNight by day.
                Directing_Controller(true);
                NomralSun_Controller(false);
                break;

            case EOption.GRAPHIC_MID:
                QualitySettings.SetQualityLevel(1);
                Light_Controller(EOption.GRAPHIC_MID);
                Weather_Controller(EOption.GRAPHIC_MID);
                Blossom_Controller(true);
                NomralSun_Controller(false);
                Directing_Controller(false);
                break;

            case EOption.GRAPHIC_LOW:
                QualitySettings.SetQualityLevel(0);
                Light_Controller(EOption.GRAPHIC_LOW);
                Weather_Controller(EOption.GRAPHIC_LOW);
                Blossom_Controller(false);
                Directing_Controller(false);
                NomralSun_Controller(true);
                break;
        }
    }

    /// <summary>
    /// 가로등 옵션
    /// </summary>
    /// <param name="nLevel">0:off, 1:홀수, 2:ON</param>
    public void Light_Controller(EOption nLevel)
    {
        // Counts children for the MID case. It advances together with i, so even-numbered children
        // stay lit.
        int nCnt = 0;
        // Without the group assigned nothing else runs, not even the day check.
        if (m_pobjLightGroup == null)
        {
            Debug.LogError("라이트 부착안됨");
            return;
        }
        else
        {
            // Every child is first switched on. By day the method stops here with all of them on,
            // and Change_DayNight hides the whole group instead.
            for (int i = 0; i < m_pobjLightGroup.transform.childCount; i++)
            {
                m_pobjLightGroup.transform.GetChild(i).gameObject.SetActive(true);
            }
        }
        if (m_pMgr.m_eDayNight == EDayNight.DAY)
            return;
        // 끄기
        if (nLevel == EOption.GRAPHIC_LOW)
        {
            // At night, LOW switches every light off.
            for (int i = 0; i < m_pobjLightGroup.transform.childCount; i++)
            {
                m_pobjLightGroup.transform.GetChild(i).gameObject.SetActive(false);
            }
        }

        // 홀수(낮은 옵션)
        else if (nLevel == EOption.GRAPHIC_MID)
        {
            // At night, MID keeps children 0, 2, 4 and so on lit: with 7 children, 4 stay on.
            for (int i = 0; i < m_pobjLightGroup.transform.childCount; i++)
            {
                m_pobjLightGroup.transform.GetChild(i).gameObject.SetActive(false);
                if (nCnt % 2 == 0 && m_pMgr.m_eDayNight != EDayNight.DAY)
                    m_pobjLightGroup.transform.GetChild(i).gameObject.SetActive(true);
                nCnt++;
            }
        }

        // 전부 켜기 
        else if (nLevel == EOption.GRAPHIC_HIGH)
        {
            // HIGH leaves the lights the first loop switched on; at night this loop only
            // re-affirms them.
            for (int i = 0; i < m_pobjLightGroup.transform.childCount; i++)
            {
                if (m_pMgr.m_eDayNight == EDayNight.NIGHT)
                    m_pobjLightGroup.transform.GetChild(i).gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// 꽃가루 옵션 부분
    /// </summary>
    /// <param name="bSwitch"></param>
    public void Blossom_Controller(bool bSwitch)
    {
        // Logs and returns when no pollen object is assigned; otherwise the object's active state
        // follows bSwitch.
        if (m_pobjBlossom == null)
        {
            Debug.LogError("꽃가루 부착안됨"); return;
        }
        else if (bSwitch)
            m_pobjBlossom.SetActive(true);
        else
            m_pobjBlossom.SetActive(false);
    }


    /// <summary>
    /// 날씨 옵션 부분
    /// </summary>
    /// <param name="nLevel">0:off, 1:ON</param>
    public void Weather_Controller(EOption nLevel)
    {
        // Both the weather object and the plain sun must be assigned, although only the weather
        // object is used below. A missing sun leaves the weather children untouched.
        if (m_pobjWeahter == null)
        {
            Debug.LogError("날씨효과 부착안됨");
            return;
        }
        else if (m_pobjNormalSun == null)
        {
            Debug.LogError("태양 부착안됨");
            return;
        }
        // Sized to the current child count; the array only holds references while each case walks
        // the children.
        Transform[] AllItems = new Transform[m_pobjWeahter.transform.childCount];   // 총 자식이 몇개인지
        switch (nLevel)
        {
            // HIGH shows the group and every child.
            case EOption.GRAPHIC_HIGH:
                m_pobjWeahter.SetActive(true);
                for (int i = 0; i < AllItems.Length; i++)
                {
                    AllItems[i] = m_pobjWeahter.transform.GetChild(i);
                    AllItems[i].gameObject.SetActive(true);}
                break;


            // MID shows the group and every child whose tag does not contain "Weather". Matching
            // children are switched on and then straight back off in the same pass.
            case EOption.GRAPHIC_MID:
                m_pobjWeahter.SetActive(true);
                for (int i = 0; i < AllItems.Length; i++)
                {
                    AllItems[i] = m_pobjWeahter.transform.GetChild(i);
                    AllItems[i].gameObject.SetActive(true);
                    if (AllItems[i].tag.Contains("Weather"))
                        AllItems[i].gameObject.SetActive(false);}
                break;


            // LOW hides every child and then the group itself. HIGH and MID re-show the children
            // one by one, so switching back restores them.
            case EOption.GRAPHIC_LOW:
                for (int i = 0; i < AllItems.Length; i++)
                {
                    AllItems[i] = m_pobjWeahter.transform.GetChild(i);
                    AllItems[i].gameObject.SetActive(false);}
                m_pobjWeahter.SetActive(false);
                break;

            // Reached for any EOption value other than the three graphics levels; nothing is
            // changed then.
            default:
                Debug.LogError("선택된 옵션 없음");
                break;
        }
    }

    /// <summary>
    /// 날씨효과 대체용 일반 태양 옵션 부분
    /// </summary>
    /// <param name="bSwitch">ON/OFF</param>
    public void NomralSun_Controller(bool bSwitch)
    {
        // When the sun object is assigned, it must carry a Light component for the calls below.
        if (m_pobjNormalSun == null)
        {
            Debug.LogError("기존 태양 부착안됨");
            return;
        }
        // Switching on also turns fog off and sets white sky and equator ambient colours, with
        // intensity 1.3. Switching off only lowers the intensity to 0.2, leaving the object active
        // and the fog and ambient settings as they were.
        if (bSwitch)
        {
            m_pobjNormalSun.SetActive(true);
            RenderSettings.fog = false;
            RenderSettings.ambientSkyColor      = Color.white;
            RenderSettings.ambientEquatorColor  = Color.white;
            m_pobjNormalSun.GetComponent<Light>().intensity = 1.3f;
        }
        else
            m_pobjNormalSun.GetComponent<Light>().intensity = 0.2f;
    }

    /// <summary>
    /// 캐릭터 연출 효과 맡은 곳!
    /// </summary>
    /// <param name="bSwitch">옵션 선택에 따른 On/Off</param>
    public void Directing_Controller(bool bSwitch)
    {
        // Quality-driven staging never asks for townspeople; only Change_DayNight passes true for
        // them.
        Directing_Controller(bSwitch, false);
    }

    /// <summary>
    /// 캐릭터 연출 효과 맡은 곳!
    /// </summary>
    /// <param name="bSwitch">쵸기화 및 종료</param>
    public void Directing_Controller(bool bSwitch,bool bPeople)
    {
        // Logs and stops when no staging group is assigned.
        if (m_pobjDirectingGroup == null)
        {
            Debug.LogError("(알림)캐릭터 연출효과 착용 안됨");
            return;
        }
        string strTag;
        Transform[] AllItems = new Transform[m_pobjDirectingGroup.transform.childCount];
        // When turning on, children that are already active are skipped, except those tagged
        // "People". A repeat call therefore starts no second animal coroutine, but each call with
        // bPeople true starts another townsperson coroutine on the People parent.
        if (bSwitch)
        {
            m_pobjDirectingGroup.SetActive(true);
            for (int i = 0; i < AllItems.Length; i++)
            {
                AllItems[i] = m_pobjDirectingGroup.transform.GetChild(i);
                strTag = AllItems[i].tag;
                if (AllItems[i].gameObject.activeSelf && strTag != "People") 
                    continue;            // 이미 재생된 부모면 넘겨라이! (시민 제외)
                switch (strTag)
                {
                    // Troop children keep whatever state they already have when staging is
                    // switched on.
                    case "Troop":
                        break;
                    case "People":
                        // With bPeople false the People parent is neither started nor shown.
                        if (!bPeople)
                            break;
                        // The coroutine is started before the parent is shown. This works because
                        // its first step waits 5 seconds before checking that the parent is
                        // active.
                        StartCoroutine(Character_Directing_Start(AllItems[i]));
                        AllItems[i].gameObject.SetActive(true);
                        break;
                    case "Animal":
                        StartCoroutine(Animal_Directing_Start(AllItems[i]));
                        AllItems[i].gameObject.SetActive(true);
                        break;
                    default:
                        AllItems[i].gameObject.SetActive(true);
                        break;
                }
            }
        }
        else
        {
            // When turning off, People and Animal parents hide their own children first, so the
            // next start's coroutines re-show them one by one. Then every child, Troop included,
            // is hidden, and finally the group.
            for (int i = 0; i < AllItems.Length; i++)
            {
                AllItems[i] = m_pobjDirectingGroup.transform.GetChild(i);
                strTag = AllItems[i].tag;
                switch (strTag)
                {
                    case "Troop":
                        break;
                    case "People":
                        Transform[] m_aObjPeople = new Transform[AllItems[i].childCount];
                        for (int j = 0; j < m_aObjPeople.Length; j++)
                        {
                            m_aObjPeople[j] = AllItems[i].GetChild(j);
                            m_aObjPeople[j].gameObject.SetActive(false);
                        }
                        break;
                    case "Animal":
                        Transform[] m_pobjAnimalFamily = new Transform[AllItems[i].childCount];
                        for (int j = 0; j < m_pobjAnimalFamily.Length; j++)
                        {
                            m_pobjAnimalFamily[j] = AllItems[i].GetChild(j);
                            m_pobjAnimalFamily[j].gameObject.SetActive(false);
                        }
                        break;
                    default:
                        AllItems[i].gameObject.SetActive(false);
                        break;
                }
                // Runs for every tag after the switch, so Troop children are hidden too on the off
                // path.
                AllItems[i].gameObject.SetActive(false);
            }
            // Hiding the parents makes running staging coroutines stop at their next activeSelf
            // check.
            m_pobjDirectingGroup.SetActive(false);
        }
    }

    /// <summary>
    /// 낮/밤 선택에 따른 출력형식 변동
    /// </summary>
    /// <param name="eDayNight"></param>
    public void Change_DayNight(EDayNight eDayNight)
    {
        // Does nothing while m_pMgr.m_pPlay is null. Both branches need a WayPointingController on
        // this GameObject.
        if (m_pMgr.m_pPlay == null) return;

        // At night the waypoint controller gets false and the lights are shown. The staging is not
        // switched off, but the townsperson coroutine stops spawning once it sees NIGHT.
        if (eDayNight == EDayNight.NIGHT)
        {
            GetComponent<WayPointingController>().WorkTimeChange(false);
            m_pobjLightGroup.SetActive(true);
        }
        else if (eDayNight == EDayNight.DAY)
        {
            // By day the waypoint controller gets true, the staging starts with townspeople, and
            // the street-light group is hidden.
            GetComponent<WayPointingController>().WorkTimeChange(true);
            Directing_Controller(true,true);
            m_pobjLightGroup.SetActive(false);
        }
    }

    /// <summary>
    /// 실제 Option에서 호출하게 될 곳
    /// </summary>
    public void Change_Weather()
    {
        // The option-driven entry returns while m_pMgr.m_pPlay is null.
        if (m_pMgr.m_pPlay == null) return;
        // Unless graphics are HIGH (the only level with weather effects), the last applied weather stays as it is.
        if (m_pMgr.m_abOptionState[(int)EOption.GRAPHIC_HIGH] == false) return;
        // Skips the work when neither the weather type nor the intensity changed since the last
        // applied call.
        if (nPrevWeather == m_pMgr.m_anWeatherOptionState[(int)EWeather.WEATHER_TYPE] &&
            nPrevIntensity == m_pMgr.m_anWeatherOptionState[(int)EWeather.INTENSITY]) return;

        nPrevWeather    = m_pMgr.m_anWeatherOptionState[(int)EWeather.WEATHER_TYPE];
        nPrevIntensity  = m_pMgr.m_anWeatherOptionState[(int)EWeather.INTENSITY];

        // Scales the intensity option by 0.01. An option of 75 becomes 0.75, which for rain or
        // hail turns on both wind and lightning, while 50 becomes 0.5 and turns on wind only.
        Change_Weather((EWeather)m_pMgr.m_anWeatherOptionState[(int)EWeather.WEATHER_TYPE],
        m_pMgr.m_anWeatherOptionState[(int)EWeather.INTENSITY] * 0.01f);
    }
    /// <summary>
    /// Applies a weather type directly, without the quality or cache checks above. It needs
    /// m_pobjWeahter with a WeatherMakerScript.
    /// </summary>
    public void Change_Weather(EWeather eWeatherType, float fIntensity)
    {
        WeatherMakerScript weatherScript = m_pobjWeahter.GetComponent<WeatherMakerScript>();
        weatherScript.PrecipitationIntensity = fIntensity;
        
        // Every call first resets pollen, precipitation, lightning and wind, so the switch below
        // only has to turn on what the chosen type uses.
        Blossom_Controller(false);              // 꽃가루 효과는 맑은날 밤에만 체크
        weatherScript.CurrentPrecipitation = null; // 이거 하니까 눈도 옵션에 반응함. null 만 지우면 비가 지속됨.(이것도 옵션 적용됨)
        weatherScript.LightningScript.EnableLightning = false;  // 번개끄기
        weatherScript.WindEnabled = false;

		// 가볍게 적용 될 수 있는 것들
		switch (eWeatherType)
        {
            // Clear weather is the only case that turns pollen back on.
            case EWeather.NONE: // 맑음 상태
                Blossom_Controller(true);               // 밤 맑은 저녁에만 꽃가루 효과
                weatherScript.CurrentPrecipitation = null;
                break;
            case EWeather.RAIN:
                // The thresholds are strict: wind above 0.4, lightning above 0.7.
                if (fIntensity > 0.4f)
                    weatherScript.WindEnabled = true;
                if (fIntensity > 0.7f)
                    weatherScript.LightningScript.EnableLightning = true; // 번개여부
                weatherScript.CurrentPrecipitation = weatherScript.RainScript;
                break;
            // Snow and sleet never get wind or lightning, whatever the intensity.
            case EWeather.SNOW:
                weatherScript.CurrentPrecipitation = weatherScript.SnowScript;
                break;
            case EWeather.HAIL:
                if (fIntensity > 0.4f)
                    weatherScript.WindEnabled = true;
                if (fIntensity > 0.7f)
                    weatherScript.LightningScript.EnableLightning = true; // 번개여부
                weatherScript.CurrentPrecipitation = weatherScript.HailScript;
                break;
            case EWeather.SLEET:
                weatherScript.CurrentPrecipitation = weatherScript.SleetScript;
                break;
            // Any other type ends with no precipitation, lightning or wind, the same as the reset
            // above.
            default:
				weatherScript.CurrentPrecipitation = null;
                weatherScript.LightningScript.EnableLightning = false; // 번개여부
                weatherScript.WindEnabled = false;
                break;
        }
    }

    //************************************ 캐릭터 전담 부분 ************************************

    /// <summary>
    /// 캐릭터 연출 효과 맡은 곳!
    /// </summary>
    /// <param name="m_aObjPeople">시민이 배치될 부모</param>
    /// <returns></returns>
    IEnumerator Character_Directing_Start(Transform m_aObjPeople)
    {
        // Waits 5 seconds, then quits if the parent was hidden or night fell in the meantime.
        yield return new WaitForSeconds(5f);
        if (!m_aObjPeople.gameObject.activeSelf|| m_pMgr.m_eDayNight == EDayNight.NIGHT)
            yield break;
        int nMaxCivilianCnt = 5;  // 최대 시민 수
        // Holds up to five townspeople; a parent with more children only has its first five
        // activated.
        Transform[] pPeopleChild = new Transform[nMaxCivilianCnt];
        for (int i = 0; i < pPeopleChild.Length; i++)
        {
            // A townsperson is loaded only where the parent has none yet at this place, so a later
            // day reuses the ones an earlier day loaded.
            if (m_aObjPeople.childCount <= i)
            {
                // The prefab path is built from two m_pUtil.GetRandomM values, so the townsperson
                // model can differ between spawns.
                StringBuilder strPath = new StringBuilder().AppendFormat("3D/char/civilian/{0}_{1}", m_pUtil.GetRandomM(0, 1), m_pUtil.GetRandomM(1, 3));
                pPeopleChild[i] = m_pUtil.LoadPrefab(strPath.ToString(), true, m_aObjPeople, true).transform;
                // New townspeople are scaled to 1.5; reused ones keep whatever scale they already
                // have.
                pPeopleChild[i].localScale = Vector3.one * 1.5f;
            }

            // Checked before each townsperson, so hiding the parent or switching to night ends the
            // spawning part way.
            if (!m_aObjPeople.gameObject.activeSelf || m_pMgr.m_eDayNight == EDayNight.NIGHT)
                yield break;
            // Re-reads child i. For a freshly loaded townsperson, this relies on LoadPrefab having
            // attached it as the parent's next child.
            pPeopleChild[i] = m_aObjPeople.GetChild(i);
            pPeopleChild[i].gameObject.SetActive(true);
            GetComponent<WayPointingController>().Init_Character(ECharacterType.PEOPLE, pPeopleChild[i].gameObject);
            // Releases one townsperson per second, so the fifth appears about 9 seconds after the
            // coroutine starts.
            yield return new WaitForSeconds(1f);
        }
        yield break;
    }

    /// <summary>
    /// 동물 연출 효과 맡은 곳!
    /// </summary>
    /// <param name="pobjAnimalFamily">선택될 캐릭터 = 가족단위</param>
    /// <returns></returns> 
    IEnumerator Animal_Directing_Start(Transform pobjAnimalFamily)
    {
        // Waits 15 seconds, then quits if the family parent was hidden in the meantime.
        yield return new WaitForSeconds(15f);
        if (!pobjAnimalFamily.gameObject.activeSelf) yield break;
        // The child count is read once here; children added later are not visited.
        Transform[] pAnimalFamilyChild = new Transform[pobjAnimalFamily.childCount];
        for (int i = 0; i < pAnimalFamilyChild.Length; i++)
        {
            if (!pobjAnimalFamily.gameObject.activeSelf) yield break;
            pAnimalFamilyChild[i] = pobjAnimalFamily.GetChild(i);
            pAnimalFamilyChild[i].gameObject.SetActive(true);
			// A family parent carrying Animal_Info is handed over as one character after its first
			// child is shown, and the loop ends. Without it, each child is shown and handed over
			// on its own, 0.3 seconds apart.
			if (pobjAnimalFamily.GetComponent<Animal_Info>() == null)
			{
                GetComponent<WayPointingController>().Init_Character(ECharacterType.ANIMAL, pAnimalFamilyChild[i].gameObject);
			}
            else
            {
				GetComponent<WayPointingController>().Init_Character(ECharacterType.ANIMAL, pobjAnimalFamily.gameObject);
				break;
            }
            yield return new WaitForSeconds(0.3f);
        }
        yield break;
    }

    /// <summary>
    /// 동물 가족이 터치 되었을 경우.
    /// </summary>
    /// <param name="objAnimal">터치된 가족 식구</param>
    public void Award_AnimalRescource(Transform objAnimal)
    {
        // Plays SKILL_2 on each child through the WayPointingController, each time only if the
        // family's Animal_Info reports no animation playing. The family object must therefore
        // carry Animal_Info.
        int nAnimalCnt = objAnimal.childCount;
        for (int i = 0; i < nAnimalCnt; i++)
        {
            if (!objAnimal.GetComponent<Animal_Info>().isAniPlaying())
                GetComponent<WayPointingController>().Character_Ani_State(
                    objAnimal.GetChild(i),
                    ECharacterAnimation.SKILL_2);}
    }


    //************************************ 전령비둘기 전담 부분 ************************************


    // 전령이 오는 곳
    public void Receive_Message()
    {
        // Starts a flight only when no pigeon exists and this GameObject is active, since Unity
        // cannot start a coroutine on an inactive object. A message that arrives during a flight
        // is dropped.
        if (m_pobjHoming_Pigeon == null && gameObject.activeSelf == true)
        {
            StartCoroutine(Letter_Directing());
        }
    }
	/// <summary>
	/// 전령 연출
	/// </summary>
	/// <returns></returns>
	IEnumerator Letter_Directing()
    {
        // Loads the bird prefab, scaled to 5, when either the pigeon or the drop message is unset.
        if(m_pobjHoming_Pigeon == null || m_pobjDrop_Message == null)
        {
            StringBuilder strPath = new StringBuilder().AppendFormat("3D/char/bird/{0}", 1);

            m_pobjHoming_Pigeon = m_pUtil.LoadPrefab(strPath.ToString(), true);
            m_pobjHoming_Pigeon.transform.localScale = Vector3.one * 5f;
        }
        m_pSnd.PlayEffSound(SOUND.PIGEON_FLY); //비둘기소리 재생
        // Spawns relative to the main camera, scaled by its height: a camera at (0, 100, -50)
        // gives (10, 80, -60).
        Vector3 vSpwanPoint = new Vector3(Camera.main.transform.position.x + (Camera.main.transform.position.y * 0.1f), Camera.main.transform.position.y * 0.8f, Camera.main.transform.position.z - (Camera.main.transform.position.y * 0.1f));
        Vector3 vMsgPoint = new Vector3(0,60,250f); //전언 위치
        Vector3 vdOutPoint = new Vector3(-200f,250,0);
        // A vertical offset added after the interpolation. It starts at -2 and sinks by 0.05 per
        // frame until it passes -50, which takes about 960 frames.
        Vector3 center = new Vector3(0, -2f, 0);
        float journeyTime = 1.0f;   //여행 실제 총 시간.
        // Interpolation parameter that starts at 0.02 and grows by 0.001 per frame, reaching 1
        // after 980 frames. At 60 fps that is about 16 seconds, so this first leg depends on frame
        // rate.
        float fMovingPercent = 0.02f;
        m_pobjHoming_Pigeon.transform.position = vSpwanPoint;
        m_pobjHoming_Pigeon.SetActive(true);
        while (true)
        {
            var fracComplete = fMovingPercent / journeyTime;
            if(center.y > -50.0f)
            {
                center += Vector3.down *0.05f;
            }
            Vector3 vLootVector = (vMsgPoint - m_pobjHoming_Pigeon.transform.position).normalized;
            Quaternion qLookat = Quaternion.LookRotation(vLootVector);
            // Turns toward the message point with a per-frame Slerp factor of 10 × deltaTime.
            m_pobjHoming_Pigeon.transform.rotation = Quaternion.Slerp(m_pobjHoming_Pigeon.transform.rotation, qLookat, 10f * Time.deltaTime);
            // Vector3.Slerp treats both points as vectors from the world origin and clamps t to
            // 0..1. The path therefore curves around the origin and stops advancing once t reaches
            // 1.
            m_pobjHoming_Pigeon.transform.position = Vector3.Slerp(vSpwanPoint, vMsgPoint, fracComplete);
            m_pobjHoming_Pigeon.transform.position += center;
            fMovingPercent += 0.001f;
            // 도착 지점 오면 스톱
            if (Vector3.Distance(m_pobjHoming_Pigeon.transform.position, vMsgPoint)<50)
            {
                // Second leg: once the bird, offset included, is within 50 units of the message
                // point, it turns toward the exit point and flies there at 50 units per second,
                // independent of frame rate.
                while (true)
                {
                    vLootVector = (vdOutPoint - m_pobjHoming_Pigeon.transform.position).normalized;
                    qLookat = Quaternion.LookRotation(vLootVector);
                    m_pobjHoming_Pigeon.transform.rotation = Quaternion.Slerp(m_pobjHoming_Pigeon.transform.rotation, qLookat, 50f * Time.deltaTime);

                    m_pobjHoming_Pigeon.transform.position = Vector3.MoveTowards(m_pobjHoming_Pigeon.transform.position, vdOutPoint, 50f * Time.deltaTime);
                    yield return null;
                    // The distance is checked after yielding, so the bird moves for at least one
                    // frame in this leg. Within 1 unit of the exit it is hidden and destroyed, and
                    // both loops end.
                    if (Vector3.Distance(m_pobjHoming_Pigeon.transform.position, vdOutPoint) < 1f)
                    {
                        m_pobjHoming_Pigeon.SetActive(false);
                        Destroy(m_pobjHoming_Pigeon.gameObject);
                        break;
                    }
                }
                break;
            }
            yield return null;
            
        }
	}
}
