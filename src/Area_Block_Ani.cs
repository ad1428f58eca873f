/*
 * Pulses a sprite's tint between full and half alpha: red while the WorldObj given to Set_Build
 * reports a block, green otherwise. Awake caches the SpriteRenderer. Update does nothing until
 * Set_Build has supplied a building, then re-reads the block state every frame.
 */
using UnityEngine;

public class Area_Block_Ani : Mgr
{
    SpriteRenderer  m_imgArea;
    Color           m_colStart;
    Color           m_colEnd;
    int             m_nAniMode;
    float           m_fTime;
    WorldObj        m_pBuild;

    //-------------------------------------------------------------------------------------------------------
    void Awake()
    {
        m_imgArea   = GetComponent< SpriteRenderer >();
        m_fTime     = 0;
    }
    //-------------------------------------------------------------------------------------------------------
    public void     Set_Build(WorldObj pBuild)
    {
        m_pBuild    = pBuild;
        Set_Color();
    }
    void            Set_Color()
    {
        Color       col = BlockCheck();

        m_colStart  = col;
        // Only alpha differs between the two ends, so the hue stays fixed while the sprite fades
        // from opaque (red and green both have alpha 1) to half transparent.
        m_colEnd    = new Color(col.r, col.g, col.b, 0.5f);
    }
    Color           BlockCheck()
    {	
        if( m_pBuild.IS_Block() == true )       {   return Color.red;   }
        return Color.green;
    }
    //-------------------------------------------------------------------------------------------------------
    // Update is called once per frame
    void Update()
    {
        if (m_pBuild == null)
        {
            return;
        }
        //---------------------------------------------------------------
        Set_Color();

        float       fAniTime = 1.0f;

        m_fTime     += Time.smoothDeltaTime;
        if( m_fTime > fAniTime )
        {
            // Flipping the mode each second reverses the Lerp, so one full fade out and back takes
            // two seconds. Whole periods are subtracted so m_fTime stays within 0 to 1 after a
            // long frame.
            m_nAniMode  = 1 - m_nAniMode;
            while( m_fTime > fAniTime )
            {
                m_fTime     -= fAniTime;
            }
        }
        //---------------------------------------------------------------
        Color       col;

        // For example, mode 0 at m_fTime 0.25 gives alpha 0.875, and mode 1 at the same time gives
        // 0.625.
        if( m_nAniMode == 0 )   { col   = Color.Lerp(m_colStart, m_colEnd, m_fTime / fAniTime); }
        else                    { col   = Color.Lerp(m_colEnd, m_colStart, m_fTime / fAniTime); }

        m_imgArea.material.SetColor("_Color", col);
    }
}
