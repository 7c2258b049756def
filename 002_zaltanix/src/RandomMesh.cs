/*
 * On Start, swaps this object's MeshFilter mesh for a random entry of meshs, or logs an error when
 * the array is empty.
 */
using UnityEngine;

public class RandomMesh : MonoBehaviour
{
    public Mesh[] meshs;
    void Start()
    {
        if (meshs.Length == 0)
        {
            DortanorLog.Error("没有可替换的Mesh");
            return;
        }

        if (transform.GetComponent<MeshFilter>())
            transform.GetComponent<MeshFilter>().mesh = meshs[Random.Range(0, meshs.Length)];
    }
}
