/*
 * Instantiates the event system prefab at start unless a GameObject named EventSystem already
 * exists, which avoids a duplicate.
 */
using UnityEngine;
using UnityEngine.Events;

public class AttachEventSystem : MonoBehaviour
{
    #region Unity

    [SerializeField]
    GameObject eventSystemPrefab;

    void Start() {
      GameObject exist = GameObject.Find("EventSystem");
      if (exist != null) {
	return;
      }
      GameObject.Instantiate(eventSystemPrefab);
    }
		
    #endregion
}
