/*
 * Shows a wandering monster on the world map. Set_Data takes a model for the monster's level from
 * a shared asset pool, loading it on first use, and attaches a level label. A small state machine
 * (Idle, Walk, Die) runs in Update: timers from AniStateChange end Idle and Die, and Walk moves
 * the character toward a random point. The record's state overrides this: COOL plays Die and then
 * removes the monster, and ATK or ATK_IDLE hold it idle with the fight effect on.
 */
using UnityEngine;

public class WorldObj_Mon : WorldObj
{
    public WC_Monster           m_pData         = null;
    private EWorldMonAni        m_eAniState     = EWorldMonAni.Idle;
    /// <summary>
    /// This timer is shared by Idle and Die. AniStateChange sets its end, and Update waits for
    /// Get_Time(true) to fall below 1.
    /// </summary>
    private Sync_Time           m_pAniEtime     = new Sync_Time(false);
    private Animator            m_pMonAni;

    /// <summary>
    /// This is the current walk target in world space, picked within the area starting at this
    /// object's position.
    /// </summary>
    private Vector3             m_v3MonPos      = Vector3.zero;

    [SerializeField]
    private Transform           m_tfCharPostion = null;
    [SerializeField]
    private Transform           m_tfChar        = null;
    private Transform           m_tfLvEff       = null;
    /// <summary>
    /// This saves the position across disable and enable, because OnEnable zeroes the transforms
    /// first.
    /// </summary>
    private Vector3             m_posPrev;

    void Awake()
    {
        m_eType                     = EWorldObj_Type.MONSTER;
    }

    public void Set_First()
    {
    }

    void OnEnable()
    {
        // The child transforms and animation state are reset before restoring the saved position.
        // On the first enable, m_posPrev is still zero.
        transform.position          = Vector3.zero;
        m_v3MonPos                  = Vector3.zero;

        m_tfCharPostion.position    = Vector3.zero;
        m_tfCharPostion.rotation    = Quaternion.identity;

        m_tfChar.position           = Vector3.zero;
        m_tfChar.rotation           = Quaternion.identity;

        m_pAniEtime.Set_Time(0);
        m_eAniState                 = EWorldMonAni.Idle;

        transform.position          = m_posPrev;
    }

    void OnDisable()
    {
        m_posPrev = transform.position;
    }

    public void LvEff_SetActive(bool bV)
    {
        if (m_tfLvEff != null)
        {
            m_tfLvEff.gameObject.SetActive(bV);
        }
    }

    public void LvEff_Destroy()
    {
        if (m_tfLvEff != null)
        {
            Destroy(m_tfLvEff.gameObject);
        }
    }

    public void Menu_Selected(bool bV)
    {
        if (m_tfLvEff != null)
        {
        }
    }

    public void Set_Data(WC_Monster pMon)
    {
        m_pData             = pMon;
        m_pData.objLoad     = this.gameObject;
        // The timer is cleared before loading, so a pooled object reused for a new record does not
        // inherit an old Idle or Die deadline.
        m_pAniEtime.Set_Time(0);

        Load_Char();

        if (m_tfLvEff != null)
        {
            m_tfLvEff.gameObject.SetActive(true);
        }
        else
        {
            // The label is created once with the level and anchored to the wandering character
            // position. On reuse, it is only re-shown and keeps its original parameters.
            object[] param  = new object[1];
            param[0] = pMon.nLV;
            m_tfLvEff       = m_pWCObj.StartEff(EWorldEff.DEFAULT_LV, m_tfCharPostion, param, EWorldObj_Type.MONSTER);
        }
    }

    private void Load_Char()
    {
        // The asset name depends only on level, so level 7 gives "3D/World/Mon/m_7", and all
        // monsters of one level share a pool.
        string pchName              = (new System.Text.StringBuilder().AppendFormat("3D/World/Mon/m_{0}", m_pData.nLV)).ToString();
        GameObject objN;
        AssetPool pAC          = m_pUtil.Get_AssetPool(pchName);
        if (pAC == null)
        {
            //Load 3D
            pAC                     = new AssetPool();
            pAC.InitPool();
            pAC.strName             = pchName;

            string pchPath          = m_pUtil.Get_AssetName(pchName);
            // An asset bundle on disk takes priority. Unload(false) frees the bundle but keeps the
            // loaded prefab.
            if (System.IO.File.Exists(pchPath) == true)
            {
                AssetBundle assetBundle = AssetBundle.LoadFromFile(pchPath);
                if (assetBundle != null)
                {    
                    pAC.objPrefab   = assetBundle.LoadAsset("Assets/" + pchName + ".prefab") as GameObject;                    
                    assetBundle.Unload(false);
                }
            }
            
            if (pAC.objPrefab == null)
            {
                // The fallback is the Resources folder, under the same path.
                pAC.objPrefab   = Resources.Load(pchName) as GameObject;
            }

            if (pAC.objPrefab != null)
            {
                // The pool is registered only when a prefab was found. Otherwise a fresh
                // unregistered pool is built on the next load as well.
                m_pUtil.Add_AssetPool(pAC);
            }
        }

        objN                        = pAC.Pop(true);
        if (objN == null)
        {
            // When the pool has no spare instance, a new one is created from the prefab.
            objN                    = Instantiate(pAC.objPrefab) as GameObject;
        }

        // The record keeps the pool and the instance, so the model can be tied back to its pool.
        m_pData.pACChar             = pAC;
        m_pData.objLoadChar         = objN;

        objN.transform.position     = Vector3.zero;
        objN.transform.rotation     = Quaternion.identity;
        objN.transform.localRotation= Quaternion.identity;

        objN.transform.SetParent(m_tfChar);
        objN.transform.localPosition= Vector3.zero;
        // The model sits at the origin of m_tfChar, scaled 5 times.
        objN.transform.localScale   = new Vector3(5f, 5f, 5f);
        m_pMonAni                   = objN.GetComponent<Animator>();

        // MAX acts as a sentinel that differs from the record's state, so Check_FightEffAni runs
        // its switch right away with bLoad set.
        m_eobjState                     = EMapObjState.MAX;
        Check_FightEffAni(true);
    }

