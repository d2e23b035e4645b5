/*
 * Creates one instance of _quadPrefab at Start and fits it under this object with zero local
 * offset, identity rotation and unit scale.
 */
using UnityEngine;

namespace DRARITEC.Bears
{
  public class Quad : MonoBehaviour
  {
    [SerializeField]
    private GameObject _quadPrefab;

    public Color BgSkyColor;
    public Color BgImgColor;
    public Color FogColor;
    void Start()
    {
      GameObject instance = GameObject.Instantiate(_quadPrefab);
      instance.transform.SetParent(transform);
      instance.transform.localPosition = Vector3.zero;
      instance.transform.localScale = Vector3.one;
      instance.transform.localRotation = Quaternion.identity;
    }
  }
}
