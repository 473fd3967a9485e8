/*
 * Transforms applied by VideoCamera.read: Rotate_270 turns the frame 90 degrees counterclockwise,
 * and NoneType leaves it unchanged.
 */
namespace Aland.Media
{
    /// <summary>
    /// 摄像头画面的旋转/翻转
    /// </summary>
    public enum RotateType
    {
        NoneType,
        Rotate_270,
        Rotate_90,
        Rotate_180,
        FlipVertical,
        FlipHorizontal
    }
}
