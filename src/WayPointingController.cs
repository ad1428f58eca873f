/*
 * Drives characters across a set of inspector-assigned WayPoint transforms using coroutines.
 * People start on a random waypoint, run to a point, idle two seconds, then pick the next point
 * through NextWayPoint according to isWorkTime. When no next point exists they are deactivated,
 * and the last one also deactivates their parent. Animals run to random points inside their
 * Animal_Info bounds. At each point they jump forward for 180 frames, and if no new point can be
 * made they play death and are hidden. State shared across calls is the work flag, the count of
 * moving people and a static flag that makes random seeding happen once.
 */
using UnityEngine;
using System.Collections;



public class WayPointingController : MonoBehaviour
{
    [SerializeField]
    private Transform[]    m_aWayPoint;
    /// <summary>
    /// Rotation uses this as a Slerp factor per second; movement uses m_fMoveSpeed as units per
    /// second.
    /// </summary>
    float m_fRotateSpeed = 5.0f;
    float m_fMoveSpeed = 5.0f;

    private ECharacterAnimation m_eState;

    bool isWorkTime = false; //캐릭터 테스트시 깨울용도
    /// <summary>
    /// Rises once per person started and falls once per person retired; reaching zero hides the
    /// group's parent.
    /// </summary>
    int m_nWorkingPeople = 0;
    /// <summary>
    /// Static, so one seeding covers every controller.
    /// </summary>
    private static bool s_bRandomSeeded = false;

    // Use this for initialization
    public void Init_Character(ECharacterType eType, GameObject pObjCharacter)
    {
        Init_Character(eType, pObjCharacter, EArmyType.NONE, null);
    }

    public void Init_Character(ECharacterType eType, GameObject pObjCharacter, EArmyType eArmyType)
    {
        Init_Character(eType, pObjCharacter, eArmyType, null);
    }

    public void Init_Character(ECharacterType eType, GameObject pObjCharacter, EArmyType eArmyType, Transform tStartingPoint)
    {
        // A null character is ignored for every type.
        if (pObjCharacter == null) return;

        switch (eType)
        {
            case ECharacterType.TROOP: //군대 
                // For troops the nearest waypoint is only looked up; no coroutine starts.
                SearchStartingWayPoint(tStartingPoint);
                break;
            case ECharacterType.PEOPLE: //사람 초기위치 세팅
                // A person is placed on a random waypoint. The nearest waypoint is then that same
                // point, so the first target is the one after it.
                pObjCharacter.transform.position = PeopleTransformSetting().position;
                ++m_nWorkingPeople;
                StartCoroutine(moveCharacter(pObjCharacter.transform, NextWayPoint(SearchStartingWayPoint(pObjCharacter.transform), eType)));
                break;
            case ECharacterType.ANIMAL:
                pObjCharacter.GetComponent<Animal_Info>().Animal_Init();
                // With no current waypoint, the first target is a random free point built from the
                // animal's bounds.
                StartCoroutine(moveAnimals(pObjCharacter.transform, NextWayPoint(pObjCharacter.transform, eType, pObjCharacter.transform)));
                break;
        }

    }

    private static void SeedRandomOnce()
    {
        if (s_bRandomSeeded) return;
        s_bRandomSeeded = true;
        // The tick count is cast to int, which keeps only its low 32 bits in the default unchecked
        // context.
        UnityEngine.Random.InitState((int)System.DateTime.Now.Ticks);
    }

    //초기 캐릭터 위치로 
    public Transform PeopleTransformSetting()
    {
        // The generator is seeded from the clock only once, so calls within the same tick still
        // advance the sequence.
        SeedRandomOnce();
        return m_aWayPoint[UnityEngine.Random.Range(0, m_aWayPoint.Length-1)];
    }

    //시작 할때 가장 가까운 웨이포인트 찾기
    public Transform SearchStartingWayPoint(Transform tStarting)
    {
        // Waypoints 2048 or more away are never chosen; if none is nearer the result is null.
        // Strict < keeps the earlier waypoint on a tie.
        float OriginDis = 2048;
        float destDis = 0;
        Transform tWayPoint = null;

        for( int i=0; i< m_aWayPoint.Length; ++i )
        {
            destDis = Vector3.Distance(m_aWayPoint[i].transform.position, tStarting.transform.position);
            if( destDis < OriginDis)
            {
                OriginDis = destDis;
                tWayPoint = m_aWayPoint[i];
            }
        }

        return tWayPoint;
    }

