/*
 * Device platforms with fixed numeric codes: ANDROID is 2 and IOS is 3.
 */
namespace WSClient.Model.Enum
{
    public enum DeviceType
    {
        ANDROID = 2,
        IOS = 3
    }
}
