using UnityEngine;

#if UNITY_ANDROID
public class PushNotificationsIOS: MonoBehaviour {}
#endif
