using UnityEngine;
using System.Collections.Generic;

public class ActivePlatformObject : MonoBehaviour {

    private eActivePlatform lastActivePlatform;

    [SerializeField]
    private eActivePlatform activePlatform = eActivePlatform.All;
    [SerializeField]
    private List<GameObject> activeGameObjects;

    void Awake()
    {
        UpdateActivePlatformObject();
    }

    void UpdateActivePlatformObject()
    {
        var isActive = true;
        switch (activePlatform)
        {
            case eActivePlatform.None:
                isActive = false;
                break;
            case eActivePlatform.Android:
#if !UNITY_ANDROID
                isActive = false;
#endif
                break;
            case eActivePlatform.iOS:
#if !UNITY_IOS
                isActive = false;
#endif
                break;
            case eActivePlatform.UnityEditor:
#if !UNITY_EDITOR
                isActive = false;
#endif
                break;
        }
        activeGameObjects.ForEach(g => g.SetActive(isActive));

        lastActivePlatform = activePlatform;
    }

    void Update()
    {
        if (activePlatform != lastActivePlatform)
        {
            UpdateActivePlatformObject();
        }
    }
}