    private IEnumerator moveCharacter(Transform objCharacter, Transform pTargetWay)
    {
        Character_Ani_State(objCharacter, ECharacterAnimation.RUN);
        while (true)
        {
            // A character deactivated elsewhere ends its coroutine here.
            if (objCharacter.gameObject.activeSelf == false)
            {
                yield break;
            }

            if(pTargetWay == null)
            {
                // A missing target is replaced by the nearest waypoint to the character.
                pTargetWay = this.SearchStartingWayPoint(objCharacter.transform);
            }

            // 목표와 플레이어의 거리만큼 각각 벡터빼준 뒤 노멀라이즈, 단위벡터 변환
            // 위에서 구한 벡터로 회전 시켜주고, 이동시켜준다.
            Vector3 vLootVector = (pTargetWay.transform.position - objCharacter.transform.position).normalized;
            Quaternion qLookat = Quaternion.LookRotation(vLootVector);
            // Example: at 60 fps the factor is 5 / 60 ≈ 0.08 of the remaining turn per frame, so
            // the heading eases in rather than snapping.
            objCharacter.transform.rotation = Quaternion.Slerp(objCharacter.transform.rotation
                , qLookat, m_fRotateSpeed * Time.deltaTime);
            // MoveTowards caps each step at speed × deltaTime and never overshoots the target.
            objCharacter.transform.position = Vector3.MoveTowards(objCharacter.transform.position, pTargetWay.transform.position, m_fMoveSpeed * Time.deltaTime);

            //거리가 0.5보다 작으면 다음 포인트 찾기
            if (Vector3.Distance(objCharacter.transform.position, pTargetWay.transform.position) < 0.5f)
            {
                Character_Ani_State(objCharacter, ECharacterAnimation.IDLE);
                //퇴근 준비
                yield return new WaitForSeconds(2.0f);

                Character_Ani_State(objCharacter, ECharacterAnimation.RUN);
                // The next target is chosen relative to the waypoint just reached.
                pTargetWay = NextWayPoint(pTargetWay, ECharacterType.PEOPLE, objCharacter);
                if (pTargetWay == null)
                {
                    Character_Ani_State(objCharacter, ECharacterAnimation.IDLE);
                    objCharacter.gameObject.SetActive(false);
                    --m_nWorkingPeople;
                    if(m_nWorkingPeople == 0)
                    {
                        // The parent is hidden only when the count hits zero, meaning every person
                        // started by this controller has finished.
                        objCharacter.parent.gameObject.SetActive(false);
                    }
                    yield break;
                }
            }
            yield return null;
        }
    }

