// Stand-in for the promotion (ActPackage, a web view of the publisher's other games), the analytics
// post (ActTransmission) and the device query (DeviceInfo). No web view, no network, no device:
// each call is logged to ServiceLog.
using System.Collections;
using System.Linq;
using UnityEngine;

public class ActPackage : MonoBehaviour
{
    /// <summary>No promotion to show.</summary>
    public bool EnableDisplay()
    {
        ServiceLog.Add("ActPackage.EnableDisplay false");
        return false;
    }

    public void LoadUniWebView() { ServiceLog.Add("ActPackage.LoadUniWebView"); }
    public void Close() { ServiceLog.Add("ActPackage.Close"); }
}

public static class ActTransmission
{
    public class PostData
    {
        public string key;
        public object value;

        public PostData(string key, object value)
        {
            this.key = key;
            this.value = value;
        }
    }

    public static class DataTransmission
    {
        public static IEnumerator LogToServer(bool isdebug, params PostData[] datas)
        {
            ServiceLog.Add("ActTransmission.LogToServer " + string.Join(",", datas.Select(d => d.key + "=" + d.value)));
            yield break;
        }
    }
}

public static class DeviceInfo
{
    /// <summary>Not an Android device: API level 0.</summary>
    public static int GetAndroidAPILevel { get { return 0; } }
}
