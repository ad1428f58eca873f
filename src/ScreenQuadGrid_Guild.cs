/*
 * Builds and draws the translucent territory overlay for one guild on a 1200×1200 cell grid.
 * Add_Build and Remove_Build keep the set of guild buildings, keyed by nGBID. Drawing the overlay
 * takes three steps in order. Init_Grid clears the cached vertices. Set_Area is called once per
 * visible cell with that cell's four corner positions. Draw_Area then emits the cached vertices
 * through Unity's immediate-mode GL each frame. Set_Area looks up neighbouring cells to decide
 * which sides of a cell are open, and adds fading edge strips and corner pieces there. All
 * geometry stays cached until Init_Grid runs again, so changing the buildings does not update the
 * picture by itself.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ScreenQuadGrid_Guild : MgrClass
{
    /// <summary>
    /// Guild id this overlay belongs to; Equals and Get_Color compare against it.
    /// </summary>
    int                 m_nGID;
    /// <summary>
    /// Inset, in world units, of the fading strip on each open side. The strip runs from the cell
    /// edge (alpha 0.7) to this distance inside the cell (alpha 0.0).
    /// </summary>
    float               m_fGuildOutW = 2f;
    /// <summary>
    /// Buildings owned by this guild, at most one per nGBID. Later entries win in IS_Area because
    /// that search runs from the end.
    /// </summary>
    List<WC_GuildBuild> m_listBuild = new List<WC_GuildBuild>();
    
    /// <summary>
    /// Edge strips and corner pieces for non-dot buildings, four vertices per quad. Draw_Area fades
    /// each quad from its first two vertices to its last two.
    /// </summary>
    List<Vector3>       m_GuildOutLineList = new List<Vector3>();
    /// <summary>
    /// Fill quads for non-dot buildings, one four-vertex quad per covered cell. They are drawn at
    /// alpha 0.1.
    /// </summary>
    List<Vector3>       m_GuildInRectList  = new List<Vector3>();
    /// <summary>
    /// Corner-only pieces for buildings with bDot set, four vertices per quad. No straight edge
    /// strips are added for these buildings.
    /// </summary>
    List<Vector3>       m_GuildOutDotList  = new List<Vector3>();

    /// <summary>
    /// Only the guild id is set here. The vertex lists start empty, so Draw_Area draws nothing
    /// until Set_Area has run.
    /// </summary>
    public ScreenQuadGrid_Guild(int nGid)
    {
        m_nGID = nGid;
        m_fGuildOutW = 2f;
    }

    /// <summary>
    /// Overload that matches by guild id rather than by object. It lets a caller find this overlay
    /// in a collection from a plain integer.
    /// </summary>
    public bool Equals(int nGID) { return (nGID == m_nGID); }
    /// <summary>
    /// Upserts by nGBID. Any existing entry with the same id is removed first, so a re-sent
    /// building replaces its old data instead of duplicating it.
    /// </summary>
    public void Add_Build(WC_GuildBuild pBuild)
    {
        // Stops at the first match from the end. This is enough because the replace-then-add
        // pattern never leaves two entries with the same nGBID.
        for (int i = m_listBuild.Count - 1; i > -1; i--)
        {
            if (m_listBuild[i].nGBID == pBuild.nGBID)
            {
                m_listBuild.RemoveAt(i);
                break;
            }
        }
        // The new or updated building always goes last, so IS_Area, which searches backwards,
        // prefers it where buildings overlap.
        m_listBuild.Add(pBuild);
    }
    /// <summary>
    /// Removes the entry whose nGBID matches, not the same reference. A building that is not
    /// present is ignored silently.
    /// </summary>
    public void Remove_Build(WC_GuildBuild pBuild)
    {
        for (int i = m_listBuild.Count - 1; i > -1; i--)
        {
            if (m_listBuild[i].nGBID == pBuild.nGBID)
            {
                m_listBuild.RemoveAt(i);
                break;
            }
        }
    }

    /// <summary>
    /// Must be called before a fresh round of Set_Area calls. Set_Area only appends, so skipping
    /// this would draw every cell's geometry twice.
    /// </summary>
    public void Init_Grid()
    {
        m_GuildOutLineList.Clear();
        m_GuildInRectList.Clear();
        m_GuildOutDotList.Clear();
    }

    /// <summary>
    /// Returns the building covering cell (nX, nY), or null. When several buildings cover the cell,
    /// the most recently added one is returned because the loop starts at the end.
    /// </summary>
    public WC_GuildBuild IS_Area(int nX, int nY)
    {
        for (int i = m_listBuild.Count - 1; i > -1; i--)
        {
            if (m_listBuild[i].IS_Area(nX, nY))
                return m_listBuild[i];
        }
        return null;
    }

    /// <summary>
    /// Appends overlay geometry for one cell. av3Ver holds the cell corners: index 0 is (min x, min
    /// z), 2 is (min x, max z), 3 is (max x, max z) and 1 is (max x, min z). nX grows along x and
    /// nY grows along z. A side counts as closed when any of this guild's buildings covers the next
    /// cell across it. Each open side gets a strip, and each open side owns one corner: up owns 0,
    /// down owns 2, left owns 3 and right owns 1.
    /// </summary>
    public void Set_Area(Vector3[] av3Ver, int nX, int nY)
    {
        // Cells outside this guild's territory add nothing, so callers may pass every visible
        // cell.
        WC_GuildBuild pBuild = IS_Area(nX, nY);
        if (pBuild == null) return;
        // Names follow the code's own mapping: up is nX-1, down is nY+1, left is nX+1 and right is
        // nY-1. In world terms these are the min-x, max-z, max-x and min-z sides.
        bool bUp = false, bDown = false;
        bool bLeft = false, bRight = false;
        // The bounds checks keep lookups inside 0..1199. A cell on the grid border is treated as
        // having no neighbour there, so its outline is drawn along the map edge.
        if (nX > 0 && IS_Area(nX - 1, nY) != null) bUp = true;
        if (nY < 1199 && IS_Area(nX, nY + 1) != null) bDown = true;
        if (nX < 1199 && IS_Area(nX + 1, nY) != null) bLeft = true;
        if (nY > 0 && IS_Area(nX, nY - 1) != null) bRight = true;

        // l is the small overlap past a corner and s is how far edge strips stop short of a
        // corner. With s = 2.75 and a 10-unit cell, an edge strip covers the middle 4.5 units. The
        // corner pieces fill the remaining 2.75 at each end.
        float l = 1f;
        float s = 2.75f;
        // Dot buildings get only corner pieces, in m_GuildOutDotList. The else branch adds the
        // fill quad, edge strips and the same corner logic into m_GuildOutLineList.
        if (pBuild.bDot)
        {
            // Corner 0 is handled only when the up side is open. The right side's block handles
            // corner 1, not this one.
            if (bUp == false)
            {
                if (bRight == false)
                {
                    // The diagonal cell (nX-1, nY-1) is occupied, so two pieces reach out of this
                    // cell. For av3Ver[0] = (10,0,20) the second quad runs from (9,0,20) to x 6.25
                    // and z 17..19, into the neighbouring cells. This is chosen whenever the
                    // diagonal is occupied, whatever the right side's state.
                    if (nX > 0 && nY > 0 && IS_Area(nX - 1, nY - 1) != null)
                    {
                        m_GuildOutDotList.Add(new Vector3(av3Ver[0].x - l, av3Ver[0].y, av3Ver[0].z));
                        m_GuildOutDotList.Add(new Vector3(av3Ver[0].x, av3Ver[0].y, av3Ver[0].z + s));
                        m_GuildOutDotList.Add(new Vector3(av3Ver[0].x + m_fGuildOutW, av3Ver[0].y, av3Ver[0].z + s));
                        m_GuildOutDotList.Add(new Vector3(av3Ver[0].x, av3Ver[0].y, av3Ver[0].z - l));

                        m_GuildOutDotList.Add(new Vector3(av3Ver[0].x - l, av3Ver[0].y, av3Ver[0].z));
                        m_GuildOutDotList.Add(new Vector3(av3Ver[0].x - l - s, av3Ver[0].y, av3Ver[0].z - l));
                        m_GuildOutDotList.Add(new Vector3(av3Ver[0].x - l - s, av3Ver[0].y, av3Ver[0].z - l - m_fGuildOutW));
                        m_GuildOutDotList.Add(new Vector3(av3Ver[0].x, av3Ver[0].y, av3Ver[0].z - l));
                    }
                    else
                    {
                        // Both sides meeting at corner 0 are open, so two quads close the outer
                        // corner. For av3Ver[0] = (10,0,20) the first is (11,0,21), (10,0,22.75),
                        // (12,0,22.75), (12.75,0,20). It joins the up strip's end to the right
                        // strip's end.
                        m_GuildOutDotList.Add(new Vector3(av3Ver[0].x + l, av3Ver[0].y, av3Ver[0].z + l));
                        m_GuildOutDotList.Add(new Vector3(av3Ver[0].x, av3Ver[0].y, av3Ver[0].z + s));
                        m_GuildOutDotList.Add(new Vector3(av3Ver[0].x + m_fGuildOutW, av3Ver[0].y, av3Ver[0].z + s));
                        m_GuildOutDotList.Add(new Vector3(av3Ver[0].x + s, av3Ver[0].y, av3Ver[0].z));

                        m_GuildOutDotList.Add(new Vector3(av3Ver[0].x + l, av3Ver[0].y, av3Ver[0].z + l));
                        m_GuildOutDotList.Add(new Vector3(av3Ver[0].x + s, av3Ver[0].y, av3Ver[0].z));
                        m_GuildOutDotList.Add(new Vector3(av3Ver[0].x + s, av3Ver[0].y, av3Ver[0].z + m_fGuildOutW));
                        m_GuildOutDotList.Add(new Vector3(av3Ver[0].x, av3Ver[0].y, av3Ver[0].z + s));
                    }
                }
                else
                {
                    // Same diagonal pieces as the open-right case above. When the diagonal is
                    // occupied, the state of the right neighbour does not change the geometry.
                    if (nX > 0 && nY > 0 && IS_Area(nX - 1, nY - 1) != null)
                    {
                        m_GuildOutDotList.Add(new Vector3(av3Ver[0].x - l, av3Ver[0].y, av3Ver[0].z));
                        m_GuildOutDotList.Add(new Vector3(av3Ver[0].x, av3Ver[0].y, av3Ver[0].z + s));
                        m_GuildOutDotList.Add(new Vector3(av3Ver[0].x + m_fGuildOutW, av3Ver[0].y, av3Ver[0].z + s));
                        m_GuildOutDotList.Add(new Vector3(av3Ver[0].x, av3Ver[0].y, av3Ver[0].z - l));

                        m_GuildOutDotList.Add(new Vector3(av3Ver[0].x - l, av3Ver[0].y, av3Ver[0].z));
                        m_GuildOutDotList.Add(new Vector3(av3Ver[0].x - l - s, av3Ver[0].y, av3Ver[0].z - l));
                        m_GuildOutDotList.Add(new Vector3(av3Ver[0].x - l - s, av3Ver[0].y, av3Ver[0].z - l - m_fGuildOutW));
                        m_GuildOutDotList.Add(new Vector3(av3Ver[0].x, av3Ver[0].y, av3Ver[0].z - l));
                    }
                    else
                    {
                        // The right side is closed and the diagonal is empty, so the up strip
                        // continues straight past corner 0. With av3Ver[0].z = 20 it spans z
                        // 16.25..22.75 at width 2. It crosses into the neighbour at nY-1 and meets
                        // that cell's own strip.
                        m_GuildOutDotList.Add(new Vector3(av3Ver[0].x, av3Ver[0].y, av3Ver[0].z - l - s));
                        m_GuildOutDotList.Add(new Vector3(av3Ver[0].x, av3Ver[0].y, av3Ver[0].z + s));
                        m_GuildOutDotList.Add(new Vector3(av3Ver[0].x + m_fGuildOutW, av3Ver[0].y, av3Ver[0].z + s));
                        m_GuildOutDotList.Add(new Vector3(av3Ver[0].x + m_fGuildOutW, av3Ver[0].y, av3Ver[0].z - l - s));
                    }
                }
            }
            // Corner 2 at (min x, max z) belongs to the down side. Its convex, diagonal and
            // straight-through cases mirror corner 0's, rotated to this corner.
            if (bDown == false)
            {
                if (bUp == false)
                {
                    // The diagonal cell checked for corner 2 is (nX-1, nY+1). Its pieces extend to
                    // -l in x and to l + s in z from av3Ver[2].
                    if (nX > 0 && nY < 1199 && IS_Area(nX - 1, nY + 1) != null)
                    {
                        m_GuildOutDotList.Add(new Vector3(av3Ver[2].x, av3Ver[2].y, av3Ver[2].z + l));
                        m_GuildOutDotList.Add(new Vector3(av3Ver[2].x + s, av3Ver[2].y, av3Ver[2].z));
                        m_GuildOutDotList.Add(new Vector3(av3Ver[2].x + s, av3Ver[2].y, av3Ver[2].z - m_fGuildOutW));
                        m_GuildOutDotList.Add(new Vector3(av3Ver[2].x - l, av3Ver[2].y, av3Ver[2].z));

                        m_GuildOutDotList.Add(new Vector3(av3Ver[2].x, av3Ver[2].y, av3Ver[2].z + l));
                        m_GuildOutDotList.Add(new Vector3(av3Ver[2].x - l, av3Ver[2].y, av3Ver[2].z + l + s));
                        m_GuildOutDotList.Add(new Vector3(av3Ver[2].x - l - m_fGuildOutW, av3Ver[2].y, av3Ver[2].z + l + s));
                        m_GuildOutDotList.Add(new Vector3(av3Ver[2].x - l, av3Ver[2].y, av3Ver[2].z));
                    }
                    else
                    {
                        // Both the down and up sides are open here, so two quads close the outer
                        // corner at av3Ver[2]. They meet the up strip end at z - s and the down
                        // strip end at x + s.
                        m_GuildOutDotList.Add(new Vector3(av3Ver[2].x + l, av3Ver[2].y, av3Ver[2].z - l));
                        m_GuildOutDotList.Add(new Vector3(av3Ver[2].x + s, av3Ver[2].y, av3Ver[2].z));
                        m_GuildOutDotList.Add(new Vector3(av3Ver[2].x + s, av3Ver[2].y, av3Ver[2].z - m_fGuildOutW));
                        m_GuildOutDotList.Add(new Vector3(av3Ver[2].x, av3Ver[2].y, av3Ver[2].z - s));

                        m_GuildOutDotList.Add(new Vector3(av3Ver[2].x + l, av3Ver[2].y, av3Ver[2].z - l));
                        m_GuildOutDotList.Add(new Vector3(av3Ver[2].x, av3Ver[2].y, av3Ver[2].z - s));
                        m_GuildOutDotList.Add(new Vector3(av3Ver[2].x + m_fGuildOutW, av3Ver[2].y, av3Ver[2].z - s));
                        m_GuildOutDotList.Add(new Vector3(av3Ver[2].x + s, av3Ver[2].y, av3Ver[2].z));
                    }
                }
                else
                {
                    // The up side is closed and the diagonal is occupied, so the same outward
                    // pieces are used as when the up side is open.
                    if (nX > 0 && nY < 1199 && IS_Area(nX - 1, nY + 1) != null)
                    {
                        m_GuildOutDotList.Add(new Vector3(av3Ver[2].x, av3Ver[2].y, av3Ver[2].z + l));
                        m_GuildOutDotList.Add(new Vector3(av3Ver[2].x + s, av3Ver[2].y, av3Ver[2].z));
                        m_GuildOutDotList.Add(new Vector3(av3Ver[2].x + s, av3Ver[2].y, av3Ver[2].z - m_fGuildOutW));
                        m_GuildOutDotList.Add(new Vector3(av3Ver[2].x - l, av3Ver[2].y, av3Ver[2].z));

                        m_GuildOutDotList.Add(new Vector3(av3Ver[2].x, av3Ver[2].y, av3Ver[2].z + l));
                        m_GuildOutDotList.Add(new Vector3(av3Ver[2].x - l, av3Ver[2].y, av3Ver[2].z + l + s));
                        m_GuildOutDotList.Add(new Vector3(av3Ver[2].x - l - m_fGuildOutW, av3Ver[2].y, av3Ver[2].z + l + s));
                        m_GuildOutDotList.Add(new Vector3(av3Ver[2].x - l, av3Ver[2].y, av3Ver[2].z));
                    }
                    else
                    {
                        // The up side is closed with no diagonal, so the down strip runs straight
                        // past corner 2. It spans x from av3Ver[2].x - l - s to av3Ver[2].x + s,
                        // into the cell at nX-1.
                        m_GuildOutDotList.Add(new Vector3(av3Ver[2].x - l - s, av3Ver[2].y, av3Ver[2].z));
                        m_GuildOutDotList.Add(new Vector3(av3Ver[2].x + s, av3Ver[2].y, av3Ver[2].z));
                        m_GuildOutDotList.Add(new Vector3(av3Ver[2].x + s, av3Ver[2].y, av3Ver[2].z - m_fGuildOutW));
                        m_GuildOutDotList.Add(new Vector3(av3Ver[2].x - l - s, av3Ver[2].y, av3Ver[2].z - m_fGuildOutW));
                    }
                }
            }
            // Corner 3 at (max x, max z) belongs to the left side, with the down side as its
            // partner. Its cases mirror the others, with the signs flipped for this corner.
            if (bLeft == false)
            {
                if (bDown == false)
                {
                    // The diagonal cell checked for corner 3 is (nX+1, nY+1). Its pieces reach +l
                    // + s in x and +l in z past the corner.
                    if (nX < 1199 && nY < 1199 && IS_Area(nX + 1, nY + 1) != null)
                    {
                        m_GuildOutDotList.Add(new Vector3(av3Ver[3].x + l, av3Ver[3].y, av3Ver[3].z));
                        m_GuildOutDotList.Add(new Vector3(av3Ver[3].x, av3Ver[3].y, av3Ver[3].z - s));
                        m_GuildOutDotList.Add(new Vector3(av3Ver[3].x - m_fGuildOutW, av3Ver[3].y, av3Ver[3].z - s));
                        m_GuildOutDotList.Add(new Vector3(av3Ver[3].x, av3Ver[3].y, av3Ver[3].z + l));

                        m_GuildOutDotList.Add(new Vector3(av3Ver[3].x + l, av3Ver[3].y, av3Ver[3].z));
                        m_GuildOutDotList.Add(new Vector3(av3Ver[3].x + l + s, av3Ver[3].y, av3Ver[3].z + l));
                        m_GuildOutDotList.Add(new Vector3(av3Ver[3].x + l + s, av3Ver[3].y, av3Ver[3].z + l + m_fGuildOutW));
                        m_GuildOutDotList.Add(new Vector3(av3Ver[3].x, av3Ver[3].y, av3Ver[3].z + l));
                    }
                    else
                    {
                        // Both the left and down sides are open, so two quads close the outer
                        // corner at av3Ver[3]. They are inset by s along each side to meet both
                        // strips' ends.
                        m_GuildOutDotList.Add(new Vector3(av3Ver[3].x - l, av3Ver[3].y, av3Ver[3].z - l));
                        m_GuildOutDotList.Add(new Vector3(av3Ver[3].x, av3Ver[3].y, av3Ver[3].z - s));
                        m_GuildOutDotList.Add(new Vector3(av3Ver[3].x - m_fGuildOutW, av3Ver[3].y, av3Ver[3].z - s));
                        m_GuildOutDotList.Add(new Vector3(av3Ver[3].x - s, av3Ver[3].y, av3Ver[3].z));

                        m_GuildOutDotList.Add(new Vector3(av3Ver[3].x - l, av3Ver[3].y, av3Ver[3].z - l));
                        m_GuildOutDotList.Add(new Vector3(av3Ver[3].x - s, av3Ver[3].y, av3Ver[3].z));
                        m_GuildOutDotList.Add(new Vector3(av3Ver[3].x - s, av3Ver[3].y, av3Ver[3].z - m_fGuildOutW));
                        m_GuildOutDotList.Add(new Vector3(av3Ver[3].x, av3Ver[3].y, av3Ver[3].z - s));
                    }
                }
                else
                {
                    // The down side is closed and the diagonal is occupied, so the outward pieces
                    // are the same as when the down side is open.
                    if (nX < 1199 && nY < 1199 && IS_Area(nX + 1, nY + 1) != null)
                    {
                        m_GuildOutDotList.Add(new Vector3(av3Ver[3].x + l, av3Ver[3].y, av3Ver[3].z));
                        m_GuildOutDotList.Add(new Vector3(av3Ver[3].x, av3Ver[3].y, av3Ver[3].z - s));
                        m_GuildOutDotList.Add(new Vector3(av3Ver[3].x - m_fGuildOutW, av3Ver[3].y, av3Ver[3].z - s));
                        m_GuildOutDotList.Add(new Vector3(av3Ver[3].x, av3Ver[3].y, av3Ver[3].z + l));

                        m_GuildOutDotList.Add(new Vector3(av3Ver[3].x + l, av3Ver[3].y, av3Ver[3].z));
                        m_GuildOutDotList.Add(new Vector3(av3Ver[3].x + l + s, av3Ver[3].y, av3Ver[3].z + l));
                        m_GuildOutDotList.Add(new Vector3(av3Ver[3].x + l + s, av3Ver[3].y, av3Ver[3].z + l + m_fGuildOutW));
                        m_GuildOutDotList.Add(new Vector3(av3Ver[3].x, av3Ver[3].y, av3Ver[3].z + l));
                    }
                    else
                    {
                        // The down side is closed with no diagonal, so the left strip extends
                        // through corner 3 from z - s to z + l + s.
                        m_GuildOutDotList.Add(new Vector3(av3Ver[3].x, av3Ver[3].y, av3Ver[3].z + l + s));
                        m_GuildOutDotList.Add(new Vector3(av3Ver[3].x, av3Ver[3].y, av3Ver[3].z - s));
                        m_GuildOutDotList.Add(new Vector3(av3Ver[3].x - m_fGuildOutW, av3Ver[3].y, av3Ver[3].z - s));
                        m_GuildOutDotList.Add(new Vector3(av3Ver[3].x - m_fGuildOutW, av3Ver[3].y, av3Ver[3].z + l + s));
                    }
                }
            }
            // Corner 1 at (max x, min z) belongs to the right side, with the left side as its
            // partner.
            if (bRight == false)
            {
                if (bLeft == false)
                {
                    // The diagonal cell checked for corner 1 is (nX+1, nY-1). Its pieces reach +l
                    // + W in x and -l - s in z from av3Ver[1].
                    if (nX < 1199 && nY > 0 && IS_Area(nX + 1, nY - 1) != null)
                    {
                        m_GuildOutDotList.Add(new Vector3(av3Ver[1].x, av3Ver[1].y, av3Ver[1].z - l));
                        m_GuildOutDotList.Add(new Vector3(av3Ver[1].x - s, av3Ver[1].y, av3Ver[1].z));
                        m_GuildOutDotList.Add(new Vector3(av3Ver[1].x - s, av3Ver[1].y, av3Ver[1].z + m_fGuildOutW));
                        m_GuildOutDotList.Add(new Vector3(av3Ver[1].x + l, av3Ver[1].y, av3Ver[1].z));

                        m_GuildOutDotList.Add(new Vector3(av3Ver[1].x, av3Ver[1].y, av3Ver[1].z - l));
                        m_GuildOutDotList.Add(new Vector3(av3Ver[1].x + l, av3Ver[1].y, av3Ver[1].z - l - s));
                        m_GuildOutDotList.Add(new Vector3(av3Ver[1].x + l + m_fGuildOutW, av3Ver[1].y, av3Ver[1].z - l - s));
                        m_GuildOutDotList.Add(new Vector3(av3Ver[1].x + l, av3Ver[1].y, av3Ver[1].z));
                    }
                    else
                    {
                        // Both the right and left sides are open, so two quads close the outer
                        // corner at av3Ver[1]. They connect the ends of both strips, each inset by
                        // s.
                        m_GuildOutDotList.Add(new Vector3(av3Ver[1].x - l, av3Ver[1].y, av3Ver[1].z + l));
                        m_GuildOutDotList.Add(new Vector3(av3Ver[1].x - s, av3Ver[1].y, av3Ver[1].z));
                        m_GuildOutDotList.Add(new Vector3(av3Ver[1].x - s, av3Ver[1].y, av3Ver[1].z + m_fGuildOutW));
                        m_GuildOutDotList.Add(new Vector3(av3Ver[1].x, av3Ver[1].y, av3Ver[1].z + s));

                        m_GuildOutDotList.Add(new Vector3(av3Ver[1].x - l, av3Ver[1].y, av3Ver[1].z + l));
                        m_GuildOutDotList.Add(new Vector3(av3Ver[1].x, av3Ver[1].y, av3Ver[1].z + s));
                        m_GuildOutDotList.Add(new Vector3(av3Ver[1].x - m_fGuildOutW, av3Ver[1].y, av3Ver[1].z + s));
                        m_GuildOutDotList.Add(new Vector3(av3Ver[1].x - s, av3Ver[1].y, av3Ver[1].z));
                    }
                }
                else
                {
                    // The left side is closed and the diagonal is occupied, so the outward pieces
                    // are the same as in the open case above.
                    if (nX < 1199 && nY > 0 && IS_Area(nX + 1, nY - 1) != null)
                    {
                        m_GuildOutDotList.Add(new Vector3(av3Ver[1].x, av3Ver[1].y, av3Ver[1].z - l));
                        m_GuildOutDotList.Add(new Vector3(av3Ver[1].x - s, av3Ver[1].y, av3Ver[1].z));
                        m_GuildOutDotList.Add(new Vector3(av3Ver[1].x - s, av3Ver[1].y, av3Ver[1].z + m_fGuildOutW));
                        m_GuildOutDotList.Add(new Vector3(av3Ver[1].x + l, av3Ver[1].y, av3Ver[1].z));

                        m_GuildOutDotList.Add(new Vector3(av3Ver[1].x, av3Ver[1].y, av3Ver[1].z - l));
                        m_GuildOutDotList.Add(new Vector3(av3Ver[1].x + l, av3Ver[1].y, av3Ver[1].z - l - s));
                        m_GuildOutDotList.Add(new Vector3(av3Ver[1].x + l + m_fGuildOutW, av3Ver[1].y, av3Ver[1].z - l - s));
                        m_GuildOutDotList.Add(new Vector3(av3Ver[1].x + l, av3Ver[1].y, av3Ver[1].z));
                    }
                    else
                    {
                        // The left side is closed with no diagonal, so the right strip extends
                        // through corner 1 to x + l + s, into the cell at nX+1.
                        m_GuildOutDotList.Add(new Vector3(av3Ver[1].x + l + s, av3Ver[1].y, av3Ver[1].z));
                        m_GuildOutDotList.Add(new Vector3(av3Ver[1].x - s, av3Ver[1].y, av3Ver[1].z));
                        m_GuildOutDotList.Add(new Vector3(av3Ver[1].x - s, av3Ver[1].y, av3Ver[1].z + m_fGuildOutW));
                        m_GuildOutDotList.Add(new Vector3(av3Ver[1].x + l + s, av3Ver[1].y, av3Ver[1].z + m_fGuildOutW));
                    }
                }
            }
        }
        else
        {
            // This fill quad reaches l past the cell on the max-x and max-z sides. For a 10-unit
            // cell at av3Ver[0] = (10,0,20) it spans x 10..21 and z 20..31, overlapping the next
            // cells.
            m_GuildInRectList.Add(new Vector3(av3Ver[0].x, av3Ver[0].y, av3Ver[0].z));
            m_GuildInRectList.Add(new Vector3(av3Ver[2].x, av3Ver[2].y, av3Ver[2].z + l));
            m_GuildInRectList.Add(new Vector3(av3Ver[3].x + l, av3Ver[3].y, av3Ver[3].z + l));
            m_GuildInRectList.Add(new Vector3(av3Ver[1].x + l, av3Ver[1].y, av3Ver[1].z));

            // Up side open: a strip along the min-x edge is added, followed by corner 0.
            if (bUp == false)
            {
                // For av3Ver[0] = (10,0,20) and av3Ver[2] = (10,0,30) this quad is (10,0,22.75),
                // (10,0,27.25), (12,0,27.25), (12,0,22.75). The first two vertices sit on the edge
                // and are drawn opaque; the last two are 2 units inside and drawn transparent.
                m_GuildOutLineList.Add(new Vector3(av3Ver[0].x, av3Ver[0].y, av3Ver[0].z + s));
                m_GuildOutLineList.Add(new Vector3(av3Ver[2].x, av3Ver[2].y, av3Ver[2].z - s));
                m_GuildOutLineList.Add(new Vector3(av3Ver[2].x + m_fGuildOutW, av3Ver[2].y, av3Ver[2].z - s));
                m_GuildOutLineList.Add(new Vector3(av3Ver[0].x + m_fGuildOutW, av3Ver[0].y, av3Ver[0].z + s));

                // The corner 0 cases from here on repeat the dot branch exactly, but add into
                // m_GuildOutLineList. A change to one copy must also be made in the other.
                if (bRight == false)
                {
                    if (nX > 0 && nY > 0 && IS_Area(nX - 1, nY - 1) != null)
                    {
                        m_GuildOutLineList.Add(new Vector3(av3Ver[0].x - l, av3Ver[0].y, av3Ver[0].z));
                        m_GuildOutLineList.Add(new Vector3(av3Ver[0].x, av3Ver[0].y, av3Ver[0].z + s));
                        m_GuildOutLineList.Add(new Vector3(av3Ver[0].x + m_fGuildOutW, av3Ver[0].y, av3Ver[0].z + s));
                        m_GuildOutLineList.Add(new Vector3(av3Ver[0].x, av3Ver[0].y, av3Ver[0].z - l));

                        m_GuildOutLineList.Add(new Vector3(av3Ver[0].x - l, av3Ver[0].y, av3Ver[0].z));
                        m_GuildOutLineList.Add(new Vector3(av3Ver[0].x - l - s, av3Ver[0].y, av3Ver[0].z - l));
                        m_GuildOutLineList.Add(new Vector3(av3Ver[0].x - l - s, av3Ver[0].y, av3Ver[0].z - l - m_fGuildOutW));
                        m_GuildOutLineList.Add(new Vector3(av3Ver[0].x, av3Ver[0].y, av3Ver[0].z - l));
                    }
                    else
                    {
                        m_GuildOutLineList.Add(new Vector3(av3Ver[0].x + l, av3Ver[0].y, av3Ver[0].z + l));
                        m_GuildOutLineList.Add(new Vector3(av3Ver[0].x, av3Ver[0].y, av3Ver[0].z + s));
                        m_GuildOutLineList.Add(new Vector3(av3Ver[0].x + m_fGuildOutW, av3Ver[0].y, av3Ver[0].z + s));
                        m_GuildOutLineList.Add(new Vector3(av3Ver[0].x + s, av3Ver[0].y, av3Ver[0].z));

                        m_GuildOutLineList.Add(new Vector3(av3Ver[0].x + l, av3Ver[0].y, av3Ver[0].z + l));
                        m_GuildOutLineList.Add(new Vector3(av3Ver[0].x + s, av3Ver[0].y, av3Ver[0].z));
                        m_GuildOutLineList.Add(new Vector3(av3Ver[0].x + s, av3Ver[0].y, av3Ver[0].z + m_fGuildOutW));
                        m_GuildOutLineList.Add(new Vector3(av3Ver[0].x, av3Ver[0].y, av3Ver[0].z + s));
                    }
                }
                else
                {
                    if (nX > 0 && nY > 0 && IS_Area(nX - 1, nY - 1) != null)
                    {
                        m_GuildOutLineList.Add(new Vector3(av3Ver[0].x - l, av3Ver[0].y, av3Ver[0].z));
                        m_GuildOutLineList.Add(new Vector3(av3Ver[0].x, av3Ver[0].y, av3Ver[0].z + s));
                        m_GuildOutLineList.Add(new Vector3(av3Ver[0].x + m_fGuildOutW, av3Ver[0].y, av3Ver[0].z + s));
                        m_GuildOutLineList.Add(new Vector3(av3Ver[0].x, av3Ver[0].y, av3Ver[0].z - l));

                        m_GuildOutLineList.Add(new Vector3(av3Ver[0].x - l, av3Ver[0].y, av3Ver[0].z));
                        m_GuildOutLineList.Add(new Vector3(av3Ver[0].x - l - s, av3Ver[0].y, av3Ver[0].z - l));
                        m_GuildOutLineList.Add(new Vector3(av3Ver[0].x - l - s, av3Ver[0].y, av3Ver[0].z - l - m_fGuildOutW));
                        m_GuildOutLineList.Add(new Vector3(av3Ver[0].x, av3Ver[0].y, av3Ver[0].z - l));
                    }
                    else
                    {
                        m_GuildOutLineList.Add(new Vector3(av3Ver[0].x, av3Ver[0].y, av3Ver[0].z - l - s));
                        m_GuildOutLineList.Add(new Vector3(av3Ver[0].x, av3Ver[0].y, av3Ver[0].z + s));
                        m_GuildOutLineList.Add(new Vector3(av3Ver[0].x + m_fGuildOutW, av3Ver[0].y, av3Ver[0].z + s));
                        m_GuildOutLineList.Add(new Vector3(av3Ver[0].x + m_fGuildOutW, av3Ver[0].y, av3Ver[0].z - l - s));
                    }
                }
            }
            // Down side open: a strip along the max-z edge is added, inset s from corners 2 and 3,
            // fading toward -z. Corner 2 follows.
            if (bDown == false)
            {
                // The vertex order is edge, edge, inner, inner. Draw_Area depends on this order to
                // apply alpha 0.7 to the first pair and 0.0 to the second.
                m_GuildOutLineList.Add(new Vector3(av3Ver[2].x + s, av3Ver[2].y, av3Ver[2].z));
                m_GuildOutLineList.Add(new Vector3(av3Ver[3].x - s, av3Ver[3].y, av3Ver[3].z));
                m_GuildOutLineList.Add(new Vector3(av3Ver[3].x - s, av3Ver[3].y, av3Ver[3].z - m_fGuildOutW));
                m_GuildOutLineList.Add(new Vector3(av3Ver[2].x + s, av3Ver[2].y, av3Ver[2].z - m_fGuildOutW));

                // These corner 2 cases are identical to those in the dot branch.
                if (bUp == false)
                {
                    if (nX > 0 && nY < 1199 && IS_Area(nX - 1, nY + 1) != null)
                    {
                        m_GuildOutLineList.Add(new Vector3(av3Ver[2].x, av3Ver[2].y, av3Ver[2].z + l));
                        m_GuildOutLineList.Add(new Vector3(av3Ver[2].x + s, av3Ver[2].y, av3Ver[2].z));
                        m_GuildOutLineList.Add(new Vector3(av3Ver[2].x + s, av3Ver[2].y, av3Ver[2].z - m_fGuildOutW));
                        m_GuildOutLineList.Add(new Vector3(av3Ver[2].x - l, av3Ver[2].y, av3Ver[2].z));

                        m_GuildOutLineList.Add(new Vector3(av3Ver[2].x, av3Ver[2].y, av3Ver[2].z + l));
                        m_GuildOutLineList.Add(new Vector3(av3Ver[2].x - l, av3Ver[2].y, av3Ver[2].z + l + s));
                        m_GuildOutLineList.Add(new Vector3(av3Ver[2].x - l - m_fGuildOutW, av3Ver[2].y, av3Ver[2].z + l + s));
                        m_GuildOutLineList.Add(new Vector3(av3Ver[2].x - l, av3Ver[2].y, av3Ver[2].z));
                    }
                    else
                    {
                        m_GuildOutLineList.Add(new Vector3(av3Ver[2].x + l, av3Ver[2].y, av3Ver[2].z - l));
                        m_GuildOutLineList.Add(new Vector3(av3Ver[2].x + s, av3Ver[2].y, av3Ver[2].z));
                        m_GuildOutLineList.Add(new Vector3(av3Ver[2].x + s, av3Ver[2].y, av3Ver[2].z - m_fGuildOutW));
                        m_GuildOutLineList.Add(new Vector3(av3Ver[2].x, av3Ver[2].y, av3Ver[2].z - s));

                        m_GuildOutLineList.Add(new Vector3(av3Ver[2].x + l, av3Ver[2].y, av3Ver[2].z - l));
                        m_GuildOutLineList.Add(new Vector3(av3Ver[2].x, av3Ver[2].y, av3Ver[2].z - s));
                        m_GuildOutLineList.Add(new Vector3(av3Ver[2].x + m_fGuildOutW, av3Ver[2].y, av3Ver[2].z - s));
                        m_GuildOutLineList.Add(new Vector3(av3Ver[2].x + s, av3Ver[2].y, av3Ver[2].z));
                    }
                }
                else
                {
                    if (nX > 0 && nY < 1199 && IS_Area(nX - 1, nY + 1) != null)
                    {
                        m_GuildOutLineList.Add(new Vector3(av3Ver[2].x, av3Ver[2].y, av3Ver[2].z + l));
                        m_GuildOutLineList.Add(new Vector3(av3Ver[2].x + s, av3Ver[2].y, av3Ver[2].z));
                        m_GuildOutLineList.Add(new Vector3(av3Ver[2].x + s, av3Ver[2].y, av3Ver[2].z - m_fGuildOutW));
                        m_GuildOutLineList.Add(new Vector3(av3Ver[2].x - l, av3Ver[2].y, av3Ver[2].z));

                        m_GuildOutLineList.Add(new Vector3(av3Ver[2].x, av3Ver[2].y, av3Ver[2].z + l));
                        m_GuildOutLineList.Add(new Vector3(av3Ver[2].x - l, av3Ver[2].y, av3Ver[2].z + l + s));
                        m_GuildOutLineList.Add(new Vector3(av3Ver[2].x - l - m_fGuildOutW, av3Ver[2].y, av3Ver[2].z + l + s));
                        m_GuildOutLineList.Add(new Vector3(av3Ver[2].x - l, av3Ver[2].y, av3Ver[2].z));
                    }
                    else
                    {
                        m_GuildOutLineList.Add(new Vector3(av3Ver[2].x - l - s, av3Ver[2].y, av3Ver[2].z));
                        m_GuildOutLineList.Add(new Vector3(av3Ver[2].x + s, av3Ver[2].y, av3Ver[2].z));
                        m_GuildOutLineList.Add(new Vector3(av3Ver[2].x + s, av3Ver[2].y, av3Ver[2].z - m_fGuildOutW));
                        m_GuildOutLineList.Add(new Vector3(av3Ver[2].x - l - s, av3Ver[2].y, av3Ver[2].z - m_fGuildOutW));
                    }
                }
            }
            // Left side open: a strip along the max-x edge is added, fading toward -x. Corner 3
            // follows, with cases identical to the dot branch.
            if (bLeft == false)
            {
                m_GuildOutLineList.Add(new Vector3(av3Ver[3].x, av3Ver[3].y, av3Ver[3].z - s));
                m_GuildOutLineList.Add(new Vector3(av3Ver[1].x, av3Ver[1].y, av3Ver[1].z + s));
                m_GuildOutLineList.Add(new Vector3(av3Ver[1].x - m_fGuildOutW, av3Ver[1].y, av3Ver[1].z + s));
                m_GuildOutLineList.Add(new Vector3(av3Ver[3].x - m_fGuildOutW, av3Ver[3].y, av3Ver[3].z - s));

                if (bDown == false)
                {
                    if (nX < 1199 && nY < 1199 && IS_Area(nX + 1, nY + 1) != null)
                    {
                        m_GuildOutLineList.Add(new Vector3(av3Ver[3].x + l, av3Ver[3].y, av3Ver[3].z));
                        m_GuildOutLineList.Add(new Vector3(av3Ver[3].x, av3Ver[3].y, av3Ver[3].z - s));
                        m_GuildOutLineList.Add(new Vector3(av3Ver[3].x - m_fGuildOutW, av3Ver[3].y, av3Ver[3].z - s));
                        m_GuildOutLineList.Add(new Vector3(av3Ver[3].x, av3Ver[3].y, av3Ver[3].z + l));

                        m_GuildOutLineList.Add(new Vector3(av3Ver[3].x + l, av3Ver[3].y, av3Ver[3].z));
                        m_GuildOutLineList.Add(new Vector3(av3Ver[3].x + l + s, av3Ver[3].y, av3Ver[3].z + l));
                        m_GuildOutLineList.Add(new Vector3(av3Ver[3].x + l + s, av3Ver[3].y, av3Ver[3].z + l + m_fGuildOutW));
                        m_GuildOutLineList.Add(new Vector3(av3Ver[3].x, av3Ver[3].y, av3Ver[3].z + l));
                    }
                    else
                    {
                        m_GuildOutLineList.Add(new Vector3(av3Ver[3].x - l, av3Ver[3].y, av3Ver[3].z - l));
                        m_GuildOutLineList.Add(new Vector3(av3Ver[3].x, av3Ver[3].y, av3Ver[3].z - s));
                        m_GuildOutLineList.Add(new Vector3(av3Ver[3].x - m_fGuildOutW, av3Ver[3].y, av3Ver[3].z - s));
                        m_GuildOutLineList.Add(new Vector3(av3Ver[3].x - s, av3Ver[3].y, av3Ver[3].z));

                        m_GuildOutLineList.Add(new Vector3(av3Ver[3].x - l, av3Ver[3].y, av3Ver[3].z - l));
                        m_GuildOutLineList.Add(new Vector3(av3Ver[3].x - s, av3Ver[3].y, av3Ver[3].z));
                        m_GuildOutLineList.Add(new Vector3(av3Ver[3].x - s, av3Ver[3].y, av3Ver[3].z - m_fGuildOutW));
                        m_GuildOutLineList.Add(new Vector3(av3Ver[3].x, av3Ver[3].y, av3Ver[3].z - s));
                    }
                }
                else
                {
                    if (nX < 1199 && nY < 1199 && IS_Area(nX + 1, nY + 1) != null)
                    {
                        m_GuildOutLineList.Add(new Vector3(av3Ver[3].x + l, av3Ver[3].y, av3Ver[3].z));
                        m_GuildOutLineList.Add(new Vector3(av3Ver[3].x, av3Ver[3].y, av3Ver[3].z - s));
                        m_GuildOutLineList.Add(new Vector3(av3Ver[3].x - m_fGuildOutW, av3Ver[3].y, av3Ver[3].z - s));
                        m_GuildOutLineList.Add(new Vector3(av3Ver[3].x, av3Ver[3].y, av3Ver[3].z + l));

                        m_GuildOutLineList.Add(new Vector3(av3Ver[3].x + l, av3Ver[3].y, av3Ver[3].z));
                        m_GuildOutLineList.Add(new Vector3(av3Ver[3].x + l + s, av3Ver[3].y, av3Ver[3].z + l));
                        m_GuildOutLineList.Add(new Vector3(av3Ver[3].x + l + s, av3Ver[3].y, av3Ver[3].z + l + m_fGuildOutW));
                        m_GuildOutLineList.Add(new Vector3(av3Ver[3].x, av3Ver[3].y, av3Ver[3].z + l));
                    }
                    else
                    {
                        m_GuildOutLineList.Add(new Vector3(av3Ver[3].x, av3Ver[3].y, av3Ver[3].z + l + s));
                        m_GuildOutLineList.Add(new Vector3(av3Ver[3].x, av3Ver[3].y, av3Ver[3].z - s));
                        m_GuildOutLineList.Add(new Vector3(av3Ver[3].x - m_fGuildOutW, av3Ver[3].y, av3Ver[3].z - s));
                        m_GuildOutLineList.Add(new Vector3(av3Ver[3].x - m_fGuildOutW, av3Ver[3].y, av3Ver[3].z + l + s));
                    }
                }
            }
            // Right side open: a strip along the min-z edge is added, fading toward +z. Corner 1
            // follows, with cases identical to the dot branch.
            if (bRight == false)
            {
                m_GuildOutLineList.Add(new Vector3(av3Ver[1].x - s, av3Ver[1].y, av3Ver[1].z));
                m_GuildOutLineList.Add(new Vector3(av3Ver[0].x + s, av3Ver[0].y, av3Ver[0].z));
                m_GuildOutLineList.Add(new Vector3(av3Ver[0].x + s, av3Ver[0].y, av3Ver[0].z + m_fGuildOutW));
                m_GuildOutLineList.Add(new Vector3(av3Ver[1].x - s, av3Ver[1].y, av3Ver[1].z + m_fGuildOutW));

                // These corner 1 cases match the dot branch; only the target list differs.
                if (bLeft == false)
                {
                    if (nX < 1199 && nY > 0 && IS_Area(nX + 1, nY - 1) != null)
                    {
                        m_GuildOutLineList.Add(new Vector3(av3Ver[1].x, av3Ver[1].y, av3Ver[1].z - l));
                        m_GuildOutLineList.Add(new Vector3(av3Ver[1].x - s, av3Ver[1].y, av3Ver[1].z));
                        m_GuildOutLineList.Add(new Vector3(av3Ver[1].x - s, av3Ver[1].y, av3Ver[1].z + m_fGuildOutW));
                        m_GuildOutLineList.Add(new Vector3(av3Ver[1].x + l, av3Ver[1].y, av3Ver[1].z));

                        m_GuildOutLineList.Add(new Vector3(av3Ver[1].x, av3Ver[1].y, av3Ver[1].z - l));
                        m_GuildOutLineList.Add(new Vector3(av3Ver[1].x + l, av3Ver[1].y, av3Ver[1].z - l - s));
                        m_GuildOutLineList.Add(new Vector3(av3Ver[1].x + l + m_fGuildOutW, av3Ver[1].y, av3Ver[1].z - l - s));
                        m_GuildOutLineList.Add(new Vector3(av3Ver[1].x + l, av3Ver[1].y, av3Ver[1].z));
                    }
                    else
                    {
                        m_GuildOutLineList.Add(new Vector3(av3Ver[1].x - l, av3Ver[1].y, av3Ver[1].z + l));
                        m_GuildOutLineList.Add(new Vector3(av3Ver[1].x - s, av3Ver[1].y, av3Ver[1].z));
                        m_GuildOutLineList.Add(new Vector3(av3Ver[1].x - s, av3Ver[1].y, av3Ver[1].z + m_fGuildOutW));
                        m_GuildOutLineList.Add(new Vector3(av3Ver[1].x, av3Ver[1].y, av3Ver[1].z + s));

                        m_GuildOutLineList.Add(new Vector3(av3Ver[1].x - l, av3Ver[1].y, av3Ver[1].z + l));
                        m_GuildOutLineList.Add(new Vector3(av3Ver[1].x, av3Ver[1].y, av3Ver[1].z + s));
                        m_GuildOutLineList.Add(new Vector3(av3Ver[1].x - m_fGuildOutW, av3Ver[1].y, av3Ver[1].z + s));
                        m_GuildOutLineList.Add(new Vector3(av3Ver[1].x - s, av3Ver[1].y, av3Ver[1].z));
                    }
                }
                else
                {
                    if (nX < 1199 && nY > 0 && IS_Area(nX + 1, nY - 1) != null)
                    {
                        m_GuildOutLineList.Add(new Vector3(av3Ver[1].x, av3Ver[1].y, av3Ver[1].z - l));
                        m_GuildOutLineList.Add(new Vector3(av3Ver[1].x - s, av3Ver[1].y, av3Ver[1].z));
                        m_GuildOutLineList.Add(new Vector3(av3Ver[1].x - s, av3Ver[1].y, av3Ver[1].z + m_fGuildOutW));
                        m_GuildOutLineList.Add(new Vector3(av3Ver[1].x + l, av3Ver[1].y, av3Ver[1].z));

                        m_GuildOutLineList.Add(new Vector3(av3Ver[1].x, av3Ver[1].y, av3Ver[1].z - l));
                        m_GuildOutLineList.Add(new Vector3(av3Ver[1].x + l, av3Ver[1].y, av3Ver[1].z - l - s));
                        m_GuildOutLineList.Add(new Vector3(av3Ver[1].x + l + m_fGuildOutW, av3Ver[1].y, av3Ver[1].z - l - s));
                        m_GuildOutLineList.Add(new Vector3(av3Ver[1].x + l, av3Ver[1].y, av3Ver[1].z));
                    }
                    else
                    {
                        m_GuildOutLineList.Add(new Vector3(av3Ver[1].x + l + s, av3Ver[1].y, av3Ver[1].z));
                        m_GuildOutLineList.Add(new Vector3(av3Ver[1].x - s, av3Ver[1].y, av3Ver[1].z));
                        m_GuildOutLineList.Add(new Vector3(av3Ver[1].x - s, av3Ver[1].y, av3Ver[1].z + m_fGuildOutW));
                        m_GuildOutLineList.Add(new Vector3(av3Ver[1].x + l + s, av3Ver[1].y, av3Ver[1].z + m_fGuildOutW));
                    }
                }
            }
        }
    }

    /// <summary>
    /// Picks the base colour from the viewing user's relation to this guild. The guild's own id
    /// gets m_acolBG[5]. Guilds in the friendship list map FRIENDSHIP, ALLIANCE and ENEMY to
    /// indices 1, 2 and 4. Any other grade, and any unlisted guild, falls back to white. Only the
    /// RGB is used, since Draw_Area replaces alpha.
    /// </summary>
    Color Get_Color()
    {
        if (m_pUser.m_pGuild.m_nIdx == m_nGID) return m_pRes.m_acolBG[5];
        // The list is scanned from the end, and the first match decides the colour.
        for (int i = m_pUser.m_pGuild.m_listFriendship.Count - 1; i > -1; i--)
        {
            if (m_pUser.m_pGuild.m_listFriendship[i].m_nIdx == m_nGID)
            {
                switch (m_pUser.m_pGuild.m_listFriendship[i].m_eFGrade)
                {
                    case EFriendshipGrade.FRIENDSHIP: return m_pRes.m_acolBG[1];
                    case EFriendshipGrade.ALLIANCE: return m_pRes.m_acolBG[2];
                    case EFriendshipGrade.ENEMY: return m_pRes.m_acolBG[4];
                }
                // A matching entry whose grade is not one of the three handled cases returns white
                // here, without checking further entries.
                return Color.white;
            }
        }
        return Color.white;
    }

    /// <summary>
    /// Emits cached vertices only; it computes no geometry and does not call GL.Begin or GL.End.
    /// Unity requires GL.Vertex to be called between GL.Begin and GL.End, so the caller must open
    /// and close that block. Vertices are consumed in groups of four.
    /// </summary>
    public void Draw_Area()
    {
        Color c = Get_Color();
        // The fill quads are drawn at a fixed alpha of 0.1, whatever alpha the chosen colour had.
        GL.Color(new Color(c.r, c.g, c.b, 0.1f));
        int nCnt = m_GuildInRectList.Count;
        for (int j = 0; j < nCnt; j++)
            GL.Vertex(m_GuildInRectList[j]);

        nCnt = m_GuildOutDotList.Count;
        // Reads i..i+3 on each pass. This relies on Set_Area only ever appending four or eight
        // vertices at a time.
        for (int i = 0; i < nCnt; i += 4)
        {
            // The opaque pair is the edge side of each strip or corner piece.
            GL.Color(new Color(c.r, c.g, c.b, 0.7f));
            GL.Vertex(m_GuildOutDotList[i]);
            GL.Vertex(m_GuildOutDotList[i + 1]);
            // The transparent pair is the inset side, which produces the inward fade over
            // m_fGuildOutW units.
            GL.Color(new Color(c.r, c.g, c.b, 0.0f));
            GL.Vertex(m_GuildOutDotList[i + 2]);
            GL.Vertex(m_GuildOutDotList[i + 3]);
        }

        // Outline quads for non-dot buildings are drawn after the corner dots, with the same 0.7
        // to 0.0 fade.
        nCnt = m_GuildOutLineList.Count;
        for (int i = 0; i < nCnt; i += 4)
        {
            GL.Color(new Color(c.r, c.g, c.b, 0.7f));
            GL.Vertex(m_GuildOutLineList[i]);
            GL.Vertex(m_GuildOutLineList[i + 1]);
            GL.Color(new Color(c.r, c.g, c.b, 0.0f));
            GL.Vertex(m_GuildOutLineList[i + 2]);
            GL.Vertex(m_GuildOutLineList[i + 3]);
        }
    }
}
