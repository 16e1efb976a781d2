/*
 * Writes a fixed text report of the device's model, type, operating system and graphics and system
 * memory sizes into the details label once, when the component starts.
 */
using UnityEngine;
using UnityEngine.UI;

public class DeviceDetails : MonoBehaviour
{
    public Text details;
    public Text freeMem;
    public Text usedMem;

    // Use this for initialization
    void Start()
    {
        // Built only once in Start, so the figures are not refreshed afterwards; freeMem and
        // usedMem are never written here. Both memory sizes come from SystemInfo in megabytes.
        details.text = "DeviceInfo\r\n~~~~~~~~~~\r\n"
            + "deviceModel: " + SystemInfo.deviceModel + "\r\n"
            + "deviceType: " + SystemInfo.deviceType + "\r\n"
            + "operatingSystem: " + SystemInfo.operatingSystem + "\r\n"
            + "graphicsMemorySize: " + SystemInfo.graphicsMemorySize + "\r\n"
            + "systemMemorySize: " + SystemInfo.systemMemorySize.ToString();

    }

    // Update is called once per frame
    void Update()
    {

    }
}