    //동물들은 사람과 비슷한 이동스크립트를 사용하고 목표 포인트를 자유롭게 만든다.
    private IEnumerator moveAnimals(Transform objCharacter, Transform pTargetWay)
    {
        // A grouped animal animates each child; a single animal animates itself.
        int nChildNum = 1;
        if(objCharacter.GetComponent<Animal_Info>().isGrouping)
        {
            nChildNum = objCharacter.childCount;
        }

        Transform[] tChild = new Transform[nChildNum];

        for(int i=0; i < tChild.Length; ++i)
        {
            if(objCharacter.GetComponent<Animal_Info>().isGrouping == false)
            {
                tChild[0] = objCharacter;
                break;
            }
            tChild[i] = objCharacter.GetChild(i);
        }

        // 동물 시작 할 때 동물들 달리기 애니메이션 플레이 
        for (int i = 0; i < tChild.Length; ++i)
        {
            // AniState_Change is repeated once per child with the same state.
            objCharacter.GetComponent<Animal_Info>().AniState_Change(ECharacterAnimation.RUN);
            Character_Ani_State(tChild[i], ECharacterAnimation.RUN);
        }


        float isJumpTimer = 0;

        while (true)
        {
            // Targets are temporary GameObjects, so the current one is destroyed before quitting.
            if (objCharacter.gameObject.activeSelf == false)
            {
                //현재 목표 포인트 삭제
                Destroy(pTargetWay.gameObject);
                yield break;
            }


            // 목표와 플레이어의 거리만큼 각각 벡터빼준 뒤 노멀라이즈, 단위벡터 변환
            // 위에서 구한 벡터로 회전 시켜주고, 이동시켜준다.
            Vector3 vLootVector = (pTargetWay.transform.position - objCharacter.transform.position).normalized;
            Quaternion qLookat = Quaternion.LookRotation(vLootVector);
            objCharacter.transform.rotation = Quaternion.Slerp(objCharacter.transform.rotation
                , qLookat, m_fRotateSpeed * Time.deltaTime);
            objCharacter.transform.position = Vector3.MoveTowards(objCharacter.transform.position, pTargetWay.transform.position, m_fMoveSpeed * Time.deltaTime);

            //search point 
            if (Vector3.Distance(objCharacter.transform.position, pTargetWay.transform.position) < 1.0f)
            {
                //현재 위치에서 포인트 삭제
                Destroy(pTargetWay.gameObject);

                //일정시간지나면 다음 포인트로 이동
                pTargetWay = NextWayPoint(ECharacterType.ANIMAL, objCharacter);
                // The jump counts frames, not seconds: 180 frames is about 3 s at 60 fps.
                isJumpTimer = 180;


                for (int i = 0; i < tChild.Length; ++i)
                {
                    objCharacter.GetComponent<Animal_Info>().AniState_Change(ECharacterAnimation.SKILL);
                    Character_Ani_State(tChild[i], ECharacterAnimation.SKILL);
                }

                yield return new WaitForSeconds(0.5f);

                while(isJumpTimer > 0 )
                {
                    // The jump follows the last heading. The target is rebuilt ahead of the
                    // current position every frame, so the animal moves straight at 5 ×
                    // m_fMoveSpeed (25 units/s).
                    objCharacter.transform.position = Vector3.MoveTowards(objCharacter.transform.position, objCharacter.transform.position + vLootVector * 10.0f, 5.0f * m_fMoveSpeed * Time.deltaTime);
                    isJumpTimer -= 1;
                    yield return null;
                }


                //만약 다음 포인트가 없다면 death 애니메이션 후 동물 비활성화
                if (pTargetWay == null)
                {
                    for (int i = 0; i < tChild.Length; ++i)
                    {
                        objCharacter.GetComponent<Animal_Info>().AniState_Change(ECharacterAnimation.DEATH);
                        Character_Ani_State(tChild[i], ECharacterAnimation.DEATH);
                    }

                    // Death plays for five seconds before the animal is hidden.
                    yield return new WaitForSeconds(5.0f);

                    objCharacter.gameObject.SetActive(false);

                    yield break;
                }

                for (int i = 0; i < tChild.Length; ++i)
                {
                    objCharacter.GetComponent<Animal_Info>().AniState_Change(ECharacterAnimation.RUN);
                    Character_Ani_State(tChild[i], ECharacterAnimation.RUN);
                }

            }

            yield return null;
        }
    }

    public bool IsNextWayPoint(Transform wCurWay)
    {
        if (wCurWay == null) return false;
        // The waypoint must carry a WayPoint component.
        if ( wCurWay.GetComponent<WayPoint>().m_tNextPoint == null) return false;

        return true;
    }


    public Transform NextWayPoint(ECharacterType nType,Transform tCharacterWay)
    {
        return NextWayPoint(null, nType, tCharacterWay);
    }

    public Transform NextWayPoint(Transform tCurWay,ECharacterType nType)
    {
        return NextWayPoint(tCurWay, nType, null);
    }

    public Transform NextWayPoint(Transform tCurWay , ECharacterType nType, Transform tCurCharacter)
    {
        Transform tTargetWay = null;

        // Troops follow the fixed next-point chain. People choose randomly among neighbours:
        // previous and next points while working, only previous points otherwise. Animals ignore
        // tCurWay and get a free point near themselves.
        switch (nType)
        {
            case ECharacterType.TROOP:
                tTargetWay = tCurWay.GetComponent<WayPoint>().m_tNextPoint;
                break;
            case ECharacterType.PEOPLE:
                if(isWorkTime)
                    tTargetWay = Random_NextWayPoint(tCurWay);
                else
                    tTargetWay = Previous_WayPoint(tCurWay);
                break;
            case ECharacterType.ANIMAL:
                tTargetWay = Ramdom_FreeWayPoint(tCurCharacter);
                break;
            default:
                tTargetWay = null;
                break;
        }
       
        return tTargetWay;
    }


