/*
 * Cycles the texture on a set of tree models through sixteen atlas variants, one step for each
 * ChangeTexture call. The method first advances and wraps m_nIndex. It then loads the atlas for
 * the new index from Resources. Finally it walks the direct children of this object and writes
 * that texture into the third material slot of the second child under each child whose name
 * contains "European". m_nIndex is the only state kept between calls, so the texture a call shows
 * depends on where the previous call left the index.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System;

/// <summary>
/// Sits on the parent of the tree models. Only its direct children are searched, so a "European"
/// object nested deeper in the hierarchy is not retextured.
/// </summary>
public class BG_Tree : MonoBehaviour
{
    /// <summary>
    /// Current position in the 0 to 15 cycle. It is public, so a value set in the Inspector or by
    /// another script becomes the starting point. ChangeTexture increments it before use, so with a
    /// starting value of 0 the first call shows the variant for index 1.
    /// </summary>
    public int m_nIndex = 0;

    /// <summary>
    /// Advances to the next variant and applies it. Resources.Load returns null when the path does
    /// not exist, and that null is then written into the material slot, clearing the texture
    /// instead of throwing.
    /// </summary>
    public void ChangeTexture()
    {
        // The increment comes before the range check, so the wrap happens on the call that would
        // reach 16. For example, 15 becomes 16, fails the check below and is reset to 0.
        m_nIndex++;

        // Only the upper bound is checked. A negative value, such as -3 set from outside, becomes
        // -2 and matches no case, so calls change nothing until the index climbs back to 0.
        if (m_nIndex > 15)
        {
            m_nIndex = 0;
        }

        // Left unassigned here because every case assigns it before reading it, and a value with
        // no matching case never reads it.
        Texture objTexture;
        // Reused across loop iterations; it holds only the model of the child currently being
        // processed.
        GameObject objModel = null;

        // The sixteen cases differ only in the atlas path they load; the retexturing loop after
        // the load is the same in each, so any change to that loop has to be repeated in all of
        // them.
        switch (m_nIndex)
        {
            // Index 0 uses the base atlas "Atlas 0". Indices 1 through 15 then run through 1_1 to
            // 1_3, 2_1 to 2_3, 3_1 to 3_4, 4_1 to 4_3 and 5_1 to 5_2, in that order.
            case 0:
                objTexture = Resources.Load("Map/Play/Tree_Material/European_White_Birch_Mobile_Atlas 0", typeof(Texture)) as Texture;
                // foreach over a Transform visits its direct children in sibling order. Every
                // matching child is updated, not just the first.
                foreach (Transform child in transform)
                {
                    // Ordinal, case-sensitive substring match: any child whose name merely
                    // contains "European" counts as a tree model, so renaming a child adds it to
                    // the set or removes it.
                    if (child.name.Contains("European"))
                    {
                        // The model mesh is taken to be the second child (index 1). GetChild
                        // throws when a matching tree has fewer than two children, and that aborts
                        // the call partway through the children.
                        objModel = child.GetChild(1).gameObject;
                        if (objModel != null)
                        {
                            // GetComponent returns null when the second child has no MeshRenderer,
                            // so that child must carry one.
                            MeshRenderer render = objModel.GetComponent<MeshRenderer>();
                            // Renderer.materials returns this renderer's own per-instance material
                            // copies, so the change below stays on this tree and does not touch
                            // the shared material asset.
                            Material[] m = render.materials;
                            // The atlas goes into slot 2, the third material. The renderer needs
                            // at least three materials or this index throws.
                            m[2].mainTexture = objTexture;
                            // Assigning the edited array back keeps the renderer using these
                            // materials.
                            render.materials = m;
                            
                        }
                    }
                }
                break;
            // Index 1 starts the first numbered group with 1_1.
            case 1:
                objTexture = Resources.Load("Map/Play/Tree_Material/European_White_Birch_Mobile_Atlas 1_1", typeof(Texture)) as Texture;
                foreach (Transform child in transform)
                {
                    if (child.name.Contains("European"))
                    {
                        objModel = child.GetChild(1).gameObject;
                        if (objModel != null)
                        {
                            MeshRenderer render = objModel.GetComponent<MeshRenderer>();
                            Material[] m = render.materials;
                            m[2].mainTexture = objTexture;
                            render.materials = m;
                        }
                    }
                }
                break;
            case 2:
                objTexture = Resources.Load("Map/Play/Tree_Material/European_White_Birch_Mobile_Atlas 1_2", typeof(Texture)) as Texture;
                foreach (Transform child in transform)
                {
                    if (child.name.Contains("European"))
                    {
                        objModel = child.GetChild(1).gameObject;
                        if (objModel != null)
                        {
                            MeshRenderer render = objModel.GetComponent<MeshRenderer>();
                            Material[] m = render.materials;
                            m[2].mainTexture = objTexture;
                            render.materials = m;
                        }
                    }
                }
                break;
            case 3:
                objTexture = Resources.Load("Map/Play/Tree_Material/European_White_Birch_Mobile_Atlas 1_3", typeof(Texture)) as Texture;
                foreach (Transform child in transform)
                {
                    if (child.name.Contains("European"))
                    {
                        objModel = child.GetChild(1).gameObject;
                        if (objModel != null)
                        {
                            MeshRenderer render = objModel.GetComponent<MeshRenderer>();
                            Material[] m = render.materials;
                            m[2].mainTexture = objTexture;
                            render.materials = m;
                        }
                    }
                }
                break;
            // Index 4 moves to the second group, 2_1.
            case 4:
                objTexture = Resources.Load("Map/Play/Tree_Material/European_White_Birch_Mobile_Atlas 2_1", typeof(Texture)) as Texture;
                foreach (Transform child in transform)
                {
                    if (child.name.Contains("European"))
                    {
                        objModel = child.GetChild(1).gameObject;
                        if (objModel != null)
                        {
                            MeshRenderer render = objModel.GetComponent<MeshRenderer>();
                            Material[] m = render.materials;
                            m[2].mainTexture = objTexture;
                            render.materials = m;
                        }
                    }
                }
                break;
            case 5:
                objTexture = Resources.Load("Map/Play/Tree_Material/European_White_Birch_Mobile_Atlas 2_2", typeof(Texture)) as Texture;
                foreach (Transform child in transform)
                {
                    if (child.name.Contains("European"))
                    {
                        objModel = child.GetChild(1).gameObject;
                        if (objModel != null)
                        {
                            MeshRenderer render = objModel.GetComponent<MeshRenderer>();
                            Material[] m = render.materials;
                            m[2].mainTexture = objTexture;
                            render.materials = m;
                        }
                    }
                }
                break;
            case 6:
                objTexture = Resources.Load("Map/Play/Tree_Material/European_White_Birch_Mobile_Atlas 2_3", typeof(Texture)) as Texture;
                foreach (Transform child in transform)
                {
                    if (child.name.Contains("European"))
                    {
                        objModel = child.GetChild(1).gameObject;
                        if (objModel != null)
                        {
                            MeshRenderer render = objModel.GetComponent<MeshRenderer>();
                            Material[] m = render.materials;
                            m[2].mainTexture = objTexture;
                            render.materials = m;
                        }
                    }
                }
                break;
            // Index 7 opens the third group, the only one with four variants: 3_1 to 3_4 at
            // indices 7 to 10.
            case 7:
                objTexture = Resources.Load("Map/Play/Tree_Material/European_White_Birch_Mobile_Atlas 3_1", typeof(Texture)) as Texture;
                foreach (Transform child in transform)
                {
                    if (child.name.Contains("European"))
                    {
                        objModel = child.GetChild(1).gameObject;
                        if (objModel != null)
                        {
                            MeshRenderer render = objModel.GetComponent<MeshRenderer>();
                            Material[] m = render.materials;
                            m[2].mainTexture = objTexture;
                            render.materials = m;
                        }
                    }
                }
                break;
            case 8:
                objTexture = Resources.Load("Map/Play/Tree_Material/European_White_Birch_Mobile_Atlas 3_2", typeof(Texture)) as Texture;
                foreach (Transform child in transform)
                {
                    if (child.name.Contains("European"))
                    {
                        objModel = child.GetChild(1).gameObject;
                        if (objModel != null)
                        {
                            MeshRenderer render = objModel.GetComponent<MeshRenderer>();
                            Material[] m = render.materials;
                            m[2].mainTexture = objTexture;
                            render.materials = m;
                        }
                    }
                }
                break;
            case 9:
                objTexture = Resources.Load("Map/Play/Tree_Material/European_White_Birch_Mobile_Atlas 3_3", typeof(Texture)) as Texture;
                foreach (Transform child in transform)
                {
                    if (child.name.Contains("European"))
                    {
                        objModel = child.GetChild(1).gameObject;
                        if (objModel != null)
                        {
                            MeshRenderer render = objModel.GetComponent<MeshRenderer>();
                            Material[] m = render.materials;
                            m[2].mainTexture = objTexture;
                            render.materials = m;
                        }
                    }
                }
                break;
            case 10:
                objTexture = Resources.Load("Map/Play/Tree_Material/European_White_Birch_Mobile_Atlas 3_4", typeof(Texture)) as Texture;
                foreach (Transform child in transform)
                {
                    if (child.name.Contains("European"))
                    {
                        objModel = child.GetChild(1).gameObject;
                        if (objModel != null)
                        {
                            MeshRenderer render = objModel.GetComponent<MeshRenderer>();
                            Material[] m = render.materials;
                            m[2].mainTexture = objTexture;
                            render.materials = m;
                        }
                    }
                }
                break;
            // Index 11 opens the fourth group, 4_1 to 4_3.
            case 11:
                objTexture = Resources.Load("Map/Play/Tree_Material/European_White_Birch_Mobile_Atlas 4_1", typeof(Texture)) as Texture;
                foreach (Transform child in transform)
                {
                    if (child.name.Contains("European"))
                    {
                        objModel = child.GetChild(1).gameObject;
                        if (objModel != null)
                        {
                            MeshRenderer render = objModel.GetComponent<MeshRenderer>();
                            Material[] m = render.materials;
                            m[2].mainTexture = objTexture;
                            render.materials = m;
                        }
                    }
                }
                break;
            case 12:
                objTexture = Resources.Load("Map/Play/Tree_Material/European_White_Birch_Mobile_Atlas 4_2", typeof(Texture)) as Texture;
                foreach (Transform child in transform)
                {
                    if (child.name.Contains("European"))
                    {
                        objModel = child.GetChild(1).gameObject;
                        if (objModel != null)
                        {
                            MeshRenderer render = objModel.GetComponent<MeshRenderer>();
                            Material[] m = render.materials;
                            m[2].mainTexture = objTexture;
                            render.materials = m;
                        }
                    }
                }
                break;
            case 13:
                objTexture = Resources.Load("Map/Play/Tree_Material/European_White_Birch_Mobile_Atlas 4_3", typeof(Texture)) as Texture;
                foreach (Transform child in transform)
                {
                    if (child.name.Contains("European"))
                    {
                        objModel = child.GetChild(1).gameObject;
                        if (objModel != null)
                        {
                            MeshRenderer render = objModel.GetComponent<MeshRenderer>();
                            Material[] m = render.materials;
                            m[2].mainTexture = objTexture;
                            render.materials = m;
                        }
                    }
                }
                break;
            // Index 14 opens the last group, which has just two variants, 5_1 and 5_2.
            case 14:
                objTexture = Resources.Load("Map/Play/Tree_Material/European_White_Birch_Mobile_Atlas 5_1", typeof(Texture)) as Texture;
                foreach (Transform child in transform)
                {
                    if (child.name.Contains("European"))
                    {
                        objModel = child.GetChild(1).gameObject;
                        if (objModel != null)
                        {
                            MeshRenderer render = objModel.GetComponent<MeshRenderer>();
                            Material[] m = render.materials;
                            m[2].mainTexture = objTexture;
                            render.materials = m;
                        }
                    }
                }
                break;
            // Index 15 is the final case; the next call wraps back to case 0.
            case 15:
                objTexture = Resources.Load("Map/Play/Tree_Material/European_White_Birch_Mobile_Atlas 5_2", typeof(Texture)) as Texture;
                foreach (Transform child in transform)
                {
                    if (child.name.Contains("European"))
                    {
                        objModel = child.GetChild(1).gameObject;
                        if (objModel != null)
                        {
                            MeshRenderer render = objModel.GetComponent<MeshRenderer>();
                            Material[] m = render.materials;
                            m[2].mainTexture = objTexture;
                            render.materials = m;
                        }
                    }
                }
                break;
        }
    }
}
