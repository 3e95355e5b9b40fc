/*
 * Points this canvas at the camera tagged OutGameCamera and disables the camera the canvas was set
 * to before.
 */
using UnityEngine;
using UnityEngine.Events;

public class AttachOutGame2DCamera : MonoBehaviour
{
  #region Unity
  void Start()
  {
    Canvas canvas = GetComponent<Canvas>();
    Camera prefabCamera = canvas.worldCamera;
    Camera cam = GameObject.FindGameObjectWithTag ("OutGameCamera").GetComponent<Camera>();
    canvas.worldCamera = cam;
    
    prefabCamera.enabled = false;
  }
  #endregion
}
