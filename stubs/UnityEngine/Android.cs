// Plain stand-in for Unity's AndroidJavaObject/AndroidJavaClass: there is no Java here, so calls are recorded and do nothing,
// except the billing app's purchase, which answers the game's AndroidBridge as the billing app would (the engine is not rebuilt).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        // Host-side record of every call, as "class.member(arg, arg)".
        public static readonly List<string> Calls = new List<string>();
        internal static bool answerPaid;
        protected readonly string className;

        public AndroidJavaObject(string className) { this.className = className; }

        public FieldType GetStatic<FieldType>(string fieldName)
        {
            Calls.Add(className + "." + fieldName);
            return typeof(FieldType) == typeof(AndroidJavaObject) ? (FieldType)(object)new AndroidJavaObject("android.app.Activity") : default(FieldType);
        }

        public void CallStatic(string methodName, params object[] args)
        {
            Calls.Add($"{className}.{methodName}({string.Join(", ", args)})");
            // The billing app answers unpaid unless a test asked for paid; the answer names the sku and a receipt.
            if (className == "com.bazaar.purchase.BuyActivity" && methodName == "OpenActivityForPurchase")
            {
                if (answerPaid) SendToBridge("PurhcaseSucceed", args[0] + "," + Guid.NewGuid().ToString("N"));
                else SendToBridge("PurhcaseFailed", "");
            }
        }

        // As UnitySendMessage: the named method of the live object carrying the game's AndroidBridge.
        static void SendToBridge(string method, string arg)
        {
            Type bridge = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType("AndroidBridge")).FirstOrDefault(t => t != null);
            Object target = bridge == null ? null : Object.FindObjectOfType(bridge);
            if (target == null) { Debug.Log("SendMessage: no AndroidBridge object for " + method); return; }
            try { bridge.GetMethod(method).Invoke(target, new object[] { arg }); }
            catch (TargetInvocationException e) { Debug.LogError(e.InnerException); }
        }

        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }

        // Test-only switch: makes the billing app's purchase answer paid (default: unpaid). Nothing else sets it.
        public static void AnswerPaidForTest(bool paid) => answerPaid = paid;
    }
}
