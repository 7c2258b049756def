/*
 * Each time the object is about to render, it writes its world position and the root's lossy scale
 * into the _Position and _Scale vectors of its renderer's materials.
 */
using UnityEngine;

public class UEffectAdjust : MonoBehaviour
{
    public bool isShareMat = true;
    //使用缩放的物体  第一层级
    private Transform mTransRoot;
    //改变物体
    private Transform trans;
    private Material[] mats;

    void Start()
    {
        mTransRoot = transform.root;
        Renderer r = GetComponent<Renderer>();
        if (r == null)
        {
            return;
        }
        // Shared materials change every renderer that uses them; materials gives this renderer its
        // own copies.
        if (isShareMat)
        {
            mats = r.sharedMaterials;
        }
        else
        {
            mats = r.materials;
        }
        trans = transform;
        r = null;
    }

    void OnWillRenderObject()
    {
        if (mats == null)
            return;
        for (int i = 0; i < mats.Length; i++)
        {
            //缩放材质球属性值
            mats[i].SetVector("_Position", trans.position);
            mats[i].SetVector("_Scale", mTransRoot.lossyScale);
        }
    }
}
