/*
 * Tells the two camera sources apart by fixed integer values.
 */
namespace Arcface.VisitorPattern
{
    public enum CameraType
    {
        RGB_Camera = 0,//彩色
        IR_Camera = 1,//红外
    }
}