    void Check_FightEffAni(bool bLoad)
    {
        if (m_eobjState == m_pData.eState)
        {
            return;
        }

        // The record's state is cached so that later frames only react to changes.
        m_eobjState = m_pData.eState;
        switch (m_eobjState)
        {
        case EMapObjState.COOL:
            {
                AniStateChange(EWorldMonAni.Die);
                m_objFightEff.SetActive(false);
            }
            break;

        case EMapObjState.ATK_IDLE:
        case EMapObjState.ATK:
            {
                AniStateChange(EWorldMonAni.Idle);
                m_objFightEff.SetActive(true);

                // A monster that is already fighting gets a random spot only when first loaded,
                // and it keeps its spot when combat starts later.
                if (bLoad)
                {
                    m_tfCharPostion.position    = transform.position + 
                        new Vector3(m_pUtil.GetRandomM(0.5f, 19.5f), 0, m_pUtil.GetRandomM(0.5f,19.5f));
                }
            }
            break;

        default:
            {
                m_objFightEff.SetActive(false);
                // Outside combat, the character jumps to a random point 0.5 to 19.5 units from
                // this object on x and z.
                m_tfCharPostion.position    = transform.position + 
                    new Vector3(m_pUtil.GetRandomM(0.5f, 19.5f), 0, m_pUtil.GetRandomM(0.5f,19.5f));
                AniStateChange(m_pUtil.GetRandomM(0,1) == 1 ? EWorldMonAni.Idle : EWorldMonAni.Walk);

                m_objFightEff.SetActive(m_pData.eState == EMapObjState.ATK);
            }
            break;
        }
    }

    void Update()
    {
        Check_FightEffAni(false);

        switch (m_eAniState)
        {
        case EWorldMonAni.Idle:
            // An Idle monster switches to Walk once its timer runs out, but it stays idle while
            // the record is fighting.
            if (m_eobjState != EMapObjState.ATK && m_eobjState != EMapObjState.ATK_IDLE)
            {
                if (m_pAniEtime.Get_Time(true) < 1)
                {
                    AniStateChange(EWorldMonAni.Walk);
                }
            }
            break;

        case EWorldMonAni.Walk:
            {
                // The character moves at 5 units per second. MoveTowards lands exactly on the
                // target when it is within one step, so the exact Equals check below is reached.
                m_tfCharPostion.position = Vector3.MoveTowards(m_tfCharPostion.position, m_v3MonPos, Time.deltaTime * 5f);

                if (m_tfCharPostion.position.Equals(m_v3MonPos) == true)
                {
                    AniStateChange(m_pUtil.GetRandomM(0,1) == 1 ? EWorldMonAni.Idle : EWorldMonAni.Walk);
                }
            }
            break;

        case EWorldMonAni.Die:
            if (m_pAniEtime.Get_Time(true) < 1)
            {                
                // After Die's one-second timer, the monster is removed by its nDID.
                m_pWCObj.RemoveMonster(m_pData.nDID);
            }
            break;
        }
    }

    public void AniStateChange(EWorldMonAni eAni)
    {
        string aniTag = eAni.ToString();

        switch (eAni)
        {
        case EWorldMonAni.Idle:
            // The Idle deadline is the sync time plus 1 to 3 seconds, truncated to whole seconds.
            // For example, 1000 + 2.7 gives 1002.
            m_pAniEtime.Set_Time((int)(m_pUtil.GetCurTime_Sync() + m_pUtil.GetRandomM(1f, 3f)));
            break;

        case EWorldMonAni.Walk:
            // A new target is picked relative to this object, not to the character, so walking
            // stays inside the same box.
            m_v3MonPos                  = transform.position + new Vector3(m_pUtil.GetRandomM(0.5f, 19.5f), 0, m_pUtil.GetRandomM(0.5f,19.5f));
            m_tfChar.LookAt(m_v3MonPos);
            break;

        case EWorldMonAni.Die:
            m_pAniEtime.Set_Time((int)(m_pUtil.GetCurTime_Sync() + 1L));
            break;
        }

        // The timer and target above are set even when the animation is already playing. In that
        // case m_eAniState stays unchanged and no trigger fires.
        if (m_pUtil.IS_AniPlay_Tag(m_pMonAni, aniTag) == true)
        {
            return;
        }

        m_eAniState = eAni;
        // The trigger name is the enum name, such as "Walk", so the Animator needs triggers with
        // those names.
        m_pMonAni.SetTrigger(aniTag);
    }
}