    public Transform Ramdom_FreeWayPoint(Transform tCurCharacter)
    {
        // Each call creates a new empty GameObject as the target; the animal coroutine destroys it
        // once reached.
        Transform tTargetWay = new GameObject().transform;

        if (tCurCharacter == null) return null;
        if (tCurCharacter.GetComponent<Animal_Info>() == null) return null;

        //자유로운 이동 
        SeedRandomOnce();
        // X and Z are drawn between Animal_Info's min and max move bounds, and Y keeps the
        // animal's current height.
        tTargetWay.position = 
            new Vector3(UnityEngine.Random.Range(tCurCharacter.GetComponent<Animal_Info>().m_vMinMove.x
            , tCurCharacter.GetComponent<Animal_Info>().m_vMaxMove.x)
            , tCurCharacter.transform.position.y
            , UnityEngine.Random.Range(tCurCharacter.GetComponent<Animal_Info>().m_vMinMove.z
            , tCurCharacter.GetComponent<Animal_Info>().m_vMaxMove.z));

        return tTargetWay;

    }



    //다음 위치 랜덤으로 이동 할 위치 선택
    public Transform Random_NextWayPoint(Transform tCurWay)
    {
        Transform tTargetWay = null;
        int nNextLen = 0;
        // The next point counts as a candidate only while working.
        if (IsNextWayPoint(tCurWay) && isWorkTime)
        {
            nNextLen = 1;
        }


        //다음 웨이포인트가 존재하면 다음 웨이포인트 까지 고려해야됨
        int nCurLen = tCurWay.GetComponent<WayPoint>().m_tPrevPoint.Length + nNextLen;

        if (nCurLen == 0)
        {
            return null;
        }

        SeedRandomOnce();
        int nTarget = UnityEngine.Random.Range(0, nCurLen);
        

        // With no previous points the only candidate is the next point, whatever nTarget is.
        if(tCurWay.GetComponent<WayPoint>().m_tPrevPoint.Length == 0 && nNextLen == 1)
        {
            tTargetWay = tCurWay.GetComponent<WayPoint>().m_tNextPoint;
        }
        else if(nNextLen == 0)
        {
            tTargetWay = tCurWay.GetComponent<WayPoint>().m_tPrevPoint[nTarget];
        }
        else
        {
            if (nTarget == nCurLen - 1)
            {
                tTargetWay = tCurWay.GetComponent<WayPoint>().m_tNextPoint;
            }
            else
            {
                tTargetWay = tCurWay.GetComponent<WayPoint>().m_tPrevPoint[nTarget];
            }
        }

       

        return tTargetWay;

    }

    public Transform Previous_WayPoint(Transform tCurWay)
    {
        Transform tTargetWay = null;

        if (tCurWay == null) return null;

        int nCurLen = tCurWay.GetComponent<WayPoint>().m_tPrevPoint.Length;

        if (nCurLen == 0)
        {
            return null;
        }

        SeedRandomOnce();
        // Integer Random.Range excludes its upper bound, so every previous point is equally
        // likely.
        int nTarget = UnityEngine.Random.Range(0, nCurLen);

        tTargetWay = tCurWay.GetComponent<WayPoint>().m_tPrevPoint[nTarget];

        return tTargetWay;

    }

    public void WorkTimeChange(bool isWork)
    {
        // Affects only people's future choices; characters already moving keep their current
        // targets.
        isWorkTime = isWork;
    }

    public void Character_Ani_State(Transform objCharacter, ECharacterAnimation eState)
    {
        // Each state maps to a fixed clip name on the legacy Animation component. States not
        // listed play nothing.
        Animation pAni = objCharacter.GetComponent<Animation>();

        switch (eState)
        {
            case ECharacterAnimation.ATTACK:
                pAni.Play("attack");
                break;
            case ECharacterAnimation.DEATH:
                pAni.Play("death");
                break;
            case ECharacterAnimation.IDLE:
                pAni.Play("idle");
                break;
            case ECharacterAnimation.RUN:
                pAni.Play("run");
                break;
            case ECharacterAnimation.SKILL:
                pAni.Play("skill_1");
                break;
            case ECharacterAnimation.SKILL_2:
                pAni.Play("skill_2");
                break;
        }
    }
}
