using UnityEngine;

#if UNITY_ANDROID
public class PushNotificationsWP8: MonoBehaviour {}
#endif
