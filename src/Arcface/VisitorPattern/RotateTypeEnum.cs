namespace Arcface.VisitorPattern
{
    /// <summary>
    /// Values are explicit and start at 0, so the default is RotateNone.
    /// </summary>
    public enum RotateTypeEnum
    {
        RotateNone = 0,//没有翻转
        RotateMirror = 1,//水平镜像
        Rotate90 = 2,//顺时针旋转90度
        Rotate180 = 3,//顺时针旋转180度
        Rotate270 = 4,//顺时针旋转270度

        Rotate270WithNoMirror =5,
    }
}
